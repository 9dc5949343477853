/*
 * Runs deal-related stored procedures in the [Product] schema and returns their raw DataSets or
 * integer status codes. Each method passes a lambda to SQLHelpers.ExecuteCommand, which supplies
 * the connection. The lambda collects SqlParameters, builds a stored-procedure SqlCommand on that
 * connection and attaches the parameters. It then either fills a DataSet, renaming the first table
 * "rootNode", or executes a scalar and reports 1. Empty strings and zero seller IDs are sent as
 * NULL. AddEditDeal also packs the deal's items into a DataTable that is sent as a table-valued
 * parameter.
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
    public static class Deal
    {
        /// <summary>
        /// Returns one page of deals matching the search text, seller, sort column and direction in
        /// the model, with the first result table renamed "rootNode".
        /// </summary>
        public static async Task<DataSet> GetAllDeals(DealSearchModel DealSearchModel)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();
                var sParams = new List<SqlParameter>();

                // Null and "" both become NULL, so the procedure sees a single "no search" value
                // either way.
                if (string.IsNullOrEmpty(DealSearchModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", DealSearchModel.SearchedFilterText));

                // A sellerID of 0 means no seller filter and is sent as NULL; any other value,
                // such as 7, passes through unchanged.
                if(DealSearchModel.sellerID == 0)
                    sParams.Add(new SqlParameter("@pSellerID", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSellerID", DealSearchModel.sellerID));

                sParams.Add(new SqlParameter("@pSortColumnIndex", DealSearchModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", DealSearchModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", DealSearchModel.PageSize));

                // As with the search text, an empty sort column is sent as NULL.
                if (string.IsNullOrEmpty(DealSearchModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", DealSearchModel.SortColumn));

                SqlCommand sCommand = new SqlCommand("[Product].[uspGetDeals]", con);
                sCommand.CommandType = CommandType.StoredProcedure;

                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // If the procedure returns no result set, the DataSet comes back with no tables
                // and nothing is renamed.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }


        /// <summary>
        /// Fetches one deal and its items, expecting the deal in the first result table and the
        /// items in the second.
        /// </summary>
        public static async Task<DataSet> GetDealByID(int DealID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();
                var sParams = new List<SqlParameter>();

                sParams.Add(new SqlParameter("@pDealID", DealID));
                SqlCommand sCommand = new SqlCommand("[Product].[uspGetDealByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;

                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // The first table is renamed only when it has at least one row. For an unknown
                // DealID it keeps whatever name the fill gave it, while a second table, if
                // present, is still named "items" even when empty.
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";

                if (ds.Tables.Count > 1)
                    ds.Tables[1].TableName = "items";

                return ds;
            });
        }

        /// <summary>
        /// Returns the item rows of the given deal as a single table named "rootNode".
        /// </summary>
        public static async Task<DataSet> GetDealItemByID(int DealID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();
                var sParams = new List<SqlParameter>();

                sParams.Add(new SqlParameter("@pDealID", DealID));
                SqlCommand sCommand = new SqlCommand("[Product].[uspGetDealItemByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;

                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";


                return ds;
            });
        }

        public static async Task<DataSet> GetSellerMealItems(int SellerID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();
                var sParams = new List<SqlParameter>();

                // The seller's ID is passed to the procedure under the @pProfileID name.
                sParams.Add(new SqlParameter("@pProfileID", SellerID));
                SqlCommand sCommand = new SqlCommand("[Product].[uspGetSellerMealItems]", con);
                sCommand.CommandType = CommandType.StoredProcedure;

                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Sets the deal's active flag, recording deal.modifiedBy as the acting profile.
        /// </summary>
        public static async Task<int> MarkDealActive(Entity.Deal deal)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                var sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pDealID", deal.dealID));
                sParams.Add(new SqlParameter("@pProfileID", deal.modifiedBy));
                sParams.Add(new SqlParameter("@pIsActive", deal.isActive));

                SqlCommand sCommand = new SqlCommand("[Product].[uspMarkDealActive]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The scalar the procedure returns is discarded. 1 is set only after this call
                // completes without throwing, so it means the call ran, not that a row changed.
                await sCommand.ExecuteScalarAsync();
                result = 1;

                return result;
            });
        }

        /// <summary>
        /// Deletes the deal, passing deal.modifiedBy as the acting profile, and returns 1 once the
        /// call completes.
        /// </summary>
        public static async Task<int> DeleteDeal(Entity.Deal deal)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                var sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pDealID", deal.dealID));
                sParams.Add(new SqlParameter("@pProfileID", deal.modifiedBy));

                SqlCommand sCommand = new SqlCommand("[Product].[uspDeleteDeal]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;

                return result;
            });
        }

        /// <summary>
        /// Inserts or updates a deal together with its item list in one procedure call and returns
        /// the integer the procedure reports.
        /// </summary>
        public static async Task<int> AddEditDeal(Entity.Deal Deal, string fullName)
        {
            // Built before a connection is requested. The four columns, in this order, make up the
            // rows of the @pDealItems table-valued parameter, and SQL Server matches them to the
            // table type by position.
            DataTable dtDealItems = new DataTable();

            dtDealItems.Columns.AddRange(new DataColumn[] {
                new DataColumn("itemID",typeof(int)),
                new DataColumn("dealID",typeof(int)),
                new DataColumn("mealID",typeof(int)),
                new DataColumn("isDeleted",typeof(bool)),
            });

            // A null or empty item list still sends a table with these columns and zero rows.
            if (Deal.dealItemList != null && Deal.dealItemList.Count > 0)
            {
                foreach(DealItem row in Deal.dealItemList)
                    dtDealItems.Rows.Add(
                        new object[] 
                        {
                            row.itemID,
                            row.dealID,
                            row.mealID,
                            row.isDeleted
                        }
                    );
            }

            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                
                var sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", Deal.profileID));
                sParams.Add(new SqlParameter("@pDealID", Deal.dealID));
                sParams.Add(new SqlParameter("@pServing", Deal.serving));
                sParams.Add(new SqlParameter("@pIsFeatured", Deal.isFeatured));
                sParams.Add(new SqlParameter("@pPrice", Deal.Price));
                sParams.Add(new SqlParameter("@pIsActive", Deal.isActive));

                // Empty photo, title and description values are sent as NULL, not as empty text.
                if (string.IsNullOrEmpty(Deal.photo))
                    sParams.Add(new SqlParameter("@pPhoto", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pPhoto", Deal.photo));

                if (string.IsNullOrEmpty(Deal.title))
                    sParams.Add(new SqlParameter("@pTitle", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pTitle", Deal.title));

                if (string.IsNullOrEmpty(Deal.description))
                    sParams.Add(new SqlParameter("@pDescription", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pDescription", Deal.description));

                sParams.Add(new SqlParameter("@pModifiedby", Deal.modifiedBy));
                // Giving a DataTable as the value makes SqlClient send this parameter as a
                // table-valued parameter.
                sParams.Add(new SqlParameter("@pDealItems", dtDealItems));

                SqlCommand sCommand = new SqlCommand("[Product].[uspInsertUpdateDeal]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The result is set to 1 before the fill, so a procedure that returns no result
                // set yields 1.
                result = 1;

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // When a table comes back, it must have a first row, since Rows[0] throws on an
                // empty table. Its first cell is read through ToString and int.Parse: a cell
                // holding 42 gives 42, while a NULL cell gives "" and int.Parse throws.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }
        /// <summary>
        /// Converts a list into a DataTable named after T, with one column per public instance
        /// property and one row per item.
        /// </summary>
        public static DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);

            //Get all the properties  
            System.Reflection.PropertyInfo[] Props = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.PropertyInfo prop in Props)
            {
                //Setting column names as Property names  
                Type tCol = (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>)) ? Nullable.GetUnderlyingType(prop.PropertyType) : prop.PropertyType;

                dataTable.Columns.Add(prop.Name, tCol);
            }
            // An empty list gives a table with columns and no rows; a null list throws here.
            foreach (T item in items)
            {
                var values = new object[Props.Length];
                // Values are read in the same order as Props, so each value lands in the column
                // added for its own property.
                for (int i = 0; i < Props.Length; i++)
                {
                    //inserting property values to datatable rows  
                    values[i] = Props[i].GetValue(item, null);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }

        /// <summary>
        /// Pages through deals matching the search, seller and sort settings of a MealSearchModel,
        /// using a separate procedure from GetAllDeals, and names the first table "rootNode".
        /// </summary>
        public static async Task<DataSet> GetAllSellerDeals(MealSearchModel MealSearchModel)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();
                var sParams = new List<SqlParameter>();

                if (string.IsNullOrEmpty(MealSearchModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", MealSearchModel.SearchedFilterText));

                if (string.IsNullOrEmpty(MealSearchModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", MealSearchModel.SortColumn));

                // Seller 0 means no seller filter and is sent as NULL.
                if (MealSearchModel.sellerID == 0)
                    sParams.Add(new SqlParameter("@pSellerID", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSellerID", MealSearchModel.sellerID));

                sParams.Add(new SqlParameter("@pSortColumnIndex", MealSearchModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", MealSearchModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", MealSearchModel.PageSize));

                

                SqlCommand sCommand = new SqlCommand("[Product].[uspGetAllSellerDeals]", con);
                sCommand.CommandType = CommandType.StoredProcedure;

                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // With no result set, the DataSet is returned without tables.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }
    }


}
