/*
 * Reads and writes deal rows, their gallery images and their meal items in SQL Server through
 * ADO.NET. No state is kept: each method opens a new SqlConnection from the connection string it
 * is given. GetAllDeals and GetAllDealsCount build the same filtered query text, one returning a
 * page of deals and the other the total across all pages. GetAllDeals and GetTopDeal also call
 * ListGalleryByDealID for each deal's first image. InsertDeal, UpdateDeal and DeleteDeal write
 * deals back, and deleting only sets a flag that every deal read here filters on.
 * ChangeAllDealoftheDay clears the deal-of-the-day flag on every deal but one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL.Helper
{
    /// <summary>
    /// Holds no fields. Every method receives the connection string as an argument and opens, uses
    /// and disposes its own SqlConnection inside a using block, so no call depends on an earlier
    /// one.
    /// </summary>
    public class DealHelper
    {
        /// <summary>
        /// Returns one page of active, non-deleted deals, newest first. Deals are inner-joined to
        /// the seller and user rows that share their profileID, so a deal missing either row never
        /// appears. Each optional filter adds its clause only when its argument is set, while all
        /// parameters are bound below regardless. The WHERE and filter text must stay identical to
        /// GetAllDealsCount, or the page and the reported total will disagree.
        /// </summary>
        public List<Entity.Deal> GetAllDeals(int CountryID, string term, string con,int StartIndex, int PageSize, string DeliveryTime, string StartPrice, string EndPrice, int CategoryID)
        {

            // Category and isDealOftheDay are selected here but not in GetAllDealsCount. Only the
            // filters affect the count, so the two column lists are free to differ.
            string Query = " select [dealID],deal.[profileID],sel.displayTitle,deal.[title],";
            Query += " deal.[description],deal.[photo],deal.[serving],deal.IngredientOne,deal.[price],deal.[isDeleted],";
            Query += " deal.[dateCreated],pro.firstName +'' + pro.lastName  fullName,sel.FolderID, deal.DeliveryTime,deal.CookingTime,deal.isDealOftheDay,deal.Category ";
            Query += " FROM [Product].[tblDeal] as deal";
            Query += "  Inner join [Profile].[tblSeller] as sel ON sel.profileID=deal.profileID";
            Query += "  Inner join [Profile].tblUser as pro ON pro.profileID=deal.profileID";
            Query += " WHERE deal.isDeleted=0 and deal.isActive=1/* and pro.countryID=@pCountryID*/ ";
            // term matches as a substring of either the seller's display title or the deal title.
            // It is lowercased and wrapped in percent signs when bound, so Pizza is sent as
            // %pizza%.
            if (!string.IsNullOrEmpty(term))
            {
                Query += " and (sel.displayTitle like @term OR deal.[title] like @term)";
            }
            // Keeps only deals whose DeliveryTime is present, not empty text, and strictly below
            // the given value. The bound value is nvarchar text.
            if (!string.IsNullOrEmpty(DeliveryTime))
            {
                Query += " and deal.DeliveryTime < @DeliveryTime and deal.DeliveryTime IS NOT NULL and deal.DeliveryTime <> ''";
            }
            if (!string.IsNullOrEmpty(StartPrice))
            {
                // Price is stored as text and cast to float here, an empty one as 0. Both bounds
                // are exclusive: a range of 100 to 200 leaves out deals priced exactly 100 or 200.
                // EndPrice is only used when StartPrice is non-empty, so both must be given
                // together.
                Query += " and Cast(deal.Price As float) > @StartPrice and Cast(deal.Price As float) < @EndPrice";
            }
            // A CategoryID of 0 or less applies no category filter. Category holds comma-separated
            // IDs, and the four tests match the ID as the whole value, the first entry, a middle
            // entry or the last entry. With CategoryID 5, the values 5, 5,8, 2,5,8 and 2,5 match,
            // but 15 and 25,8 do not, because each pattern needs a comma or an end of the value
            // beside the ID. A list written as 2, 5 with a space also fails to match.
            if (CategoryID > 0)
            {
                Query += " and (deal.Category = @CategoryID or deal.Category LIKE @CategoryID + ',%' OR deal.Category LIKE '%,' + @CategoryID + ',%' OR deal.Category LIKE '%,' + @CategoryID)";
            }
            // OFFSET and FETCH are accepted only after an ORDER BY, so this clause must stay ahead
            // of the paging line. Sorting dateCreated descending puts the newest deals on page 1.
            Query += " ORDER BY dateCreated DESC";
            // StartIndex is a 1-based page number and PageSize is the number of rows per page.
            // With StartIndex 3 and PageSize 10 the offset is 10 * (3 - 1) = 20, so rows 21 to 30
            // come back. StartIndex 0 gives a negative offset and PageSize 0 gives FETCH NEXT 0;
            // SQL Server rejects both with an error.
            Query += " OFFSET @Take * (@Skip - 1) ROWS FETCH NEXT @Take ROWS ONLY ";

            using (SqlConnection con1 = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(Query, con1);
                con1.Open();
                command.Parameters.Add("@pCountryID", SqlDbType.BigInt).Value = CountryID;
                // AddWithValue infers nvarchar from the string. The surrounding percent signs make
                // LIKE find the term anywhere in either title.
                command.Parameters.AddWithValue("@term", "%"+(term ?? "").ToLower()+"%");

                command.Parameters.Add("@Skip", SqlDbType.BigInt).Value = StartIndex;
                command.Parameters.Add("@Take", SqlDbType.BigInt).Value = PageSize;
                command.Parameters.Add("@DeliveryTime", SqlDbType.NVarChar).Value = (DeliveryTime ?? "");
                // StartPrice and EndPrice are sent as text, and the server converts them to float
                // when comparing with the cast price. A value that is not a number makes the query
                // fail when it executes.
                command.Parameters.Add("@StartPrice", SqlDbType.NVarChar).Value = (StartPrice ?? "");
                command.Parameters.Add("@EndPrice", SqlDbType.NVarChar).Value = (EndPrice ?? "");
                // CategoryID is sent as text because the query concatenates it with commas and
                // percent signs to build LIKE patterns. As an int parameter, + would attempt
                // numeric addition and fail on ',%'.
                command.Parameters.Add("@CategoryID", SqlDbType.NVarChar).Value = CategoryID.ToString();

                List<Entity.Deal> temList = new List<Entity.Deal>();
                // This reader stays open until the using block ends. The gallery and category
                // lookups below are therefore given the connection string, not con1, and
                // ListGalleryByDealID opens a second connection with it.
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Builds one Deal per row. Each row can trigger a gallery query and a category
                    // query, so a page of 10 deals costs up to 20 extra round trips.
                    Entity.Deal Deal = new Entity.Deal();

                    // The gallery is loaded only when dealID is present. FirstOrDefault takes
                    // whichever active image row the server happens to return first, because
                    // ListGalleryByDealID has no ORDER BY. A deal without images gets an empty
                    // Gallery, so callers can read gallery members without a null check.
                    if (reader["dealID"] != DBNull.Value)
                    {
                        Deal.dealID = Convert.ToInt32(reader["dealID"]);
                        Deal.gallery = this.ListGalleryByDealID(Deal.dealID.Value, con).FirstOrDefault();
                        if (Deal.gallery == null)
                            Deal.gallery = new Entity.Gallery();
                    }

                    if (reader["profileID"] != DBNull.Value)
                    {
                        Deal.profileID = Convert.ToInt32(reader["profileID"]);
                    }



                    // displayTitle comes from the joined seller row, so it is the seller's title
                    // rather than the deal's own title.
                    if (reader["displayTitle"] != DBNull.Value)
                    {
                        Deal.displayTitle = Convert.ToString(reader["displayTitle"]);
                    }

                    if (reader["title"] != DBNull.Value)
                    {
                        Deal.title = Convert.ToString(reader["title"]);
                    }

                    if (reader["description"] != DBNull.Value)
                    {
                        Deal.description = Convert.ToString(reader["description"]);
                    }

                    if (reader["photo"] != DBNull.Value)
                    {
                        Deal.photo = Convert.ToString(reader["photo"]);
                    }

                    if (reader["IngredientOne"] != DBNull.Value)
                    {
                        Deal.IngredientOne = Convert.ToString(reader["IngredientOne"]);
                    }

                    if (reader["serving"] != DBNull.Value)
                    {
                        Deal.serving = Convert.ToInt32(reader["serving"]);
                    }

                    // Price is copied as the stored text rather than parsed, even though the
                    // filter above casts it to float for comparison.
                    if (reader["price"] != DBNull.Value)
                    {
                        Deal.Price = Convert.ToString(reader["price"]);
                    }

                    // FolderID comes from the seller row, so every deal of one seller carries the
                    // same value.
                    if (reader["FolderID"] != DBNull.Value)
                    {
                        Deal.FolderID = Convert.ToString(reader["FolderID"]);
                    }

                    if (reader["DeliveryTime"] != DBNull.Value)
                    {
                        Deal.DeliveryTime = Convert.ToString(reader["DeliveryTime"]);
                    }

                    if (reader["CookingTime"] != DBNull.Value)
                    {
                        Deal.CookingTime = Convert.ToString(reader["CookingTime"]);
                    }

                    if (reader["isDealOftheDay"] != DBNull.Value)
                    {
                        Deal.isDealOftheDay = Convert.ToBoolean(reader["isDealOftheDay"]);
                    }

                    // Category holds comma-separated IDs, and only the first is resolved to a
                    // name, which then replaces the raw list in Deal.category. With 7,3 stored,
                    // only category 7 is looked up. An empty column splits into one empty entry
                    // and gives an empty name. A non-numeric first entry makes Convert.ToInt32
                    // throw, which aborts the whole listing.
                    if (reader["Category"] != DBNull.Value)
                    {
                        var Catarray = Convert.ToString(reader["Category"]).Split(',');
                        if (!String.IsNullOrEmpty(Catarray[0]))
                        {
                            Entity.Category cat = new LookupHelper().GetCategoryByID(Convert.ToInt32(Catarray[0]),con);
                            Deal.category = cat.name;
                        }
                        else
                            Deal.category = "";
                    }

                        // Every row read is added, including rows whose null columns left some
                        // Deal members unset.
                        temList.Add(Deal);
                }
                // The return sits inside the using block, so the connection closes after the list
                // is built. The list is empty when no deal matches.
                return temList;
            }
        }

        /// <summary>
        /// Returns the highest price among non-deleted deals plus 50, so a top stored price of 1000
        /// gives 1050. Inactive deals count too, because only isdeleted is tested.
        /// </summary>
        public double GetDealMaxPrice(string con)
        {
            // Converting to a number makes "1000" rank above "900", whereas sorting the stored
            // text would put "900" first.
            string Query = "select top 1 price from product.tblDeal where isdeleted = 0 order by Convert(float,price) desc";

            // Starts at 0, so with no deals, or only null prices, the method returns 0 rather than
            // 50.
            double Price = 0;
            using (SqlConnection con1 = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(Query, con1);
                con1.Open();

                SqlDataReader reader = command.ExecuteReader();

                // TOP 1 means this loop runs at most once. A stored price that cannot be converted
                // to float fails inside the ORDER BY on the server, before any row is read.
                while (reader.Read())
                {
                    if (reader["price"] != DBNull.Value)
                    {
                        Price = Convert.ToDouble(reader["price"]);
                        Price = Price + 50;
                    }
                }

                return Price;
            }
        }

        /// <summary>
        /// Counts the deals that GetAllDeals would list across all pages, using the same joins and
        /// filters but no OFFSET and FETCH. Every matching row is read and wrapped in an empty Deal
        /// just to be counted, so the cost grows with the number of matches. Any filter change made
        /// in GetAllDeals has to be repeated here. Unlike GetAllDeals, the connection string comes
        /// last in the argument list.
        /// </summary>
        public int GetAllDealsCount(int CountryID, string term, string DeliveryTime, string StartPrice, string EndPrice, int CategoryID, string con)
        {

            string Query = " select [dealID],deal.[profileID],sel.displayTitle,deal.[title],";
            Query += " deal.[description],deal.[photo],deal.[serving],deal.[price],deal.[isDeleted],";
            Query += " deal.[dateCreated],pro.firstName +'' + pro.lastName  fullName,sel.FolderID, deal.DeliveryTime,deal.CookingTime";
            Query += " FROM [Product].[tblDeal] as deal";
            Query += "  Inner join [Profile].[tblSeller] as sel ON sel.profileID=deal.profileID";
            Query += "  Inner join [Profile].tblUser as pro ON pro.profileID=deal.profileID";
            Query += " WHERE deal.isDeleted=0 and deal.isActive=1/* and pro.countryID=@pCountryID*/ ";
            if (!string.IsNullOrEmpty(term))
            {
                Query += " and (sel.displayTitle like @term OR deal.[title] like @term)";
            }
            if (!string.IsNullOrEmpty(DeliveryTime))
            {
                Query += " and deal.DeliveryTime < @DeliveryTime and deal.DeliveryTime IS NOT NULL and deal.DeliveryTime <> ''";
            }
            if (!string.IsNullOrEmpty(StartPrice))
            {
                Query += " and Cast(deal.Price As float) > @StartPrice and Cast(deal.Price As float) < @EndPrice";
            }
            if (CategoryID > 0)
            {
                // Uses the same comma-list matching as GetAllDeals: with CategoryID 5, both 5 and
                // 2,5,8 are counted while 15 is not.
                Query += " and (deal.Category = @CategoryID or deal.Category LIKE @CategoryID + ',%' OR deal.Category LIKE '%,' + @CategoryID + ',%' OR deal.Category LIKE '%,' + @CategoryID)";
            }
            Query += " ORDER BY dateCreated DESC";

            using (SqlConnection con1 = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(Query, con1);
                con1.Open();
                command.Parameters.Add("@pCountryID", SqlDbType.BigInt).Value = CountryID;
                // term is lowercased and wrapped exactly as in GetAllDeals. No @Skip or @Take is
                // bound, because this query has no paging clause.
                command.Parameters.AddWithValue("@term", "%" + (term ?? "").ToLower() + "%");

                command.Parameters.Add("@DeliveryTime", SqlDbType.NVarChar).Value = (DeliveryTime ?? "");
                command.Parameters.Add("@StartPrice", SqlDbType.NVarChar).Value = (StartPrice ?? "");
                command.Parameters.Add("@EndPrice", SqlDbType.NVarChar).Value = (EndPrice ?? "");
                command.Parameters.Add("@CategoryID", SqlDbType.NVarChar).Value = CategoryID.ToString();

                List<Entity.Deal> temList = new List<Entity.Deal>();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Entity.Deal Deal = new Entity.Deal();

                    temList.Add(Deal);
                }
                // The count is the number of rows read, so no match gives 0.
                return temList.Count;
            }
        }

        /// <summary>
        /// Returns the non-deleted item rows of one deal, each linking the deal to a meal through
        /// mealID. An unknown deal, or one whose items are all deleted, gives an empty list rather
        /// than null.
        /// </summary>
        public List<Entity.DealItem> ListDealItemsByDealID(int DealID, string con)
        {
            string query = String.Format("select * from Product.tblDealItem Where DealID = {0} AND Isdeleted = 0", DealID);
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();
                List<Entity.DealItem> newList = new List<Entity.DealItem>();

                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Entity.DealItem DealItem = new Entity.DealItem();

                    if (reader["itemID"] != DBNull.Value)
                    {
                        DealItem.itemID = Convert.ToInt32(reader["itemID"]);
                    }

                    if (reader["dealID"] != DBNull.Value)
                    {
                        DealItem.dealID = Convert.ToInt32(reader["dealID"]);
                    }

                    if (reader["mealID"] != DBNull.Value)
                    {
                        DealItem.mealID = Convert.ToInt32(reader["mealID"]);
                    }
                    newList.Add(DealItem);
                }

                return newList;
            }
        }

        /// <summary>
        /// Lists every non-deleted deal whose profileID equals SellerID, active or not, since
        /// isActive is not tested. There is no join, gallery lookup or ordering. Deal.category
        /// keeps the raw comma-separated ID list, while the name of the first category goes to
        /// DisplayCategory.
        /// </summary>
        public List<Entity.Deal> ListDealBySellerID(int SellerID, string con)
        {
            string query = String.Format("select * from [Product].[tblDeal] where profileID = {0} and isdeleted = 0", SellerID);
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();
                List<Entity.Deal> newList = new List<Entity.Deal>();

                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Entity.Deal Deal = new Entity.Deal();

                    if (reader["DealID"] != DBNull.Value)
                    {
                        Deal.dealID = Convert.ToInt32(reader["DealID"]);
                    }

                    if (reader["profileID"] != DBNull.Value)
                    {
                        Deal.profileID = Convert.ToInt32(reader["profileID"]);
                    }

                    if (reader["title"] != DBNull.Value)
                    {
                        Deal.title = Convert.ToString(reader["title"]);
                    }

                    if (reader["description"] != DBNull.Value)
                    {
                        Deal.description = Convert.ToString(reader["description"]);
                    }

                    if (reader["photo"] != DBNull.Value)
                    {
                        Deal.photo = Convert.ToString(reader["photo"]);
                    }

                    // A null or zero serving becomes 1, so this list never shows serving 0.
                    // GetDealByID and GetTopDeal repeat the rule, while GetAllDeals copies the
                    // stored value unchanged.
                    if (reader["serving"] != DBNull.Value)
                    {
                        Deal.serving = Convert.ToInt32(reader["serving"]);
                        if (Deal.serving == 0)
                            Deal.serving = 1;
                    }
                    else
                        Deal.serving = 1;

                    if (reader["price"] != DBNull.Value)
                    {
                        Deal.Price = Convert.ToString(reader["price"]);
                    }

                    // The column is mealTypeID in the table but FoodTypeID on the entity.
                    // InsertDeal and UpdateDeal write it back through the @FoodTypeID parameter.
                    if (reader["mealTypeID"] != DBNull.Value)
                    {
                        Deal.FoodTypeID = Convert.ToInt32(reader["mealTypeID"]);
                    }

                    // Each weekday flag is set only when its column is not null. Otherwise the
                    // Deal keeps whatever value a new Deal starts with.
                    if (reader["monday"] != DBNull.Value)
                    {
                        Deal.monday = Convert.ToBoolean(reader["monday"]);
                    }

                    if (reader["tuesday"] != DBNull.Value)
                    {
                        Deal.tuesday = Convert.ToBoolean(reader["tuesday"]);
                    }

                    if (reader["wednesday"] != DBNull.Value)
                    {
                        Deal.wednesday = Convert.ToBoolean(reader["wednesday"]);
                    }

                    if (reader["thursday"] != DBNull.Value)
                    {
                        Deal.thursday = Convert.ToBoolean(reader["thursday"]);
                    }

                    if (reader["friday"] != DBNull.Value)
                    {
                        Deal.friday = Convert.ToBoolean(reader["friday"]);
                    }
                    if (reader["saturday"] != DBNull.Value)
                    {
                        Deal.saturday = Convert.ToBoolean(reader["saturday"]);
                    }
                    if (reader["sunday"] != DBNull.Value)
                    {
                        Deal.sunday = Convert.ToBoolean(reader["sunday"]);
                    }

                    if (reader["IngredientOne"] != DBNull.Value)
                    {
                        Deal.IngredientOne = Convert.ToString(reader["IngredientOne"]);
                    }

                    if (reader["IngredientTwo"] != DBNull.Value)
                    {
                        Deal.IngredientTwo = Convert.ToString(reader["IngredientTwo"]);
                    }

                    if (reader["IngredientThree"] != DBNull.Value)
                    {
                        Deal.IngredientThree = Convert.ToString(reader["IngredientThree"]);
                    }

                    if (reader["IngredientFour"] != DBNull.Value)
                    {
                        Deal.IngredientFour = Convert.ToString(reader["IngredientFour"]);
                    }
                    if (reader["CookingTime"] != DBNull.Value)
                    {
                        Deal.CookingTime = Convert.ToString(reader["CookingTime"]);
                    }

                    if (reader["DeliveryTime"] != DBNull.Value)
                    {
                        Deal.DeliveryTime = Convert.ToString(reader["DeliveryTime"]);
                    }

                    // Only the time of day survives, as short time text in the current culture,
                    // for example 9:30 AM under en-US; the date part is dropped. InsertDeal and
                    // UpdateDeal rebuild a full date by putting today's date in front of this
                    // text. The value therefore reads back correctly only when both sides use the
                    // same culture.
                    if (reader["TimeFrom"] != DBNull.Value)
                    {
                        Deal.TimeFromString = Convert.ToDateTime(reader["TimeFrom"]).ToShortTimeString();
                    }

                    if (reader["TimeTo"] != DBNull.Value)
                    {
                        Deal.TimeToString = Convert.ToDateTime(reader["TimeTo"]).ToShortTimeString();
                    }

                    if (reader["ExpiryDate"] != DBNull.Value)
                    {
                        Deal.ExpiryDate = Convert.ToDateTime(reader["ExpiryDate"]);
                    }
                    if (reader["Weight"] != DBNull.Value)
                    {
                        Deal.Weight = Convert.ToString(reader["Weight"]);
                    }
                    if (reader["isDealOftheDay"] != DBNull.Value)
                    {
                        Deal.isDealOftheDay = Convert.ToBoolean(reader["isDealOftheDay"]);
                    }
                    if (reader["Category"] != DBNull.Value)
                    {
                        // Only the first ID is resolved to a name, through one LookupHelper call
                        // per deal. With 7,3 stored, DisplayCategory shows the name of category 7,
                        // and an empty first entry gives an empty name.
                        var Catarray = Convert.ToString(reader["Category"]).Split(',');
                        if (!String.IsNullOrEmpty(Catarray[0]))
                        {
                            Entity.Category cat = new LookupHelper().GetCategoryByID(Convert.ToInt32(Catarray[0]),con);
                            Deal.DisplayCategory = cat.name;
                        }
                        else
                            Deal.DisplayCategory = "";
                        // The raw list stays in category, so a Deal from this method can be passed
                        // to UpdateDeal without turning its categories into a display name.
                        Deal.category = Convert.ToString(reader["Category"]);
                    }


                    newList.Add(Deal);
                }

                return newList;
            }
        }

        /// <summary>
        /// Loads one non-deleted deal together with its seller's display title and folder, joined
        /// on profileID. A deal whose seller row is missing is not found because of the inner join.
        /// When nothing matches, a new Deal with no members set comes back instead of null.
        /// Category keeps the raw comma list, and no gallery is loaded.
        /// </summary>
        public Entity.Deal GetDealByID(int DealID, string con)
        {
            string query = String.Format("select *,seller.displaytitle as sellertitle,seller.FolderID from [Product].[tblDeal] deal join profile.tblseller seller on seller.profileID = deal.profileID where DealID = {0} and deal.isdeleted = 0", DealID);
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();
                Entity.Deal Deal = new Entity.Deal();

                SqlDataReader reader = command.ExecuteReader();
                // Were more than one row returned, each would overwrite the same Deal in turn.
                while (reader.Read())
                {

                    if (reader["DealID"] != DBNull.Value)
                    {
                        Deal.dealID = Convert.ToInt32(reader["DealID"]);
                    }

                    if (reader["profileID"] != DBNull.Value)
                    {
                        Deal.profileID = Convert.ToInt32(reader["profileID"]);
                    }

                    if (reader["title"] != DBNull.Value)
                    {
                        Deal.title = Convert.ToString(reader["title"]);
                    }

                    if (reader["description"] != DBNull.Value)
                    {
                        Deal.description = Convert.ToString(reader["description"]);
                    }

                    if (reader["photo"] != DBNull.Value)
                    {
                        Deal.photo = Convert.ToString(reader["photo"]);
                    }

                    if (reader["serving"] != DBNull.Value)
                    {
                        Deal.serving = Convert.ToInt32(reader["serving"]);
                        if (Deal.serving == 0)
                            Deal.serving = 1;
                    }
                    else
                        Deal.serving = 1;

                    if (reader["price"] != DBNull.Value)
                    {
                        Deal.Price = Convert.ToString(reader["price"]);
                    }

                    if (reader["mealTypeID"] != DBNull.Value)
                    {
                        Deal.FoodTypeID = Convert.ToInt32(reader["mealTypeID"]);
                    }

                    if (reader["monday"] != DBNull.Value)
                    {
                        Deal.monday = Convert.ToBoolean(reader["monday"]);
                    }

                    if (reader["tuesday"] != DBNull.Value)
                    {
                        Deal.tuesday = Convert.ToBoolean(reader["tuesday"]);
                    }

                    if (reader["wednesday"] != DBNull.Value)
                    {
                        Deal.wednesday = Convert.ToBoolean(reader["wednesday"]);
                    }

                    if (reader["thursday"] != DBNull.Value)
                    {
                        Deal.thursday = Convert.ToBoolean(reader["thursday"]);
                    }

                    if (reader["friday"] != DBNull.Value)
                    {
                        Deal.friday = Convert.ToBoolean(reader["friday"]);
                    }
                    if (reader["saturday"] != DBNull.Value)
                    {
                        Deal.saturday = Convert.ToBoolean(reader["saturday"]);
                    }
                    if (reader["sunday"] != DBNull.Value)
                    {
                        Deal.sunday = Convert.ToBoolean(reader["sunday"]);
                    }

                    if (reader["IngredientOne"] != DBNull.Value)
                    {
                        Deal.IngredientOne = Convert.ToString(reader["IngredientOne"]);
                    }

                    if (reader["IngredientTwo"] != DBNull.Value)
                    {
                        Deal.IngredientTwo = Convert.ToString(reader["IngredientTwo"]);
                    }

                    if (reader["IngredientThree"] != DBNull.Value)
                    {
                        Deal.IngredientThree = Convert.ToString(reader["IngredientThree"]);
                    }

                    if (reader["IngredientFour"] != DBNull.Value)
                    {
                        Deal.IngredientFour = Convert.ToString(reader["IngredientFour"]);
                    }
                    if (reader["CookingTime"] != DBNull.Value)
                    {
                        Deal.CookingTime = Convert.ToString(reader["CookingTime"]);
                    }

                    if (reader["DeliveryTime"] != DBNull.Value)
                    {
                        Deal.DeliveryTime = Convert.ToString(reader["DeliveryTime"]);
                    }

                    // Uses the same time-only conversion as ListDealBySellerID, so the stored date
                    // part is discarded.
                    if (reader["TimeFrom"] != DBNull.Value)
                    {
                        Deal.TimeFromString = Convert.ToDateTime(reader["TimeFrom"]).ToShortTimeString();
                    }

                    if (reader["TimeTo"] != DBNull.Value)
                    {
                        Deal.TimeToString = Convert.ToDateTime(reader["TimeTo"]).ToShortTimeString();
                    }

                    if (reader["ExpiryDate"] != DBNull.Value)
                    {
                        Deal.ExpiryDate = Convert.ToDateTime(reader["ExpiryDate"]);
                    }
                    if (reader["Weight"] != DBNull.Value)
                    {
                        Deal.Weight = Convert.ToString(reader["Weight"]);
                    }

                    if (reader["Category"] != DBNull.Value)
                    {
                        Deal.category = Convert.ToString(reader["Category"]);
                    }

                    // fullName receives the seller's display title under the sellertitle alias,
                    // not a person's first and last name.
                    if (reader["sellertitle"] != DBNull.Value)
                    {
                        Deal.fullName = Convert.ToString(reader["sellertitle"]);
                    }

                    if (reader["FolderID"] != DBNull.Value)
                    {
                        Deal.FolderID = Convert.ToString(reader["FolderID"]);
                    }
                    if (reader["isDealOftheDay"] != DBNull.Value)
                    {
                        Deal.isDealOftheDay = Convert.ToBoolean(reader["isDealOftheDay"]);
                    }
                }

                return Deal;
            }
        }
        /// <summary>
        /// Returns the deal flagged as deal of the day whose seller is also flagged as seller of
        /// the day, along with its first gallery image. When several rows qualify, each row read
        /// overwrites the same Deal and reloads the gallery, and the server returns them in no set
        /// order. With no match, an empty Deal comes back whose gallery stays unset, because the
        /// gallery lookup runs only for a row with a DealID.
        /// </summary>
        public Entity.Deal GetTopDeal(string con)
        {
            string query = String.Format("select *,seller.displaytitle as sellertitle,seller.FolderID from [Product].[tblDeal] deal join profile.tblseller seller on seller.profileID = deal.profileID where deal.isdeleted = 0 and isDealOftheDay = 1 and isSellerOftheDay = 1");
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();
                Entity.Deal Deal = new Entity.Deal();

                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {

                    if (reader["DealID"] != DBNull.Value)
                    {
                        Deal.dealID = Convert.ToInt32(reader["DealID"]);
                        // As in GetAllDeals, the gallery query opens a second connection while
                        // this reader is still open. A deal without images gets an empty Gallery.
                        Deal.gallery = this.ListGalleryByDealID(Deal.dealID.Value, con).FirstOrDefault();
                        if (Deal.gallery == null)
                            Deal.gallery = new Entity.Gallery();
                    }

                    if (reader["profileID"] != DBNull.Value)
                    {
                        Deal.profileID = Convert.ToInt32(reader["profileID"]);
                    }

                    if (reader["title"] != DBNull.Value)
                    {
                        Deal.title = Convert.ToString(reader["title"]);
                    }

                    if (reader["description"] != DBNull.Value)
                    {
                        Deal.description = Convert.ToString(reader["description"]);
                    }

                    if (reader["photo"] != DBNull.Value)
                    {
                        Deal.photo = Convert.ToString(reader["photo"]);
                    }

                    if (reader["serving"] != DBNull.Value)
                    {
                        Deal.serving = Convert.ToInt32(reader["serving"]);
                        if (Deal.serving == 0)
                            Deal.serving = 1;
                    }
                    else
                        Deal.serving = 1;

                    if (reader["price"] != DBNull.Value)
                    {
                        Deal.Price = Convert.ToString(reader["price"]);
                    }

                    if (reader["mealTypeID"] != DBNull.Value)
                    {
                        Deal.FoodTypeID = Convert.ToInt32(reader["mealTypeID"]);
                    }

                    if (reader["monday"] != DBNull.Value)
                    {
                        Deal.monday = Convert.ToBoolean(reader["monday"]);
                    }

                    if (reader["tuesday"] != DBNull.Value)
                    {
                        Deal.tuesday = Convert.ToBoolean(reader["tuesday"]);
                    }

                    if (reader["wednesday"] != DBNull.Value)
                    {
                        Deal.wednesday = Convert.ToBoolean(reader["wednesday"]);
                    }

                    if (reader["thursday"] != DBNull.Value)
                    {
                        Deal.thursday = Convert.ToBoolean(reader["thursday"]);
                    }

                    if (reader["friday"] != DBNull.Value)
                    {
                        Deal.friday = Convert.ToBoolean(reader["friday"]);
                    }
                    if (reader["saturday"] != DBNull.Value)
                    {
                        Deal.saturday = Convert.ToBoolean(reader["saturday"]);
                    }
                    if (reader["sunday"] != DBNull.Value)
                    {
                        Deal.sunday = Convert.ToBoolean(reader["sunday"]);
                    }

                    if (reader["IngredientOne"] != DBNull.Value)
                    {
                        Deal.IngredientOne = Convert.ToString(reader["IngredientOne"]);
                    }

                    if (reader["IngredientTwo"] != DBNull.Value)
                    {
                        Deal.IngredientTwo = Convert.ToString(reader["IngredientTwo"]);
                    }

                    if (reader["IngredientThree"] != DBNull.Value)
                    {
                        Deal.IngredientThree = Convert.ToString(reader["IngredientThree"]);
                    }

                    if (reader["IngredientFour"] != DBNull.Value)
                    {
                        Deal.IngredientFour = Convert.ToString(reader["IngredientFour"]);
                    }
                    if (reader["CookingTime"] != DBNull.Value)
                    {
                        Deal.CookingTime = Convert.ToString(reader["CookingTime"]);
                    }

                    if (reader["DeliveryTime"] != DBNull.Value)
                    {
                        Deal.DeliveryTime = Convert.ToString(reader["DeliveryTime"]);
                    }

                    if (reader["TimeFrom"] != DBNull.Value)
                    {
                        Deal.TimeFromString = Convert.ToDateTime(reader["TimeFrom"]).ToShortTimeString();
                    }

                    if (reader["TimeTo"] != DBNull.Value)
                    {
                        Deal.TimeToString = Convert.ToDateTime(reader["TimeTo"]).ToShortTimeString();
                    }

                    if (reader["ExpiryDate"] != DBNull.Value)
                    {
                        Deal.ExpiryDate = Convert.ToDateTime(reader["ExpiryDate"]);
                    }
                    if (reader["Weight"] != DBNull.Value)
                    {
                        Deal.Weight = Convert.ToString(reader["Weight"]);
                    }

                    // The lowercase name still finds the Category column, because SqlDataReader
                    // falls back to a case-insensitive match when no exact name exists.
                    if (reader["category"] != DBNull.Value)
                    {
                        Deal.category = Convert.ToString(reader["category"]);
                    }

                    if (reader["sellertitle"] != DBNull.Value)
                    {
                        Deal.fullName = Convert.ToString(reader["sellertitle"]);
                    }

                    if (reader["FolderID"] != DBNull.Value)
                    {
                        Deal.FolderID = Convert.ToString(reader["FolderID"]);
                    }
                    if (reader["isDealOftheDay"] != DBNull.Value)
                    {
                        Deal.isDealOftheDay = Convert.ToBoolean(reader["isDealOftheDay"]);
                    }
                }

                return Deal;
            }
        }

        /// <summary>
        /// Inserts a new deal, always active and not deleted, with both dates set to the server's
        /// current time. It returns the identity created in this scope, read back through
        /// ExecuteScalar from the SELECT that follows the INSERT. Category is written as given, so
        /// it must already be the comma-separated ID list that the listing filters match against.
        /// </summary>
        public int? InsertDeal(Entity.Deal Deal, string connectionString)
        {
            string query = "INSERT INTO [Product].[tblDeal] ([profileID],[title],[description],[photo],[serving],[price],[mealTypeID],[dateModified],[dateCreated],[monday],[tuesday],[wednesday],[thursday],[friday],[saturday],[sunday],[IngredientOne],[IngredientTwo],[IngredientThree],[IngredientFour],[CookingTime],[DeliveryTime],[TimeFrom],[TimeTo],ExpiryDate,isdeleted,isactive,Weight,Category,isDealOftheDay)";
            query += " VALUES (@profileID,@title,@description,@photo,@serving,@price,@FoodTypeID,getdate(),getdate(),@monday,@tuesday,@wednesday,@thursday,@friday,@saturday,@sunday,@IngredientOne,@IngredientTwo,@IngredientThree,@IngredientFour,@CookingTime,@DeliveryTime,@TimeFrom,@TimeTo,@ExpiryDate,0,1,@Weight,@Category,@isDealOftheDay); Select scope_identity()";

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();

                command.Parameters.Add("@profileID", SqlDbType.Int).Value = Deal.profileID;
                command.Parameters.Add("@title", SqlDbType.NVarChar).Value = (Deal.title ?? "");
                command.Parameters.Add("@description", SqlDbType.NVarChar).Value = (Deal.description ?? "");
                command.Parameters.Add("@photo", SqlDbType.NVarChar).Value = (Deal.photo ?? "");
                // A null serving is stored as 1, in line with the readers that show null or 0 as
                // 1. UpdateDeal stores a null serving as 0 instead.
                command.Parameters.Add("@serving", SqlDbType.Int).Value = (Deal.serving == null ? 1 : Deal.serving);
                command.Parameters.Add("@price", SqlDbType.NVarChar).Value = (Deal.Price ?? "");
                command.Parameters.Add("@FoodTypeID", SqlDbType.Int).Value = (Deal.FoodTypeID );
                command.Parameters.Add("@monday", SqlDbType.Bit).Value = Deal.monday;
                command.Parameters.Add("@tuesday", SqlDbType.Bit).Value = Deal.tuesday;
                command.Parameters.Add("@wednesday", SqlDbType.Bit).Value = Deal.wednesday;
                command.Parameters.Add("@thursday", SqlDbType.Bit).Value = Deal.thursday;
                command.Parameters.Add("@friday", SqlDbType.Bit).Value = Deal.friday;
                command.Parameters.Add("@saturday", SqlDbType.Bit).Value = Deal.saturday;
                command.Parameters.Add("@sunday", SqlDbType.Bit).Value = Deal.sunday;
                command.Parameters.Add("@IngredientOne", SqlDbType.NVarChar).Value = (Deal.IngredientOne ?? "");
                command.Parameters.Add("@IngredientTwo", SqlDbType.NVarChar).Value = (Deal.IngredientTwo ?? "");
                command.Parameters.Add("@IngredientThree", SqlDbType.NVarChar).Value = (Deal.IngredientThree ?? "");
                command.Parameters.Add("@IngredientFour", SqlDbType.NVarChar).Value = (Deal.IngredientFour ?? "");
                command.Parameters.Add("@CookingTime", SqlDbType.NVarChar).Value = (Deal.CookingTime ?? "");
                command.Parameters.Add("@DeliveryTime", SqlDbType.NVarChar).Value = (Deal.DeliveryTime ?? "");
                // TimeFromString is appended to today's date text and parsed back, so only its
                // time of day matters: 9:30 AM becomes today at 9:30. A null or empty value leaves
                // only the date, which parses as midnight. Text that is not a time makes
                // Convert.ToDateTime throw before the insert runs. TimeToString on the next line
                // follows the same rules.
                command.Parameters.Add("@TimeFrom", SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString() +" "+ Deal.TimeFromString);
                command.Parameters.Add("@TimeTo", SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + Deal.TimeToString);
                command.Parameters.Add("@ExpiryDate", SqlDbType.DateTime).Value = Deal.ExpiryDate;
                command.Parameters.Add("@Weight", SqlDbType.NVarChar).Value = (Deal.Weight ?? "");
                command.Parameters.Add("@Category", SqlDbType.NVarChar).Value = (Deal.category ?? "");
                command.Parameters.Add("@isDealOftheDay", SqlDbType.Bit).Value = Deal.isDealOftheDay;
                // ExecuteScalar returns the first column of the first row, which here is the
                // scope_identity value. That value arrives as a decimal, hence the conversion to
                // int below.
                var id = command.ExecuteScalar();
                
                return Convert.ToInt32(id);
            }
        }

        /// <summary>
        /// Overwrites every editable column of the deal whose DealID equals Deal.dealID and sets
        /// dateModified to the server time. profileID, isActive and isdeleted are not in the SET
        /// list, so an update never changes the owner or restores a deleted deal. Members left null
        /// on the Deal are written as empty text rather than keeping their stored values. A DealID
        /// that matches no row changes nothing and raises no error.
        /// </summary>
        public void UpdateDeal(Entity.Deal Deal, string connectionString)
        {
            // The ID is quoted in the text, so SQL Server converts it back to a number when
            // comparing with DealID. A null dealID formats as an empty string, which converts to
            // 0.
            string query = String.Format("Update [Product].[tblDeal] SET [title]=@title,[description]=@description,[photo]=@photo,[serving]=@serving,[price]=@price,[MealTypeID]=@FoodTypeID,[dateModified]=GetDate(),[monday]=@monday,[tuesday]=@tuesday,[wednesday]=@wednesday,[thursday]=@thursday,[friday]=@friday,[saturday]=@saturday,[sunday]=@sunday,[IngredientOne]=@IngredientOne,[IngredientTwo]=@IngredientTwo,[IngredientThree]=@IngredientThree,[IngredientFour]=@IngredientFour,[CookingTime]=@CookingTime,[DeliveryTime]=@DeliveryTime,[TimeFrom]=@TimeFrom,[TimeTo]=@TimeTo,[ExpiryDate]=@ExpiryDate,Category=@Category,Weight=@Weight,isDealOftheDay=@isDealOftheDay Where DealID = '{0}'", Deal.dealID);

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();

                command.Parameters.Add("@profileID", SqlDbType.Int).Value = Deal.profileID;
                command.Parameters.Add("@title", SqlDbType.NVarChar).Value = (Deal.title ?? "");
                command.Parameters.Add("@description", SqlDbType.NVarChar).Value = (Deal.description ?? "");
                command.Parameters.Add("@photo", SqlDbType.NVarChar).Value = (Deal.photo ?? "");
                // A null serving is written as 0 here, unlike InsertDeal's 1. ListDealBySellerID,
                // GetDealByID and GetTopDeal still show it as 1, while GetAllDeals shows the
                // stored 0.
                command.Parameters.Add("@serving", SqlDbType.Int).Value = (Deal.serving == null ? 0 : Deal.serving);
                command.Parameters.Add("@price", SqlDbType.NVarChar).Value = (Deal.Price ?? "");
                command.Parameters.Add("@FoodTypeID", SqlDbType.Int).Value = Deal.FoodTypeID;
                command.Parameters.Add("@monday", SqlDbType.Bit).Value = Deal.monday;
                command.Parameters.Add("@tuesday", SqlDbType.Bit).Value = Deal.tuesday;
                command.Parameters.Add("@wednesday", SqlDbType.Bit).Value = Deal.wednesday;
                command.Parameters.Add("@thursday", SqlDbType.Bit).Value = Deal.thursday;
                command.Parameters.Add("@friday", SqlDbType.Bit).Value = Deal.friday;
                command.Parameters.Add("@saturday", SqlDbType.Bit).Value = Deal.saturday;
                command.Parameters.Add("@sunday", SqlDbType.Bit).Value = Deal.sunday;
                command.Parameters.Add("@IngredientOne", SqlDbType.NVarChar).Value = (Deal.IngredientOne ?? "");
                command.Parameters.Add("@IngredientTwo", SqlDbType.NVarChar).Value = (Deal.IngredientTwo ?? "");
                command.Parameters.Add("@IngredientThree", SqlDbType.NVarChar).Value = (Deal.IngredientThree ?? "");
                command.Parameters.Add("@IngredientFour", SqlDbType.NVarChar).Value = (Deal.IngredientFour ?? "");
                command.Parameters.Add("@CookingTime", SqlDbType.NVarChar).Value = (Deal.CookingTime ?? "");
                command.Parameters.Add("@DeliveryTime", SqlDbType.NVarChar).Value = (Deal.DeliveryTime ?? "");
                // Same rebuilding as in InsertDeal: today's date plus the time text, with null or
                // empty giving midnight and non-time text throwing before the update runs.
                command.Parameters.Add("@TimeFrom", SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + Deal.TimeFromString);
                command.Parameters.Add("@TimeTo", SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + Deal.TimeToString);
                command.Parameters.Add("@ExpiryDate", SqlDbType.DateTime).Value = Deal.ExpiryDate;
                command.Parameters.Add("@Weight", SqlDbType.NVarChar).Value = (Deal.Weight ?? "");
                // category is written unchanged, so it must hold the raw ID list filled by
                // ListDealBySellerID or GetDealByID. It must not be the category name that
                // GetAllDeals stores in the same member.
                command.Parameters.Add("@Category", SqlDbType.NVarChar).Value = (Deal.category ?? "");
                command.Parameters.Add("@isDealOftheDay", SqlDbType.Bit).Value = Deal.isDealOftheDay;
                command.ExecuteNonQuery();

            }
        }

        /// <summary>
        /// Deletes by setting isdeleted to 1, so the row stays in the table but drops out of every
        /// deal read in this class. Its gallery and item rows are left unchanged. Returns true when
        /// at least one row was updated and false for an unknown ID. Deleting an already deleted
        /// deal still returns true, because the WHERE clause does not test isdeleted.
        /// </summary>
        public bool DeleteDeal(int DealID, string connectionString)
        {
            string query = String.Format("Update [Product].[tblDeal] SET isdeleted = 1 Where DealID = '{0}'", DealID);

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();

                return command.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Returns the non-deleted gallery rows of one deal in whatever order the server gives,
        /// since there is no ORDER BY; GetAllDeals and GetTopDeal keep only the first. Opening its
        /// own connection is what lets those methods call it while their reader is still open. A
        /// deal with no images gives an empty list.
        /// </summary>
        public List<Entity.Gallery> ListGalleryByDealID(int DealID, string con)
        {
            string query = String.Format("select * from [Product].[tblGallery] Where DealID = {0} AND Isdeleted = 0", DealID);
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();
                List<Entity.Gallery> newList = new List<Entity.Gallery>();

                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Entity.Gallery Gallery = new Entity.Gallery();

                    if (reader["galleryID"] != DBNull.Value)
                    {
                        Gallery.galleryID = Convert.ToInt32(reader["galleryID"]);
                    }

                    if (reader["galleryTypeID"] != DBNull.Value)
                    {
                        Gallery.galleryTypeID = Convert.ToInt32(reader["galleryTypeID"]);
                    }

                    if (reader["sellerID"] != DBNull.Value)
                    {
                        Gallery.sellerID = Convert.ToInt32(reader["sellerID"]);
                    }

                    if (reader["title"] != DBNull.Value)
                    {
                        Gallery.title = Convert.ToString(reader["title"]);
                    }

                    if (reader["filename"] != DBNull.Value)
                    {
                        Gallery.filename = Convert.ToString(reader["filename"]);
                    }

                    if (reader["mealID"] != DBNull.Value)
                    {
                        Gallery.mealID = Convert.ToInt32(reader["mealID"]);
                    }

                    if (reader["dealID"] != DBNull.Value)
                    {
                        Gallery.dealID = Convert.ToInt32(reader["dealID"]);
                    }

                    newList.Add(Gallery);
                }

                return newList;
            }
        }
        /// <summary>
        /// Adds one image row of gallery type 1, active and not deleted, with an empty title. It
        /// links the row to a seller and a deal but never to a meal, since mealID is not in the
        /// column list. The new identity is written back into Gallery.galleryID, so the caller
        /// reads the ID from the object it passed rather than from a return value.
        /// </summary>
        public void InsertGallery(Entity.Gallery Gallery, string connectionString)
        {

            string query = "INSERT INTO [Product].[tblGallery]([galleryTypeID],[sellerID],[title],[filename],[isActive],[isDeleted],[dateModified],[dateCreated],[dealID])";
            query += "  Values (1,@sellerID,'',@filename,1,0,GETDATE(),GETDATE(),@dealID); Select scope_identity()";

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();

                command.Parameters.Add("@sellerID", SqlDbType.Int).Value = Gallery.sellerID;
                command.Parameters.Add("@filename", SqlDbType.NVarChar).Value = (Gallery.filename ?? "");
                command.Parameters.Add("@dealID", SqlDbType.NVarChar).Value = (Gallery.dealID != 0 ? Gallery.dealID : 0);
                var id = command.ExecuteScalar();
                Gallery.galleryID = Convert.ToInt32(id);
            }
        }

        /// <summary>
        /// Links a meal to a deal by inserting one active item row, then returns the new row's
        /// identity converted from the decimal scope_identity result. This method does not check
        /// for an existing row with the same dealID and mealID before inserting.
        /// </summary>
        public int? InsertDealItem(Entity.DealItem DealItem, string connectionString)
        {
            string query = "  INSERT INTO [Product].[tblDealItem] ([dealID],[mealID],[isActive] ,[isDeleted] ,[dateModified] ,[dateCreated])";
            query += " VALUES (@dealID,@mealID,1,0,getdate(),getdate()); Select scope_identity()";

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();

                command.Parameters.Add("@dealID", SqlDbType.Int).Value = DealItem.dealID;
                command.Parameters.Add("@mealID", SqlDbType.Int).Value = DealItem.mealID;
                var id = command.ExecuteScalar();

                return Convert.ToInt32(id);
            }
        }
        /// <summary>
        /// Clears the deal-of-the-day flag on every deal except DealID, including deleted ones.
        /// DealID's own flag is left as it is, so setting it falls to InsertDeal or UpdateDeal
        /// through isDealOftheDay. Passing an ID that matches no deal clears the flag everywhere.
        /// </summary>
        public void ChangeAllDealoftheDay(int DealID, string connectionString)
        {
            string query = String.Format("Update [Product].[tblDeal] SET isDealOftheDay=0 Where DealID <> {0}", DealID);

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();

                command.ExecuteNonQuery();
                
            }
        }

        /// <summary>
        /// Uses the same mapping as ListGalleryByDealID, but selects the non-deleted gallery rows
        /// linked to one meal. Every matching row comes back in a list, which is empty when the
        /// meal has no images.
        /// </summary>
        public List<Entity.Gallery> GetGalleryByMealID(int MealID, string con)
        {
            string query = String.Format("select * from [Product].[tblGallery] Where MealID = {0} AND Isdeleted = 0", MealID);
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(query, conn);
                conn.Open();
                List<Entity.Gallery> newList = new List<Entity.Gallery>();

                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Entity.Gallery Gallery = new Entity.Gallery();

                    if (reader["galleryID"] != DBNull.Value)
                    {
                        Gallery.galleryID = Convert.ToInt32(reader["galleryID"]);
                    }

                    if (reader["galleryTypeID"] != DBNull.Value)
                    {
                        Gallery.galleryTypeID = Convert.ToInt32(reader["galleryTypeID"]);
                    }

                    if (reader["sellerID"] != DBNull.Value)
                    {
                        Gallery.sellerID = Convert.ToInt32(reader["sellerID"]);
                    }

                    if (reader["title"] != DBNull.Value)
                    {
                        Gallery.title = Convert.ToString(reader["title"]);
                    }

                    if (reader["filename"] != DBNull.Value)
                    {
                        Gallery.filename = Convert.ToString(reader["filename"]);
                    }

                    if (reader["mealID"] != DBNull.Value)
                    {
                        Gallery.mealID = Convert.ToInt32(reader["mealID"]);
                    }

                    if (reader["dealID"] != DBNull.Value)
                    {
                        Gallery.dealID = Convert.ToInt32(reader["dealID"]);
                    }

                    newList.Add(Gallery);
                }

                return newList;
            }
        }
    }
}
