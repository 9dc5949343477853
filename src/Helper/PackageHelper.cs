/*
 * Reads and writes meal packages, their per-day detail rows and profile subscriptions in SQL
 * Server tables of the Profile schema, using ADO.NET with parameterised commands. Every method
 * opens its own SqlConnection from the connection string it is given and disposes it on return, so
 * one method can call others while its own reader is still open. The listing queries join the
 * seller table for its title and folder, skip soft-deleted packages and page with OFFSET/FETCH,
 * and the count methods run the same filters without paging. PackageList builds on the rest: for
 * each row it loads detail rows and checks the caller's subscription. Detail rows keep meal IDs as
 * comma-separated text, which the readers turn into titles through one MealHelper lookup per ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using System.Data;
using System.Data.SqlClient;

namespace DAL.Helper
{
    /// <summary>
    /// Declares no fields, so an instance keeps no state between calls, and each method depends
    /// only on its arguments and the database.
    /// </summary>
    public class PackageHelper
    {
        #region package

        /// <summary>
        /// Returns one page of non-deleted packages of one PackageType, optionally narrowed by a
        /// search term and a price range, each with its detail rows and, when ProfileID is above 0,
        /// its subscription flag. The work grows with the page: with PageSize 10, type 2 packages
        /// and a ProfileID, one call runs 1 + 10 × (4 + 1) = 51 queries, plus one meal lookup for
        /// every meal ID in the detail rows.
        /// </summary>
        public List<Package> PackageList(string term, string StartPrice, string EndPrice, int PackageType, int StartIndex, int PageSize, string con, int ProfileID)
        {
            // The seller's displaytitle is aliased as sellertitle, the name the reader loop uses
            // to fill SellerTitle.
            String selectSQL = "select *,seller.displaytitle as sellertitle,seller.FolderID from [Profile].[tblPackage] package ";
            selectSQL += " join profile.tblseller seller on seller.profileID = package.SellerID ";
            selectSQL += " where package.isdeleted = 0 and PackageType=@PackageType";
            // The term filter is added only for a non-empty term, while @term is bound below in
            // every case. The term can match anywhere in the seller title or the package name
            // because it is wrapped in % signs.
            if (!string.IsNullOrEmpty(term))
            {
                selectSQL += " and (seller.displayTitle like @term OR package.[Name] like @term)";
            }
            // Whether the price filter is added depends only on StartPrice, so an EndPrice given
            // without a StartPrice has no effect. Both bounds are exclusive: with StartPrice "10"
            // and EndPrice "20", a price of 15 is kept and prices of exactly 10 or 20 are dropped.
            if (!string.IsNullOrEmpty(StartPrice))
            {
                selectSQL += " and Cast(package.Price As float) > @StartPrice and Cast(package.Price As float) < @EndPrice";
            }
            // The OFFSET is Take * (Skip - 1), so StartIndex must be at least 1. For example,
            // StartIndex 3 with PageSize 10 skips 20 rows and returns rows 21 to 30. StartIndex 0
            // gives a negative offset, which SQL Server rejects. Ordering by packagedate, then
            // PackageID, keeps the pages in a stable order from one call to the next.
            selectSQL += " order by packagedate, PackageID OFFSET @Take * (@Skip - 1) ROWS FETCH NEXT @Take ROWS ONLY ";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                List<Package> listPackage = new List<Package>();
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                // Lower-cases the term and wraps it for LIKE: "Keto" becomes "%keto%", and a null
                // term becomes "%%".
                cmd.Parameters.AddWithValue("@term", "%" + (term ?? "").ToLower() + "%");
                // @Skip receives the 1-based page number, not a row count; the OFFSET expression
                // turns it into rows to skip.
                cmd.Parameters.Add("@Skip", SqlDbType.BigInt).Value = StartIndex;
                cmd.Parameters.Add("@Take", SqlDbType.BigInt).Value = PageSize;
                // The bounds are bound as text; because float ranks above nvarchar in SQL Server,
                // the text is converted to float for the comparison, and text that is not a number
                // makes the query fail when the price filter is present.
                cmd.Parameters.Add("@StartPrice", SqlDbType.NVarChar).Value = (StartPrice ?? "");
                cmd.Parameters.Add("@EndPrice", SqlDbType.NVarChar).Value = (EndPrice ?? "");
                cmd.Parameters.Add("@PackageType", SqlDbType.BigInt).Value = PackageType;

                // This reader stays open while the nested detail and subscription calls run; each
                // of those opens its own connection, so they do not collide with it.
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Package Package = new Package();
                    if (dr["PackageID"] != DBNull.Value)
                    {
                        Package.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }
                    // PackageID is read before this block because the detail lookups below use it;
                    // no details are loaded when the PackageType column is NULL.
                    if (dr["PackageType"] != DBNull.Value)
                    {
                        Package.PackageType = Convert.ToInt32(dr["PackageType"]);
                        // Type 1 gets every detail row in one list; type 2 gets four week lists
                        // instead; any other type gets no details.
                        if (Package.PackageType == 1)
                        {
                            Package.packageDetails = LisPackageDetailByPackageID(Package.PackageID, con);
                        }
                        // Each week is a separate query; detail rows with a week other than 1 to 4
                        // are never loaded for a type 2 package, and packageDetails stays unset.
                        if (Package.PackageType == 2) //Package is meal plan
                        {
                            Package.packageDetailWeek1 = LisPackageDetailByPackageID(Package.PackageID, 1, con);
                            Package.packageDetailsWeek2 = LisPackageDetailByPackageID(Package.PackageID, 2, con);
                            Package.packageDetailsWeek3 = LisPackageDetailByPackageID(Package.PackageID, 3, con);
                            Package.packageDetailsWeek4 = LisPackageDetailByPackageID(Package.PackageID, 4, con);
                        }
                    }
                    if (dr["NoOfMeals"] != DBNull.Value)
                    {
                        Package.NoOfMeals = Convert.ToInt32(dr["NoOfMeals"]);
                    }
                    if (dr["Name"] != DBNull.Value)
                    {
                        Package.Name = Convert.ToString(dr["Name"]);
                    }
                    if (dr["Description"] != DBNull.Value)
                    {
                        Package.Description = Convert.ToString(dr["Description"]);
                    }
                    if (dr["Price"] != DBNull.Value)
                    {
                        Package.Price = Convert.ToDecimal(dr["Price"]);
                    }
                    if (dr["PackageDate"] != DBNull.Value)
                    {
                        Package.PackageDate = Convert.ToDateTime(dr["PackageDate"]);
                    }
                    if (dr["sellertitle"] != DBNull.Value)
                    {
                        Package.SellerTitle = Convert.ToString(dr["sellertitle"]);
                    }
                    if (dr["FolderID"] != DBNull.Value)
                    {
                        Package.FolderID = Convert.ToString(dr["FolderID"]);
                    }
                    if (dr["Image"] != DBNull.Value)
                    {
                        Package.Image = Convert.ToString(dr["Image"]);
                    }
                    // A ProfileID of 0 or below skips the subscription lookup, leaving
                    // isSubscribed at its default.
                    if (ProfileID > 0)
                    {
                        PackageSubscription psubcription = SubscribedPackageByIDs(ProfileID, Package.PackageID, con);
                        // SubscribedPackageByIDs returns an empty object rather than null when
                        // nothing matches, so the ID above 0 is what shows a row was found.
                        if (psubcription != null && psubcription.PackageSubscriptionID > 0)
                        {
                            // Only EndDate decides, compared with the application's local clock;
                            // StartDate, isActive and isDeleted are not checked. A subscription
                            // that ended yesterday gives false.
                            if (psubcription.EndDate > DateTime.Now)
                            {
                                Package.isSubscribed = true;
                            }
                        }
                    }
                    listPackage.Add(Package);
                }
                return listPackage;
            }
        }

        /// <summary>
        /// Counts the rows that PackageList pages through for the same term, prices and type, so
        /// both must get the same values for the totals to agree. With 23 matching rows and
        /// PageSize 10, PackageList page 3 returns rows 21 to 23.
        /// </summary>
        public int PackageListCount(string term, string StartPrice, string EndPrice, int PackageType, string con)
        {
            String selectSQL = "select *,seller.displaytitle as sellertitle,seller.FolderID from [Profile].[tblPackage] package join profile.tblseller seller on seller.profileID = package.SellerID where package.isdeleted = 0 and PackageType=@PackageType";
            if (!string.IsNullOrEmpty(term))
            {
                selectSQL += " and (seller.displayTitle like @term OR package.[Name] like @term)";
            }
            if (!string.IsNullOrEmpty(StartPrice))
            {
                selectSQL += " and Cast(package.Price As float) > @StartPrice and Cast(package.Price As float) < @EndPrice";
            }
            // The ORDER BY has no effect on the count.
            selectSQL += " order by packagedate";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                List<Package> listPackage = new List<Package>();
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.AddWithValue("@term", "%" + (term ?? "").ToLower() + "%");
                cmd.Parameters.Add("@StartPrice", SqlDbType.NVarChar).Value = (StartPrice ?? "");
                cmd.Parameters.Add("@EndPrice", SqlDbType.NVarChar).Value = (EndPrice ?? "");
                cmd.Parameters.Add("@PackageType", SqlDbType.BigInt).Value = PackageType;

                // Counts on the client by reading every matching row and adding an empty Package
                // per row; no rows gives 0.
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Package Package = new Package();
                    listPackage.Add(Package);
                }
                return listPackage.Count();
            }
        }

        /// <summary>
        /// Returns one page of one seller's non-deleted packages of any type, with the same
        /// ordering and 1-based page number as PackageList. NoOfMeals, SellerID, detail rows and
        /// subscription state are not filled in.
        /// </summary>
        public List<Package> Packages(int SellerID, string con, int StartIndex, int PageSize)
        {
            String selectSQL = "select *,seller.displaytitle as sellertitle,seller.FolderID from [Profile].[tblPackage] package join profile.tblseller seller on seller.profileID = package.SellerID where package.SellerID = @SellerID and package.isdeleted = 0";
            // StartIndex 1 returns the first PageSize rows; StartIndex 2 skips PageSize rows.
            selectSQL += " order by packagedate, PackageID OFFSET @Take * (@Skip - 1) ROWS FETCH NEXT @Take ROWS ONLY ";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                List<Package> listPackage = new List<Package>();
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@SellerID", SqlDbType.Int).Value = SellerID;
                cmd.Parameters.Add("@Skip", SqlDbType.BigInt).Value = StartIndex;
                cmd.Parameters.Add("@Take", SqlDbType.BigInt).Value = PageSize;

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Package Package = new Package();
                    if (dr["PackageID"] != DBNull.Value)
                    {
                        Package.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }
                    if (dr["PackageType"] != DBNull.Value)
                    {
                        Package.PackageType = Convert.ToInt32(dr["PackageType"]);
                    }
                    if (dr["Name"] != DBNull.Value)
                    {
                        Package.Name = Convert.ToString(dr["Name"]);
                    }
                    if (dr["Description"] != DBNull.Value)
                    {
                        Package.Description = Convert.ToString(dr["Description"]);
                    }
                    if (dr["Price"] != DBNull.Value)
                    {
                        Package.Price = Convert.ToDecimal(dr["Price"]);
                    }
                    if (dr["PackageDate"] != DBNull.Value)
                    {
                        Package.PackageDate = Convert.ToDateTime(dr["PackageDate"]);
                    }
                    if (dr["sellertitle"] != DBNull.Value)
                    {
                        Package.SellerTitle = Convert.ToString(dr["sellertitle"]);
                    }
                    if (dr["FolderID"] != DBNull.Value)
                    {
                        Package.FolderID = Convert.ToString(dr["FolderID"]);
                    }
                    if (dr["Image"] != DBNull.Value)
                    {
                        Package.Image = Convert.ToString(dr["Image"]);
                    }
                    listPackage.Add(Package);
                }
                return listPackage;
            }
        }

        /// <summary>
        /// Gives the total for Packages with the same SellerID, counting every row read on the
        /// client.
        /// </summary>
        public int PackagesCount(int SellerID, string con)
        {
            String selectSQL = "select *,seller.displaytitle as sellertitle,seller.FolderID from [Profile].[tblPackage] package join profile.tblseller seller on seller.profileID = package.SellerID where package.SellerID = @SellerID and package.isdeleted = 0";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                List<Package> listPackage = new List<Package>();
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@SellerID", SqlDbType.Int).Value = SellerID;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Package Package = new Package();
                    listPackage.Add(Package);
                }
                return listPackage.Count();
            }
        }

        /// <summary>
        /// Returns the non-deleted package with this ID joined to its seller, without detail rows.
        /// It never returns null: an unknown or deleted ID yields a new Package with default
        /// fields, so callers must check its fields. With several rows, the last one read wins.
        /// </summary>
        public Package GetPackageByID(int PackageID, string con)
        {
            String selectSQL = "select *,seller.displaytitle as sellertitle,seller.FolderID from [Profile].[tblPackage] package join profile.tblseller seller on seller.profileID = package.SellerID where packageID = @PackageID and package.isdeleted = 0";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageID;
                Package Package = new Package();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["PackageID"] != DBNull.Value)
                    {
                        Package.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }
                    // Among the readers here, only this method fills SellerID; UpdatePackage
                    // writes SellerID back, so a package being updated needs it set, for instance
                    // by loading it here.
                    if (dr["SellerID"] != DBNull.Value)
                    {
                        Package.SellerID = Convert.ToInt32(dr["SellerID"]);
                    }
                    if (dr["PackageType"] != DBNull.Value)
                    {
                        Package.PackageType = Convert.ToInt32(dr["PackageType"]);
                    }
                    if (dr["NoOfMeals"] != DBNull.Value)
                    {
                        Package.NoOfMeals = Convert.ToInt32(dr["NoOfMeals"]);
                    }
                    if (dr["Name"] != DBNull.Value)
                    {
                        Package.Name = Convert.ToString(dr["Name"]);
                    }
                    if (dr["Description"] != DBNull.Value)
                    {
                        Package.Description = Convert.ToString(dr["Description"]);
                    }
                    if (dr["Price"] != DBNull.Value)
                    {
                        Package.Price = Convert.ToDecimal(dr["Price"]);
                    }
                    if (dr["PackageDate"] != DBNull.Value)
                    {
                        Package.PackageDate = Convert.ToDateTime(dr["PackageDate"]);
                    }
                    if (dr["sellertitle"] != DBNull.Value)
                    {
                        Package.SellerTitle = Convert.ToString(dr["sellertitle"]);
                    }
                    if (dr["FolderID"] != DBNull.Value)
                    {
                        Package.FolderID = Convert.ToString(dr["FolderID"]);
                    }
                    if (dr["Image"] != DBNull.Value)
                    {
                        Package.Image = Convert.ToString(dr["Image"]);
                    }
                }
                return Package;
            }
        }

        /// <summary>
        /// Returns every non-deleted detail row of a package across all weeks, in no set order
        /// since there is no ORDER BY. Each filled meal slot gets its raw ID text, a one-element
        /// array and a comma-joined title list.
        /// </summary>
        public List<PackageDetail> LisPackageDetailByPackageID(int PackageID, string con)
        {
            String selectSQL = "select * from [Profile].[tblPackageDetail] Where packageID = @PackageID and isdeleted = 0";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageID;
                List<PackageDetail> listPackageDetail = new List<PackageDetail>();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PackageDetail PackageDetail = new PackageDetail();
                    if (dr["PackageID"] != DBNull.Value)
                    {
                        PackageDetail.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }
                    if (dr["PackageDetailID"] != DBNull.Value)
                    {
                        PackageDetail.PackageDetailID = Convert.ToInt32(dr["PackageDetailID"]);
                    }
                    if (dr["Week"] != DBNull.Value)
                    {
                        PackageDetail.Week = Convert.ToInt32(dr["Week"]);
                    }
                    if (dr["Day"] != DBNull.Value)
                    {
                        PackageDetail.Day = Convert.ToString(dr["Day"]);
                    }
                    // The first slot's column is named MealsTime1 while the others are MealTime2
                    // to MealTime5; the insert and update use the same names.
                    if (dr["MealsTime1"] != DBNull.Value)
                    {
                        // Resetting the title first means a slot whose column holds "" ends with
                        // an empty title, while a NULL column leaves the title unset.
                        PackageDetail.MealTime1Title = "";
                        PackageDetail.MealTime1 = Convert.ToString(dr["MealsTime1"]);
                        // The array holds the whole text as its single element and is not split:
                        // "3,5" gives { "3,5" }.
                        PackageDetail.MealTime1array = new String[] { Convert.ToString(dr["MealsTime1"]) };
                        // Empty entries are skipped: "3,,5," splits into "3", "", "5", "" and runs
                        // two lookups, giving "Title3,Title5," with a trailing comma. An entry
                        // that is not a whole number makes Convert.ToInt32 throw, which ends the
                        // whole call.
                        foreach (string items in PackageDetail.MealTime1.Split(','))
                        {
                            if (items != "")
                            {
                                // Every ID costs one database lookup.
                                PackageDetail.MealTime1Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                            }
                        }
                    }
                    // Slots 2 to 5 repeat the slot 1 expansion, each over its own column.
                    if (dr["MealTime2"] != DBNull.Value)
                    {
                        PackageDetail.MealTime2Title = "";
                        PackageDetail.MealTime2 = Convert.ToString(dr["MealTime2"]);
                        PackageDetail.MealTime2array = new String[] { Convert.ToString(dr["MealTime2"]) };
                        foreach (string items in PackageDetail.MealTime2.Split(','))
                        {
                            if (items != "")
                                PackageDetail.MealTime2Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                        }
                    }
                    if (dr["MealTime3"] != DBNull.Value)
                    {
                        PackageDetail.MealTime3Title = "";
                        PackageDetail.MealTime3 = Convert.ToString(dr["MealTime3"]);
                        PackageDetail.MealTime3array = new String[] { Convert.ToString(dr["MealTime3"]) };
                        foreach (string items in PackageDetail.MealTime3.Split(','))
                        {
                            if (items != "")
                                PackageDetail.MealTime3Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                        }
                    }
                    if (dr["MealTime4"] != DBNull.Value)
                    {
                        PackageDetail.MealTime4Title = "";
                        PackageDetail.MealTime4 = Convert.ToString(dr["MealTime4"]);
                        PackageDetail.MealTime4array = new String[] { Convert.ToString(dr["MealTime4"]) };
                        foreach (string items in PackageDetail.MealTime4.Split(','))
                        {
                            if (items != "")
                                PackageDetail.MealTime4Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                        }
                    }
                    if (dr["MealTime5"] != DBNull.Value)
                    {
                        PackageDetail.MealTime5Title = "";
                        PackageDetail.MealTime5 = Convert.ToString(dr["MealTime5"]);
                        PackageDetail.MealTime5array = new String[] { Convert.ToString(dr["MealTime5"]) };
                        foreach (string items in PackageDetail.MealTime5.Split(','))
                        {
                            if (items != "")
                                PackageDetail.MealTime5Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                        }
                    }
                    listPackageDetail.Add(PackageDetail);
                }
                return listPackageDetail;
            }
        }

        /// <summary>
        /// Same as the overload above but limited to one week; PackageList uses it for weeks 1 to 4
        /// of type 2 packages. A week with no rows gives an empty list.
        /// </summary>
        public List<PackageDetail> LisPackageDetailByPackageID(int PackageID, int week, string con)
        {
            String selectSQL = "select * from [Profile].[tblPackageDetail] Where packageID = @PackageID and Week = @Week and isdeleted = 0";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageID;
                cmd.Parameters.Add("@Week", SqlDbType.Int).Value = week;
                List<PackageDetail> listPackageDetail = new List<PackageDetail>();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PackageDetail PackageDetail = new PackageDetail();
                    if (dr["PackageID"] != DBNull.Value)
                    {
                        PackageDetail.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }
                    if (dr["PackageDetailID"] != DBNull.Value)
                    {
                        PackageDetail.PackageDetailID = Convert.ToInt32(dr["PackageDetailID"]);
                    }
                    if (dr["Week"] != DBNull.Value)
                    {
                        PackageDetail.Week = Convert.ToInt32(dr["Week"]);
                    }
                    if (dr["Day"] != DBNull.Value)
                    {
                        PackageDetail.Day = Convert.ToString(dr["Day"]);
                    }
                    // This body mirrors the overload without a week, so a change to how slots are
                    // expanded must be made in both.
                    if (dr["MealsTime1"] != DBNull.Value)
                    {
                        PackageDetail.MealTime1Title = "";
                        PackageDetail.MealTime1 = Convert.ToString(dr["MealsTime1"]);
                        PackageDetail.MealTime1array = new String[] { Convert.ToString(dr["MealsTime1"]) };
                        foreach (string items in PackageDetail.MealTime1.Split(','))
                        {
                            if (items != "")
                            {
                                PackageDetail.MealTime1Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                            }
                        }
                    }
                    if (dr["MealTime2"] != DBNull.Value)
                    {
                        PackageDetail.MealTime2Title = "";
                        PackageDetail.MealTime2 = Convert.ToString(dr["MealTime2"]);
                        PackageDetail.MealTime2array = new String[] { Convert.ToString(dr["MealTime2"]) };
                        foreach (string items in PackageDetail.MealTime2.Split(','))
                        {
                            if (items != "")
                                PackageDetail.MealTime2Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                        }
                    }
                    if (dr["MealTime3"] != DBNull.Value)
                    {
                        PackageDetail.MealTime3Title = "";
                        PackageDetail.MealTime3 = Convert.ToString(dr["MealTime3"]);
                        PackageDetail.MealTime3array = new String[] { Convert.ToString(dr["MealTime3"]) };
                        foreach (string items in PackageDetail.MealTime3.Split(','))
                        {
                            if (items != "")
                                PackageDetail.MealTime3Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                        }
                    }
                    if (dr["MealTime4"] != DBNull.Value)
                    {
                        PackageDetail.MealTime4Title = "";
                        PackageDetail.MealTime4 = Convert.ToString(dr["MealTime4"]);
                        PackageDetail.MealTime4array = new String[] { Convert.ToString(dr["MealTime4"]) };
                        foreach (string items in PackageDetail.MealTime4.Split(','))
                        {
                            if (items != "")
                                PackageDetail.MealTime4Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                        }
                    }
                    if (dr["MealTime5"] != DBNull.Value)
                    {
                        PackageDetail.MealTime5Title = "";
                        PackageDetail.MealTime5 = Convert.ToString(dr["MealTime5"]);
                        PackageDetail.MealTime5array = new String[] { Convert.ToString(dr["MealTime5"]) };
                        foreach (string items in PackageDetail.MealTime5.Split(','))
                        {
                            if (items != "")
                                PackageDetail.MealTime5Title += new MealHelper().GetMealByID(Convert.ToInt32(items), con).title + ",";
                        }
                    }
                    listPackageDetail.Add(PackageDetail);
                }
                return listPackageDetail;
            }
        }

        /// <summary>
        /// Reads the package table alone, without the seller join, so SellerTitle, FolderID,
        /// NoOfMeals and SellerID stay unset. There is no paging and no ORDER BY, so row order is
        /// not guaranteed.
        /// </summary>
        public List<Package> ListPackageBySellerID(int SellerID, string con)
        {
            String selectSQL = "select * from [Profile].[tblPackage] where [SellerID] = @SellerID and isdeleted = 0";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@SellerID", SqlDbType.Int).Value = SellerID;
                List<Package> listPackage = new List<Package>();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Package Package = new Package();
                    if (dr["PackageID"] != DBNull.Value)
                    {
                        Package.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }
                    if (dr["PackageType"] != DBNull.Value)
                    {
                        Package.PackageType = Convert.ToInt32(dr["PackageType"]);
                    }
                    if (dr["Name"] != DBNull.Value)
                    {
                        Package.Name = Convert.ToString(dr["Name"]);
                    }
                    if (dr["Description"] != DBNull.Value)
                    {
                        Package.Description = Convert.ToString(dr["Description"]);
                    }
                    if (dr["Price"] != DBNull.Value)
                    {
                        Package.Price = Convert.ToDecimal(dr["Price"]);
                    }
                    if (dr["PackageDate"] != DBNull.Value)
                    {
                        Package.PackageDate = Convert.ToDateTime(dr["PackageDate"]);
                    }
                    if (dr["Image"] != DBNull.Value)
                    {
                        Package.Image = Convert.ToString(dr["Image"]);
                    }

                    listPackage.Add(Package);
                }
                return listPackage;
            }
        }

        /// <summary>
        /// Inserts a package as active and not deleted, and returns its new PackageID.
        /// </summary>
        public int? InsertPackage(Package Package, string connectionString)
        {
            String insertSQL = "INSERT INTO [Profile].[tblPackage]([SellerID],[PackageType],[NoOfMeals],[Name],[PackageDate],[Price],[description],[dateCreated],[dateModified],[isActive],[isDeleted],Image)";
            // The trailing SELECT scope_identity() returns the identity generated by this INSERT
            // in the same batch; ExecuteScalar reads that single value and it is converted to int
            // below.
            insertSQL += " VALUES(@SellerID,@PackageType,@NoOfMeals,@Name,@PackageDate,@Price,@description,getdate(),getdate(),1,0,@Image); Select scope_identity()";

            using (SqlConnection Connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(insertSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@SellerID", SqlDbType.Int).Value = Package.SellerID;
                // Null fields get defaults: type 1, one meal, and empty name, description and
                // image.
                cmd.Parameters.Add("@PackageType", SqlDbType.Int).Value = Package.PackageType ?? 1;
                // NoOfMeals is sent with the NVarChar type, so the number reaches the server as
                // text.
                cmd.Parameters.Add("@NoOfMeals", SqlDbType.NVarChar).Value = Package.NoOfMeals ?? 1;
                cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = Package.Name ?? "";
                // A missing date falls back to the application's DateTime.Now, while dateCreated
                // and dateModified use the server's getdate().
                cmd.Parameters.Add("@PackageDate", SqlDbType.DateTime).Value = Package.PackageDate == null ? DateTime.Now : Package.PackageDate;
                // A missing price is stored as 0.00.
                cmd.Parameters.Add("@Price", SqlDbType.Decimal).Value = Package.Price == null ? 0.00m : Package.Price;
                cmd.Parameters.Add("@description", SqlDbType.NVarChar).Value = Package.Description ?? "";
                cmd.Parameters.Add("@Image", SqlDbType.NVarChar).Value = Package.Image ?? "";

                Object Package_id = cmd.ExecuteScalar();
                return Convert.ToInt32(Package_id);
            }
        }

        /// <summary>
        /// Overwrites every editable column of the row with this PackageID, including the seller.
        /// Rows marked deleted are updated too, because the WHERE clause does not check isDeleted.
        /// Unlike the insert, the date and price are passed through without defaults, null as NULL.
        /// </summary>
        public void UpdatePackage(Package Package, string connectionString)
        {
            String updateSQL = "Update [Profile].[tblPackage] SET [SellerID]=@SellerID,[PackageType]=@PackageType,PackageDate = @PackageDate,[NoOfMeals]=@NoOfMeals,[Name]=@Name,[Price]=@Price,[description]=@description,[dateModified]=GetDate(),[Image]=@Image Where PackageID = @PackageID";

            using (SqlConnection Connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(updateSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@SellerID", SqlDbType.Int).Value = Package.SellerID;
                cmd.Parameters.Add("@PackageType", SqlDbType.Int).Value = Package.PackageType ?? 1;
                cmd.Parameters.Add("@NoOfMeals", SqlDbType.NVarChar).Value = Package.NoOfMeals ?? 1;
                cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = Package.Name ?? "";
                cmd.Parameters.Add("@PackageDate", SqlDbType.DateTime).Value = (object)Package.PackageDate ?? DBNull.Value;
                cmd.Parameters.Add("@Price", SqlDbType.Decimal).Value = (object)Package.Price ?? DBNull.Value;
                cmd.Parameters.Add("@description", SqlDbType.NVarChar).Value = Package.Description ?? "";
                cmd.Parameters.Add("@Image", SqlDbType.NVarChar).Value = Package.Image ?? "";
                // The row is found by PackageID alone; when none matches, nothing changes and no
                // error is raised, as the affected row count is discarded.
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = Package.PackageID;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Soft delete: sets isDeleted so the readers that filter isdeleted = 0 skip the package,
        /// while its detail and subscription rows are left as they are. Returns true when a row
        /// matched, also for a package already deleted, and false for an unknown ID.
        /// </summary>
        public bool DeletePackage(int PackageID, string connectionString)
        {
            String updateSQL = "Update [Profile].[tblPackage] SET [isDeleted]=1 Where PackageID = @PackageID";

            using (SqlConnection Connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(updateSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageID;

                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Inserts one detail row for a package, active and not deleted, and returns its new
        /// PackageDetailID via scope_identity. Null meal slots and Day are stored as "" rather than
        /// NULL, so reading them back gives empty titles and no meal lookups.
        /// </summary>
        public int? InsertPackageDetail(PackageDetail PackageDetail, string connectionString)
        {
            String insertSQL = "INSERT INTO [Profile].[tblPackageDetail]([PackageID],[Week],[MealsTime1],[MealTime2],[MealTime3],[MealTime4],[MealTime5],[dateCreated],[dateModified],[isActive],[isDeleted],[Day])";
            insertSQL += " VALUES(@PackageID,@Week,@MealsTime1,@MealTime2,@MealTime3,@MealTime4,@MealTime5,getdate(),getdate(),1,0,@Day); Select scope_identity()";

            using (SqlConnection Connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(insertSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageDetail.PackageID;
                cmd.Parameters.Add("@Week", SqlDbType.NVarChar).Value = PackageDetail.Week;
                cmd.Parameters.Add("@MealsTime1", SqlDbType.NVarChar).Value = PackageDetail.MealTime1 ?? "";
                cmd.Parameters.Add("@MealTime2", SqlDbType.NVarChar).Value = PackageDetail.MealTime2 ?? "";
                cmd.Parameters.Add("@MealTime3", SqlDbType.NVarChar).Value = PackageDetail.MealTime3 ?? "";
                cmd.Parameters.Add("@MealTime4", SqlDbType.NVarChar).Value = PackageDetail.MealTime4 ?? "";
                cmd.Parameters.Add("@MealTime5", SqlDbType.NVarChar).Value = PackageDetail.MealTime5 ?? "";
                cmd.Parameters.Add("@Day", SqlDbType.NVarChar).Value = PackageDetail.Day ?? "";

                Object PackageDetail_id = cmd.ExecuteScalar();
                return Convert.ToInt32(PackageDetail_id);
            }
        }

        /// <summary>
        /// Overwrites every editable column of the detail row with this PackageDetailID, PackageID
        /// included, so a row can be moved to another package. Null slots become "", the row is
        /// updated even if marked deleted, and no match changes nothing.
        /// </summary>
        public void UpdatePackageDetail(PackageDetail PackageDetail, string connectionString)
        {
            String updateSQL = "Update [Profile].[tblPackageDetail] SET [PackageID]=@PackageID,[Week]=@Week,[MealsTime1]=@MealsTime1,[MealTime2]=@MealTime2,[MealTime3]=@MealTime3,[MealTime4]=@MealTime4,[MealTime5]=@MealTime5,[Day]=@Day,[dateModified]=GetDate() Where PackageDetailID = @PackageDetailID";

            using (SqlConnection Connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(updateSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageDetail.PackageID;
                cmd.Parameters.Add("@Week", SqlDbType.Int).Value = PackageDetail.Week;
                cmd.Parameters.Add("@MealsTime1", SqlDbType.NVarChar).Value = PackageDetail.MealTime1 ?? "";
                cmd.Parameters.Add("@MealTime2", SqlDbType.NVarChar).Value = PackageDetail.MealTime2 ?? "";
                cmd.Parameters.Add("@MealTime3", SqlDbType.NVarChar).Value = PackageDetail.MealTime3 ?? "";
                cmd.Parameters.Add("@MealTime4", SqlDbType.NVarChar).Value = PackageDetail.MealTime4 ?? "";
                cmd.Parameters.Add("@MealTime5", SqlDbType.NVarChar).Value = PackageDetail.MealTime5 ?? "";
                cmd.Parameters.Add("@Day", SqlDbType.NVarChar).Value = PackageDetail.Day ?? "";
                cmd.Parameters.Add("@PackageDetailID", SqlDbType.Int).Value = PackageDetail.PackageDetailID;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns every subscription row of the profile, including inactive or deleted ones,
        /// because neither flag is filtered.
        /// </summary>
        public List<PackageSubscription> SubscribedPackagesByProfileID(int ProfileID, string con)
        {
            String selectSQL = "select * from [Profile].[packageSubscription] Where ProfileID = @ProfileID";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                List<PackageSubscription> listPackageSubscription = new List<PackageSubscription>();
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@ProfileID", SqlDbType.Int).Value = ProfileID;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PackageSubscription PackageSubscription = new PackageSubscription();
                    // PackageSubscriptionID is read without a DBNull check, so the column must be
                    // non-null in every row or Convert.ToInt32 throws.
                    PackageSubscription.PackageSubscriptionID = Convert.ToInt32(dr["PackageSubscriptionID"]);
                    if (dr["PackageID"] != DBNull.Value)
                    {
                        PackageSubscription.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }
                    if (dr["ProfileID"] != DBNull.Value)
                    {
                        PackageSubscription.ProfileID = Convert.ToInt32(dr["ProfileID"]);
                    }
                    if (dr["StartDate"] != DBNull.Value)
                    {
                        PackageSubscription.StartDate = Convert.ToDateTime(dr["StartDate"]);
                    }
                    if (dr["EndDate"] != DBNull.Value)
                    {
                        PackageSubscription.EndDate = Convert.ToDateTime(dr["EndDate"]);
                    }
                    if (dr["isActive"] != DBNull.Value)
                    {
                        PackageSubscription.isActive = Convert.ToBoolean(dr["isActive"]);
                    }
                    if (dr["isDeleted"] != DBNull.Value)
                    {
                        PackageSubscription.isDeleted = Convert.ToBoolean(dr["isDeleted"]);
                    }
                    listPackageSubscription.Add(PackageSubscription);
                }
                return listPackageSubscription;
            }
        }

        /// <summary>
        /// Never returns null. When there is no match, a new PackageSubscription with default
        /// fields is returned. With several rows, the last one read wins.
        /// </summary>
        public PackageSubscription SubscribedPackageByIDs(int ProfileID, int PackageID, string con)
        {
            // Neither isActive nor isDeleted is filtered, so PackageList's check rests only on
            // EndDate.
            String selectSQL = "select * from [Profile].[packageSubscription] Where ProfileID = @ProfileID and PackageID = @PackageID";
            using (SqlConnection Connection = new SqlConnection(con))
            {
                PackageSubscription PackageSubscription = new PackageSubscription();
                SqlCommand cmd = new SqlCommand(selectSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@ProfileID", SqlDbType.Int).Value = ProfileID;
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageID;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PackageSubscription.PackageSubscriptionID = Convert.ToInt32(dr["PackageSubscriptionID"]);
                    if (dr["PackageID"] != DBNull.Value)
                    {
                        PackageSubscription.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }
                    if (dr["ProfileID"] != DBNull.Value)
                    {
                        PackageSubscription.ProfileID = Convert.ToInt32(dr["ProfileID"]);
                    }
                    if (dr["StartDate"] != DBNull.Value)
                    {
                        PackageSubscription.StartDate = Convert.ToDateTime(dr["StartDate"]);
                    }
                    if (dr["EndDate"] != DBNull.Value)
                    {
                        PackageSubscription.EndDate = Convert.ToDateTime(dr["EndDate"]);
                    }
                    if (dr["isActive"] != DBNull.Value)
                    {
                        PackageSubscription.isActive = Convert.ToBoolean(dr["isActive"]);
                    }
                    if (dr["isDeleted"] != DBNull.Value)
                    {
                        PackageSubscription.isDeleted = Convert.ToBoolean(dr["isDeleted"]);
                    }
                }
                return PackageSubscription;
            }
        }
        /// <summary>
        /// Inserts an active, non-deleted subscription and returns its new ID. A null PackageID is
        /// stored as 0.
        /// </summary>
        public int? InsertPackageSubscription(PackageSubscription PackageSubscription, string connectionString)
        {
            String insertSQL = "INSERT INTO [Profile].[packageSubscription]([ProfileID],[PackageID],[StartDate],[EndDate],[dateCreated],[dateModified],[isActive],[isDeleted])";
            insertSQL += " VALUES(@ProfileID,@PackageID,@StartDate,@EndDate,getdate(),getdate(),1,0); Select scope_identity()";

            using (SqlConnection Connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(insertSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@ProfileID", SqlDbType.Int).Value = PackageSubscription.ProfileID;
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageSubscription.PackageID ?? 0;
                cmd.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = PackageSubscription.StartDate;
                cmd.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = PackageSubscription.EndDate;

                Object PackageSubscription_id = cmd.ExecuteScalar();
                // The new ID is also written back into the passed object, so the same object can
                // go straight to UpdatePackageSubscription.
                PackageSubscription.PackageSubscriptionID = Convert.ToInt32(PackageSubscription_id);
                return Convert.ToInt32(PackageSubscription_id);
            }
        }

        /// <summary>
        /// Overwrites profile, package and both dates of the subscription with this ID, keeping
        /// isActive, isDeleted and dateCreated. A null PackageID becomes 0, and an unknown ID
        /// changes nothing without an error.
        /// </summary>
        public void UpdatePackageSubscription(PackageSubscription PackageSubscription, string connectionString)
        {
            String updateSQL = "Update [Profile].[PackageSubscription] SET [ProfileID]=@ProfileID,[PackageID]=@PackageID,StartDate = @StartDate,[EndDate]=@EndDate,[dateModified]=GetDate() Where PackageSubscriptionID = @PackageSubscriptionID";

            using (SqlConnection Connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(updateSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@ProfileID", SqlDbType.Int).Value = PackageSubscription.ProfileID;
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = PackageSubscription.PackageID ?? 0;
                cmd.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = PackageSubscription.StartDate;
                cmd.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = PackageSubscription.EndDate;
                cmd.Parameters.Add("@PackageSubscriptionID", SqlDbType.Int).Value = PackageSubscription.PackageSubscriptionID;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Moves one subscription to another profile, touching only ProfileID and dateModified.
        /// </summary>
        public void UpdatePackageSubscriptionProfileID(int PackageSubscriptionID, int ProfileID, string connectionString)
        {
            String updateSQL = "Update [Profile].[PackageSubscription] SET [ProfileID]=@ProfileID,[dateModified]=GetDate() Where PackageSubscriptionID = @PackageSubscriptionID";

            using (SqlConnection Connection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(updateSQL, Connection);
                Connection.Open();
                cmd.Parameters.Add("@ProfileID", SqlDbType.Int).Value = ProfileID;
                cmd.Parameters.Add("@PackageSubscriptionID", SqlDbType.Int).Value = PackageSubscriptionID;
                cmd.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
