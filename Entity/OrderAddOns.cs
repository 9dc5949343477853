/*
 * Pairs a meal ID with an option ID and holds values only.
 */
namespace Entity
{
    public class OrderAddOns
    {
        public int OptionID { get; set; }
        public int mealID { get; set; }
    }
}
