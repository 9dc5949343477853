/*
 * Holds one seller's profile: names, NICNumber, NTNNumber and CNIC photos, bank account, phones,
 * address, logo and banner, flags such as isFeatured, isTopSeller and offerDelivery, and the
 * seller's meals and deals. Two User members, User and profile, sit side by side; they, address
 * and both lists stay null until assigned. profileID and sellerID are separate ints that read 0
 * when unset, and deliveryRange and age carry no unit or check.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    public class Seller
    {
        public string CNICBackPic { get; set; }
        public string CNICFrontPic { get; set; }
        public string FolderID { get; set; }
        public string FoodCategory { get; set; }
        public string NICNumber { get; set; }
        public string NTNNumber { get; set; }
        public string SecondaryPhone { get; set; }
        public List<Deal> SellerDeals { get; set; }
        public List<Meal> SellerMeals { get; set; }
        public User User { get; set; }
        public string accountNumber { get; set; }
        public string accountTitle { get; set; }
        public UserAddress address { get; set; }
        public int age { get; set; }
        public string bankName { get; set; }
        /// <summary>
        /// Spelled bannarPhoto as it stands; mapping by name must match it.
        /// </summary>
        public string bannarPhoto { get; set; }
        public int countryID { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime dateModified { get; set; }
        public string deliveryRange { get; set; }
        public string description { get; set; }
        public string displayTitle { get; set; }
        public string firstName { get; set; }
        public bool isActive { get; set; }
        public bool isFeatured { get; set; }
        public bool isSellerOftheDay { get; set; }
        public bool isTopSeller { get; set; }
        public string lastName { get; set; }
        public string lineAddress { get; set; }
        public string logo { get; set; }
        public bool modificationVerified { get; set; }
        public string nationality { get; set; }
        public bool offerDelivery { get; set; }
        public User profile { get; set; }
        public int profileID { get; set; }
        public bool recordModified { get; set; }
        public int registrationStatusID { get; set; }
        public string religion { get; set; }
        public int sellerID { get; set; }
        public string workPhone { get; set; }
    }
}
