/*
 * Stored-procedure calls for a buyer's favourite sellers: adding, deleting, a plain listing and a
 * paged, searchable listing. Each method gives SQLHelpers.ExecuteCommand a lambda that receives
 * the connection con, attaches a parameter list via SQLHelpers.AttachParameters and runs the
 * procedure through SQLHelpers.FillRecordsAsync or ExecuteScalarAsync. No state is held between
 * calls.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DAL
{
    public static class UserFavourites
    {
        /// <summary>
        /// The return value comes from the procedure's first result set when there is one.
        /// </summary>
        public async static Task<int> AddFavourites(int sellerID, int buyerID)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pSellerID", sellerID));
                sParams.Add(new SqlParameter("@pBuyerID", buyerID));
                SqlCommand sCommand = new SqlCommand("[Product].[uspInsertFavourites]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // result is preset to 1 before the call and then replaced by the first column of
                // the first row, parsed as an int. For example, a first cell of 5 returns 5, while
                // a procedure that returns no result set leaves 1. The DataSet created above is
                // replaced by FillRecordsAsync's result.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                return result;
            });
        }
        public async static Task<DataSet> GetBuyerFavourites(int buyerID)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", buyerID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetBuyerFavourite]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Unlike the other listings, the first table is renamed to rootNode only when it
                // has at least one row; an empty result keeps its default table name.
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Passes both the favourite ID and the profile ID to Product.uspDeleteFavourite and
        /// returns 1 once the call completes, whatever the procedure did.
        /// </summary>
        public async static Task<int> DeleteFavourite(int favID, int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pfavID", favID));
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Product].[uspDeleteFavourite]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
        public async static Task<DataSet> GetBuyerAllFavourites(FavouriteSearchModel objFav)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();                
                List<SqlParameter> sParams = new List<SqlParameter>();               
                // Empty or null search text and sort column are sent as SQL NULL; SortDirection
                // fills @pSortColumnIndex and buyerID goes in as @pBuyerID, mirroring
                // ContactUs.GetAllContactUs.
                if (string.IsNullOrEmpty(objFav.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", System.DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", objFav.SearchedFilterText));
                if (string.IsNullOrEmpty(objFav.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", System.DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", objFav.SortColumn));
                sParams.Add(new SqlParameter("@pSortColumnIndex", objFav.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", objFav.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", objFav.PageSize));
                sParams.Add(new SqlParameter("@pBuyerID", objFav.buyerID));

                SqlCommand sCommand = new SqlCommand("[Product].[uspGetAllFavourits]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // The first table is renamed whenever any table is returned, even an empty one.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
    }
}
