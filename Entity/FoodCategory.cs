/*
 * Holds a food category's integer ID, name and description, and holds values only.
 */
namespace Entity
{
    public class FoodCategory
    {
        public int FoodCategoryID { get; set; }
        public string description { get; set; }
        public string name { get; set; }
    }
}
