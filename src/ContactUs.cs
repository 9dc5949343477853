/*
 * Data-access wrappers for contact-us records: a paged, searchable listing plus three writes
 * (status change, reply, new query), each calling one stored procedure. Every method hands a
 * lambda to SQLHelpers.ExecuteCommand, which supplies the connection con, and returns that
 * lambda's awaited result. Inside, parameters are collected in a list, attached to a
 * stored-procedure SqlCommand with SQLHelpers.AttachParameters, then run through
 * SQLHelpers.FillRecordsAsync for reads or ExecuteScalarAsync for writes. The class is static and
 * holds no state, so calls are independent and need no particular order.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DAL
{
    public static class ContactUs
    {
        /// <summary>
        /// Builds five parameters from the search model and returns whatever result sets
        /// uspGetContactUs produces, with the first one renamed.
        /// </summary>
        public async static Task<DataSet> GetAllContactUs(ContactUsSearchModel contactUsSearchModel)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                // An empty or null filter is sent as SQL NULL rather than an empty string, so ""
                // and null reach the procedure the same way.
                if (string.IsNullOrEmpty(contactUsSearchModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", System.DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", contactUsSearchModel.SearchedFilterText));
                // The model's SortDirection value fills the @pSortColumnIndex parameter; page
                // number and page size are passed through unchanged.
                sParams.Add(new SqlParameter("@pSortColumnIndex", contactUsSearchModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", contactUsSearchModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", contactUsSearchModel.PageSize));
                if (string.IsNullOrEmpty(contactUsSearchModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", System.DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", contactUsSearchModel.SortColumn));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetContactUs]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Renaming the first table to rootNode gives consumers a fixed name to look up;
                // when the procedure returns no result set, the DataSet comes back with no tables.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;

            });
        }

        /// <summary>
        /// Returns 1 whenever the procedure call finishes without throwing; the scalar it produces
        /// is discarded, so 1 says nothing about how many rows changed.
        /// </summary>
        public async static Task<int> UpdateQueryStatus(ContactUsReply cus)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pContactUsID", cus.ContactUsIDs));
                sParams.Add(new SqlParameter("@pStatusID", cus.StatusID));
                sParams.Add(new SqlParameter("@pEmail", cus.Emails));
                sParams.Add(new SqlParameter("@pUserID", cus.ProfileID));
                sParams.Add(new SqlParameter("@pProfileID", cus.modifiedBy));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspChangeContactUsStatus]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
         /// <summary>
         /// Sends the same five parameters as UpdateQueryStatus plus the reply text to
         /// usInsertContactUsReply, and likewise returns 1 once the call completes.
         /// </summary>
         public async static Task<int> SaveReply(ContactUsReply cus)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pContactUsID", cus.ContactUsIDs));
                sParams.Add(new SqlParameter("@pStatusID", cus.StatusID));
                sParams.Add(new SqlParameter("@pEmail", cus.Emails));
                sParams.Add(new SqlParameter("@pUserID", cus.ProfileID));
                sParams.Add(new SqlParameter("@pProfileID", cus.modifiedBy));
                sParams.Add(new SqlParameter("@pReply", cus.reply));
                SqlCommand sCommand = new SqlCommand("[dbo].[usInsertContactUsReply]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
        /// <summary>
        /// Stores a new visitor query from the name, email, phone and query text; the result is the
        /// constant 1 after the call completes, not an identifier.
        /// </summary>
        public async static Task<int> SaveQuery(Entity.ContactUs cus)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pQuery", cus.query));
                sParams.Add(new SqlParameter("@pEmail", cus.email));
                sParams.Add(new SqlParameter("@pPhone", cus.phone));
                sParams.Add(new SqlParameter("@pName", cus.name));
                SqlCommand sCommand = new SqlCommand("[dbo].[usInsertContactUsQuery]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
    }
}
