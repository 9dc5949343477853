/*
 * Holds one day of one week in a package: five meal-time slots, each with a string, a title and a
 * string array, plus package and detail IDs. Nothing here keeps a slot's three values in step, and
 * each array stays null until assigned.
 */
namespace Entity
{
    public class PackageDetail
    {
        public string Day { get; set; }
        public string MealTime1 { get; set; }
        public string MealTime1Title { get; set; }
        public string[] MealTime1array { get; set; }
        public string MealTime2 { get; set; }
        public string MealTime2Title { get; set; }
        public string[] MealTime2array { get; set; }
        public string MealTime3 { get; set; }
        public string MealTime3Title { get; set; }
        public string[] MealTime3array { get; set; }
        public string MealTime4 { get; set; }
        public string MealTime4Title { get; set; }
        public string[] MealTime4array { get; set; }
        public string MealTime5 { get; set; }
        public string MealTime5Title { get; set; }
        public string[] MealTime5array { get; set; }
        public int PackageDetailID { get; set; }
        public int PackageID { get; set; }
        public int Week { get; set; }
    }
}
