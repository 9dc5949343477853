/*
 * Reads and writes notifications through stored procedures, each call built inside a lambda that
 * SQLHelpers.ExecuteCommand runs with a connection. Admin methods page, fetch, insert or update,
 * activate and delete notices. Order methods add a notice between a sender and a receiver and mark
 * notices read, and buyer and seller methods list top notices or page through a profile's notices.
 * Readers return a DataSet whose first table may be named rootNode, and writers return an int. The
 * paged readers share one filter scheme that turns empty text, empty sort columns and unset dates
 * into DBNull.Value.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;
using System.Data.SqlClient;
using AsyncDataAdapter;

namespace DAL
{
    public static class Notification
    {
        /// <summary>
        /// Pages through admin notices by country, city, group, type and optional date as well as
        /// search text and sort settings. The IDs are sent as given, so a zero ID reaches the
        /// procedure as zero, not as NULL.
        /// </summary>
        public static async Task<DataSet> GetAllAdminNotifications(NoticeSearchModel noticeModel)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                // Empty or null search text and sort column become DBNull.Value, so for example ""
                // and null both reach the procedure as NULL, while "tea" is sent as tea.
                if (string.IsNullOrEmpty(noticeModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", noticeModel.SearchedFilterText));
                if (string.IsNullOrEmpty(noticeModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", noticeModel.SortColumn));
                // SortDirection is sent under @pSortColumnIndex, and the page values are passed
                // through with no range checks here, so a page size of 0 reaches the procedure as
                // 0.
                sParams.Add(new SqlParameter("@pSortColumnIndex", noticeModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", noticeModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", noticeModel.PageSize));
                sParams.Add(new SqlParameter("@pCountryID", noticeModel.countryID));
                sParams.Add(new SqlParameter("@pCityID", noticeModel.cityID));
                sParams.Add(new SqlParameter("@pGroupID", noticeModel.groupID));
                sParams.Add(new SqlParameter("@pTypeID", noticeModel.typeID));

                // An unset date, whether null or the DateTime.MinValue default, is sent as
                // DBNull.Value instead of the minimum date, which lies outside the SQL Server
                // datetime range; any other date is passed through.
                if (noticeModel.noticeDate == null || noticeModel.noticeDate == DateTime.MinValue)
                    sParams.Add(new SqlParameter("@pNoticeDate", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pNoticeDate", noticeModel.noticeDate));

                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetAllAdminNotification]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // Here the first table is renamed even when it is empty, unlike the by-ID lookup
                // below.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }

        /// <summary>
        /// Returns one notice. Its first table becomes rootNode only when a row came back, so an
        /// unknown ID leaves the table under its fill name.
        /// </summary>
        public static async Task<DataSet> GetAdminNoticeByID(int noticeID)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pNoticeID", noticeID));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetNotificationByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }

        /// <summary>
        /// Sends every field of notice to uspInsertUpdateNotification, with modifiedBy as the
        /// profile ID. It returns the first cell of the first table parsed as an int, or 1 when no
        /// table comes back.
        /// </summary>
        public static async Task<int> AddEditAdminNotice(Entity.Notification notice)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pNotificationID", notice.notificationID));
                sParams.Add(new SqlParameter("@pGroupID", notice.groupID));
                sParams.Add(new SqlParameter("@pTypeID", notice.notificationTypeID));
                sParams.Add(new SqlParameter("@pCountryID", notice.countryID));
                sParams.Add(new SqlParameter("@pCityID", notice.cityID));
                sParams.Add(new SqlParameter("@pTitle", notice.title));
                sParams.Add(new SqlParameter("@pNotice", notice.notice));
                sParams.Add(new SqlParameter("@pIsActive", notice.isActive));
                sParams.Add(new SqlParameter("@pNoticeDate", notice.noticeDate));
                sParams.Add(new SqlParameter("@pProfileID", notice.modifiedBy));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspInsertUpdateNotification]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // Preset before the fill so that a result without tables reports 1. The check
                // below tests only the table count, so a returned first table must hold a row with
                // a numeric first cell for int.Parse to succeed.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());


                return result;
            }));
        }

        /// <summary>
        /// Sets the notice's active flag, passing modifiedBy as the profile ID. The scalar is
        /// discarded, so 1 is returned whenever the command completes, while a failing command
        /// throws out of the lambda.
        /// </summary>
        public static async Task<int> MarkNoitceActive(Entity.Notification note)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pNoticeID", note.notificationID));
                sParams.Add(new SqlParameter("@pProfileID", note.modifiedBy));
                sParams.Add(new SqlParameter("@pIsActive", note.isActive));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspMarkNotificationActive]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();

                result = 1;

                return result;
            }));
        }

        /// <summary>
        /// Deletes by notificationID with modifiedBy as the profile ID. Like the activation call,
        /// it ignores the scalar and returns 1 after the command completes.
        /// </summary>
        public static async Task<int> DeleteAdminNotice(Entity.Notification note)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pNoticeID", note.notificationID));
                sParams.Add(new SqlParameter("@pProfileID", note.modifiedBy));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspDeleteNotification]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();

                result = 1;

                return result;
            }));
        }

        /// <summary>
        /// Adds a notice from sender to receiver, with isSeller passed through as a flag. It
        /// returns the first result cell as an int, or 1 when no table comes back.
        /// </summary>
        public static async Task<int> AddOrderNotice(string title, string notice, int? sender, int? receiver, DateTime noticeDate, bool isSeller)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pTitle", title));
                sParams.Add(new SqlParameter("@pNotice", notice));
                // A null sender or receiver boxes to a null reference, not DBNull.Value, so
                // SqlClient sends the parameter without a value. The procedure's own default then
                // applies, and a procedure without one rejects the call.
                sParams.Add(new SqlParameter("@pSenderID", sender));
                sParams.Add(new SqlParameter("@pReceiverID", receiver));
                sParams.Add(new SqlParameter("@pNoticeDate", noticeDate));
                sParams.Add(new SqlParameter("@pIsSeller", isSeller));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspInsertOrderNotification]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // Same parse as in AddEditAdminNotice: a returned first table must carry a row
                // whose first cell is numeric.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());


                return result;
            }));
        }

        public static async Task<int> MarkNoitceRead(int notificationID, bool isSeller)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pReceiverID", notificationID));
                sParams.Add(new SqlParameter("@pIsSeller", isSeller));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspMarkNoticeReadByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();

                result = 1;

                return result;
            }));
        }

        /// <summary>
        /// Fetches a buyer's top notices; as in the seller version below, rootNode is set only when
        /// the first table has rows.
        /// </summary>
        public static async Task<DataSet> GetBuyerTopNotice(int buyerID)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pBuyerID", buyerID));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetBuyerTopNotifications]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }

        /// <summary>
        /// Mirrors GetBuyerTopNotice with the seller ID and the seller procedure; an empty result
        /// keeps the first table's fill name.
        /// </summary>
        public static async Task<DataSet> GetSellerTopNotice(int sellerID)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pSellerID", sellerID));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetSellerTopNotifications]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }

        /// <summary>
        /// Buyer variant of the admin paging query. The caller's profileID replaces the group
        /// filter, and the other parameters follow the same DBNull rules for empty text, an empty
        /// sort column and an unset date.
        /// </summary>
        public static async Task<DataSet> GetAllBuyerNotifications(NoticeSearchModel noticeModel, int profileID)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                if (string.IsNullOrEmpty(noticeModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", noticeModel.SearchedFilterText));
                if (string.IsNullOrEmpty(noticeModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", noticeModel.SortColumn));
                sParams.Add(new SqlParameter("@pSortColumnIndex", noticeModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", noticeModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", noticeModel.PageSize));
                sParams.Add(new SqlParameter("@pCountryID", noticeModel.countryID));
                sParams.Add(new SqlParameter("@pCityID", noticeModel.cityID));
                // Comes from the separate argument rather than from noticeModel.
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                sParams.Add(new SqlParameter("@pTypeID", noticeModel.typeID));

                if (noticeModel.noticeDate == null || noticeModel.noticeDate == DateTime.MinValue)
                    sParams.Add(new SqlParameter("@pNoticeDate", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pNoticeDate", noticeModel.noticeDate));

                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetAllBuyerNotification]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }

        /// <summary>
        /// Sends the same parameters as GetAllBuyerNotifications to the seller procedure, so a
        /// change to the filter rules belongs in both methods and in the admin query.
        /// </summary>
        public static async Task<DataSet> GetAllSellerNotifications(NoticeSearchModel noticeModel, int profileID)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                if (string.IsNullOrEmpty(noticeModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", noticeModel.SearchedFilterText));
                if (string.IsNullOrEmpty(noticeModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", noticeModel.SortColumn));
                sParams.Add(new SqlParameter("@pSortColumnIndex", noticeModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", noticeModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", noticeModel.PageSize));
                sParams.Add(new SqlParameter("@pCountryID", noticeModel.countryID));
                sParams.Add(new SqlParameter("@pCityID", noticeModel.cityID));
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                sParams.Add(new SqlParameter("@pTypeID", noticeModel.typeID));

                if (noticeModel.noticeDate == null || noticeModel.noticeDate == DateTime.MinValue)
                    sParams.Add(new SqlParameter("@pNoticeDate", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pNoticeDate", noticeModel.noticeDate));

                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetAllSellerNotification]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // Named rootNode even when no notices match, so callers find it whenever the fill
                // returns a table.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }
    }
}
