/*
 * Reads and changes product sub-categories through stored procedures in the Product schema. Each
 * method builds its parameter list from an ID or an entity object, runs the procedure on the
 * connection SQLHelpers.ExecuteCommand supplies, and returns either the raw DataSet or an integer
 * status. The reads hand back their tables with table 0 named rootNode. The writes that only
 * change state run the command with ExecuteScalarAsync, ignore whatever it returns, and report 1
 * once the await finishes.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DAL
{
    public static class SubCategory
    {
        /// <summary>
        /// Fetches one page of sub-categories, filtered by text and sorted as the search model
        /// asks. Null or empty search text and sort column are sent as NULL, so the procedure sees
        /// no filter and no sort column rather than an empty string.
        /// </summary>
        public static async Task<DataSet> GetAllSubCategories(Entity.SubCategorySearchModel SubCategorySearchModel)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
        {
            DataSet ds = new DataSet();

            #region Parameters

            List<SqlParameter> sParams = new List<SqlParameter>();
            if (string.IsNullOrEmpty(SubCategorySearchModel.SearchedFilterText))
                sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
            else
                sParams.Add(new SqlParameter("@pSearchText", SubCategorySearchModel.SearchedFilterText));

            if (string.IsNullOrEmpty(SubCategorySearchModel.SortColumn))
                sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
            else
                sParams.Add(new SqlParameter("@pSortColumn", SubCategorySearchModel.SortColumn));

            // SortDirection is sent under the name @pSortColumnIndex. Page number and page size go
            // through as given, with no range checks here.
            sParams.Add(new SqlParameter("@pSortColumnIndex", SubCategorySearchModel.SortDirection));
            sParams.Add(new SqlParameter("@pPageNumber", SubCategorySearchModel.PageNumber));
            sParams.Add(new SqlParameter("@pPageSize", SubCategorySearchModel.PageSize));


            #endregion

            #region Command

            SqlCommand sCommand = new SqlCommand("[Product].[uspGetSubCategories]", con);
            sCommand.CommandType = CommandType.StoredProcedure;
            SQLHelpers.AttachParameters(sCommand, sParams);
            ds = await SQLHelpers.FillRecordsAsync(sCommand);

            #endregion

            // Only table 0 is renamed. Any further result sets keep their default names.
            if (ds.Tables.Count > 0)
                ds.Tables[0].TableName = "rootNode";

            return ds;
        });
        }

        /// <summary>
        /// Fetches a single sub-category by its ID and returns the DataSet with table 0 named
        /// rootNode when present.
        /// </summary>
        public static async Task<DataSet> GetSubCategoryByID(int SubCategoryID)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
         {
             DataSet ds = new DataSet();

             #region Parameters

             List<SqlParameter> sParams = new List<SqlParameter>();
             sParams.Add(new SqlParameter("@pSubCategoryID", SubCategoryID));


             #endregion

             #region Command

             SqlCommand sCommand = new SqlCommand("[Product].[uspGetSubCategoryByID]", con);
             sCommand.CommandType = CommandType.StoredProcedure;
             SQLHelpers.AttachParameters(sCommand, sParams);
             ds = await SQLHelpers.FillRecordsAsync(sCommand);

             #endregion

             if (ds.Tables.Count > 0)
                 ds.Tables[0].TableName = "rootNode";

             return ds;
         });
        }

        public static async Task<int> AddEditSubCategory(Entity.SubCategory SubCategory)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pSubCategoryID", SubCategory.subCategoryID));
                sParams.Add(new SqlParameter("@pCategoryID", SubCategory.categoryID));
                sParams.Add(new SqlParameter("@pName", SubCategory.name));
                sParams.Add(new SqlParameter("@pDescription", SubCategory.description));
                sParams.Add(new SqlParameter("@pProfileID", SubCategory.createdBy));


                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[Product].[uspInsertUpdateSubCategory]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // 1 stands as the answer when the procedure returns no result set, as in the other
                // save methods.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion

                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        public static async Task<int> MarkSubCategoryActive(Entity.SubCategory subCategory)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;

                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pSubCategoryID", subCategory.subCategoryID));
                sParams.Add(new SqlParameter("@pProfileID", subCategory.modifiedBy));
                sParams.Add(new SqlParameter("@pIsActive", subCategory.isActive));

                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[Product].[uspMarkSubCategoryActive]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();

                result = 1;

                #endregion

                return result;
            });
        }

        public static async Task<int> DeleteSubCategory(Entity.SubCategory SubCategory)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                int result = 0;

                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pSubCategoryID", SubCategory.subCategoryID));
                sParams.Add(new SqlParameter("@pProfileID", SubCategory.modifiedBy));

                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[Product].[uspDeleteSubCategory]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();

                result = 1;

                #endregion

                return result;
            });
        }
    }
}
