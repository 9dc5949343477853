/*
 * Runs admin-user stored procedures in the Profile schema on SQL Server. Each database method
 * builds a list of SqlParameters, attaches them to a stored-procedure command and runs it inside
 * SQLHelpers.ExecuteCommand, which hands the lambda the connection it uses. Read methods return
 * the DataSet from SQLHelpers.FillRecordsAsync with its first table renamed "rootNode", and write
 * methods return an int status. Optional strings that are null or empty are sent as DBNull, so the
 * procedure receives SQL NULL rather than an empty string. A separate generic helper copies a list
 * of objects into a DataTable by reflection.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading.Tasks;

namespace DAL
{
    public static class Admin
    {
        /// <summary>
        /// Fetches one page of admin users, filtered and sorted according to adminModel; a null
        /// adminModel throws NullReferenceException when the first property is read.
        /// </summary>
        public static async Task<DataSet> GetAllAdmin(AdminSearchModel adminModel)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                if (string.IsNullOrEmpty(adminModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", adminModel.SearchedFilterText));


                if (string.IsNullOrEmpty(adminModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", adminModel.SortColumn));

                // The sort direction is passed unchanged under the name @pSortColumnIndex, so the
                // procedure decides how the value is read.
                sParams.Add(new SqlParameter("@pSortColumnIndex", adminModel.SortDirection));

                sParams.Add(new SqlParameter("@pPageNumber", adminModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", adminModel.PageSize));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetAllAdminUser]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                
                // The rename happens only when the procedure returned at least one result set;
                // otherwise the empty DataSet comes back as it is.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Loads a single admin by profile ID through uspGetAdminUserByID.
        /// </summary>
        public static async Task<DataSet> GetAdminByID(int profileID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetAdminUserByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // Unlike GetAllAdmin, the first table is renamed only when it has rows, so an
                // empty result keeps the name the fill gave it.
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Saves an admin, including the password, through uspInsertUpdateAdminUser, recording
        /// fullName as the modifier; the returned int comes from the procedure's first result set,
        /// if it has one.
        /// </summary>
        public static async Task<int> AddEditAdmin(User admin, string fullName)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", admin.profileID));

                sParams.Add(new SqlParameter("@pUsername", admin.username));
                sParams.Add(new SqlParameter("@pPassword", admin.password));
                sParams.Add(new SqlParameter("@pFirstName", admin.firstName));
                sParams.Add(new SqlParameter("@pLastName", admin.lastName));

                // Mobile and photo are optional and become NULL when empty, while username, names
                // and email are passed as given.
                if (string.IsNullOrEmpty(admin.mobile))
                    sParams.Add(new SqlParameter("@pMobile", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pMobile", admin.mobile));

                if (string.IsNullOrEmpty(admin.profilePhoto))
                    sParams.Add(new SqlParameter("@pProfilePhoto", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pProfilePhoto", admin.profilePhoto));

                sParams.Add(new SqlParameter("@pEmail", admin.email));
                sParams.Add(new SqlParameter("@pModifiedby", fullName));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspInsertUpdateAdminUser]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // Set to 1 before executing so that a procedure returning no result set still
                // reports 1.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // When a table exists, its first cell is parsed as an int, for example a cell
                // holding 42 gives 42. An empty table throws on Rows[0], and a NULL or non-numeric
                // cell makes int.Parse throw FormatException.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                return result;
            });
        }

        /// <summary>
        /// Does the same as AddEditAdmin but leaves out the password and calls
        /// uspUpdateAdminProfile, following the same rules for NULLs and the result.
        /// </summary>
        public static async Task<int> UpdateUserProfile(User admin, string fullName)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", admin.profileID));

                sParams.Add(new SqlParameter("@pUsername", admin.username));
                sParams.Add(new SqlParameter("@pFirstName", admin.firstName));
                sParams.Add(new SqlParameter("@pLastName", admin.lastName));

                if (string.IsNullOrEmpty(admin.mobile))
                    sParams.Add(new SqlParameter("@pMobile", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pMobile", admin.mobile));

                if (string.IsNullOrEmpty(admin.profilePhoto))
                    sParams.Add(new SqlParameter("@pProfilePhoto", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pProfilePhoto", admin.profilePhoto));

                sParams.Add(new SqlParameter("@pEmail", admin.email));
                sParams.Add(new SqlParameter("@pModifiedby", fullName));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspUpdateAdminProfile]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                return result;
            });
        }

        /// <summary>
        /// Sets the active flag of the admin adminID, and sends adminProfileID as the acting admin.
        /// </summary>
        public static async Task<int> MarkAdminActive(int adminID, bool isActive, int adminProfileID)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", adminID));
                sParams.Add(new SqlParameter("@pAdminProfileID", adminProfileID));
                sParams.Add(new SqlParameter("@pIsActive", isActive));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspSetAdminUserActive]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The scalar result is discarded, so the method returns 1 whenever the call
                // finishes without an exception.
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        public static async Task<int> DeleteAdmin(int profileID, int modifiedBy)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                sParams.Add(new SqlParameter("@pAdminProfileID", modifiedBy));
                
                SqlCommand sCommand = new SqlCommand("[Profile].[uspDeleteAdminUser]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        /// <summary>
        /// Builds a DataTable named after T, with one column per public instance property and one
        /// row per item; an empty list gives a table with columns and no rows.
        /// </summary>
        public static DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                // DataColumn does not accept Nullable<T> types, so a property such as int? Age
                // becomes an Age column of type Int32.
                Type proptype = prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) ? Nullable.GetUnderlyingType(prop.PropertyType) : prop.PropertyType;
                dataTable.Columns.Add(prop.Name, proptype);
            }

            foreach (T item in items)
            {
                // Values are collected in the same order as Props, which is the order the columns
                // were added, so each value lands in its matching column.
                var values = new object[Props.Length];
                for (var i = 0; i < Props.Length; i++)
                {
                    values[i] = Props[i].GetValue(item, null);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }
    }
}
