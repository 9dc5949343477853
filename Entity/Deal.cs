/*
 * Holds one deal's text fields, ingredients, one Gallery and a list of DealItem links, with one
 * bool per weekday and the times, weight and price kept as strings. dealID and serving are
 * nullable, so an unsaved or unset value is null, while FoodTypeID reads 0. gallery and
 * dealItemList stay null until assigned. ExpiryDate is a plain DateTime and reads
 * DateTime.MinValue when never set.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    public class Deal
    {
        public string CookingTime { get; set; }
        public string DeliveryTime { get; set; }
        public string DisplayCategory { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string FolderID { get; set; }
        public int FoodTypeID { get; set; }
        public string IngredientFour { get; set; }
        public string IngredientOne { get; set; }
        public string IngredientThree { get; set; }
        public string IngredientTwo { get; set; }
        /// <summary>
        /// A string, not a number, so compare or add only after parsing: as strings, "10" sorts
        /// before "9".
        /// </summary>
        public string Price { get; set; }
        public string TimeFromString { get; set; }
        public string TimeToString { get; set; }
        public string Weight { get; set; }
        public string category { get; set; }
        public int? dealID { get; set; }
        public List<DealItem> dealItemList { get; set; }
        public string description { get; set; }
        public string displayTitle { get; set; }
        public bool friday { get; set; }
        public string fullName { get; set; }
        public Gallery gallery { get; set; }
        public bool isActive { get; set; }
        public bool isDealOftheDay { get; set; }
        public bool isFeatured { get; set; }
        public int modifiedBy { get; set; }
        public bool monday { get; set; }
        public string photo { get; set; }
        public int profileID { get; set; }
        public bool saturday { get; set; }
        public int? serving { get; set; }
        public bool sunday { get; set; }
        public bool thursday { get; set; }
        public string title { get; set; }
        public bool tuesday { get; set; }
        public bool wednesday { get; set; }
    }
}
