/*
 * Holds one order with its Items and addOns lists, buyer and seller names and profile IDs, dates,
 * payment and rating fields, status text, and price and rate kept as strings. ItemsString is a
 * separate string beside Items, and nothing here keeps the two in step; both lists stay null until
 * assigned. Most IDs and dates are nullable, but orderNumber and orderLastStatusID read 0, and
 * PickUpDate and LastStatusDate read DateTime.MinValue, when unset.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    public class Order
    {
        public List<OrderItem> Items { get; set; }
        public string ItemsString { get; set; }
        public DateTime LastStatusDate { get; set; }
        public int? PaymentMethodID { get; set; }
        public int? PaymentTypeID { get; set; }
        public DateTime PickUpDate { get; set; }
        public string PickUpTime { get; set; }
        public List<OrderAddOns> addOns { get; set; }
        public string buyer { get; set; }
        public int? buyerProfileID { get; set; }
        public string comment { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime dateModified { get; set; }
        public string deliveryAddress { get; set; }
        public DateTime? deliveryDate { get; set; }
        public string displayTitle { get; set; }
        public string folderID { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
        public DateTime? orderDate { get; set; }
        public int? orderID { get; set; }
        public int orderLastStatusID { get; set; }
        public int orderNumber { get; set; }
        public bool? paymentDone { get; set; }
        public string photo { get; set; }
        public string price { get; set; }
        public int? quantity { get; set; }
        public string rate { get; set; }
        public int? ratingID { get; set; }
        /// <summary>
        /// Spelled recieptNumber as it stands; name-based mapping must use this spelling.
        /// </summary>
        public string recieptNumber { get; set; }
        public string seller { get; set; }
        public int? sellerProfileID { get; set; }
        public string status { get; set; }
    }
}
