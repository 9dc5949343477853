/*
 * Links a profile to an offer with an expiry date and expired, active and deleted flags; isExpired
 * is stored, not derived from ExpiryDate.
 */
using System;

namespace Entity
{
    public class UserOffer
    {
        public DateTime ExpiryDate { get; set; }
        public int OfferID { get; set; }
        public int ProfileID { get; set; }
        public int UserOfferID { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime dateModified { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
        public bool isExpired { get; set; }
    }
}
