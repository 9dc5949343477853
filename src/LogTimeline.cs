/*
 * Fetches one page of a profile's timeline through a stored procedure run inside the lambda passed
 * to SQLHelpers.ExecuteCommand, and returns the filled DataSet with its first table named
 * rootNode.
 */
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DAL
{
    public static class LogTimeline
    {
        public static async Task<DataSet> GetUserTimeline(TimelineSearchModel timelineModel)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                // Null and empty search text both go to the procedure as DBNull.Value, so "" and
                // null reach it the same way, while any other text is sent as given; the sort
                // column below follows the same rule.
                if (String.IsNullOrEmpty(timelineModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", timelineModel.SearchedFilterText));
                if (String.IsNullOrEmpty(timelineModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", timelineModel.SortColumn));
                // Sort direction, page number, page size and profile ID are passed through with no
                // checks here, so for example a page size of 0 reaches the procedure as 0.
                sParams.Add(new SqlParameter("@pSortColumnIndex", timelineModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", timelineModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", timelineModel.PageSize));
                sParams.Add(new SqlParameter("@pProfileID", timelineModel.profileID));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetTimelineData]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }
    }
}
