/*
 * Reads and writes seller rows in Profile.tblSeller through ADO.NET, with each method opening its
 * own SqlConnection from the connection string it is given and disposing it when its using block
 * ends. The read methods copy reader columns onto Seller objects and skip DBNull columns, so those
 * properties keep their default values. Each row with a profileID also triggers calls to
 * UserHelper and, in the list methods, to MealHelper and DealHelper, all passed the same
 * connection string. GetAllSellers and GetAllSellersCount build the same filtered subquery, so the
 * count and the pages agree only while the two stay identical. InsertSeller writes the new
 * identity back onto the Seller it was given, and UpdateSeller matches rows by profileID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Entity;

namespace DAL.Helper
{
    /// <summary>
    /// Holds no fields; every method takes its connection string as an argument, so a fresh
    /// instance per call works just as well as a shared one.
    /// </summary>
    public class SellerHelper
    {
        #region Shared Methods

        /// <summary>
        /// Looks a seller up by profileID, not sellerID, and always returns a Seller object. When
        /// no row matches, the object keeps its defaults (sellerID 0, User null). When several rows
        /// match, each one overwrites the same object, so the last row read wins.
        /// </summary>
        public Seller GetSellerByID(int profileID, string con)
        {

            // The int is formatted straight into the SQL text, so profileID 42 produces "where
            // profileID = 42".
            string sql = string.Format("select * from [Profile].[tblSeller] where profileID = {0}", profileID);

            using (SqlConnection sqlCon = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(sql, sqlCon);

                sqlCon.Open();

                var Seller = new Seller();

                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    if (rdr["sellerID"] != System.DBNull.Value) Seller.sellerID = Convert.ToInt32(rdr["sellerID"]);
                    if (rdr["profileID"] != System.DBNull.Value)
                    {
                        Seller.profileID = Convert.ToInt32(rdr["profileID"]);
                        // GetUserByID runs while this reader is still open, once for every row
                        // read, and receives the same connection string.
                        Seller.User = new UserHelper().GetUserByID(Seller.profileID, con);
                    }
                    if (rdr["FolderID"] != System.DBNull.Value) Seller.FolderID = Convert.ToString(rdr["FolderID"]);
                    if (rdr["displayTitle"] != System.DBNull.Value) Seller.displayTitle = Convert.ToString(rdr["displayTitle"]);
                    if (rdr["description"] != System.DBNull.Value) Seller.description = Convert.ToString(rdr["description"]);
                    if (rdr["accountNumber"] != System.DBNull.Value) Seller.accountNumber = Convert.ToString(rdr["accountNumber"]);
                    if (rdr["accountTitle"] != System.DBNull.Value) Seller.accountTitle = Convert.ToString(rdr["accountTitle"]);
                    if (rdr["bankName"] != System.DBNull.Value) Seller.bankName = Convert.ToString(rdr["bankName"]);
                    if (rdr["NICNumber"] != System.DBNull.Value) Seller.NICNumber = Convert.ToString(rdr["NICNumber"]);
                    if (rdr["logo"] != System.DBNull.Value) Seller.logo = Convert.ToString(rdr["logo"]);
                    if (rdr["NTNNumber"] != System.DBNull.Value) Seller.NTNNumber = Convert.ToString(rdr["NTNNumber"]);
                    // The PickupAddress column maps to the lineAddress property; InsertSeller and
                    // UpdateSeller write the same column through the @lineAddress parameter.
                    if (rdr["PickupAddress"] != System.DBNull.Value) Seller.lineAddress = Convert.ToString(rdr["PickupAddress"]);
                    if (rdr["registrationStatusID"] != System.DBNull.Value) Seller.registrationStatusID = Convert.ToInt32(rdr["registrationStatusID"]);
                    if (rdr["CNICFrontPic"] != System.DBNull.Value) Seller.CNICFrontPic = Convert.ToString(rdr["CNICFrontPic"]);
                    if (rdr["CNICBackPic"] != System.DBNull.Value) Seller.CNICBackPic = Convert.ToString(rdr["CNICBackPic"]);
                    if (rdr["displayTitle"] != System.DBNull.Value) Seller.displayTitle = Convert.ToString(rdr["displayTitle"]);
                    if (rdr["workPhone"] != System.DBNull.Value) Seller.workPhone = Convert.ToString(rdr["workPhone"]);
                    if (rdr["FoodCategory"] != System.DBNull.Value) Seller.FoodCategory = Convert.ToString(rdr["FoodCategory"]);
                    if (rdr["isSellerOftheDay"] != System.DBNull.Value) Seller.isSellerOftheDay = Convert.ToBoolean(rdr["isSellerOftheDay"]);
                    // isActive is copied only in this method; the list queries filter on
                    // ps.isactive in SQL instead.
                    if (rdr["isActive"] != System.DBNull.Value) Seller.isActive = Convert.ToBoolean(rdr["isActive"]);
                }

                // Reached on an empty result too, so callers must check sellerID or profileID for
                // 0 to detect a missing seller.
                return Seller;
            }
        }

        /// <summary>
        /// Inserts one row with isdeleted and isactive both set to 0. The list queries require
        /// ps.isactive = 1, so a newly inserted seller is not listed until something else sets that
        /// flag.
        /// </summary>
        public void InsertSeller(Seller Seller, string connectionString)
        {
            string sql = @"INSERT INTO [Profile].[tblSeller] ([profileID],[description],[accountNumber],[accountTitle],[bankName],NICNumber,logo,NTNNumber,PickupAddress,registrationStatusID,CNICFrontPic,CNICBackPic,[dateModified],[dateCreated],[workPhone],folderID,FoodCategory,isdeleted,isactive,displayTitle)";
            // scope_identity() in the same batch returns the identity generated by this INSERT,
            // and ExecuteScalar reads that single value back.
            sql += @" VALUES (@profileID,@description,@accountNumber,@accountTitle,@bankName,@NICNumber,@logo,@NTNNumber,@lineAddress,@registrationStatusID,@CNICFrontPic,@CNICBackPic,@dateModified,@dateCreated,@workPhone,@folderID,@FoodCategory,0,0,@displayTitle); Select scope_identity()";

            using (SqlConnection Con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(sql, Con);

                Con.Open();
                cmd.Parameters.Add("@profileID", SqlDbType.NVarChar).Value = Seller.profileID;
                // Null strings are sent as "" rather than DBNull, so the columns store empty text;
                // reading them back gives "" instead of leaving the property null.
                cmd.Parameters.Add("@description", SqlDbType.NVarChar).Value = Seller.description != null ? Seller.description : "";
                cmd.Parameters.Add("@accountNumber", SqlDbType.NVarChar).Value = Seller.accountNumber != null ? Seller.accountNumber : "";
                cmd.Parameters.Add("@accountTitle", SqlDbType.NVarChar).Value = Seller.accountTitle != null ? Seller.accountTitle : "";
                cmd.Parameters.Add("@bankName", SqlDbType.NVarChar).Value = Seller.bankName != null ? Seller.bankName : "";
                cmd.Parameters.Add("@NICNumber", SqlDbType.NVarChar).Value = Seller.NICNumber != null ? Seller.NICNumber : "";
                cmd.Parameters.Add("@logo", SqlDbType.NVarChar).Value = Seller.logo != null ? Seller.logo : "";
                cmd.Parameters.Add("@NTNNumber", SqlDbType.NVarChar).Value = Seller.NTNNumber != null ? Seller.NTNNumber : "";
                cmd.Parameters.Add("@lineAddress", SqlDbType.NVarChar).Value = Seller.lineAddress != null ? Seller.lineAddress : "";
                cmd.Parameters.Add("@registrationStatusID", SqlDbType.Int).Value = Seller.registrationStatusID;
                cmd.Parameters.Add("@CNICFrontPic", SqlDbType.NVarChar).Value = Seller.CNICFrontPic != null ? Seller.CNICFrontPic : "";
                cmd.Parameters.Add("@CNICBackPic", SqlDbType.NVarChar).Value = Seller.CNICBackPic != null ? Seller.CNICBackPic : "";
                // An unset DateTime equals DateTime.MinValue, which lies outside the range
                // SqlDbType.DateTime accepts. It is replaced with the application's local
                // DateTime.Now, not the server clock.
                cmd.Parameters.Add("@dateModified", SqlDbType.DateTime).Value = Seller.dateModified != System.DateTime.MinValue ? Seller.dateModified : System.DateTime.Now;
                cmd.Parameters.Add("@dateCreated", SqlDbType.DateTime).Value = Seller.dateCreated != System.DateTime.MinValue ? Seller.dateCreated : System.DateTime.Now;
                cmd.Parameters.Add("@workPhone", SqlDbType.NVarChar).Value = Seller.workPhone != null ? Seller.workPhone : "";
                cmd.Parameters.Add("@folderID", SqlDbType.NVarChar).Value = Seller.FolderID != null ? Seller.FolderID : "";
                cmd.Parameters.Add("@FoodCategory", SqlDbType.NVarChar).Value = Seller.FoodCategory != null ? Seller.FoodCategory : "";
                cmd.Parameters.Add("@displayTitle", SqlDbType.NVarChar).Value = Seller.displayTitle != null ? Seller.displayTitle : "";
                object sellerID = cmd.ExecuteScalar();
                // scope_identity() returns a decimal, which Convert.ToInt32 narrows into sellerID
                // so the caller's object now carries the new key.
                Seller.sellerID = Convert.ToInt32(sellerID);
            }
        }

        /// <summary>
        /// Overwrites every listed column on all rows with the given profileID. Null strings become
        /// "", so a partly filled Seller blanks the stored text; load the seller first (for example
        /// with GetSellerByID), change it, then pass it here. FolderID, dateCreated, isActive and
        /// isSellerOftheDay are left untouched.
        /// </summary>
        public void UpdateSeller(Seller Seller, string connectionString)
        {
            // dateModified comes from the server's GETDATE(), so Seller.dateModified is ignored
            // here.
            string sql = "Update [Profile].[tblSeller] SET description=@description,displayTitle = @displayTitle,accountNumber =@accountNumber,accountTitle =@accountTitle,bankName =@bankName,NICNumber =@NICNumber,logo =@logo,NTNNumber =@NTNNumber,PickupAddress =@lineAddress,registrationStatusID =@registrationStatusID,CNICFrontPic =@CNICFrontPic,CNICBackPic =@CNICBackPic,dateModified =GETDATE(),workPhone =@workPhone,FoodCategory=@FoodCategory Where profileID = @profileID";

            using (SqlConnection Con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(sql, Con);

                Con.Open();
                cmd.Parameters.Add("@description", SqlDbType.NVarChar).Value = Seller.description ?? "";
                cmd.Parameters.Add("@displayTitle", SqlDbType.NVarChar).Value = Seller.displayTitle ?? "";
                cmd.Parameters.Add("@accountNumber", SqlDbType.NVarChar).Value = Seller.accountNumber ?? "";
                cmd.Parameters.Add("@accountTitle", SqlDbType.NVarChar).Value = Seller.accountTitle ?? "";
                cmd.Parameters.Add("@bankName", SqlDbType.NVarChar).Value = Seller.bankName ?? "";
                cmd.Parameters.Add("@NICNumber", SqlDbType.NVarChar).Value = Seller.NICNumber ?? "";
                cmd.Parameters.Add("@logo", SqlDbType.NVarChar).Value = Seller.logo ?? "";
                cmd.Parameters.Add("@NTNNumber", SqlDbType.NVarChar).Value = Seller.NTNNumber ?? "";
                cmd.Parameters.Add("@lineAddress", SqlDbType.NVarChar).Value = Seller.lineAddress ?? "";
                cmd.Parameters.Add("@registrationStatusID", SqlDbType.Int).Value = Seller.registrationStatusID;
                cmd.Parameters.Add("@CNICFrontPic", SqlDbType.NVarChar).Value = Seller.CNICFrontPic ?? "";
                cmd.Parameters.Add("@CNICBackPic", SqlDbType.NVarChar).Value = Seller.CNICBackPic ?? "";
                cmd.Parameters.Add("@workPhone", SqlDbType.NVarChar).Value = Seller.workPhone ?? "";
                cmd.Parameters.Add("@profileID", SqlDbType.Int).Value = Seller.profileID;
                cmd.Parameters.Add("@FoodCategory", SqlDbType.NVarChar).Value = Seller.FoodCategory != null ? Seller.FoodCategory : "";

                // The affected-row count is discarded, so a profileID with no row completes
                // without any error.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns one page of active sellers, newest first. StartIndex is a 1-based page number,
        /// not a row offset, and must be at least 1 for the OFFSET below to be non-negative. Each
        /// seller comes with its meals, deals and user.
        /// </summary>
        public List<Seller> GetAllSellers(int CountryID, string term, string con, int StartIndex, int PageSize,string DeliveryTime,int CategoryID)
        {
            // The joins below can yield several rows per seller, for example one per meal.
            // Selecting from tblSeller WHERE profileID IN (subquery) collapses those repeats, so
            // each seller appears once on a page.
            string sql = "Select * from Profile.tblSeller Where profileID IN (SELECT ps.profileID FROM Profile.tblSeller as ps";
            sql += " left outer  join Profile.tblUser as pu ON pu.profileID=ps.profileID";

            // These address and country conditions sit in the ON clause of outer joins and are not
            // repeated in the WHERE clause, so a seller with no matching address still passes.
            sql += " left outer  join Profile.tblUserAddress as pua ON pua.profileID=ps.profileID and pua.addressTypeID=4 and pua.isActive=1 and pua.isDeleted=0";

            sql += " left outer  join Lookup.tblCountry as cty ON cty.countryID=pua.countryID";
            if (!string.IsNullOrEmpty(DeliveryTime))
            {
                // Added only when DeliveryTime is given. Being an inner join, it then drops
                // sellers with no undeleted meal.
                sql += " inner Join Product.tblMeal meal ON meal.profileID = ps.profileID and meal.isDeleted = 0 ";
            }
            // Testing pu columns in WHERE drops sellers without a user row, because their
            // pu.isDeleted is NULL; the outer join to tblUser therefore acts as an inner join.
            sql += " WHERE pu.isDeleted=0 and pu.isActive=1 and ps.isdeleted = 0 and ps.isactive = 1";


            if (!string.IsNullOrEmpty(term))
            {
                // Whether matching ignores case depends on the column's collation; the ToLower
                // applied to the parameter does not decide that by itself.
                sql += " and ps.displayTitle like @term";
            }
            if (CategoryID > 0)
            {
                // Treats FoodCategory as a comma-separated list of IDs and matches the ID as the
                // whole value, the first item, a middle item or the last item. For CategoryID 3,
                // "3", "3,7", "1,3,7" and "1,3" match, but "13,7" does not, because every pattern
                // needs a comma boundary next to the ID. CategoryID 0 or below skips the filter.
                sql += " and (FoodCategory = @CategoryID or FoodCategory LIKE @CategoryID + ',%' OR FoodCategory LIKE '%,' + @CategoryID + ',%' OR FoodCategory LIKE '%,' + @CategoryID)";
            }
            if (!string.IsNullOrEmpty(DeliveryTime))
            {
                // Keeps a seller when its fastest undeleted meal is strictly quicker than the
                // given value. With meals at 45 and 20 and DeliveryTime "30", MIN is 20 < 30, so
                // the seller is kept; with "20", it is dropped.
                sql += " group by ps.profileID having (Min(Cast(DeliveryTime as float)) < @DeliveryTime)";
            }
            // OFFSET/FETCH needs an ORDER BY; the unqualified dateCreated refers to the outer
            // tblSeller row.
            sql += ") ORDER BY dateCreated DESC";
            // Skips PageSize × (StartIndex − 1) rows. For StartIndex 3 and PageSize 10, rows 21–30
            // are returned.
            sql += " OFFSET @Take * (@Skip - 1) ROWS FETCH NEXT @Take ROWS ONLY ";


            using (var SqlCon = new SqlConnection(con))
            {
                var cmd = new SqlCommand(sql, SqlCon);
                SqlCon.Open();
                cmd.Parameters.Add("@pCountryID", SqlDbType.BigInt).Value = CountryID;
                // Always added, even when the term clause is absent; SQL Server accepts parameters
                // the text does not use. A null term becomes "%%".
                cmd.Parameters.AddWithValue("@term", "%" + (term ?? "").ToLower() + "%");
                cmd.Parameters.Add("@Skip", SqlDbType.BigInt).Value = StartIndex;
                cmd.Parameters.Add("@Take", SqlDbType.BigInt).Value = PageSize;
                cmd.Parameters.Add("@DeliveryTime", SqlDbType.NVarChar).Value = (DeliveryTime ?? "");
                // Sent as text so that the + in the LIKE patterns concatenates, turning 3 into
                // '3,%'. An int parameter would make SQL Server try to convert '%,' to a number
                // instead.
                cmd.Parameters.Add("@CategoryID", SqlDbType.NVarChar).Value = CategoryID.ToString();
                List<Seller> lstSeller = new List<Seller>();
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    var Seller = new Seller();
                    if (rdr["sellerID"] != System.DBNull.Value) Seller.sellerID = Convert.ToInt32(rdr["sellerID"]);
                    if (rdr["profileID"] != System.DBNull.Value)
                    {
                        Seller.profileID = Convert.ToInt32(rdr["profileID"]);
                        // Three helper calls run per row while the reader is open, so a page of 10
                        // sellers makes 30 extra lookups.
                        Seller.SellerMeals = new MealHelper().ListMealBySellerID(Seller.profileID, con);
                        Seller.SellerDeals = new DealHelper().ListDealBySellerID(Seller.profileID, con);
                        Seller.User = new UserHelper().GetUserByID(Seller.profileID, con);
                    }
                    if (rdr["FolderID"] != System.DBNull.Value) Seller.FolderID = Convert.ToString(rdr["FolderID"]);
                    if (rdr["description"] != System.DBNull.Value) Seller.description = Convert.ToString(rdr["description"]);
                    if (rdr["accountNumber"] != System.DBNull.Value) Seller.accountNumber = Convert.ToString(rdr["accountNumber"]);
                    if (rdr["accountTitle"] != System.DBNull.Value) Seller.accountTitle = Convert.ToString(rdr["accountTitle"]);
                    if (rdr["bankName"] != System.DBNull.Value) Seller.bankName = Convert.ToString(rdr["bankName"]);
                    if (rdr["NICNumber"] != System.DBNull.Value) Seller.NICNumber = Convert.ToString(rdr["NICNumber"]);
                    if (rdr["logo"] != System.DBNull.Value) Seller.logo = Convert.ToString(rdr["logo"]);
                    if (rdr["NTNNumber"] != System.DBNull.Value) Seller.NTNNumber = Convert.ToString(rdr["NTNNumber"]);
                    if (rdr["PickupAddress"] != System.DBNull.Value) Seller.lineAddress = Convert.ToString(rdr["PickupAddress"]);
                    if (rdr["registrationStatusID"] != System.DBNull.Value) Seller.registrationStatusID = Convert.ToInt32(rdr["registrationStatusID"]);
                    if (rdr["CNICFrontPic"] != System.DBNull.Value) Seller.CNICFrontPic = Convert.ToString(rdr["CNICFrontPic"]);
                    if (rdr["CNICBackPic"] != System.DBNull.Value) Seller.CNICBackPic = Convert.ToString(rdr["CNICBackPic"]);
                    if (rdr["displayTitle"] != System.DBNull.Value) Seller.displayTitle = Convert.ToString(rdr["displayTitle"]);
                    if (rdr["workPhone"] != System.DBNull.Value) Seller.workPhone = Convert.ToString(rdr["workPhone"]);              
                    // FoodCategory and isActive are not copied in this mapping, so list results
                    // keep their default values for both.
                    if (rdr["isSellerOftheDay"] != System.DBNull.Value) Seller.isSellerOftheDay = Convert.ToBoolean(rdr["isSellerOftheDay"]);
                    lstSeller.Add(Seller);
                }

                
                return lstSeller;

            }
        }

        /// <summary>
        /// Counts the rows the GetAllSellers subquery would return across all pages, using the same
        /// filters but no OFFSET. For example, 23 sellers with PageSize 10 give three pages. Note
        /// that the connection string comes last here, unlike in GetAllSellers.
        /// </summary>
        public int GetAllSellersCount(int CountryID, string term, string DeliveryTime, int CategoryID,string con)
        {
            string sql = "Select * from Profile.tblSeller Where profileID IN (SELECT ps.profileID FROM Profile.tblSeller as ps";
            sql += " left outer  join Profile.tblUser as pu ON pu.profileID=ps.profileID";

            sql += " left outer  join Profile.tblUserAddress as pua ON pua.profileID=ps.profileID and pua.addressTypeID=4 and pua.isActive=1 and pua.isDeleted=0";

            sql += " left outer  join Lookup.tblCountry as cty ON cty.countryID=pua.countryID";
            if (!string.IsNullOrEmpty(DeliveryTime))
            {
                sql += " inner Join Product.tblMeal meal ON meal.profileID = ps.profileID and meal.isDeleted = 0 ";
            }
            sql += " WHERE pu.isDeleted=0 and pu.isActive=1 and ps.isdeleted = 0 and ps.isActive = 1 ";


            if (!string.IsNullOrEmpty(term))
            {
                sql += " and ps.displayTitle like @term";
            }
            if (CategoryID > 0)
            {
                // This clause must stay character-for-character equal to its counterpart in
                // GetAllSellers, or the total will not match the pages.
                sql += " and (FoodCategory = @CategoryID or FoodCategory LIKE @CategoryID + ',%' OR FoodCategory LIKE '%,' + @CategoryID + ',%' OR FoodCategory LIKE '%,' + @CategoryID)";
            }
            if (!string.IsNullOrEmpty(DeliveryTime))
            {
                // With DeliveryTime set, the same GROUP BY/HAVING applies, so the count includes
                // only sellers that pass the delivery-time test.
                sql += " group by ps.profileID having (Min(Cast(DeliveryTime as float)) < @DeliveryTime)";
            }
            sql += ") ORDER BY dateCreated DESC";


            using (var SqlCon = new SqlConnection(con))
            {
                var cmd = new SqlCommand(sql, SqlCon);
                SqlCon.Open();
                cmd.Parameters.Add("@pCountryID", SqlDbType.BigInt).Value = CountryID;
                cmd.Parameters.AddWithValue("@term", "%" + (term ?? "").ToLower() + "%");
                cmd.Parameters.Add("@DeliveryTime", SqlDbType.NVarChar).Value = (DeliveryTime ?? "");
                cmd.Parameters.Add("@CategoryID", SqlDbType.NVarChar).Value = CategoryID.ToString();
                List<Seller> lstSeller = new List<Seller>();
                var rdr = cmd.ExecuteReader();
                // No columns are read; each row only adds one placeholder Seller, so the list
                // length equals the row count.
                while (rdr.Read())
                {
                    var Seller = new Seller();
                   
                    lstSeller.Add(Seller);
                }


                // Returns 0 when nothing matches.
                return lstSeller.Count;

            }
        }

        /// <summary>
        /// Returns at most eight active sellers, ranked by ratedCount and then by avgRating, both
        /// descending. For example, sellers with (10, 4.0), (10, 4.5) and (12, 3.0) come back in
        /// the order (12, 3.0), (10, 4.5), (10, 4.0).
        /// </summary>
        public List<Seller> GetPopularSeller(int CountryID, string term,string con)
        {
            // ps.* limits the result to seller columns, so names such as profileID in the mapping
            // below refer to tblSeller and not to a joined table.
            string sql = "SELECT Top 8 ps.* FROM 	Profile.tblSeller as ps";
            sql += " left outer  join Profile.tblUser as pu ON pu.profileID=ps.profileID";

            // No WHERE condition touches pua, so a seller with two matching address rows yields
            // two result rows, and both count toward the eight.
            sql += " left outer  join Profile.tblUserAddress as pua ON pua.profileID=ps.profileID and pua.addressTypeID=4 and pua.isActive=1 and pua.isDeleted=0";

            sql += " left outer  join Lookup.tblCountry as cty ON cty.countryID=pua.countryID";
            // These are the same user and seller activity filters as the paged listing, without
            // the term, category or delivery-time filters.
            sql += " WHERE pu.isDeleted=0 and pu.isActive=1 and ps.isdeleted = 0 and ps.isActive = 1 ";
            sql += " ORDER BY ps.ratedCount DESC,ps.avgRating DESC";


            using (var SqlCon = new SqlConnection(con))
            {
                var cmd = new SqlCommand(sql, SqlCon);
                SqlCon.Open();
                cmd.Parameters.Add("@pCountryID", SqlDbType.BigInt).Value = CountryID;

                List<Seller> lstSeller = new List<Seller>();
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    var Seller = new Seller();
                    if (rdr["sellerID"] != System.DBNull.Value) Seller.sellerID = Convert.ToInt32(rdr["sellerID"]);
                    if (rdr["profileID"] != System.DBNull.Value)
                    {
                        Seller.profileID = Convert.ToInt32(rdr["profileID"]);
                        // As in GetAllSellers, each returned seller triggers meal, deal and user
                        // lookups, so at most 24 extra calls are made.
                        Seller.SellerMeals = new MealHelper().ListMealBySellerID(Seller.profileID, con);
                        Seller.SellerDeals = new DealHelper().ListDealBySellerID(Seller.profileID, con);
                        Seller.User = new UserHelper().GetUserByID(Seller.profileID, con);
                    }
                    if (rdr["FolderID"] != System.DBNull.Value) Seller.FolderID = Convert.ToString(rdr["FolderID"]);
                    if (rdr["description"] != System.DBNull.Value) Seller.description = Convert.ToString(rdr["description"]);
                    if (rdr["accountNumber"] != System.DBNull.Value) Seller.accountNumber = Convert.ToString(rdr["accountNumber"]);
                    if (rdr["accountTitle"] != System.DBNull.Value) Seller.accountTitle = Convert.ToString(rdr["accountTitle"]);
                    if (rdr["bankName"] != System.DBNull.Value) Seller.bankName = Convert.ToString(rdr["bankName"]);
                    if (rdr["NICNumber"] != System.DBNull.Value) Seller.NICNumber = Convert.ToString(rdr["NICNumber"]);
                    if (rdr["logo"] != System.DBNull.Value) Seller.logo = Convert.ToString(rdr["logo"]);
                    if (rdr["NTNNumber"] != System.DBNull.Value) Seller.NTNNumber = Convert.ToString(rdr["NTNNumber"]);
                    if (rdr["PickupAddress"] != System.DBNull.Value) Seller.lineAddress = Convert.ToString(rdr["PickupAddress"]);
                    if (rdr["registrationStatusID"] != System.DBNull.Value) Seller.registrationStatusID = Convert.ToInt32(rdr["registrationStatusID"]);
                    if (rdr["CNICFrontPic"] != System.DBNull.Value) Seller.CNICFrontPic = Convert.ToString(rdr["CNICFrontPic"]);
                    if (rdr["CNICBackPic"] != System.DBNull.Value) Seller.CNICBackPic = Convert.ToString(rdr["CNICBackPic"]);
                    if (rdr["displayTitle"] != System.DBNull.Value) Seller.displayTitle = Convert.ToString(rdr["displayTitle"]);
                    if (rdr["workPhone"] != System.DBNull.Value) Seller.workPhone = Convert.ToString(rdr["workPhone"]);                
                    if (rdr["isSellerOftheDay"] != System.DBNull.Value) Seller.isSellerOftheDay = Convert.ToBoolean(rdr["isSellerOftheDay"]);
                    lstSeller.Add(Seller);
                }

                // May hold fewer than eight sellers, or none, when few rows pass the filters.
                return lstSeller;

            }
        }



        #endregion
    }
}
