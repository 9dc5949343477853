/*
 * Holds one order line: nullable meal, deal and package IDs with isPackage and quantity, a title,
 * photo and comment, price and Weight as strings, and active and deleted flags. orderID and
 * orderItemID read 0 until set.
 */
using System;

namespace Entity
{
    public class OrderItem
    {
        public int? PackageID { get; set; }
        public string Weight { get; set; }
        public string comment { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime dateModified { get; set; }
        public int? dealID { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
        public bool? isPackage { get; set; }
        public int? mealID { get; set; }
        public int orderID { get; set; }
        public int orderItemID { get; set; }
        public string photo { get; set; }
        public string price { get; set; }
        public int? quantity { get; set; }
        public string title { get; set; }
    }
}
