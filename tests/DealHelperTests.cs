/*
 * Exercises the synchronous DealHelper on the fixture's connection string. The first test takes
 * one seller's deal through insert, read, update, meal items, deal and meal photos, and delete.
 * The second builds several deals for one seller and checks the buyer-side search and its count.
 * It covers the delivery, price and category filters and paging, then the maximum price and the
 * deal-of-the-day switch. Each seller gets a unique shop name, and the upper-cased name is used as
 * the search term, so results hold only that test's deals.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class DealHelperTests
    {
        private readonly DatabaseFixture fixture;

        public DealHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A prefix plus eight hex digits of a new GUID, e.g. "Shop1a2b3c4d".
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// The category is a comma-separated id list; every deal runs from 09:00 to 21:00 and
        /// expires ten days from today.
        /// </summary>
        private static Entity.Deal NewDeal(int seller, string title, string price, string delivery, string category) =>
            new Entity.Deal { profileID = seller, title = title, Price = price, DeliveryTime = delivery, category = category, TimeFromString = "09:00", TimeToString = "21:00", ExpiryDate = DateTime.Today.AddDays(10) };

        [Fact]
        public void SellerBuildsEditsAndDeletesDealWithItemsAndGallery()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.DealHelper();
            string shop = Unique("Shop");
            int seller = Sellers.Add(con, shop);
            Entity.Deal deal = NewDeal(seller, Unique("Family"), "700", "45", "4,5");
            deal.serving = 3;
            deal.FoodTypeID = 3;
            deal.sunday = true;
            deal.IngredientOne = "Rice";
            deal.Weight = "2kg";
            // InsertDeal returns a nullable id; .Value throws if no id came back.
            int id = helper.InsertDeal(deal, con).Value;

            Entity.Deal read = helper.GetDealByID(id, con);
            Assert.Equal(id, read.dealID);
            Assert.Equal(deal.title, read.title);
            Assert.Equal("700", read.Price);
            Assert.Equal(3, read.serving);
            Assert.Equal(3, read.FoodTypeID);
            Assert.True(read.sunday && !read.monday);
            Assert.Equal("Rice", read.IngredientOne);
            Assert.Equal(DateTime.Today.AddDays(10), read.ExpiryDate);
            // The end time is compared as a time of day parsed from TimeToString, not as the raw
            // string.
            Assert.Equal(new TimeSpan(21, 0, 0), DateTime.Parse(read.TimeToString).TimeOfDay);
            Assert.Equal("2kg", read.Weight);
            Assert.Equal("4,5", read.category);
            Assert.Equal(shop, read.fullName);
            // The folder name is "folder" followed by the seller id, e.g. seller 42 gives
            // "folder42".
            Assert.Equal("folder" + seller, read.FolderID);
            // The seller listing is expected to show category "4,5" as "Desserts".
            Assert.Equal("Desserts", Assert.Single(helper.ListDealBySellerID(seller, con)).DisplayCategory);

            deal.dealID = id;
            deal.title = Unique("Party");
            deal.FoodTypeID = 4;
            deal.Price = "750";
            helper.UpdateDeal(deal, con);
            read = helper.GetDealByID(id, con);
            Assert.Equal(deal.title, read.title);
            Assert.Equal(4, read.FoodTypeID);
            Assert.Equal("750", read.Price);

            var meals = new DAL.Helper.MealHelper();
            int meal = meals.InsertMeal(new Entity.Meal { profileID = seller, title = "Raita", TimeFromString = "09:00", TimeToString = "21:00" }, con).Value;
            int item = helper.InsertDealItem(new Entity.DealItem { dealID = id, mealID = meal }, con).Value;
            Entity.DealItem listed = Assert.Single(helper.ListDealItemsByDealID(id, con));
            Assert.Equal(item, listed.itemID);
            Assert.Equal(meal, listed.mealID);

            var dealPhoto = new Entity.Gallery { sellerID = seller, dealID = id, filename = Unique("d") + ".jpg" };
            helper.InsertGallery(dealPhoto, con);
            Entity.Gallery stored = Assert.Single(helper.ListGalleryByDealID(id, con));
            // InsertGallery is expected to write the new galleryID back onto the object passed in.
            Assert.Equal(dealPhoto.galleryID, stored.galleryID);
            Assert.Equal(dealPhoto.filename, stored.filename);
            var mealPhoto = new Entity.Gallery { sellerID = seller, mealID = meal, filename = Unique("m") + ".jpg" };
            meals.InsertGallery(mealPhoto, con);
            // A photo stored through MealHelper is read back through DealHelper by meal id.
            Assert.Equal(mealPhoto.filename, Assert.Single(helper.GetGalleryByMealID(meal, con)).filename);

            Assert.True(helper.DeleteDeal(id, con));
            // After a delete, GetDealByID returns an object whose dealID is null, not a null
            // reference.
            Assert.Null(helper.GetDealByID(id, con).dealID);
            Assert.Empty(helper.ListDealBySellerID(seller, con));
        }

        [Fact]
        public void BuyerBrowsesDealsAndSeesDealOfTheDay()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.DealHelper();
            // The upper-cased shop name is the search term, so the search must ignore case to
            // match it.
            string shop = Unique("Zd");
            int seller = Sellers.Add(con, shop);
            int cheap = helper.InsertDeal(NewDeal(seller, "Combo", "300", "30", "1,3"), con).Value;
            int middle = helper.InsertDeal(NewDeal(seller, "Combo", "600", "45", "3"), con).Value;
            // The price sits just above the price filter's upper bound, and the delivery text
            // "zz50" is not a number.
            Entity.Deal top = NewDeal(seller, Unique("Top"), "2100000000.50", "zz50", "2");
            top.isDealOftheDay = true;
            int dear = helper.InsertDeal(top, con).Value;
            // This fourth deal is deleted at once; the searches below must not count it.
            helper.DeleteDeal(helper.InsertDeal(NewDeal(seller, "Combo", "500", "20", "3"), con).Value, con);
            var photo = new Entity.Gallery { sellerID = seller, dealID = cheap, filename = Unique("c") + ".jpg" };
            helper.InsertGallery(photo, con);
            string term = shop.ToUpper();

            // Arguments after the page size are the delivery, lower price and upper price filters,
            // then a category id; null, empty and 0 leave a filter unused.
            var all = helper.GetAllDeals(0, term, con, 1, 10, null, null, null, 0);
            Assert.Equal(new[] { cheap, middle, dear }, all.Select(d => d.dealID.Value).OrderBy(i => i));
            Assert.Equal(3, helper.GetAllDealsCount(0, term, null, null, null, 0, con));
            Entity.Deal first = all.Single(d => d.dealID == cheap);
            Assert.Equal(shop, first.displayTitle);
            // Deal "cheap" was saved with category "1,3"; the search is expected to give it the
            // display name "Rice".
            Assert.Equal("Rice", first.category);
            Assert.Equal(photo.filename, first.gallery.filename);

            // With bounds 300 and 2100000000 only the 600 deal comes back: the 300 deal sits at
            // the lower bound and 2100000000.50 is above the upper one.
            Assert.Equal(middle, Assert.Single(helper.GetAllDeals(0, term, con, 1, 10, "", "300", "2100000000", 0)).dealID);
            Assert.Equal(1, helper.GetAllDealsCount(0, term, "", "300", "2100000000", 0, con));
            // Delivery filter "50" keeps the deals with 30 and 45 and drops the one stored as
            // "zz50".
            Assert.Equal(new[] { cheap, middle }, helper.GetAllDeals(0, term, con, 1, 10, "50", "", "", 0).Select(d => d.dealID.Value).OrderBy(i => i));
            Assert.Equal(2, helper.GetAllDealsCount(0, term, "50", "", "", 0, con));
            // Category 3 matches "1,3" and "3" but not "2".
            Assert.Equal(new[] { cheap, middle }, helper.GetAllDeals(0, term, con, 1, 10, "", "", "", 3).Select(d => d.dealID.Value).OrderBy(i => i));
            Assert.Equal(2, helper.GetAllDealsCount(0, term, "", "", "", 3, con));
            var page1 = helper.GetAllDeals(0, term, con, 1, 2, "", "", "", 0);
            Assert.Equal(2, page1.Count);
            // Two pages of two together give all three deals, with none repeated or lost.
            Assert.Equal(new[] { cheap, middle, dear }, page1.Concat(helper.GetAllDeals(0, term, con, 2, 2, "", "", "", 0)).Select(d => d.dealID.Value).OrderBy(i => i));

            // a deal stored without a price is left out of a price search
            helper.InsertDeal(NewDeal(seller, "Combo", null, "30", "3"), con);
            Assert.Equal(middle, Assert.Single(helper.GetAllDeals(0, term, con, 1, 10, "", "300", "2100000000", 0)).dealID);
            Assert.Equal(2100000050.5, helper.GetDealMaxPrice(con));

            // Sets the flag with plain SQL, since no helper call writes it; GetTopDeal is checked
            // only after the seller is flagged.
            Db.Scalar(con, "UPDATE [Profile].[tblSeller] SET isSellerOftheDay = 1 WHERE profileID = @p", ("@p", seller));
            Entity.Deal other = NewDeal(seller, "Other", "100", "10", "");
            other.isDealOftheDay = true;
            int otherID = helper.InsertDeal(other, con).Value;
            // Making "dear" the deal of the day clears the flag on the seller's other flagged
            // deal.
            helper.ChangeAllDealoftheDay(dear, con);
            Assert.False(helper.GetDealByID(otherID, con).isDealOftheDay);
            Entity.Deal ofTheDay = helper.GetTopDeal(con);
            Assert.Equal(dear, ofTheDay.dealID);
            Assert.Equal(top.title, ofTheDay.title);
            Assert.Equal(shop, ofTheDay.fullName);
            Assert.True(ofTheDay.isDealOftheDay);
        }
    }
}
