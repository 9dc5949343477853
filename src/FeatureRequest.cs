/*
 * Wraps feature-request and password procedures, mostly in the [Profile] schema. Each method hands
 * SQLHelpers.ExecuteCommand a lambda that builds a stored-procedure command on the supplied
 * connection. Listing methods send search, sort and paging values, with empty strings as NULL, and
 * return a DataSet whose first table is renamed "rootNode". Status-changing methods ignore the
 * scalar they get back and return 1 once the call completes. AddFeatureRequest and ChangePassword
 * turn the procedure's answer into their result. The class is static and keeps no state between
 * calls.
 */
using Entity;
using Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DAL
{
    public static class FeatureRequest
    {
        /// <summary>
        /// Lists feature requests with search text, sort column, direction and paging; unlike
        /// GetSellerFeature, it sends no profile filter.
        /// </summary>
        public static async Task<DataSet> GetAllFeatureUsers(SellerSearchModel sellerModel)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();
                var sParams = new List<SqlParameter>();

                // Null and empty search text both go as NULL.
                if (string.IsNullOrEmpty(sellerModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", sellerModel.SearchedFilterText));

                if (string.IsNullOrEmpty(sellerModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", sellerModel.SortColumn));

                sParams.Add(new SqlParameter("@pSortColumnIndex", sellerModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", sellerModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", sellerModel.PageSize));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetFeatureRequest]", con);
                sCommand.CommandType = CommandType.StoredProcedure;

                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // Renamed only when the procedure returns at least one result set.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";                

                return ds;
            });
        }
        /// <summary>
        /// Records a new status for a feature request along with the admin profile that set it.
        /// Returns 1 once the procedure completes, whatever scalar it returns.
        /// </summary>
        public static async Task<int> MarkFeatureStatus(int requestID, int statusID,int adminProfileID)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                var sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pRequestID", requestID));
                sParams.Add(new SqlParameter("@pAdminProfileID", adminProfileID));
                sParams.Add(new SqlParameter("@pStatusID", statusID));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspMarkFeatureRequest]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;

                return result;
            });
        }

        /// <summary>
        /// get all featured for seller
        /// </summary>
        /// <param name="sellerModel"></param>
        /// <param name="profileID"></param>
        /// <returns></returns>
        public static async Task<DataSet> GetSellerFeature(SellerSearchModel sellerModel, int profileID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();
                var sParams = new List<SqlParameter>();

                // The same NULL substitution as in GetAllFeatureUsers is applied to the search
                // text and sort column.
                if (string.IsNullOrEmpty(sellerModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", sellerModel.SearchedFilterText));

                if (string.IsNullOrEmpty(sellerModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", sellerModel.SortColumn));

                // Parameters are added in a different order than in GetAllFeatureUsers. A
                // stored-procedure command binds them by name, so the order has no effect.
                // @pProfileID limits the list to that profile.
                sParams.Add(new SqlParameter("@pPageSize", sellerModel.PageSize));
                sParams.Add(new SqlParameter("@pSortColumnIndex", sellerModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", sellerModel.PageNumber));
                sParams.Add(new SqlParameter("@pProfileID", profileID));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerFeatureRequest]", con);
                sCommand.CommandType = CommandType.StoredProcedure;

                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                
                return ds;
            });
        }

        /// <summary>
        /// Sets a request's status and paid flag through a [Product] procedure and returns 1 once
        /// the call completes.
        /// </summary>
        public static async Task<int> ChangeFeatureReqStatus(int requestID, int statusID,bool isPayed)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                var sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pRequestID", requestID));
                sParams.Add(new SqlParameter("@pStatusID", statusID));
                sParams.Add(new SqlParameter("@pIsPayed", isPayed));

                SqlCommand sCommand = new SqlCommand("[Product].[uspUpdatePaymentStatus]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;

                return result;
            });
        }

        /// <summary>
        /// Add Request to feature a seller
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="note"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static async Task<int> AddFeatureRequest(int profileID, DateTime start, DateTime end, string note, string amount)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0; 

                var sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pSellerID", profileID));
                // Dates are sent as formatted text to the millisecond, so SqlParameter infers a
                // string type for them rather than a date type.
                sParams.Add(new SqlParameter("@pStartDate", start.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                sParams.Add(new SqlParameter("@pEndDate", end.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                sParams.Add(new SqlParameter("@pNote", note));
                // The amount is passed as text, exactly as received.
                sParams.Add(new SqlParameter("@pAmount", amount));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspAddSellerFeatureRequest]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // ExecuteScalarAsync yields null when no row comes back, and Convert.ToInt32(null)
                // is 0, so that case also returns 0.
                var response = await sCommand.ExecuteScalarAsync();
                // The procedure answers the new request's ID, or 0 when it refuses the request.
                result = Convert.ToInt32(response) > 0 ? 1 : 0;

                return result;
            });
        }

        /// <summary>
        /// Passes the profile ID with the old and new passwords as given. Returns the integer in
        /// the first cell of the procedure's first result table, or 0 when no table comes back.
        /// </summary>
        public static async Task<int> ChangePassword(int profileID, string oldPassword, string newPassword)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0; 

                var sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                sParams.Add(new SqlParameter("@pOldPassword", oldPassword));
                sParams.Add(new SqlParameter("@pPassword", newPassword));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspClientChangePassword]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // A returned table must contain a row, since Rows[0] throws otherwise. The cell
                // text must parse as an integer; for example, "1" becomes 1.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

    }

   
}
