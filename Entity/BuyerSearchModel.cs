/*
 * Carries the same paging, filter and sort settings, unchecked; PageNumber and PageSize read 0
 * until set.
 */
namespace Entity
{
    public class BuyerSearchModel
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SearchedFilterText { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
    }
}
