/*
 * Read-only lookup queries, one per reference list, all with the same shape. ExecuteCommand
 * supplies an open connection, a parameterless stored procedure in the [Lookup] schema runs
 * through FillRecordsAsync, and the DataSet comes back with its first table renamed to "rootNode".
 * No method takes input or shares state, so they can be called in any order, and each call opens
 * and closes its own connection. When a procedure returns no result set, the DataSet has no tables
 * and is returned without a rename.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Utilities.Constants;
namespace DAL
{
    public static class Lookups
    {
        /// <summary>
        /// Returns the rows of [Lookup].[uspGetAddressType]. No parameters are attached, so
        /// AttachParameters is not called and the Parameters collection stays empty.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAddressTypes()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                // A placeholder only: FillRecordsAsync returns a new DataSet named "myDataSet"
                // that replaces this instance.
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAddressType]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                // Guarded because Tables is empty when no result set comes back. Any tables after
                // the first keep the names the adapter gave them.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Runs [Lookup].[uspGetAllCity] with no filter or paging, so every row the procedure
        /// selects comes back in one call.
        /// </summary>
        public static async Task<System.Data.DataSet> GetCities()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllCity]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllCountry]. A SQL error or timeout arrives as a plain Exception
        /// from ExecuteCommand, so catching SqlException around this call will not work.
        /// </summary>
        public static async Task<System.Data.DataSet> GetCountries()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllCountry]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllGender]. The DataSet is fully filled before the connection is
        /// disposed, so it stays usable after the call returns.
        /// </summary>
        public static async Task<System.Data.DataSet> GetGenders()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllGender]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllRegistrationStatus]. Nothing is cached, so every call goes back
        /// to the database.
        /// </summary>
        public static async Task<System.Data.DataSet> GetRegistrationStatus()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllRegistrationStatus]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllTitles]. The result is returned under the table name "rootNode"
        /// like every other lookup here.
        /// </summary>
        public static async Task<System.Data.DataSet> GetProfileTitles()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllTitles]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllUserRoles]. No CommandTimeout is set, so the SqlCommand default
        /// of 30 seconds applies.
        /// </summary>
        public static async Task<System.Data.DataSet> GetUserRoles()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllUserRoles]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Calls [Lookup].[uspGetMartialStatus]. The name does not match the method name, so search
        /// by the procedure name when tracing it.
        /// </summary>
        public static async Task<System.Data.DataSet> GetMaritalStatus()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetMartialStatus]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Calls [Lookup].[uspGetAllUsernameEmail]. The DataSet holds whatever columns that
        /// procedure selects.
        /// </summary>
        public static async Task<System.Data.DataSet> GetUserFilter()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllUsernameEmail]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllSubCategories] with no parameters, so any narrowing of the list
        /// is left to the caller.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllSubCategories()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllSubCategories]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Unlike Category.GetAllCategories, which searches, sorts and pages through
        /// [Product].[uspGetCategories], this method takes no search model and passes no paging
        /// values.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllCategories()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllCategories]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllSellers]. A missing TashConString entry fails inside
        /// ExecuteCommand before the procedure runs.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllSellers()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllSellers]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllMealType]. The DataSet's name "myDataSet" is set by
        /// FillRecordsAsync, not here.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllMealTypes()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllMealType]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllOrderStatus]. After the rename, Tables["rootNode"] and
        /// Tables[0] refer to the same table.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllOrderStatus()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllOrderStatus]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllRatings]. Exceptions other than SqlException and
        /// TimeoutException pass through ExecuteCommand unwrapped.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllRating()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllRatings]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllBuyers]. Because ExecuteCommand is awaited, the returned task
        /// completes only after the connection is closed.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllBuyers()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllBuyers]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllContactUsStatus]. A new lookup copies this shape: build the
        /// command, set the StoredProcedure type, fill, then do the guarded rename.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllContactUsStatus()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllContactUsStatus]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllContactUsType]. CommandType must be StoredProcedure because the
        /// command text is only a procedure name, not a SQL statement.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllContactUsType()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllContactUsType]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetNotificationTypes]. This name does not follow the uspGetAll
        /// pattern of most neighbours, so match it exactly when editing.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllNotificationType()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetNotificationTypes]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetNotificationGroups]. The result has the same shape as
        /// GetAllNotificationType: one DataSet whose first table is "rootNode".
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllNoitificationGroups()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetNotificationGroups]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllDistanceUnit]. If the schema-qualified name does not exist in
        /// the database, a SqlException is raised and rewrapped.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllDistanceUnit()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllDistanceUnit]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        /// <summary>
        /// Reads [Lookup].[uspGetAllCurrencies]. Like the rest, it builds a new DataSet on every
        /// call rather than sharing one.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllCurrencies()
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Lookup].[uspGetAllCurrencies]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
    }
}
