/*
 * Reads and writes meal items through SQL Server stored procedures in the Product and Lookup
 * schemas. Each method passes SQLHelpers.ExecuteCommand a delegate that takes a SqlConnection. The
 * delegate builds a list of SqlParameter values, attaches them to a stored-procedure command, and
 * then either fills a DataSet or runs the command only for its effect. Read methods rename the
 * returned tables so callers can find them by name rather than by index. Write methods return an
 * int status. The class is static with no fields, so no state carries over between calls.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace DAL
{
    public static class Meal
    {
        /// <summary>
        /// Runs a paged, filtered meal search. Empty filter strings and a seller ID of 0 are sent
        /// as DBNull rather than as values, while page number, page size and category ID are always
        /// sent exactly as the model holds them.
        /// </summary>
        public static async Task<DataSet> GetAllMealItems(MealSearchModel MealSearchModel)
        {

            return await SQLHelpers.ExecuteCommand<DataSet>(async delegate (SqlConnection con)
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                if (string.IsNullOrEmpty(MealSearchModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else sParams.Add(new SqlParameter("@pSearchText", MealSearchModel.SearchedFilterText));
                // A seller ID of 0 means no seller was chosen, so DBNull is sent instead of 0. Any
                // non-zero ID, such as 7, is passed through unchanged.
                if (MealSearchModel.sellerID == 0)
                    sParams.Add(new SqlParameter("@pSellerID", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSellerID", MealSearchModel.sellerID));

                // The model's SortDirection is what gets bound to @pSortColumnIndex.
                sParams.Add(new SqlParameter("@pSortColumnIndex", MealSearchModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", MealSearchModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", MealSearchModel.PageSize));
                sParams.Add(new SqlParameter("@pCategoryID", MealSearchModel.CategoryID));
                if (string.IsNullOrEmpty(MealSearchModel.title))
                    sParams.Add(new SqlParameter("@pTitle", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pTitle", MealSearchModel.title));
                if (string.IsNullOrEmpty(MealSearchModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", MealSearchModel.SortColumn));
                // IsFeatured is a three-way code: 2 sends DBNull, 1 sends true and 0 sends false.
                // Any other value, such as 3, adds no @pIsFeatured parameter at all.
                if (MealSearchModel.IsFeatured == 2)
                    sParams.Add(new SqlParameter("@pIsFeatured", DBNull.Value));
                else if (MealSearchModel.IsFeatured == 1)
                    sParams.Add(new SqlParameter("@pIsFeatured", true));
                else if (MealSearchModel.IsFeatured == 0)
                    sParams.Add(new SqlParameter("@pIsFeatured", false));

                // Uses the same three-way code as IsFeatured, bound to the parameter name spelled
                // @pIsSpeaciality. A value outside 0 to 2 again adds no parameter.
                if (MealSearchModel.IsSpeciality == 2)
                    sParams.Add(new SqlParameter("@pIsSpeaciality", DBNull.Value));
                else if (MealSearchModel.IsSpeciality == 1)
                    sParams.Add(new SqlParameter("@pIsSpeaciality", true));
                else if (MealSearchModel.IsSpeciality == 0)
                    sParams.Add(new SqlParameter("@pIsSpeaciality", false));
                
                SqlCommand sCommand = new SqlCommand(@"[Product].[uspGetMealItems]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Only the first result set is renamed. A DataSet with no tables is returned as it
                // is, without error.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }

        /// <summary>
        /// Loads one meal together with its related rows. The procedure's result sets are named by
        /// position as rootNode, MealType, gallery and addOns.
        /// </summary>
        public static async Task<DataSet> GetMealItemByID(int MealID)
        {

            return await SQLHelpers.ExecuteCommand<DataSet>(async delegate (SqlConnection con)
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pMealID", MealID));
                SqlCommand sCommand = new SqlCommand(@"[Product].[uspGetMealItemByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Each rename is guarded by the table count, so a shorter result does not throw.
                // For example, two returned tables end up named rootNode and MealType, and nothing
                // else is renamed.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";
                if (ds.Tables.Count > 1)
                    ds.Tables[1].TableName = "MealType";
                if (ds.Tables.Count > 2)
                    ds.Tables[2].TableName = "gallery";
                if (ds.Tables.Count > 3)
                    ds.Tables[3].TableName = "addOns";
                return ds;
            });
        }

        /// <summary>
        /// Inserts or updates a meal through one procedure. The meal's type and gallery lists are
        /// packed into DataTables and sent as table-valued parameters next to the scalar fields.
        /// </summary>
        public static async Task<int> AddEditMealItem(Entity.Meal meal)
        {
            DataTable dtMealTypes = new DataTable();
            DataTable dtGallery = new DataTable();
            // Rows are added by position, so the values passed to Rows.Add must follow this column
            // order of ID, type ID, then deleted flag.
            dtMealTypes.Columns.AddRange(new DataColumn[3] { new DataColumn("mealTypeID", typeof(int)),
                                            new DataColumn("typeID", typeof(int)),
                                            new DataColumn("isDeleted",typeof(bool))});
            // A null or empty list still leaves a table with its columns and no rows, and that
            // empty table is sent to the procedure all the same.
            if (meal.MealTypesList != null && meal.MealTypesList.Count > 0)
            {
                foreach (var row in meal.MealTypesList)
                    dtMealTypes.Rows.Add(row.mealTypeID, row.typeID,row.isDeleted);
            }
            // Gallery rows are likewise positional: ID, file name, active flag, deleted flag.
            dtGallery.Columns.AddRange(new DataColumn[4] { new DataColumn("galleryID", typeof(int)),
                                            new DataColumn("filename", typeof(string)),
                                            new DataColumn("isActive",typeof(bool)),
                                            new DataColumn("isDeleted",typeof(bool))});
            if (meal.galleryItemList != null && meal.galleryItemList.Count > 0)
            {
                foreach (var row in meal.galleryItemList)
                    dtGallery.Rows.Add(row.galleryID, row.filename, row.isActive,row.isDeleted);
            }
            // Both tables are built before the delegate runs, and the delegate captures them for
            // use inside it.
            return await SQLHelpers.ExecuteCommand<int>(async delegate (SqlConnection con)
            {
                DataSet ds = new DataSet();
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pMealID", meal.mealID));
                sParams.Add(new SqlParameter("@pProfileID", meal.profileID));
                sParams.Add(new SqlParameter("@pSubCategoryID", meal.subCategoryID));
                sParams.Add(new SqlParameter("@pCategoryID", meal.categoryID));
                sParams.Add(new SqlParameter("@pTitle", meal.title));
                sParams.Add(new SqlParameter("@pDescription", meal.description));
                sParams.Add(new SqlParameter("@pPhoto", meal.photo));
                sParams.Add(new SqlParameter("@pServing", meal.serving));
                sParams.Add(new SqlParameter("@pIsSpeciality", meal.isSpeciality));
                sParams.Add(new SqlParameter("@pIsFeature", meal.isFeature));
                sParams.Add(new SqlParameter("@pPrice", meal.price));
                sParams.Add(new SqlParameter("@pIsActive", meal.isActive));
                sParams.Add(new SqlParameter("@pMonday", meal.monday));
                sParams.Add(new SqlParameter("@pTuesday", meal.tuesday));
                sParams.Add(new SqlParameter("@pWednesday", meal.wednesday));
                sParams.Add(new SqlParameter("@pThursday", meal.thursday));
                sParams.Add(new SqlParameter("@pFriday", meal.friday));
                sParams.Add(new SqlParameter("@pSaturday", meal.saturday));
                sParams.Add(new SqlParameter("@pSunday", meal.sunday));
                sParams.Add(new SqlParameter("@pModifiedBy", meal.modifiedBy));
                // Passing a DataTable as the value makes SqlClient treat these two as structured,
                // table-valued parameters.
                sParams.Add(new SqlParameter("@pMealTypes", dtMealTypes));
                sParams.Add(new SqlParameter("@pGalleryItems", dtGallery));
                
                SqlCommand sCommand = new SqlCommand(@"[Product].[uspInsertUpdateMeal]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The result stays 1 when the procedure returns no result set or no row. Otherwise
                // the first cell of the first row is parsed, so a returned "42" yields 42.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                return result;
            });
        }

        public static async Task<int> MarkMealActive(Entity.Meal meal)
        {
            return await SQLHelpers.ExecuteCommand<int>(async delegate (SqlConnection con)
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pMealID", meal.mealID));
                sParams.Add(new SqlParameter("@pProfileID", meal.modifiedBy));
                sParams.Add(new SqlParameter("@pIsActive", meal.isActive));
                SqlCommand sCommand = new SqlCommand(@"[Product].[uspMarkMealItemActive]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // Exceptions from this call are not caught here, so a failed command never reaches
                // the result = 1 line.
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        public static async Task<int> MarkMealFeatured(Entity.Meal meal)
        {
            return await SQLHelpers.ExecuteCommand<int>(async delegate (SqlConnection con)
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pMealID", meal.mealID));
                sParams.Add(new SqlParameter("@pProfileID", meal.modifiedBy));
                sParams.Add(new SqlParameter("@pIsActive", meal.isFeature));
                SqlCommand sCommand = new SqlCommand(@"[Product].[uspMarkMealItemFeatured]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        public static async Task<int> MarkMealSpeciality(Entity.Meal meal)
        {
            return await SQLHelpers.ExecuteCommand<int>(async delegate (SqlConnection con)
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pMealID", meal.mealID));
                sParams.Add(new SqlParameter("@pProfileID", meal.modifiedBy));
                sParams.Add(new SqlParameter("@pIsActive", meal.isSpeciality));
                SqlCommand sCommand = new SqlCommand(@"[Product].[uspMarkMealItemSpeciality]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }
        public static async Task<int> DeleteMeal(Entity.Meal meal)
        {
            return await SQLHelpers.ExecuteCommand<int>(async delegate (SqlConnection con)
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pMealID", meal.mealID));
                sParams.Add(new SqlParameter("@pProfileID", meal.modifiedBy));
                SqlCommand sCommand = new SqlCommand(@"[Product].[uspDeleteMealItem]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        /// <summary>
        /// Lists a seller's meals, paged. It handles empty strings and a seller ID of 0 the same
        /// way as GetAllMealItems, but has no category, title, featured or speciality filters. The
        /// parameters are added in a different order, which does not matter because
        /// stored-procedure parameters bind by name.
        /// </summary>
        public static async Task<DataSet> GetAllSellerMeals(MealSearchModel MealSearchModel)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async delegate (SqlConnection con)
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                if (string.IsNullOrEmpty(MealSearchModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", MealSearchModel.SearchedFilterText));
                if (string.IsNullOrEmpty(MealSearchModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", MealSearchModel.SortColumn));
                if (MealSearchModel.sellerID == 0)
                    sParams.Add(new SqlParameter("@pSellerID", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSellerID", MealSearchModel.sellerID));

                sParams.Add(new SqlParameter("@pSortColumnIndex", MealSearchModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", MealSearchModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", MealSearchModel.PageSize));
                SqlCommand sCommand = new SqlCommand(@"[Product].[uspGetAllSellerMeals]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }
        /// <summary>
        /// Fetches the add-ons for a sub-category. subCatID is sent unchanged, including 0, because
        /// this method does not map 0 to DBNull the way the seller ID is mapped elsewhere.
        /// </summary>
        public static async Task<DataSet> GetAllAddOns(int subCatID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async delegate (SqlConnection con)
            {
                DataSet ds = new DataSet();
                
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pSubCatID", subCatID)); 

                SqlCommand sCommand = new SqlCommand(@"[Lookup].[uspGetAllAddOns]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // As in the other list reads, only the first result set is named rootNode.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }


    }
}
