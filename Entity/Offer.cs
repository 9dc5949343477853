/*
 * Holds one offer: title, description, an int DiscountPrice and Duration, start and end dates,
 * IsCoupin, type and seller IDs, and active and deleted flags. No value type here is nullable, so
 * unset dates read DateTime.MinValue and IDs read 0.
 */
using System;

namespace Entity
{
    public class Offer
    {
        public string Description { get; set; }
        public int DiscountPrice { get; set; }
        public int Duration { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsCoupin { get; set; }
        public int OfferID { get; set; }
        public int OfferTypeID { get; set; }
        public int SellerID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime dateModified { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
        public string title { get; set; }
    }
}
