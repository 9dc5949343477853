/*
 * Reads and writes meal rows and their gallery images in SQL Server through ADO.NET, opening one
 * connection per call from the connection string that every method takes. The read methods map
 * columns to a Meal or Gallery by hand and skip DBNull, so the property keeps its default. Several
 * of them enrich each row with more lookups: the first gallery item through GetGalleryByMealID,
 * and a category name through LookupHelper, which gets the same connection string. Deletes are
 * soft and only set isDeleted to 1; the list and search queries filter on it, but GetMealByID does
 * not. GetAllFoods returns one page of a filtered search and GetAllFoodsCount applies the same
 * filters without paging to give the total, so the two must change together.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace DAL.Helper
{
    /// <summary>
    /// Holds no fields, so an instance carries no state between calls and a fresh one can be
    /// created wherever it is needed. Every method opens and disposes its own SqlConnection inside
    /// a using block.
    /// </summary>
    public class MealHelper
    {
        /// <summary>
        /// Loads one meal joined to its seller row, including a meal already marked deleted,
        /// because the query has no isDeleted filter. The inner join means a meal without a
        /// matching seller profile yields no row. In that case, as for an unknown id, the caller
        /// gets a new Meal holding only default values rather than null, so an unset mealID is the
        /// sign that nothing was found.
        /// </summary>
        public Meal GetMealByID(int MealID, string con)
        {
            // The seller's display title is aliased as sellertitle and is mapped to fullName
            // below; FolderID comes from the seller table.
            string query = string.Format("select *,seller.displaytitle as sellertitle,seller.FolderID from [Product].[tblMeal] meal join profile.tblseller seller on seller.profileID = meal.profileID where MealID = {0}", MealID);
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                Meal Detail = new Meal();
                // If the join ever yields more than one row, each row overwrites the same Detail,
                // so the last row's values are the ones returned.
                while (reader.Read())
                {

                    if (!(reader["mealID"] == DBNull.Value))
                    {
                        Detail.mealID = Convert.ToInt32(reader["mealID"]);
                    }
                    if (!(reader["profileID"] == DBNull.Value))
                    {
                        Detail.profileID = Convert.ToInt32(reader["profileID"]);
                    }
                    if (!(reader["title"] == DBNull.Value))
                    {
                        Detail.title = Convert.ToString(reader["title"]);
                    }
                    if (!(reader["description"] == DBNull.Value))
                    {
                        Detail.description = Convert.ToString(reader["description"]);
                    }
                    if (!(reader["photo"] == DBNull.Value))
                    {
                        Detail.photo = Convert.ToString(reader["photo"]);
                    }
                    // A null serving becomes 1, but a stored 0 is kept here, unlike
                    // ListMealBySellerID, which also turns 0 into 1.
                    if (!(reader["serving"] == DBNull.Value))
                    {
                        Detail.serving = Convert.ToInt32(reader["serving"]);
                    }
                    else
                        Detail.serving = 1;
                    if (!(reader["price"] == DBNull.Value))
                    {
                        Detail.price = Convert.ToString(reader["price"]);
                    }
                    // The mealTypeID column is carried in the FoodTypeID property, and InsertMeal
                    // and UpdateMeal write it back through the @FoodTypeID parameter.
                    if (!(reader["mealTypeID"] == DBNull.Value))
                    {
                        Detail.FoodTypeID = Convert.ToInt32(reader["mealTypeID"]);
                    }
                    // A null day flag leaves the Meal's default in place.
                    if (!(reader["monday"] == DBNull.Value))
                    {
                        Detail.monday = Convert.ToBoolean(reader["monday"]);
                    }
                    if (!(reader["tuesday"] == DBNull.Value))
                    {
                        Detail.tuesday = Convert.ToBoolean(reader["tuesday"]);
                    }
                    if (!(reader["wednesday"] == DBNull.Value))
                    {
                        Detail.wednesday = Convert.ToBoolean(reader["wednesday"]);
                    }
                    if (!(reader["thursday"] == DBNull.Value))
                    {
                        Detail.thursday = Convert.ToBoolean(reader["thursday"]);
                    }
                    if (!(reader["friday"] == DBNull.Value))
                    {
                        Detail.friday = Convert.ToBoolean(reader["friday"]);
                    }
                    if (!(reader["saturday"] == DBNull.Value))
                    {
                        Detail.saturday = Convert.ToBoolean(reader["saturday"]);
                    }
                    if (!(reader["sunday"] == DBNull.Value))
                    {
                        Detail.sunday = Convert.ToBoolean(reader["sunday"]);
                    }
                    if (!(reader["IngredientOne"] == DBNull.Value))
                    {
                        Detail.IngredientOne = Convert.ToString(reader["IngredientOne"]);
                    }
                    if (!(reader["IngredientTwo"] == DBNull.Value))
                    {
                        Detail.IngredientTwo = Convert.ToString(reader["IngredientTwo"]);
                    }
                    if (!(reader["IngredientThree"] == DBNull.Value))
                    {
                        Detail.IngredientThree = Convert.ToString(reader["IngredientThree"]);
                    }
                    if (!(reader["IngredientFour"] == DBNull.Value))
                    {
                        Detail.IngredientFour = Convert.ToString(reader["IngredientFour"]);
                    }
                    if (!(reader["CookingTime"] == DBNull.Value))
                    {
                        Detail.CookingTime = Convert.ToString(reader["CookingTime"]);
                    }
                    if (!(reader["DeliveryTime"] == DBNull.Value))
                    {
                        Detail.DeliveryTime = Convert.ToString(reader["DeliveryTime"]);
                    }
                    if (!(reader["Weight"] == DBNull.Value))
                    {
                        Detail.Weight = Convert.ToString(reader["Weight"]);
                    }
                    // Only the time of day survives the read: the stored date part, which
                    // InsertMeal and UpdateMeal set to the day of saving, is dropped.
                    // ToShortTimeString formats with the current culture, and that same culture
                    // parses the string again when the meal is saved.
                    if (!(reader["TimeFrom"] == DBNull.Value))
                    {
                        Detail.TimeFromString = Convert.ToDateTime(reader["TimeFrom"]).ToShortTimeString();
                    }
                    if (!(reader["TimeTo"] == DBNull.Value))
                    {
                        Detail.TimeToString = Convert.ToDateTime(reader["TimeTo"]).ToShortTimeString();
                    }
                    // The seller title lands in fullName here, whereas GetAllFoods and
                    // GetPopularFoods put the seller's title into displayTitle.
                    if (!(reader["sellertitle"] == DBNull.Value))
                    {
                        Detail.fullName = Convert.ToString(reader["sellertitle"]);
                    }
                    if (!(reader["FolderID"] == DBNull.Value))
                    {
                        Detail.FolderID = Convert.ToString(reader["FolderID"]);
                    }
                    // Category holds a comma-separated list of category ids, for example "3,7".
                    // Only the first id, 3, is looked up, to set DisplayCategory, while category
                    // keeps the whole raw string. An empty column splits into a single empty
                    // element and gives an empty DisplayCategory. A first element that isn't an
                    // integer makes Convert.ToInt32 throw a FormatException.
                    if (!(reader["Category"] == DBNull.Value))
                    {
                        string[] Catarray = Convert.ToString(reader["Category"]).Split(',');
                        if (!string.IsNullOrEmpty(Catarray[0]))
                        {
                            // The name of the returned object is read directly, so the lookup has
                            // to return an object for every id stored in this column.
                            var cat = new LookupHelper().GetCategoryByID(Convert.ToInt32(Catarray[0]), con);
                            Detail.DisplayCategory = cat.name;
                        }
                        else
                            Detail.DisplayCategory = "";
                        Detail.category = Convert.ToString(reader["Category"]);
                    }
                    
                }
                return Detail;
            }
        }

        /// <summary>
        /// Lists a seller's non-deleted meals, inactive ones included, since isActive is not
        /// filtered. SellerID is matched against the meal's profileID, the same key GetMealByID
        /// joins the seller table on. No seller or gallery data is read, so fullName, FolderID and
        /// gallery stay unset. Rows arrive in whatever order the server returns them.
        /// </summary>
        public List<Meal> ListMealBySellerID(int SellerID, string con)
        {
            string query = string.Format("select * from [Product].[tblMeal] where [profileID] = {0} and isdeleted = 0", SellerID);
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                List<Meal> Meals = new List<Meal>();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // A new Meal is created for each row, so no value carries over from the
                    // previous row when a column is null.
                    Meal Detail = new Meal();

                    if (!(reader["mealID"] == DBNull.Value))
                    {
                        Detail.mealID = Convert.ToInt32(reader["mealID"]);
                    }
                    if (!(reader["profileID"] == DBNull.Value))
                    {
                        Detail.profileID = Convert.ToInt32(reader["profileID"]);
                    }
                    if (!(reader["title"] == DBNull.Value))
                    {
                        Detail.title = Convert.ToString(reader["title"]);
                    }
                    if (!(reader["description"] == DBNull.Value))
                    {
                        Detail.description = Convert.ToString(reader["description"]);
                    }
                    if (!(reader["photo"] == DBNull.Value))
                    {
                        Detail.photo = Convert.ToString(reader["photo"]);
                    }
                    if (!(reader["serving"] == DBNull.Value))
                    {
                        Detail.serving = Convert.ToInt32(reader["serving"]);
                        // Both a null and a 0 serving become 1, so a meal listed here never
                        // reports a serving of 0 or null.
                        if (Detail.serving == 0)
                            Detail.serving = 1;
                    }
                    else
                        Detail.serving = 1;
                    if (!(reader["price"] == DBNull.Value))
                    {
                        Detail.price = Convert.ToString(reader["price"]);
                    }

                    if (!(reader["Weight"] == DBNull.Value))
                    {
                        Detail.Weight = Convert.ToString(reader["Weight"]);
                    }
                    if (!(reader["mealTypeID"] == DBNull.Value))
                    {
                        Detail.FoodTypeID = Convert.ToInt32(reader["mealTypeID"]);
                    }
                    if (!(reader["monday"] == DBNull.Value))
                    {
                        Detail.monday = Convert.ToBoolean(reader["monday"]);
                    }
                    if (!(reader["tuesday"] == DBNull.Value))
                    {
                        Detail.tuesday = Convert.ToBoolean(reader["tuesday"]);
                    }
                    if (!(reader["wednesday"] == DBNull.Value))
                    {
                        Detail.wednesday = Convert.ToBoolean(reader["wednesday"]);
                    }
                    if (!(reader["thursday"] == DBNull.Value))
                    {
                        Detail.thursday = Convert.ToBoolean(reader["thursday"]);
                    }
                    if (!(reader["friday"] == DBNull.Value))
                    {
                        Detail.friday = Convert.ToBoolean(reader["friday"]);
                    }
                    if (!(reader["saturday"] == DBNull.Value))
                    {
                        Detail.saturday = Convert.ToBoolean(reader["saturday"]);
                    }
                    if (!(reader["sunday"] == DBNull.Value))
                    {
                        Detail.sunday = Convert.ToBoolean(reader["sunday"]);
                    }
                    if (!(reader["IngredientOne"] == DBNull.Value))
                    {
                        Detail.IngredientOne = Convert.ToString(reader["IngredientOne"]);
                    }
                    if (!(reader["IngredientTwo"] == DBNull.Value))
                    {
                        Detail.IngredientTwo = Convert.ToString(reader["IngredientTwo"]);
                    }
                    if (!(reader["IngredientThree"] == DBNull.Value))
                    {
                        Detail.IngredientThree = Convert.ToString(reader["IngredientThree"]);
                    }
                    if (!(reader["IngredientFour"] == DBNull.Value))
                    {
                        Detail.IngredientFour = Convert.ToString(reader["IngredientFour"]);
                    }
                    if (!(reader["CookingTime"] == DBNull.Value))
                    {
                        Detail.CookingTime = Convert.ToString(reader["CookingTime"]);
                    }
                    if (!(reader["DeliveryTime"] == DBNull.Value))
                    {
                        Detail.DeliveryTime = Convert.ToString(reader["DeliveryTime"]);
                    }
                    if (!(reader["TimeFrom"] == DBNull.Value))
                    {
                        Detail.TimeFromString = Convert.ToDateTime(reader["TimeFrom"]).ToShortTimeString();
                    }
                    if (!(reader["TimeTo"] == DBNull.Value))
                    {
                        Detail.TimeToString = Convert.ToDateTime(reader["TimeTo"]).ToShortTimeString();
                    }
                    // Category handling is the same as in GetMealByID: the first id's name goes to
                    // DisplayCategory and the raw list to category. Each row with a category costs
                    // one more lookup call.
                    if (!(reader["Category"] == DBNull.Value))
                    {
                        string[] Catarray = Convert.ToString(reader["Category"]).Split(',');
                        if (!string.IsNullOrEmpty(Catarray[0]))
                        {
                            var cat = new LookupHelper().GetCategoryByID(Convert.ToInt32(Catarray[0]), con);
                            Detail.DisplayCategory = cat.name;
                        }
                        else
                            Detail.DisplayCategory = "";
                        Detail.category = Convert.ToString(reader["Category"]);
                    }

                    Meals.Add(Detail);
                }




                return Meals;
            }
        }

        /// <summary>
        /// Inserts a new meal as active and not deleted, and returns its generated mealID. The
        /// INSERT and SELECT scope_identity() run as one batch on one command, so the id returned
        /// is the one produced by this insert and not by another session. dateCreated and
        /// dateModified both come from the server clock through getdate(). The nullable return type
        /// is never null on a path that doesn't throw.
        /// </summary>
        public int? InsertMeal(Meal Meal, string connectionString)
        {
            var query = "INSERT INTO [Product].[tblMeal] ([profileID],[title],[description],[photo],[serving],[price],[mealTypeID],[dateModified],[dateCreated],[monday],[tuesday],[wednesday],[thursday],[friday],[saturday],[sunday],[IngredientOne],[IngredientTwo],[IngredientThree],[IngredientFour],[CookingTime],[DeliveryTime],[TimeFrom],[TimeTo],isdeleted,isactive,Weight,Category)";
            query += " VALUES (@profileID,@title,@description,@photo,@serving,@price,@FoodTypeID,getdate(),getdate(),@monday,@tuesday,@wednesday,@thursday,@friday,@saturday,@sunday,@IngredientOne,@IngredientTwo,@IngredientThree,@IngredientFour,@CookingTime,@DeliveryTime,@TimeFrom,@TimeTo,0,1,@Weight,@Category); Select scope_identity()";

            using (SqlConnection myConnection = new SqlConnection(connectionString))
            {
                SqlCommand oCmd = new SqlCommand(query, myConnection);
                myConnection.Open();
                oCmd.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = Meal.profileID;
                // A null string is sent as an empty string rather than DBNull, so the column is
                // written as '' and a later read sees an empty string, not a null.
                oCmd.Parameters.Add("@title", System.Data.SqlDbType.NVarChar).Value = Meal.title != null ? Meal.title : "";
                oCmd.Parameters.Add("@description", System.Data.SqlDbType.NVarChar).Value = Meal.description != null ? Meal.description : "";
                oCmd.Parameters.Add("@photo", System.Data.SqlDbType.NVarChar).Value = Meal.photo != null ? Meal.photo : "";
                // A null serving is stored as 1 and a null FoodTypeID as 0, while the Bit day
                // flags are written exactly as they stand on the Meal.
                oCmd.Parameters.Add("@serving", System.Data.SqlDbType.Int).Value = Meal.serving != null ? Meal.serving : 1;
                oCmd.Parameters.Add("@price", System.Data.SqlDbType.NVarChar).Value = Meal.price != null ? Meal.price : "";
                oCmd.Parameters.Add("@FoodTypeID", System.Data.SqlDbType.Int).Value = Meal.FoodTypeID != null ? Meal.FoodTypeID : 0;
                oCmd.Parameters.Add("@monday", System.Data.SqlDbType.Bit).Value = Meal.monday;
                oCmd.Parameters.Add("@tuesday", System.Data.SqlDbType.Bit).Value = Meal.tuesday;
                oCmd.Parameters.Add("@wednesday", System.Data.SqlDbType.Bit).Value = Meal.wednesday;
                oCmd.Parameters.Add("@thursday", System.Data.SqlDbType.Bit).Value = Meal.thursday;
                oCmd.Parameters.Add("@friday", System.Data.SqlDbType.Bit).Value = Meal.friday;
                oCmd.Parameters.Add("@saturday", System.Data.SqlDbType.Bit).Value = Meal.saturday;
                oCmd.Parameters.Add("@sunday", System.Data.SqlDbType.Bit).Value = Meal.sunday;
                oCmd.Parameters.Add("@IngredientOne", System.Data.SqlDbType.NVarChar).Value = Meal.IngredientOne != null ? Meal.IngredientOne : "";
                oCmd.Parameters.Add("@IngredientTwo", System.Data.SqlDbType.NVarChar).Value = Meal.IngredientTwo != null ? Meal.IngredientTwo : "";
                oCmd.Parameters.Add("@IngredientThree", System.Data.SqlDbType.NVarChar).Value = Meal.IngredientThree != null ? Meal.IngredientThree : "";
                oCmd.Parameters.Add("@IngredientFour", System.Data.SqlDbType.NVarChar).Value = Meal.IngredientFour != null ? Meal.IngredientFour : "";
                oCmd.Parameters.Add("@CookingTime", System.Data.SqlDbType.NVarChar).Value = Meal.CookingTime != null ? Meal.CookingTime : "";
                oCmd.Parameters.Add("@DeliveryTime", System.Data.SqlDbType.NVarChar).Value = Meal.DeliveryTime != null ? Meal.DeliveryTime : "";
                // TimeFrom and TimeTo are rebuilt from the time strings by putting today's short
                // date in front and parsing the result with the current culture; for example, a
                // TimeFromString of "9:30 AM" becomes today's date at 9:30. A string the culture
                // can't parse makes Convert.ToDateTime throw a FormatException before anything is
                // written.
                oCmd.Parameters.Add("@TimeFrom", System.Data.SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + Meal.TimeFromString);
                oCmd.Parameters.Add("@TimeTo", System.Data.SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + Meal.TimeToString);
                oCmd.Parameters.Add("@Weight", System.Data.SqlDbType.NVarChar).Value = Meal.Weight != null ? Meal.Weight : "";
                oCmd.Parameters.Add("@Category", System.Data.SqlDbType.NVarChar).Value = Meal.category != null ? Meal.category : "";
                // ExecuteScalar returns the scope_identity() value as a decimal, and
                // Convert.ToInt32 turns it into the new id.
                var id = oCmd.ExecuteScalar();
                return Convert.ToInt32(id);
            }
        }
        /// <summary>
        /// Overwrites every editable column of the meal whose mealID matches and stamps
        /// dateModified with getdate(). profileID, dateCreated, isDeleted and isActive are not in
        /// the SET list, so they keep their stored values. The same null fallbacks as in InsertMeal
        /// apply, so a null string clears its column to ''. The method returns nothing, and an id
        /// that matches no row changes nothing and raises no error.
        /// </summary>
        public void UpdateMeal(Meal Meal, string connectionString)
        {
            // The mealID is formatted into the WHERE clause as a quoted literal, which SQL Server
            // converts to the numeric type of the column for the comparison.
            var query = string.Format("Update [Product].[tblMeal] SET [title]=@title,[description]=@description,[photo]=@photo,[serving]=@serving,[price]=@price,[mealTypeID]=@FoodTypeID,[dateModified]=GetDate(),[monday]=@monday,[tuesday]=@tuesday,[wednesday]=@wednesday,[thursday]=@thursday,[friday]=@friday,[saturday]=@saturday,[sunday]=@sunday,[IngredientOne]=@IngredientOne,[IngredientTwo]=@IngredientTwo,[IngredientThree]=@IngredientThree,[IngredientFour]=@IngredientFour,[CookingTime]=@CookingTime,[DeliveryTime]=@DeliveryTime,[TimeFrom]=@TimeFrom,[TimeTo]=@TimeTo,Category=@Category,Weight=@Weight Where mealID = '{0}'", Meal.mealID);
            using (SqlConnection myConnection = new SqlConnection(connectionString))
            {
                SqlCommand oCmd = new SqlCommand(query, myConnection);
                myConnection.Open();
                oCmd.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = Meal.profileID;
                oCmd.Parameters.Add("@title", System.Data.SqlDbType.NVarChar).Value = Meal.title != null ? Meal.title : "";
                oCmd.Parameters.Add("@description", System.Data.SqlDbType.NVarChar).Value = Meal.description != null ? Meal.description : "";
                oCmd.Parameters.Add("@photo", System.Data.SqlDbType.NVarChar).Value = Meal.photo != null ? Meal.photo : "";
                oCmd.Parameters.Add("@serving", System.Data.SqlDbType.Int).Value = Meal.serving != null ? Meal.serving : 1;
                oCmd.Parameters.Add("@price", System.Data.SqlDbType.NVarChar).Value = Meal.price != null ? Meal.price : "";
                oCmd.Parameters.Add("@FoodTypeID", System.Data.SqlDbType.Int).Value = Meal.FoodTypeID != null ? Meal.FoodTypeID : 0;
                oCmd.Parameters.Add("@monday", System.Data.SqlDbType.Bit).Value = Meal.monday;
                oCmd.Parameters.Add("@tuesday", System.Data.SqlDbType.Bit).Value = Meal.tuesday;
                oCmd.Parameters.Add("@wednesday", System.Data.SqlDbType.Bit).Value = Meal.wednesday;
                oCmd.Parameters.Add("@thursday", System.Data.SqlDbType.Bit).Value = Meal.thursday;
                oCmd.Parameters.Add("@friday", System.Data.SqlDbType.Bit).Value = Meal.friday;
                oCmd.Parameters.Add("@saturday", System.Data.SqlDbType.Bit).Value = Meal.saturday;
                oCmd.Parameters.Add("@sunday", System.Data.SqlDbType.Bit).Value = Meal.sunday;
                oCmd.Parameters.Add("@IngredientOne", System.Data.SqlDbType.NVarChar).Value = Meal.IngredientOne != null ? Meal.IngredientOne : "";
                oCmd.Parameters.Add("@IngredientTwo", System.Data.SqlDbType.NVarChar).Value = Meal.IngredientTwo != null ? Meal.IngredientTwo : "";
                oCmd.Parameters.Add("@IngredientThree", System.Data.SqlDbType.NVarChar).Value = Meal.IngredientThree != null ? Meal.IngredientThree : "";
                oCmd.Parameters.Add("@IngredientFour", System.Data.SqlDbType.NVarChar).Value = Meal.IngredientFour != null ? Meal.IngredientFour : "";
                oCmd.Parameters.Add("@CookingTime", System.Data.SqlDbType.NVarChar).Value = Meal.CookingTime != null ? Meal.CookingTime : "";
                oCmd.Parameters.Add("@DeliveryTime", System.Data.SqlDbType.NVarChar).Value = Meal.DeliveryTime != null ? Meal.DeliveryTime : "";
                // The times are rebuilt as in InsertMeal, so each update also moves the stored
                // date part of TimeFrom and TimeTo to the day of the update.
                oCmd.Parameters.Add("@TimeFrom", System.Data.SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString()+" "+Meal.TimeFromString);
                oCmd.Parameters.Add("@TimeTo", System.Data.SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + Meal.TimeToString);
                oCmd.Parameters.Add("@Weight", System.Data.SqlDbType.NVarChar).Value = Meal.Weight != null ? Meal.Weight : "";
                oCmd.Parameters.Add("@Category", System.Data.SqlDbType.NVarChar).Value = Meal.category != null ? Meal.category : "";
                oCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Soft-deletes a meal by setting isDeleted to 1; the row stays in the table and its
        /// gallery rows are not touched. The UPDATE matches on MealID alone, so the method returns
        /// true for any existing id, even one already deleted, and false only when no row has that
        /// id. A deleted meal drops out of the list and search queries, but GetMealByID still loads
        /// it.
        /// </summary>
        public bool DeleteMeal(int MealID, string connectionString)
        {
            var query = string.Format("Update [Product].[tblMeal] SET [isDeleted]=1 Where MealID = '{0}'", MealID);
            using (SqlConnection myConnection = new SqlConnection(connectionString))
            {
                SqlCommand oCmd = new SqlCommand(query, myConnection);
                myConnection.Open();
                return oCmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Adds one gallery row of type 1 with an empty title for a seller and a meal, marked
        /// active and not deleted. Instead of returning the id, it writes the new scope_identity()
        /// value into Gallery.galleryID, so the caller reads the id from the object it passed in.
        /// </summary>
        public void InsertGallery(Gallery Gallery, string connectionString)
        {
            var query = "INSERT INTO [Product].[tblGallery]([galleryTypeID],[sellerID],[title],[filename],[isActive],[isDeleted],[dateModified],[dateCreated],[mealID])";
            query += "  Values (1,@sellerID,'',@filename,1,0,GETDATE(),GETDATE(),@mealID); Select scope_identity()";
            using (SqlConnection myConnection = new SqlConnection(connectionString))
            {
                SqlCommand oCmd = new SqlCommand(query, myConnection);
                myConnection.Open();
                oCmd.Parameters.Add("@sellerID", System.Data.SqlDbType.Int).Value = Gallery.sellerID;
                oCmd.Parameters.Add("@filename", System.Data.SqlDbType.NVarChar).Value = Gallery.filename != null ? Gallery.filename : "";
                oCmd.Parameters.Add("@mealID", System.Data.SqlDbType.NVarChar).Value = Gallery.mealID != 0 ? Gallery.mealID : 0;
                var id = oCmd.ExecuteScalar();
                Gallery.galleryID = Convert.ToInt32(id);
            }
        }
        /// <summary>
        /// Soft-deletes one gallery row by its galleryID and returns true when a row with that id
        /// exists. After that, GetGalleryByMealID no longer returns the row.
        /// </summary>
        public bool DeleteMealGalleryItem(int GalleryID, string connectionString)
        {
            var query = string.Format("Update [Product].[tblGallery] SET [isDeleted]=1 Where galleryID = '{0}'", GalleryID);
            using (SqlConnection myConnection = new SqlConnection(connectionString))
            {
                SqlCommand oCmd = new SqlCommand(query, myConnection);
                myConnection.Open();
                return oCmd.ExecuteNonQuery() > 0;
            }
        }
        /// <summary>
        /// Returns the non-deleted gallery rows of a meal, or an empty list when there are none.
        /// The query has no ORDER BY, so the list follows the server's row order, and GetAllFoods
        /// and GetPopularFoods take its first element as the meal's picture.
        /// </summary>
        public List<Gallery> GetGalleryByMealID(int MealID, string con)
        {
            string query = string.Format("select * from [Product].[tblGallery] Where MealID = {0} AND Isdeleted = 0", MealID);
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                List<Gallery> GalleryDetail = new List<Gallery>();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Gallery Detail = new Gallery();

                    if (!(reader["galleryID"] == DBNull.Value))
                    {
                        Detail.galleryID = Convert.ToInt32(reader["galleryID"]);
                    }
                    if (!(reader["galleryTypeID"] == DBNull.Value))
                    {
                        Detail.galleryTypeID = Convert.ToInt32(reader["galleryTypeID"]);
                    }
                    if (!(reader["sellerID"] == DBNull.Value))
                    {
                        Detail.sellerID = Convert.ToInt32(reader["sellerID"]);
                    }
                    if (!(reader["title"] == DBNull.Value))
                    {
                        Detail.title = Convert.ToString(reader["title"]);
                    }
                    if (!(reader["filename"] == DBNull.Value))
                    {
                        Detail.filename = Convert.ToString(reader["filename"]);
                    }
                    if (!(reader["mealID"] == DBNull.Value))
                    {
                        Detail.mealID = Convert.ToInt32(reader["mealID"]);
                    }
                    // When dealID is null the Gallery keeps its default, as with every other
                    // column here.
                    if (!(reader["dealID"] == DBNull.Value))
                    {
                        Detail.dealID = Convert.ToInt32(reader["dealID"]);
                    }
                    GalleryDetail.Add(Detail);
                }
                return GalleryDetail;
            }
        }

        /// <summary>
        /// Returns one page of active, non-deleted meals, newest first, filtered by an optional
        /// search term, delivery time, price range and category. Each filter is appended to the SQL
        /// text only when its argument is set, while the parameters are all added regardless of
        /// whether the text refers to them. Each row costs up to two more round trips: one for the
        /// first gallery item and one for the category name.
        /// </summary>
        public List<Meal> GetAllFoods(int CountryID, string term, string con, int StartIndex, int PageSize, string DeliveryTime, string StartPrice, string EndPrice,int CategoryID)
        {
            string query = " select [mealID],meal.[profileID],sel.displayTitle,meal.[subCategoryID],meal.[categoryID],meal.[title],";
            query += " meal.[description],meal.[photo],meal.[serving],meal.IngredientOne,meal.[isSpeciality],meal.[isFeature],meal.[price],meal.[isDeleted],";
            query += " meal.[dateCreated],pro.firstName +'' + pro.lastName  fullName,sel.FolderID, meal.DeliveryTime,meal.CookingTime,meal.category";
            query += " FROM [Product].[tblMeal] as meal";
            // The left join keeps meals that have no meal type, while the two inner joins drop any
            // meal that lacks either a seller row or a user row for its profileID.
            query += " left join [Lookup].[tblMealType] as mtype ON mtype.mealTypeID=meal.mealTypeID";
            query += "  Inner join [Profile].[tblSeller] as sel ON sel.profileID=meal.profileID";
            query += "  Inner join [Profile].tblUser as pro ON pro.profileID=meal.profileID";
            query += " WHERE meal.isDeleted=0 and meal.isActive=1/* and pro.countryID=@pCountryID*/ ";
            // The term is matched against the seller's display title and the meal title as a
            // contains search: the parameter below wraps it as %term%, so "soup" becomes "%soup%".
            if (!string.IsNullOrEmpty(term))
            {
                query += " and (sel.displayTitle like @term OR meal.[title] like @term)";
            }
            if(!string.IsNullOrEmpty(DeliveryTime))
            {
                // Keeps only meals whose stored DeliveryTime is set, not empty, and strictly below
                // the requested value.
                query += " and meal.DeliveryTime < @DeliveryTime and meal.DeliveryTime IS NOT NULL and meal.DeliveryTime <> ''";
            }
            // The price filter is added only when StartPrice is non-empty. Both prices are sent as
            // NVarChar and converted to float by SQL Server for the comparison, so a StartPrice or
            // EndPrice that isn't numeric makes the query fail.
            if(!string.IsNullOrEmpty(StartPrice))
            {
                // Both bounds are exclusive, and EndPrice is applied only when StartPrice is
                // given. With 10 and 50, a meal priced 50 is left out. An empty price casts to 0.
                query += " and Cast(meal.Price As float) > @StartPrice and Cast(meal.Price As float) < @EndPrice";
            }
            // Category is a comma-separated id list, so four patterns cover the id standing alone,
            // first, in the middle and last. With CategoryID 5, the values "5", "5,9", "2,5,9" and
            // "2,5" match, while "15" and "2,51" don't, because each pattern needs the id to be
            // bounded by a comma or by the end of the string. A CategoryID of 0 or less adds no
            // category filter.
            if (CategoryID > 0)
            {
                query += " and (meal.Category = @CategoryID or meal.Category LIKE @CategoryID + ',%' OR meal.Category LIKE '%,' + @CategoryID + ',%' OR meal.Category LIKE '%,' + @CategoryID)";
            }
            query += " ORDER BY dateCreated DESC";
            // StartIndex is a 1-based page number, not a row index. The offset is PageSize ×
            // (StartIndex − 1), so StartIndex 3 with PageSize 10 skips 20 rows and returns rows 21
            // to 30. StartIndex must be at least 1, because SQL Server rejects a negative OFFSET.
            // OFFSET works only together with the ORDER BY above it.
            query += " OFFSET @Take * (@Skip - 1) ROWS FETCH NEXT @Take ROWS ONLY ";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                cmd.Parameters.Add("@pCountryID", System.Data.SqlDbType.BigInt).Value = CountryID;
                // The term is lowercased before wrapping; whether the LIKE match ignores case
                // depends on the column collation, not on this call.
                cmd.Parameters.AddWithValue("@term", "%" + (term ?? "").ToLower() + "%");
                cmd.Parameters.Add("@Skip", System.Data.SqlDbType.BigInt).Value = StartIndex;
                cmd.Parameters.Add("@Take", System.Data.SqlDbType.BigInt).Value = PageSize;
                cmd.Parameters.Add("@DeliveryTime", System.Data.SqlDbType.NVarChar).Value = (DeliveryTime ?? "");
                cmd.Parameters.Add("@StartPrice", System.Data.SqlDbType.NVarChar).Value = (StartPrice ?? "");
                cmd.Parameters.Add("@EndPrice", System.Data.SqlDbType.NVarChar).Value = (EndPrice ?? "");
                // CategoryID is sent as text so the LIKE patterns above can join it with commas
                // and wildcards.
                cmd.Parameters.Add("@CategoryID", System.Data.SqlDbType.NVarChar).Value = CategoryID.ToString();
                List<Meal> Meals = new List<Meal>();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Meal Detail = new Meal();

                    if (!(reader["mealID"] == DBNull.Value))
                    {
                        Detail.mealID = Convert.ToInt32(reader["mealID"]);
                        // The gallery is read on a separate connection for each row while this
                        // reader is still open. A meal with no gallery rows gets an empty Gallery
                        // rather than null, so gallery is set on every meal that has an id.
                        Detail.gallery = GetGalleryByMealID(Detail.mealID.Value, con).FirstOrDefault();
                        if (Detail.gallery == null)
                            Detail.gallery = new Gallery();
                    }
                    if (!(reader["profileID"] == DBNull.Value))
                    {
                        Detail.profileID = Convert.ToInt32(reader["profileID"]);
                    }
                    if (!(reader["displayTitle"] == DBNull.Value))
                    {
                        Detail.displayTitle = Convert.ToString(reader["displayTitle"]);
                    }
                    if (!(reader["title"] == DBNull.Value))
                    {
                        Detail.title = Convert.ToString(reader["title"]);
                    }
                    if (!(reader["description"] == DBNull.Value))
                    {
                        Detail.description = Convert.ToString(reader["description"]);
                    }
                    if (!(reader["photo"] == DBNull.Value))
                    {
                        Detail.photo = Convert.ToString(reader["photo"]);
                    }
                    if (!(reader["IngredientOne"] == DBNull.Value))
                    {
                        Detail.IngredientOne = Convert.ToString(reader["IngredientOne"]);
                    }
                    // A null serving becomes 1, while a stored 0 is kept.
                    if (!(reader["serving"] == DBNull.Value))
                    {
                        Detail.serving = Convert.ToInt32(reader["serving"]);
                    }
                    else
                        Detail.serving = 1;
                    if (!(reader["price"] == DBNull.Value))
                    {
                        Detail.price = Convert.ToString(reader["price"]);
                    }
                    if (!(reader["FolderID"] == DBNull.Value))
                    {
                        Detail.FolderID = Convert.ToString(reader["FolderID"]);
                    }
                    if (!(reader["DeliveryTime"] == DBNull.Value))
                    {
                        Detail.DeliveryTime = Convert.ToString(reader["DeliveryTime"]);
                    }

                    if (!(reader["CookingTime"] == DBNull.Value))
                    {
                        Detail.CookingTime = Convert.ToString(reader["CookingTime"]);
                    }
                    // Unlike GetMealByID, category here receives the first category's name instead
                    // of the raw id list, and DisplayCategory is left unset.
                    if (!(reader["Category"] == DBNull.Value))
                    {
                        string[] Catarray = Convert.ToString(reader["Category"]).Split(',');
                        if(!string.IsNullOrEmpty(Catarray[0]))
                        {
                            var cat = new LookupHelper().GetCategoryByID(Convert.ToInt32(Catarray[0]), con);
                            Detail.category = cat.name;
                        }
                        else
                        Detail.category = "";
                    }
                    Meals.Add(Detail);
                }
                return Meals;
            }
        }

        /// <summary>
        /// Gives the total number of rows for GetAllFoods, using the same filters but no paging, so
        /// callers can work out how many pages there are. The count comes from reading every
        /// matching row and counting empty Meal objects in memory, so the work grows with the
        /// number of matches. The filter text here must stay in step with GetAllFoods, or the page
        /// totals and the page contents will disagree.
        /// </summary>
        public int GetAllFoodsCount(int CountryID, string term, string DeliveryTime, string StartPrice, string EndPrice, int CategoryID, string con)
        {
            string query = " select [mealID],meal.[profileID],sel.displayTitle,meal.[subCategoryID],meal.[categoryID],meal.[title],";
            query += " meal.[description],meal.[photo],meal.[serving],meal.[isSpeciality],meal.[isFeature],meal.[price],meal.[isDeleted],";
            query += " meal.[dateCreated],pro.firstName +'' + pro.lastName  fullName,sel.FolderID, meal.DeliveryTime,meal.CookingTime";
            query += " FROM [Product].[tblMeal] as meal"; 
            query += " left join [Lookup].[tblMealType] as mtype ON mtype.mealTypeID=meal.mealTypeID";
            query += "  Inner join [Profile].[tblSeller] as sel ON sel.profileID=meal.profileID";
            query += "  Inner join [Profile].tblUser as pro ON pro.profileID=meal.profileID";
            query += " WHERE meal.isDeleted=0 and meal.isActive=1/* and pro.countryID=@pCountryID*/ ";
            if (!string.IsNullOrEmpty(term))
            {
                query += " and (sel.displayTitle like @term OR meal.[title] like @term)";
            }
            if (!string.IsNullOrEmpty(DeliveryTime))
            {
                query += " and meal.DeliveryTime < @DeliveryTime and meal.DeliveryTime IS NOT NULL and meal.DeliveryTime <> ''";
            }
            // The price filter follows the same rules as in GetAllFoods: it is added only with a
            // StartPrice, and both bounds are exclusive.
            if (!string.IsNullOrEmpty(StartPrice))
            {
                query += " and Cast(meal.Price As float) > @StartPrice and Cast(meal.Price As float) < @EndPrice";
            }
            // The category patterns are the same as in GetAllFoods; with CategoryID 5, "2,5,9"
            // counts and "2,51" does not.
            if (CategoryID > 0)
            {
                query += " and (Category = @CategoryID or Category LIKE @CategoryID + ',%' OR Category LIKE '%,' + @CategoryID + ',%' OR Category LIKE '%,' + @CategoryID)";
            }
            query += " ORDER BY dateCreated DESC";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                cmd.Parameters.Add("@pCountryID", System.Data.SqlDbType.BigInt).Value = CountryID;
                cmd.Parameters.AddWithValue("@term", "%" + (term ?? "").ToLower() + "%");
                cmd.Parameters.Add("@DeliveryTime", System.Data.SqlDbType.NVarChar).Value = (DeliveryTime ?? "");
                cmd.Parameters.Add("@StartPrice", System.Data.SqlDbType.NVarChar).Value = (StartPrice ?? "");
                cmd.Parameters.Add("@EndPrice", System.Data.SqlDbType.NVarChar).Value = (EndPrice ?? "");
                cmd.Parameters.Add("@CategoryID", System.Data.SqlDbType.NVarChar).Value = CategoryID.ToString();
                List<Meal> Meals = new List<Meal>();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Meal Detail = new Meal();
                    Meals.Add(Detail);
                }
                return Meals.Count();
            }
        }

        /// <summary>
        /// Returns the highest price among non-deleted meals plus 50, for example 170 when the top
        /// price is "120". It returns 0 when there are no priced meals. Prices are ordered and read
        /// as numbers, so "12.5" gives 62.5.
        /// </summary>
        public double GetMealMaxPrice(string con)
        {
            // Convert(float, price) sorts the prices as numbers, so "120" ranks above "95", which
            // would come first in a text sort. Every non-deleted price has to convert to float, or
            // the query raises a conversion error.
            string query = "select top 1 price from product.tblMeal where isdeleted = 0 order by Convert(float,price) desc";
            double Price = 0;
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                // TOP 1 returns at most one row, so this loop runs once or not at all.
                while (reader.Read())
                {
                    if(!(reader["price"] == DBNull.Value))
                    {
                        Price = Convert.ToDouble(reader["price"]);
                        Price += 50;
                    }
                }
                return Price;
            }
        }

        /// <summary>
        /// Returns up to 8 active, non-deleted meals ordered by DeliveryTime descending, mapped
        /// like GetAllFoods rows, with the first gallery item and the first category's name. The
        /// selection rests only on that ordering; meals tied on DeliveryTime at the eighth place
        /// may come back in any order.
        /// </summary>
        public List<Meal> GetPopularFoods(int CountryID, string term, string con)
        {
            string query = " select top 8 [mealID],meal.[profileID],sel.displayTitle,meal.[subCategoryID],meal.[categoryID],meal.[title],";
            query += " meal.[description],meal.[photo],meal.[serving],meal.[isSpeciality],meal.IngredientOne,meal.[isFeature],meal.[price],meal.[isDeleted],";
            query += " meal.[dateCreated],pro.firstName +'' + pro.lastName  fullName,sel.FolderID, meal.DeliveryTime,meal.CookingTime,meal.category";
            query += " FROM [Product].[tblMeal] as meal"; 
            query += " left join [Lookup].[tblMealType] as mtype ON mtype.mealTypeID=meal.mealTypeID";
            query += "  Inner join [Profile].[tblSeller] as sel ON sel.profileID=meal.profileID";
            query += "  Inner join [Profile].tblUser as pro ON pro.profileID=meal.profileID";
            query += " WHERE meal.isDeleted=0 and meal.isActive=1 /*and isFeature = 1 and pro.countryID=@pCountryID */";
            query += " ORDER BY meal.DeliveryTime DESC";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();
                cmd.Parameters.Add("@pCountryID", System.Data.SqlDbType.BigInt).Value = CountryID;
                List<Meal> Meals = new List<Meal>();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Meal Detail = new Meal();

                    if (!(reader["mealID"] == DBNull.Value))
                    {
                        Detail.mealID = Convert.ToInt32(reader["mealID"]);
                        // As in GetAllFoods, a meal without gallery rows gets an empty Gallery,
                        // and each row costs a separate gallery query on its own connection.
                        Detail.gallery = GetGalleryByMealID(Detail.mealID.Value, con).FirstOrDefault();
                        if (Detail.gallery == null)
                            Detail.gallery = new Gallery();
                    }
                    if (!(reader["profileID"] == DBNull.Value))
                    {
                        Detail.profileID = Convert.ToInt32(reader["profileID"]);
                    }
                    if (!(reader["displayTitle"] == DBNull.Value))
                    {
                        Detail.displayTitle = Convert.ToString(reader["displayTitle"]);
                    }
                    if (!(reader["title"] == DBNull.Value))
                    {
                        Detail.title = Convert.ToString(reader["title"]);
                    }
                    if (!(reader["description"] == DBNull.Value))
                    {
                        Detail.description = Convert.ToString(reader["description"]);
                    }
                    if (!(reader["photo"] == DBNull.Value))
                    {
                        Detail.photo = Convert.ToString(reader["photo"]);
                    }
                    if (!(reader["IngredientOne"] == DBNull.Value))
                    {
                        Detail.IngredientOne = Convert.ToString(reader["IngredientOne"]);
                    }
                    // A null serving becomes 1, while a stored 0 is kept.
                    if (!(reader["serving"] == DBNull.Value))
                    {
                        Detail.serving = Convert.ToInt32(reader["serving"]);
                    }
                    else
                        Detail.serving = 1;
                    if (!(reader["price"] == DBNull.Value))
                    {
                        Detail.price = Convert.ToString(reader["price"]);
                    }
                    if (!(reader["FolderID"] == DBNull.Value))
                    {
                        Detail.FolderID = Convert.ToString(reader["FolderID"]);
                    }
                    if (!(reader["DeliveryTime"] == DBNull.Value))
                    {
                        Detail.DeliveryTime = Convert.ToString(reader["DeliveryTime"]);
                    }

                    if (!(reader["CookingTime"] == DBNull.Value))
                    {
                        Detail.CookingTime = Convert.ToString(reader["CookingTime"]);
                    }
                    // As in GetAllFoods, category receives the first category's name rather than
                    // the raw list, and an empty column gives an empty string.
                    if (!(reader["Category"] == DBNull.Value))
                    {
                        string[] Catarray = Convert.ToString(reader["Category"]).Split(',');
                        if (!string.IsNullOrEmpty(Catarray[0]))
                        {
                            var cat = new LookupHelper().GetCategoryByID(Convert.ToInt32(Catarray[0]), con);
                            Detail.category = cat.name;
                        }
                        else
                            Detail.category = "";
                    }
                    Meals.Add(Detail);
                }
                return Meals;
            }
        }
    }
}
