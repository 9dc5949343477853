/*
 * Holds a person's profile fields and address list. Only DOB is nullable, so unset title, gender,
 * marital status and country IDs read 0, and addressList stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    public class Client
    {
        public DateTime? DOB { get; set; }
        public List<UserAddress> addressList { get; set; }
        public int countryID { get; set; }
        public string firstName { get; set; }
        public int genderID { get; set; }
        public string lastName { get; set; }
        public int maritalStatusID { get; set; }
        public string mobile { get; set; }
        public string phoneNumber { get; set; }
        public int profileID { get; set; }
        public string profilePhoto { get; set; }
        public int titleID { get; set; }
    }
}
