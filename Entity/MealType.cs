/*
 * Holds a meal type entry: its ID, a type ID and a deleted flag.
 */
namespace Entity
{
    public class MealType
    {
        public int mealTypeID { get; set; }
        public int typeID { get; set; }
        public bool isDeleted { get; set; }
    }
}
