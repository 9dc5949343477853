/*
 * Holds one account: name parts, email, username, password and token, phones, photo, address list
 * and flags. isFacebook, isGoogle and isSeller are nullable bools, so null means never set rather
 * than false. dateCreated, dateModified, DOB, genderID, maritalStatusID and titleID are nullable
 * as well, while profileID, countryID and modifiedBy read 0 when unset.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    public class User
    {
        public DateTime? DOB { get; set; }
        public List<UserAddress> addressList { get; set; }
        public int countryID { get; set; }
        public DateTime? dateCreated { get; set; }
        public DateTime? dateModified { get; set; }
        public string email { get; set; }
        public string firstName { get; set; }
        public int? genderID { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
        public bool? isFacebook { get; set; }
        public bool? isGoogle { get; set; }
        public bool? isSeller { get; set; }
        public string lastName { get; set; }
        public int? maritalStatusID { get; set; }
        public string middleName { get; set; }
        public string mobile { get; set; }
        public int modifiedBy { get; set; }
        public string password { get; set; }
        public string phoneNumber { get; set; }
        public int profileID { get; set; }
        public string profilePhoto { get; set; }
        public int? titleID { get; set; }
        public string token { get; set; }
        public string username { get; set; }
    }
}
