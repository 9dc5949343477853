/*
 * Reads lookup data (food categories, categories and order statuses) from SQL Server into entity
 * objects. Each method opens its own connection from the passed connection string, runs one query
 * and copies columns onto a new object. A column holding DBNull is skipped, so that property keeps
 * its default. Rows flagged isdeleted are filtered out in SQL. The two seller category lists match
 * categories against the comma-separated Category column of meals or deals, then call the matching
 * count method for every row returned. Single-item getters return an empty object instead of null
 * when nothing matches.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace DAL.Helper
{
    /// <summary>
    /// Holds no fields or shared state, so every call depends only on its arguments and the
    /// database, and any instance can serve any connection string.
    /// </summary>
    public class LookupHelper
    {
        //food categories
        public List<FoodCategory> ListFoodCategory(String con)
        {
            // Only rows with isdeleted = 0 come back; soft-deleted food categories never reach the
            // list.
            var query = "select * from [Product].[tblFoodCategory] where isdeleted = 0";
            List<FoodCategory> list = new List<FoodCategory>();
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    FoodCategory row = new FoodCategory();
                    // Each column is checked against DBNull before conversion, because
                    // Convert.ToInt32 would throw on DBNull; a missing column name throws from the
                    // reader indexer instead.
                    if (reader["FoodCategoryID"] != System.DBNull.Value)
                    {
                        row.FoodCategoryID = Convert.ToInt32(reader["FoodCategoryID"]);
                    }
                    if (reader["name"] != System.DBNull.Value)
                    {
                        row.name = Convert.ToString(reader["name"]);
                    }
                    if (reader["description"] != System.DBNull.Value)
                    {
                        row.description = Convert.ToString(reader["description"]);
                    }
                    // The row is added even when every column was null, so the list length always
                    // equals the number of rows read.
                    list.Add(row);
                }
            }
            return list;
        }
        /// <summary>
        /// Returns a FoodCategory whose properties stay at their defaults when no row matches the
        /// ID; callers must check the fields rather than test for null.
        /// </summary>
        public FoodCategory GetFoodCategoryByID(int Id, String con)
        {
            var query = "select * from [Product].[tblFoodCategory] where isdeleted = 0 and FoodCategoryID = @Id ";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@Id", Id);
                conn.Open();
                FoodCategory row = new FoodCategory();
                SqlDataReader reader = cmd.ExecuteReader();
                // The same object is reused on every pass, so if several rows matched, the last
                // row's non-null columns would win and its null columns would leave the earlier
                // values.
                while (reader.Read())
                {
                    if (reader["FoodCategoryID"] != System.DBNull.Value)
                    {
                        row.FoodCategoryID = Convert.ToInt32(reader["FoodCategoryID"]);
                    }
                    if (reader["name"] != System.DBNull.Value)
                    {
                        row.name = Convert.ToString(reader["name"]);
                    }
                    if (reader["description"] != System.DBNull.Value)
                    {
                        row.description = Convert.ToString(reader["description"]);
                    }
                }
                return row;
            }
        }

        //Category
        public Category GetCategoryByID(int Id, String con)
        {
            var query = "select * from [Product].[tblCategory] where isdeleted = 0 and CategoryID = @Id ";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@Id", Id);
                conn.Open();
                // Created before reading so the method never returns null; with no match the
                // caller gets a Category with only default values.
                Category row = new Category();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["CategoryID"] != System.DBNull.Value)
                    {
                        // The check uses "CategoryID" and the read uses "categoryID";
                        // SqlDataReader falls back to a case-insensitive name match, so both
                        // resolve to the same column.
                        row.categoryID = Convert.ToInt32(reader["categoryID"]);
                    }
                    if (reader["name"] != System.DBNull.Value)
                    {
                        row.name = Convert.ToString(reader["name"]);
                    }
                    if (reader["description"] != System.DBNull.Value)
                    {
                        row.description = Convert.ToString(reader["description"]);
                    }
                }
                return row;
            }
        }
        //All categories
        public List<Category> ListCategories(String con)
        {
            var query = "select * from [Product].[tblCategory] where isdeleted = 0";
            List<Category> list = new List<Category>();
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Category row = new Category();
                    if (reader["CategoryID"] != System.DBNull.Value)
                    {
                        row.categoryID = Convert.ToInt32(reader["categoryID"]);
                    }
                    if (reader["name"] != System.DBNull.Value)
                    {
                        row.name = Convert.ToString(reader["name"]);
                    }
                    if (reader["description"] != System.DBNull.Value)
                    {
                        row.description = Convert.ToString(reader["description"]);
                    }
                    list.Add(row);
                }
            }
            return list;
        }
        //All category 
        public List<Category> ListCategoriesBySellerForMeal(int SellerID, String con)
        {
            // Meal.Category holds category IDs as text such as "3,7"; string_split turns that into
            // "3" and "7", and categoryID is cast to varchar so it can be compared with them.
            // DISTINCT keeps a category that appears in several meals from being listed twice.
            // Values keep any spaces, so "3, 7" yields " 7", which does not equal "7".
            var query = @"select distinct(cat.categoryID), cat.name,cat.description from [Product].[tblCategory] cat inner join [Product].[tblMeal] sel
                         on Convert(varchar(100),cat.categoryID) IN (select value from string_split(sel.Category,','))
                         where sel.isdeleted = 0 and sel.profileID = @SellerID";
            List<Category> list = new List<Category>();
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@SellerID", SellerID);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Category row = new Category();
                    if (reader["CategoryID"] != System.DBNull.Value)
                    {
                        row.categoryID = Convert.ToInt32(reader["categoryID"]);
                        // Runs a separate count query, on a second connection, for every category
                        // read, while this reader is still open. A seller with ten categories
                        // therefore costs eleven queries. TotalRecords is left unset when
                        // categoryID is null.
                        row.TotalRecords = GetSellerCategoriesCountForMeal(row.categoryID.Value, SellerID, con);
                    }
                    if (reader["name"] != System.DBNull.Value)
                    {
                        row.name = Convert.ToString(reader["name"]);
                    }
                    if (reader["description"] != System.DBNull.Value)
                    {
                        row.description = Convert.ToString(reader["description"]);
                    }
                    list.Add(row);
                }
            }
            return list;
        }
        //count categories for meal search.
        public int GetSellerCategoriesCountForMeal(int CategoryID, int SellerID, String con)
        {
            // Counts the seller's non-deleted meals whose Category list contains this ID. For
            // example, if the meals have "3,7" and "3", category 3 counts 2 and category 7 counts
            // 1. Only the meal's isdeleted flag is tested here, not the category's.
            var query = @"select Count(*) As TotalRecords from [Product].[tblCategory] cat inner join[Product].[tblMeal] sel
                         on Convert(varchar(100),cat.categoryID) IN (select value from string_split(sel.Category,',')) where sel.isdeleted = 0 and cat.categoryID = @CategoryID and sel.ProfileID = @SellerID";
            using (SqlConnection conn = new SqlConnection(con))
            {
                // Starts at 0 and stays 0 unless a non-null TotalRecords is read; COUNT(*) returns
                // one row even when nothing matches, so the result is then 0.
                Int32 count = 0;
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@CategoryID", CategoryID);
                cmd.Parameters.AddWithValue("@SellerID", SellerID);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["TotalRecords"] != System.DBNull.Value)
                    {
                        count = Convert.ToInt32(reader["TotalRecords"]);
                    }
                }
                return count;
            }
        }

        //All category 
        public List<Category> ListCategoriesBySellerForDeal(int SellerID, String con)
        {
            // Works the same way as the meal query but matches against the Category column of
            // tblDeal, so a category used only by meals does not appear here.
            var query = @"select distinct(cat.categoryID), cat.name,cat.description from [Product].[tblCategory] cat inner join [Product].[tblDeal] sel
                         on Convert(varchar(100),cat.categoryID) IN (select value from string_split(sel.Category,',')) where sel.isdeleted = 0 and sel.profileID = @SellerID";
            List<Category> list = new List<Category>();
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@SellerID", SellerID);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Category row = new Category();
                    if (reader["CategoryID"] != System.DBNull.Value)
                    {
                        row.categoryID = Convert.ToInt32(reader["categoryID"]);
                        // Fills TotalRecords from the deal count, not the meal count, so the
                        // number reflects how many of the seller's deals use the category.
                        row.TotalRecords = GetSellerCategoriesCountForDeal(row.categoryID.Value, SellerID, con);
                    }
                    if (reader["name"] != System.DBNull.Value)
                    {
                        row.name = Convert.ToString(reader["name"]);
                    }
                    if (reader["description"] != System.DBNull.Value)
                    {
                        row.description = Convert.ToString(reader["description"]);
                    }
                    list.Add(row);
                }
            }
            return list;
        }
        //count categories for deal search.
        public int GetSellerCategoriesCountForDeal(int CategoryID, int SellerID, String con)
        {
            // Counts the seller's non-deleted deals listing this category, using the same
            // comma-split matching as the meal count.
            var query = @"select Count(*) As TotalRecords from [Product].[tblCategory] cat inner join[Product].[tblDeal] sel
                         on Convert(varchar(100),cat.categoryID) IN (select value from string_split(sel.Category,',')) where sel.isdeleted = 0 and cat.categoryID = @CategoryID and sel.ProfileID = @SellerID";
            using (SqlConnection conn = new SqlConnection(con))
            {
                // Holds the value returned to the caller; it remains 0 when the count column comes
                // back as DBNull.
                Int32 count = 0;
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@CategoryID", CategoryID);
                cmd.Parameters.AddWithValue("@SellerID", SellerID);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    if (reader["TotalRecords"] != System.DBNull.Value)
                    {
                        count = Convert.ToInt32(reader["TotalRecords"]);
                    }
                }
                return count;
            }
        }

       //get ordersStatuses
        public List<Statuses> OrderStatuses(String con)
        {
            // Maps the orderStatusID column onto statusID and the status column onto statusName;
            // the column names differ from the property names, so renaming either side must keep
            // this mapping in step.
            var query = "select * from [Lookup].[tblOrderStatus] where isdeleted = 0";
            List<Statuses> list = new List<Statuses>();
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Statuses row = new Statuses();
                    if (reader["orderStatusID"] != System.DBNull.Value)
                    {
                        row.statusID = Convert.ToInt32(reader["orderStatusID"]);
                    }
                    if (reader["status"] != System.DBNull.Value)
                    {
                        row.statusName = Convert.ToString(reader["status"]);
                    }
                    list.Add(row);
                }
            }
            return list;
        }
        /// <summary>
        /// With no match, the returned Statuses has statusID and statusName at their defaults
        /// rather than being null.
        /// </summary>
        public Statuses GetOrderStatusByID(int StatusID, String con)
        {
            var query = "select * from [Lookup].[tblOrderStatus] where isdeleted = 0 and OrderStatusID = @StatusID";

            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@StatusID", StatusID);
                conn.Open();
                Statuses row = new Statuses();
                SqlDataReader reader = cmd.ExecuteReader();
                // The single row expected for the ID is copied onto the object created above;
                // extra rows would overwrite it in order.
                while (reader.Read())
                {
                    if (reader["orderStatusID"] != System.DBNull.Value)
                    {
                        row.statusID = Convert.ToInt32(reader["orderStatusID"]);
                    }
                    if (reader["status"] != System.DBNull.Value)
                    {
                        row.statusName = Convert.ToString(reader["status"]);
                    }
                }
                return row;
            }
        }
    }
}
