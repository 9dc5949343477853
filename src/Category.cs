/*
 * Data-access calls for category records. Each method gets an open connection from
 * SQLHelpers.ExecuteCommand, builds a stored-procedure command in the [Product] schema, attaches
 * parameters through AttachParameters and runs it. The two read methods fill a DataSet with
 * FillRecordsAsync and rename its first table to "rootNode". The three write methods return an
 * int. No state is shared between calls: each method opens and disposes its own connection, and
 * SQL errors or timeouts reach the caller as a plain Exception carrying only the message.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utilities;
namespace DAL
{
    public static class Category
    {
        /// <summary>
        /// Runs the paged, sorted category search. A null CategorySearchModel throws
        /// NullReferenceException inside the lambda, after the connection is already open.
        /// </summary>
        public static async Task<System.Data.DataSet> GetAllCategories(CategorySearchModel CategorySearchModel)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
           {
               System.Data.DataSet ds = new System.Data.DataSet();
               List<System.Data.SqlClient.SqlParameter> sParams = new List<System.Data.SqlClient.SqlParameter>();
               // Null and empty text both become DBNull, so the procedure sees SQL NULL.
               // Whitespace-only text such as " " is not empty and is sent as-is.
               if (String.IsNullOrEmpty(CategorySearchModel.SearchedFilterText))
                   sParams.Add(new System.Data.SqlClient.SqlParameter("@pSearchText", System.DBNull.Value));
               else
                   sParams.Add(new System.Data.SqlClient.SqlParameter("@pSearchText", CategorySearchModel.SearchedFilterText));
               if (String.IsNullOrEmpty(CategorySearchModel.SortColumn))
                   sParams.Add(new System.Data.SqlClient.SqlParameter("@pSortColumn", System.DBNull.Value));
               else
                   sParams.Add(new System.Data.SqlClient.SqlParameter("@pSortColumn", CategorySearchModel.SortColumn));
               // SortDirection is sent under @pSortColumnIndex with no null or range check, unlike
               // the two string filters above; page number and size are also passed through
               // unchanged.
               sParams.Add(new System.Data.SqlClient.SqlParameter("@pSortColumnIndex", CategorySearchModel.SortDirection));
               sParams.Add(new System.Data.SqlClient.SqlParameter("@pPageNumber", CategorySearchModel.PageNumber));
               sParams.Add(new System.Data.SqlClient.SqlParameter("@pPageSize", CategorySearchModel.PageSize));
               System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Product].[uspGetCategories]", con);
               sCommand.CommandType = System.Data.CommandType.StoredProcedure;
               sCommand.AttachParameters(sParams);
               ds = await sCommand.FillRecordsAsync();
               // A procedure that returns no result set leaves Tables empty, so the rename is
               // guarded. Only the first table becomes "rootNode".
               if (ds.Tables.Count > 0)
                   ds.Tables[0].TableName = "rootNode";
               return ds;
           });
        }
        /// <summary>
        /// Fetches one category by ID. The row count is not checked here, so callers must not
        /// assume the first table holds a row.
        /// </summary>
        public static async Task<System.Data.DataSet> GetCategoryByID(int categoryID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                List<System.Data.SqlClient.SqlParameter> sParams = new List<System.Data.SqlClient.SqlParameter>();
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pCategoryID", categoryID));
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Product].[uspGetCategoryByID]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                sCommand.AttachParameters(sParams);
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
        public static async Task<int> AddEditCategory(Entity.Category category)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                int result = 0;
                List<System.Data.SqlClient.SqlParameter> sParams = new List<System.Data.SqlClient.SqlParameter>();
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pCategoryID", category.categoryID));
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pName", category.name));
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pDescription", category.description));
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pProfileID", category.createdBy));

                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Product].[uspInsertUpdateCategory]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                sCommand.AttachParameters(sParams);
                result = 1;
                ds = await sCommand.FillRecordsAsync();
                if (ds.Tables.Count > 0)
                    result = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
                return result;
            });
        }
        public static async Task<int> MarkCategoryActive(Entity.Category category)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                int result = 0;
                List<System.Data.SqlClient.SqlParameter> sParams = new List<System.Data.SqlClient.SqlParameter>();
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pCategoryID", category.categoryID));
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pProfileID", category.modifiedBy));
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pIsActive", category.isActive));
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Product].[uspMarkCategoryActive]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                sCommand.AttachParameters(sParams);
                // The scalar is discarded, so the 1 returned below means only that no exception
                // was thrown, not how many rows changed.
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
        public static async Task<int> DeleteCategory(Entity.Category category)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                int result = 0;
                List<System.Data.SqlClient.SqlParameter> sParams = new List<System.Data.SqlClient.SqlParameter>();
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pCategoryID", category.categoryID));
                sParams.Add(new System.Data.SqlClient.SqlParameter("@pProfileID", category.modifiedBy));
                System.Data.SqlClient.SqlCommand sCommand = new System.Data.SqlClient.SqlCommand("[Product].[uspDeleteCategory]", con);
                sCommand.CommandType = System.Data.CommandType.StoredProcedure;
                sCommand.AttachParameters(sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
    }
}
