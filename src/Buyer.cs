/*
 * Loads and saves buyer profiles through stored procedures in the Profile schema. Each data method
 * collects SqlParameters, attaches them to a command built on the connection that
 * SQLHelpers.ExecuteCommand hands to its lambda, and returns either the filled DataSet or an int
 * status. The read methods rename result tables to "rootNode" and "address" so callers can find
 * them by name. AddEditBuyer turns the buyer's address list into a DataTable sent as one
 * parameter. ToDataTable is a separate reflection helper that copies any list into a DataTable.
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
    /// <summary>
    /// The class has no fields, so calls share no state of their own beyond what SQLHelpers keeps.
    /// </summary>
    public static class Buyer
    {
        public static async Task<DataSet> GetAllBuyer(BuyerSearchModel buyerModel)
        {

            // ExecuteCommand supplies the connection to this lambda, and the DataSet the lambda
            // returns becomes the task's result.
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) => {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                // Null or empty search text is sent as DBNull, so the procedure receives SQL NULL
                // rather than an empty string. The sort column below is handled the same way.
                if (string.IsNullOrEmpty(buyerModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", System.DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", buyerModel.SearchedFilterText));
                if (string.IsNullOrEmpty(buyerModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", System.DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", buyerModel.SortColumn));
                // SortDirection is sent under the name @pSortColumnIndex. Neither it nor the page
                // values below are checked here, so the procedure alone decides what they mean.
                sParams.Add(new SqlParameter("@pSortColumnIndex", buyerModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", buyerModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", buyerModel.PageSize));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetBuyers]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The DataSet created above is replaced by the one FillRecordsAsync returns.
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // The table is renamed only when a result set came back, because Tables[0] on an
                // empty DataSet would throw.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        public static async Task<DataSet> GetBuyerByID(int profileID)
        {

            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) => {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetBuyerByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Unlike the list query, the first table is renamed only when it has rows. An ID
                // with no match leaves it under whatever name the fill gave it, which lets callers
                // tell the two cases apart.
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";
                // A second result set, when present, is named "address" even if it is empty.
                if (ds.Tables.Count > 1)
                    ds.Tables[1].TableName = "address";
                return ds;
            });
        }

        public static async Task<DataSet> GetBuyerFavourites(int profileID)
        {

            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) => {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetBuyerFavourite]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        public static async Task<int> AddEditBuyer(User Buyer, string fullName)
        {
            // This table's column order and types set the shape of the @pAddress parameter. Rows
            // are added by position, so the Add call below must list values in the same order.
            var dtAddress = new DataTable();
            dtAddress.Columns.AddRange(new DataColumn[] { new DataColumn("addressTypeID", typeof(int)),
                                                          new DataColumn("countryID", typeof(int)),
                                                          new DataColumn("cityID",typeof(int)),
                                                          new DataColumn("postalCode", typeof(string)),
                                                          new DataColumn("address", typeof(string))});

            // A null or empty list still sends the zero-row table, so the procedure gets an empty
            // address set.
            if(Buyer.addressList!=null && Buyer.addressList.Count > 0)
            {
                foreach (UserAddress row in Buyer.addressList)
                {
                    dtAddress.Rows.Add(row.addressTypeID,row.countryID,row.cityID,row.postalCode,row.address);
                }
            }


        // dtAddress is built before the lambda and captured by it, so it is ready when the command
        // runs.
        return await SQLHelpers.ExecuteCommand<int>(async (con) => {
            DataSet ds = new DataSet();
            int result = 0;
            List<SqlParameter> sParams = new List<SqlParameter>();
            sParams.Add(new SqlParameter("@pProfileID", Buyer.profileID));
            sParams.Add(new SqlParameter("@pUsername", Buyer.username));
            sParams.Add(new SqlParameter("@pPassword", Buyer.password));
            sParams.Add(new SqlParameter("@pFirstName", Buyer.firstName));
            // Optional text fields (middle name, mobile, phone, photo) go as DBNull when null or
            // empty. Required ones such as first name and email are passed as given.
            if (string.IsNullOrEmpty(Buyer.middleName))
                sParams.Add(new SqlParameter("@pMiddleName", System.DBNull.Value));
            else
                sParams.Add(new SqlParameter("@pMiddleName", Buyer.middleName));
            sParams.Add(new SqlParameter("@pLastName", Buyer.lastName));
            if (string.IsNullOrEmpty(Buyer.mobile))
                sParams.Add(new SqlParameter("@pMobile", System.DBNull.Value));
            else
                sParams.Add(new SqlParameter("@pMobile", Buyer.mobile));
            if (string.IsNullOrEmpty(Buyer.phoneNumber))
                sParams.Add(new SqlParameter("@pPhoneNumber", System.DBNull.Value));
            else
                sParams.Add(new SqlParameter("@pPhoneNumber", Buyer.phoneNumber));
            sParams.Add(new SqlParameter("@pTitleID", Buyer.titleID));
            sParams.Add(new SqlParameter("@pGenderID", Buyer.genderID));
            sParams.Add(new SqlParameter("@pMaritalStatusID", Buyer.maritalStatusID));
            sParams.Add(new SqlParameter("@pCountryID", Buyer.countryID));
            // DOB is nullable, and a missing date is sent as DBNull.
            if (!Buyer.DOB.HasValue)
                sParams.Add(new SqlParameter("@pDOB", System.DBNull.Value));
            else
                sParams.Add(new SqlParameter("@pDOB", Buyer.DOB));
            if (string.IsNullOrEmpty(Buyer.profilePhoto))
                sParams.Add(new SqlParameter("@pProfilePhoto", System.DBNull.Value));
            else
                sParams.Add(new SqlParameter("@pProfilePhoto", Buyer.profilePhoto));
            sParams.Add(new SqlParameter("@pEmail", Buyer.email));
            // The fullName argument is recorded as the modifier, not any field of the buyer.
            sParams.Add(new SqlParameter("@pModifiedby", fullName));
            sParams.Add(new SqlParameter("@pAddress", dtAddress));

            SqlCommand sCommand = new SqlCommand("[Profile].[uspInsertUpdateBuyer]", con);
            sCommand.CommandType = CommandType.StoredProcedure;
            SQLHelpers.AttachParameters(sCommand, sParams);
            // The result defaults to 1 before the fill. If the procedure returns no result set,
            // the method returns 1.
            result = 1;
            ds=await SQLHelpers.FillRecordsAsync(sCommand);
            if (ds.Tables.Count > 0)
                result = int.Parse(ds.Tables[0].Rows[0][0].ToString());
            return result;
        });
        }

        public static async Task<int> MarkBuyerActive(int profileID,bool isActive,int adminProfileID)
        {
            // The scalar result is discarded. A return of 1 only means ExecuteScalarAsync
            // completed without throwing.
            return await SQLHelpers.ExecuteCommand<int>(async (con) => {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                sParams.Add(new SqlParameter("@pAdminProfileID", adminProfileID));
                // The bool goes to @pIsActive, so one method both activates and deactivates a
                // buyer.
                sParams.Add(new SqlParameter("@pIsActive", isActive));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspMarkBuyerActive]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        public static async Task<int> DeleteBuyer(int profileID,int modifiedBy)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) => 
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                // The modifiedBy argument is sent as @pAdminProfileID, the same name
                // MarkBuyerActive uses for the acting admin.
                sParams.Add(new SqlParameter("@pAdminProfileID", modifiedBy));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspDeleteBuyerProfile]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // As in MarkBuyerActive, the scalar is ignored and 1 is returned once the call
                // completes.
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        public static DataTable ToDataTable<T>(List<T> items)
        {
            // The table is named after T's type name, for example "UserAddress" for a
            // List<UserAddress>.
            DataTable dataTable = new DataTable(typeof(T).Name);

            //Get all the properties
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                //Defining type of data column gives proper data table 
                var type = (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) ? Nullable.GetUnderlyingType(prop.PropertyType) : prop.PropertyType);
                //Setting column names as Property names
                dataTable.Columns.Add(prop.Name, type);
            }
            foreach (T item in items)
            {
                // Values are read in the same order as Props, which is the order the columns were
                // added, so each value lands in its matching column.
                var values = new object[Props.Length];
                for (int i = 0; i < Props.Length; i++)
                {
                    //inserting property values to datatable rows
                    values[i] = Props[i].GetValue(item, null);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }
    }
}
