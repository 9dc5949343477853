/*
 * Holds paging, filter and sort settings plus city, country, group and type IDs and a notice date.
 * noticeDate is nullable, so "no date" is null, while unset IDs read 0.
 */
using System;

namespace Entity
{
    public class NoticeSearchModel
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SearchedFilterText { get; set; }
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
        public int cityID { get; set; }
        public int countryID { get; set; }
        public int groupID { get; set; }
        public DateTime? noticeDate { get; set; }
        public int typeID { get; set; }
    }
}
