/*
 * Holds paging, filter and sort settings plus category, seller and title filters. IsFeatured and
 * IsSpeciality are ints, not bools, so they can hold more than two values; unset ints read 0.
 */
namespace Entity
{
    public class MealSearchModel
    {
        public int CategoryID { get; set; }
        public int IsFeatured { get; set; }
        public int IsSpeciality { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SearchedFilterText { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
        public int sellerID { get; set; }
        public string title { get; set; }
    }
}
