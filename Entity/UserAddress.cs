/*
 * Holds one address with its postal code and city name, and the profile, type, city and country
 * IDs it points to. Those IDs are nullable, while addressID reads 0 until set.
 */
using System;

namespace Entity
{
    public class UserAddress
    {
        public string address { get; set; }
        public int addressID { get; set; }
        public int? addressTypeID { get; set; }
        public string city { get; set; }
        public int? cityID { get; set; }
        public int? countryID { get; set; }
        public DateTime? dateCreated { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
        public string postalCode { get; set; }
        public int? profileID { get; set; }
    }
}
