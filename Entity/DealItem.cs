/*
 * Links a deal ID with an item ID and a meal ID, plus a deleted flag.
 */
namespace Entity
{
    public class DealItem
    {
        public int dealID { get; set; }
        public bool isDeleted { get; set; }
        public int itemID { get; set; }
        public int mealID { get; set; }
    }
}
