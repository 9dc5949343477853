/*
 * Tests buyer-facing seller searches and the seller dashboard. Sellers are made through the helper
 * classes and then titled and activated with SQL, with meals and deals added on top. Each test
 * draws a random country id of at least 1,000,000, so lists filtered by country see only that
 * test's sellers, and tags separate text searches. Profiles reduces a result DataSet to the
 * ordered profileIDs of its first table, so whole result lists and their order are compared in one
 * assertion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class SellerSearchTests
    {
        private readonly string con;

        public SellerSearchTests(DatabaseFixture fixture) { con = fixture.ConnectionString; }

        /// <summary>An active seller of the country, made through the helper classes: (profileID, sellerID).</summary>
        internal static (int profileID, int sellerID) NewSeller(string con, string title, int countryID, string address)
        {
            var user = new Entity.User { firstName = "Asma", lastName = title, email = Guid.NewGuid().ToString("N") + "@example.com", countryID = countryID, isSeller = true };
            new DAL.Helper.UserHelper().InsertUser(user, con);
            var seller = new Entity.Seller { profileID = user.profileID, lineAddress = address, registrationStatusID = 2 };
            new DAL.Helper.SellerHelper().InsertSeller(seller, con);
            Db.Scalar(con, "UPDATE [Profile].[tblSeller] SET [displayTitle] = @title, [isActive] = 1 WHERE [sellerID] = @id", ("@title", title), ("@id", seller.sellerID));
            return (user.profileID, seller.sellerID);
        }

        /// <summary>
        /// A DataSet with no tables gives an empty array, so a search that returns no result set
        /// compares equal to an empty expectation.
        /// </summary>
        internal static int[] Profiles(DataSet ds) =>
            ds.Tables.Count == 0 ? new int[0] : ds.Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["profileID"]).ToArray();

        /// <summary>
        /// category is a comma-separated list such as "1,4". Value on the nullable id InsertMeal
        /// returns throws if no id came back.
        /// </summary>
        private int NewMeal(int seller, string title, string category, int mealType) =>
            new DAL.Helper.MealHelper().InsertMeal(new Entity.Meal { profileID = seller, title = title, price = "300", category = category, FoodTypeID = mealType, TimeFromString = "10:00", TimeToString = "22:00" }, con).Value;

        private int NewDeal(int seller, string title, DateTime expiry) =>
            new DAL.Helper.DealHelper().InsertDeal(new Entity.Deal { profileID = seller, title = title, Price = "900", ExpiryDate = expiry, TimeFromString = "10:00", TimeToString = "22:00" }, con).Value;

        [Fact]
        public async Task BuyerFindsSellersOfTheCountryAndSeesOneWithMealsAndDeals()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            // The upper bound leaves room for the country + 1 used below.
            int country = Random.Shared.Next(1000000, int.MaxValue);
            var karahi = NewSeller(con, "Karahi House " + tag, country, "12 Mall Road " + tag);
            var biryani = NewSeller(con, "Biryani Point " + tag, country, "5 Canal Bank " + tag);
            // This seller has the same address text as the karahi seller but is in the next
            // country, so it must not appear in this country's searches.
            var abroad = NewSeller(con, "Karahi Abroad " + tag, country + 1, "12 Mall Road " + tag);
            Entity.Meal karahiMeal = MealTests.NewMeal(karahi.profileID, "Chicken Karahi");
            karahiMeal.categoryID = 2;
            // Types 3 and 2 are added in that order, yet the details are expected to list Lunch
            // before Dinner.
            karahiMeal.MealTypesList.Add(new Entity.MealType { typeID = 3 });
            karahiMeal.MealTypesList.Add(new Entity.MealType { typeID = 2 });
            int meal = await DAL.Meal.AddEditMealItem(karahiMeal);
            NewMeal(biryani.profileID, "Mutton Biryani", "1,4", 2);
            int deal = NewDeal(karahi.profileID, "Family deal " + tag, DateTime.Today.AddDays(7));
            // The deal that expired yesterday must be left out of the details, which list only the
            // current deal.
            NewDeal(karahi.profileID, "Old deal " + tag, DateTime.Today.AddDays(-1));
            // Only the karahi seller gets ratings, which the popular list is expected to rank
            // first.
            Db.Scalar(con, "UPDATE [Profile].[tblSeller] SET [avgRating] = 4.5, [ratedCount] = 2 WHERE [sellerID] = @id", ("@id", karahi.sellerID));

            DataSet details = await DAL.Seller.GetSellerDetails(karahi.profileID);
            Assert.Equal("Karahi House " + tag, details.Tables["rootNode"].Rows[0]["displayTitle"]);
            Assert.Equal(karahi.sellerID, details.Tables["rootNode"].Rows[0]["sellerID"]);
            Assert.Equal(new[] { meal }, details.Tables["meal"].Rows.Cast<DataRow>().Select(r => (int)r["mealID"]));
            Assert.Equal(new[] { "Lunch", "Dinner" }, details.Tables["mealType"].Rows.Cast<DataRow>().Select(r => (string)r["mealType"]));
            Assert.Equal(new[] { deal }, details.Tables["deal"].Rows.Cast<DataRow>().Select(r => (int)r["dealID"]));

            Assert.Equal(new[] { karahi.profileID, biryani.profileID }, Profiles(await DAL.Seller.GetPopularSellers(country)));
            // The latest list puts the later-made biryani seller first.
            Assert.Equal(new[] { biryani.profileID, karahi.profileID }, Profiles(await DAL.Seller.GetLatestSellers(country)));
            // The address search matches part of the address without regard to case. A null
            // address returns every active seller of the country.
            Assert.Equal(new[] { karahi.profileID }, Profiles(await DAL.Seller.SellerSearchByAddress("mall road " + tag, country)));
            Assert.Equal(new[] { biryani.profileID, karahi.profileID }, Profiles(await DAL.Seller.SellerSearchByAddress(null, country)));
            // Category 2 matches the karahi meal's categoryID, and 4 matches the biryani meal's
            // "1,4".
            Assert.Equal(new[] { karahi.profileID }, Profiles(await DAL.Seller.SellerSearchByCategory(2, country)));
            Assert.Equal(new[] { biryani.profileID }, Profiles(await DAL.Seller.SellerSearchByCategory(4, country)));

            // Each text argument searches on its own: "karahi" in the second finds the karahi
            // seller but not the abroad one, and "canal bank" in the third finds the biryani
            // seller. The first argument changes the outcome: with 1, "biryani" in the fourth
            // finds that seller, and with 2 it finds nothing.
            Assert.Equal(new[] { karahi.profileID }, Profiles(await DAL.Seller.BuyerDashboardSearch(0, "karahi", null, null, country)));
            Assert.Equal(new[] { biryani.profileID }, Profiles(await DAL.Seller.BuyerDashboardSearch(0, "", "canal bank", "", country)));
            Assert.Equal(new[] { biryani.profileID }, Profiles(await DAL.Seller.BuyerDashboardSearch(1, null, null, "biryani", country)));
            Assert.Empty(Profiles(await DAL.Seller.BuyerDashboardSearch(2, null, null, "biryani", country)));
            // The tag search in the next country finds only the seller placed there.
            Assert.Equal(new[] { abroad.profileID }, Profiles(await DAL.Seller.BuyerDashboardSearch(0, tag, null, null, country + 1)));
        }

        [Fact]
        public async Task InactiveSellersAreNotFound()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int country = Random.Shared.Next(1000000, int.MaxValue);
            var shown = NewSeller(con, "Shown " + tag, country, "1 Main Street");
            var hidden = NewSeller(con, "Hidden " + tag, country, "2 Main Street");
            // Deactivating by SQL must hide the seller from both address search and the latest
            // list.
            Db.Scalar(con, "UPDATE [Profile].[tblSeller] SET [isActive] = 0 WHERE [sellerID] = @id", ("@id", hidden.sellerID));

            Assert.Equal(new[] { shown.profileID }, Profiles(await DAL.Seller.SellerSearchByAddress("main street", country)));
            Assert.Equal(new[] { shown.profileID }, Profiles(await DAL.Seller.GetLatestSellers(country)));
        }

        [Fact]
        public async Task SellerDashboardCountsPlacedOrdersOfEachMealAndDeal()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            var seller = NewSeller(con, "Dashboard " + tag, Random.Shared.Next(1000000, int.MaxValue), "3 Main Street");
            int buyer = Random.Shared.Next(1000000, int.MaxValue);
            Entity.Meal snack = MealTests.NewMeal(seller.profileID, "Nihari");
            snack.MealTypesList.Add(new Entity.MealType { typeID = 4 });
            // Haleem gets type 2, shown as Lunch, and nihari type 4, shown as Snacks.
            int haleem = NewMeal(seller.profileID, "Haleem", "", 2), nihari = await DAL.Meal.AddEditMealItem(snack);
            int deal = NewDeal(seller.profileID, "Nihari deal", DateTime.Today.AddDays(3));
            // Linking nihari into the deal gives the deal an itemCount of 1.
            new DAL.Helper.DealHelper().InsertDealItem(new Entity.DealItem { dealID = deal, mealID = nihari }, con);

            DateTime day = DateTime.Today.AddDays(1);
            // Only this order gets a delivery address. The test expects it to be counted for
            // haleem, and the second cart, left without one, to count for neither nihari nor the
            // deal.
            int placed = await DAL.Order.AddEditOrder(CheckoutTests.Cart(seller.profileID, buyer, day, "300", haleem));
            await DAL.Order.AddOrderDeliveryAddress(new List<Entity.OrderDeliveryAddress> { new Entity.OrderDeliveryAddress { orderID = placed, price = "300" } }, "4 Main Street", null, "300");
            Entity.Order cart = CheckoutTests.Cart(seller.profileID, buyer + 1, day, "300", nihari);
            cart.Items.Add(new Entity.OrderItem { dealID = deal, quantity = 1 });
            await DAL.Order.AddEditOrder(cart);

            DataTable meals = (await DAL.Seller.GetSellerDashboardMeals(seller.profileID)).Tables["rootNode"];
            // The expected order puts nihari, added after haleem, first.
            Assert.Equal(new[] { nihari, haleem }, meals.Rows.Cast<DataRow>().Select(r => (int)r["mealID"]));
            Assert.Equal(new[] { 0, 1 }, meals.Rows.Cast<DataRow>().Select(r => (int)r["orderCount"]));
            Assert.Equal(new[] { "Snacks", "Lunch" }, meals.Rows.Cast<DataRow>().Select(r => (string)r["mealType"]));
            DataRow dealRow = Assert.Single((await DAL.Seller.GetSellerDashboardDeals(seller.profileID)).Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal(deal, dealRow["dealID"]);
            Assert.Equal(1, dealRow["itemCount"]);
            Assert.Equal(0, dealRow["orderCount"]);
        }
    }
}
