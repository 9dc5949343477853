/*
 * Holds paging, filter and sort settings plus status, buyer, seller and rating IDs and an optional
 * order date; unset IDs read 0 and OrderDate reads null.
 */
using System;

namespace Entity
{
    public class OrderSearchModel
    {
        public DateTime? OrderDate { get; set; }
        public int OrderStatusID { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SearchedFilterText { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
        public int buyerID { get; set; }
        public int ratingID { get; set; }
        public int sellerID { get; set; }
    }
}
