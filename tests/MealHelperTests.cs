/*
 * Drives MealHelper through a seller's meal lifecycle and through a buyer's search, against the
 * shared database. Each test creates its own seller with Sellers.Add under a random shop name. The
 * search term matches that name, so it finds only this seller's meals. The first test takes a meal
 * through insert, read, update, gallery and delete. The second seeds meals with chosen prices,
 * delivery times and category lists, then checks which filters return which meal in GetAllFoods
 * and in the matching GetAllFoodsCount.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class MealHelperTests
    {
        private readonly DatabaseFixture fixture;

        public MealHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Appends eight hex digits of a GUID to the prefix, for example "Shop" followed by 8
        /// characters.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void SellerAddsEditsAndDeletesMealWithGallery()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.MealHelper();
            string shop = Unique("Shop");
            int seller = Sellers.Add(con, shop);
            var meal = new Entity.Meal { profileID = seller, title = Unique("Korma"), description = "Slow cooked", price = "450", serving = 2, FoodTypeID = 3, monday = true, friday = true, IngredientOne = "Chicken", CookingTime = "40", DeliveryTime = "60", TimeFromString = "11:00", TimeToString = "22:30", Weight = "500g", category = "2,4" };
            // InsertMeal returns a nullable ID, and .Value throws if no ID came back.
            int id = helper.InsertMeal(meal, con).Value;

            Entity.Meal read = helper.GetMealByID(id, con);
            Assert.Equal(id, read.mealID);
            Assert.Equal(meal.title, read.title);
            Assert.Equal("Slow cooked", read.description);
            Assert.Equal("450", read.price);
            Assert.Equal(2, read.serving);
            Assert.Equal(3, read.FoodTypeID);
            Assert.True(read.monday && read.friday && !read.tuesday);
            Assert.Equal("Chicken", read.IngredientOne);
            Assert.Equal("60", read.DeliveryTime);
            // Times are parsed back and compared by time of day only, so the stored string format
            // does not matter, only 11:00 and 22:30.
            Assert.Equal(new TimeSpan(11, 0, 0), DateTime.Parse(read.TimeFromString).TimeOfDay);
            Assert.Equal(new TimeSpan(22, 30, 0), DateTime.Parse(read.TimeToString).TimeOfDay);
            // fullName carries the seller's shop name, and FolderID is "folder" followed by the
            // seller ID.
            Assert.Equal(shop, read.fullName);
            Assert.Equal("folder" + seller, read.FolderID);
            Assert.Equal("2,4", read.category);
            Assert.Equal("500g", read.Weight);
            // With the seeded categories the list "2,4" displays as Curry; after the update to "4"
            // it reads Desserts.
            Assert.Equal("Curry", read.DisplayCategory);

            Entity.Meal listed = Assert.Single(helper.ListMealBySellerID(seller, con));
            Assert.Equal("500g", listed.Weight);
            Assert.Equal("Curry", listed.DisplayCategory);

            // Setting mealID turns the same object into the update input, and each changed field
            // is read back below.
            meal.mealID = id;
            meal.title = Unique("Karahi");
            meal.FoodTypeID = 2;
            meal.price = "480";
            meal.tuesday = true;
            meal.category = "4";
            meal.TimeFromString = "12:15";
            helper.UpdateMeal(meal, con);
            read = helper.GetMealByID(id, con);
            Assert.Equal(meal.title, read.title);
            Assert.Equal(2, read.FoodTypeID);
            Assert.Equal("480", read.price);
            Assert.True(read.tuesday);
            Assert.Equal("Desserts", read.DisplayCategory);
            Assert.Equal(new TimeSpan(12, 15, 0), DateTime.Parse(read.TimeFromString).TimeOfDay);

            var photo = new Entity.Gallery { sellerID = seller, mealID = id, filename = Unique("k") + ".jpg" };
            helper.InsertGallery(photo, con);
            Entity.Gallery stored = Assert.Single(helper.GetGalleryByMealID(id, con));
            Assert.Equal(photo.galleryID, stored.galleryID);
            Assert.Equal(photo.filename, stored.filename);
            Assert.Equal(seller, stored.sellerID);
            // The photo sets no gallery type, so 1 is the value stored for it.
            Assert.Equal(1, stored.galleryTypeID);
            Assert.True(helper.DeleteMealGalleryItem(photo.galleryID, con));
            Assert.Empty(helper.GetGalleryByMealID(id, con));

            Assert.True(helper.DeleteMeal(id, con));
            Assert.Empty(helper.ListMealBySellerID(seller, con));
        }

        [Fact]
        public void BuyerBrowsesMealsByTermPriceDeliveryTimeCategoryAndPage()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.MealHelper();
            string shop = Unique("Zq");
            int seller = Sellers.Add(con, shop);
            // add inserts a meal for this seller with a given price, delivery time and category
            // list and returns its ID; all meals share one title, so they differ only in these
            // three fields.
            Func<string, string, string, int> add = (price, delivery, category) => helper.InsertMeal(new Entity.Meal { profileID = seller, title = "Dish", price = price, DeliveryTime = delivery, category = category, TimeFromString = "10:00", TimeToString = "20:00" }, con).Value;
            int cheap = add("300", "30", "1,3");
            int middle = add("600", "45", "3");
            // The delivery time "zz50" is not a number, which keeps this meal out of the delivery
            // filter below.
            int dear = add("2100000000.50", "zz50", "2");
            // A meal that is inserted and then deleted must not appear in any listing or count.
            helper.DeleteMeal(add("500", "20", "3"), con);
            var photo = new Entity.Gallery { sellerID = seller, mealID = cheap, filename = Unique("c") + ".jpg" };
            helper.InsertGallery(photo, con);
            // The upper-cased shop name still matches, so the search is expected to ignore case.
            string term = shop.ToUpper();

            // After the page number and page size come a delivery-time limit, a minimum price, a
            // maximum price and a category ID; null or empty strings and 0 leave that filter off.
            var all = helper.GetAllFoods(0, term, con, 1, 10, null, null, null, 0);
            Assert.Equal(new[] { cheap, middle, dear }, all.Select(m => m.mealID.Value).OrderBy(i => i));
            Assert.Equal(3, helper.GetAllFoodsCount(0, term, null, null, null, 0, con));
            Entity.Meal first = all.Single(m => m.mealID == cheap);
            Assert.Equal(shop, first.displayTitle);
            Assert.Equal("Rice", first.category);
            Assert.Equal(photo.filename, first.gallery.filename);
            // middle has no photo, yet its gallery is still an object whose filename is null.
            Assert.Null(all.Single(m => m.mealID == middle).gallery.filename);

            // With the price range 300 to 2100000000, cheap at exactly 300 is left out, so the
            // lower bound is strict; dear at 2100000000.50 is above the upper bound, which leaves
            // only middle.
            Assert.Equal(middle, Assert.Single(helper.GetAllFoods(0, term, con, 1, 10, "", "300", "2100000000", 0)).mealID);
            Assert.Equal(1, helper.GetAllFoodsCount(0, term, "", "300", "2100000000", 0, con));
            // The delivery limit of 50 keeps the 30 and 45 minute meals, and dear's "zz50" is not
            // kept.
            Assert.Equal(new[] { cheap, middle }, helper.GetAllFoods(0, term, con, 1, 10, "50", "", "", 0).Select(m => m.mealID.Value).OrderBy(i => i));
            Assert.Equal(2, helper.GetAllFoodsCount(0, term, "50", "", "", 0, con));
            // Category 3 matches the lists "1,3" and "3" but not "2".
            Assert.Equal(new[] { cheap, middle }, helper.GetAllFoods(0, term, con, 1, 10, "", "", "", 3).Select(m => m.mealID.Value).OrderBy(i => i));
            Assert.Equal(2, helper.GetAllFoodsCount(0, term, "", "", "", 3, con));

            var page1 = helper.GetAllFoods(0, term, con, 1, 2, "", "", "", 0);
            var page2 = helper.GetAllFoods(0, term, con, 2, 2, "", "", "", 0);
            Assert.Equal(2, page1.Count);
            // Together the two pages hold each of the three meals exactly once, in whatever order.
            Assert.Equal(new[] { cheap, middle, dear }, page1.Concat(page2).Select(m => m.mealID.Value).OrderBy(i => i));

            // a meal stored without a price is left out of a price search
            add(null, "30", "3");
            Assert.Equal(middle, Assert.Single(helper.GetAllFoods(0, term, con, 1, 10, "", "300", "2100000000", 0)).mealID);
            Assert.Equal(2100000050.5, helper.GetMealMaxPrice(con));
            // GetPopularFoods is only checked for containing dear with the shop name as its
            // display title.
            Assert.Contains(helper.GetPopularFoods(0, "", con), m => m.mealID == dear && m.displayTitle == shop);
        }
    }
}
