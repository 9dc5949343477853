/*
 * Tests the synchronous DAL.Helper classes for sellers, which take the connection string as an
 * argument and write generated ids back into the entities they insert. NewSeller inserts a user
 * first and then a seller linked by that user's profileID. Activate sets the active flag and
 * ratings with direct SQL, and AddMeal attaches a meal with a delivery time. The listing test
 * covers search term, food-category filter, delivery-time limit and paging, and the popular test
 * covers ordering by rated count.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class SellerHelperTests
    {
        private readonly DatabaseFixture fixture;

        public SellerHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// InsertUser fills user.profileID, which the seller row needs, so the user must be
        /// inserted first. Sellers start with registration status 2 and, as the first test checks,
        /// inactive. The created date is passed in so tests can control which seller counts as
        /// newer.
        /// </summary>
        private Entity.Seller NewSeller(string title, string foodCategory, DateTime created)
        {
            var user = new Entity.User { email = Guid.NewGuid().ToString("N") + "@mail.test", firstName = title };
            new DAL.Helper.UserHelper().InsertUser(user, fixture.ConnectionString);
            var seller = new Entity.Seller { profileID = user.profileID, displayTitle = title, description = "Home food", lineAddress = "12 Canal Road", FoodCategory = foodCategory, registrationStatusID = 2, dateCreated = created };
            new DAL.Helper.SellerHelper().InsertSeller(seller, fixture.ConnectionString);
            return seller;
        }

        // No call of the library activates a seller.
        private void Activate(Entity.Seller seller, int ratedCount = 0)
        {
            // avgRating is fixed at 4.5. ratedCount can be set so one seller outranks all others.
            Db.Scalar(fixture.ConnectionString, "UPDATE Profile.tblSeller SET isActive = 1, ratedCount = @rated, avgRating = 4.5 WHERE sellerID = @id", ("@rated", ratedCount), ("@id", seller.sellerID));
        }

        private void AddMeal(Entity.Seller seller, string deliveryTime)
        {
            // The DeliveryTime string is what the delivery-time filter compares. With a limit of
            // "30", a seller whose meal has "20" is kept and one whose meal has "45" is dropped.
            new DAL.Helper.MealHelper().InsertMeal(new Entity.Meal { profileID = seller.profileID, title = "Meal " + deliveryTime, DeliveryTime = deliveryTime, TimeFromString = "10:00", TimeToString = "22:00", category = "1" }, fixture.ConnectionString);
        }

        [Fact]
        public void SellerProfileIsStoredReadAndUpdated()
        {
            string con = fixture.ConnectionString;
            string title = "Seller " + Guid.NewGuid().ToString("N");
            // FoodCategory is a comma-separated list of category ids, stored and read back as the
            // same string.
            Entity.Seller seller = NewSeller(title, "2,3", DateTime.Now);
            Assert.True(seller.sellerID > 0);

            var helper = new DAL.Helper.SellerHelper();
            Entity.Seller read = helper.GetSellerByID(seller.profileID, con);
            Assert.Equal(seller.sellerID, read.sellerID);
            Assert.Equal(title, read.displayTitle);
            Assert.Equal("12 Canal Road", read.lineAddress);
            Assert.Equal("2,3", read.FoodCategory);
            Assert.Equal(2, read.registrationStatusID);
            Assert.False(read.isActive);
            Assert.Equal(seller.profileID, read.User.profileID);

            // The title is changed on the entity just read, so UpdateSeller writes every other
            // field back as it was stored.
            read.displayTitle = "Kitchen " + seller.sellerID;
            read.description = "Fresh every day";
            read.workPhone = "042-222";
            helper.UpdateSeller(read, con);
            Entity.Seller updated = helper.GetSellerByID(seller.profileID, con);
            Assert.Equal("Kitchen " + seller.sellerID, updated.displayTitle);
            Assert.Equal("Fresh every day", updated.description);
            Assert.Equal("042-222", updated.workPhone);
        }

        [Fact]
        public void SellersAreListedByTermCategoryAndDeliveryTimeOnePageAtATime()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.SellerHelper();
            string term = "Bistro" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The older seller is dated five minutes earlier and lists categories 3 and 15. The
            // newer one lists only 15, so each filter below has a known answer.
            Entity.Seller older = NewSeller(term, "3,15", DateTime.Now.AddMinutes(-5));
            Entity.Seller newer = NewSeller(term, "15", DateTime.Now);
            foreach (var seller in new[] { older, newer })
            {
                // Titles stay unique but still contain the search term.
                seller.displayTitle = term + " " + seller.sellerID;
                helper.UpdateSeller(seller, con);
                Activate(seller);
            }
            AddMeal(older, "20");
            AddMeal(newer, "45");

            // the term matches without regard to case
            var first = helper.GetAllSellers(1, term.ToUpper(), con, 1, 1, null, 0);
            // Page 1 of size 1 gives the newer seller and page 2 the older, so results come newest
            // first. A null or empty delivery time and category 0 apply no filter.
            var second = helper.GetAllSellers(1, term, con, 2, 1, "", 0);
            Assert.Equal(new[] { newer.sellerID }, first.Select(s => s.sellerID));
            Assert.Equal(new[] { older.sellerID }, second.Select(s => s.sellerID));
            // The count ignores paging and returns every match.
            Assert.Equal(2, helper.GetAllSellersCount(1, term, null, 0, con));
            // Each listed seller carries its meals and its user.
            Assert.Equal("Meal 20", second[0].SellerMeals.Single().title);
            Assert.Equal(older.profileID, second[0].User.profileID);

            // Category 3 matches only the older seller's "3,15", while category 15 matches both.
            Assert.Equal(new[] { older.sellerID }, helper.GetAllSellers(1, term, con, 1, 10, "", 3).Select(s => s.sellerID));
            Assert.Equal(1, helper.GetAllSellersCount(1, term, "", 3, con));
            Assert.Equal(2, helper.GetAllSellersCount(1, term, "", 15, con));

            // Limit "30" keeps only the seller with the 20 meal. Limit "50" combined with category
            // 15 keeps both.
            Assert.Equal(new[] { older.sellerID }, helper.GetAllSellers(1, term, con, 1, 10, "30", 0).Select(s => s.sellerID));
            Assert.Equal(1, helper.GetAllSellersCount(1, term, "30", 0, con));
            Assert.Equal(2, helper.GetAllSellersCount(1, term, "50", 15, con));
        }

        [Fact]
        public void PopularSellersPutTheMostRatedFirst()
        {
            Entity.Seller seller = NewSeller("Popular " + Guid.NewGuid().ToString("N"), "1", DateTime.Now);
            // A rated count of two billion, close to the int limit, puts this seller ahead of any
            // other seller in the shared database.
            Activate(seller, 2000000000);

            var popular = new DAL.Helper.SellerHelper().GetPopularSeller(1, null, fixture.ConnectionString);
            // The test expects the popular list to hold between one and eight sellers, with this
            // seller first.
            Assert.InRange(popular.Count, 1, 8);
            Assert.Equal(seller.sellerID, popular[0].sellerID);
            Assert.Equal(seller.profileID, popular[0].User.profileID);
        }
    }
}
