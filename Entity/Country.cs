/*
 * Holds a country's settings. VAT and commisionValue are strings, so any arithmetic needs parsing
 * first, and an unset dateActivated reads DateTime.MinValue.
 */
using System;

namespace Entity
{
    public class Country
    {
        public string VAT { get; set; }
        public string commisionValue { get; set; }
        public int countryID { get; set; }
        public string currency { get; set; }
        public DateTime dateActivated { get; set; }
        public int distanceUnitID { get; set; }
        public bool isActive { get; set; }
        public bool isHalal { get; set; }
        public int modifiedBy { get; set; }
    }
}
