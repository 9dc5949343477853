/*
 * Holds one meal's fields with its meal types, one Gallery and a gallery list, one bool per
 * weekday, and price, times and weight kept as strings. mealID, FoodTypeID and serving are
 * nullable, while categoryID and subCategoryID are plain ints that read 0 when unset. The list and
 * Gallery members stay null until assigned.
 */
using System.Collections.Generic;

namespace Entity
{
    public class Meal
    {
        public string CookingTime { get; set; }
        public string DeliveryTime { get; set; }
        public string DisplayCategory { get; set; }
        public string FolderID { get; set; }
        public int? FoodTypeID { get; set; }
        public string IngredientFour { get; set; }
        public string IngredientOne { get; set; }
        public string IngredientThree { get; set; }
        public string IngredientTwo { get; set; }
        public List<MealType> MealTypesList { get; set; }
        public string TimeFromString { get; set; }
        public string TimeToString { get; set; }
        public string Weight { get; set; }
        public string category { get; set; }
        public int categoryID { get; set; }
        public string description { get; set; }
        public string displayTitle { get; set; }
        public bool friday { get; set; }
        public string fullName { get; set; }
        public Gallery gallery { get; set; }
        public List<Gallery> galleryItemList { get; set; }
        public bool isActive { get; set; }
        /// <summary>
        /// Spelled isFeature, while Deal has isFeatured; code that copies or maps by property name
        /// must use each spelling as it stands.
        /// </summary>
        public bool isFeature { get; set; }
        public bool isSpeciality { get; set; }
        public int? mealID { get; set; }
        public int modifiedBy { get; set; }
        public bool monday { get; set; }
        public string photo { get; set; }
        /// <summary>
        /// Lowercase price kept as a string, whereas Deal's is Price; name-based mapping must match
        /// each.
        /// </summary>
        public string price { get; set; }
        public int profileID { get; set; }
        public bool saturday { get; set; }
        public int? serving { get; set; }
        public int subCategoryID { get; set; }
        public bool sunday { get; set; }
        public bool thursday { get; set; }
        public string title { get; set; }
        public bool tuesday { get; set; }
        public bool wednesday { get; set; }
    }
}
