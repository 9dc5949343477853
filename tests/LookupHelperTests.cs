/*
 * Checks LookupHelper's food-category, category and order-status lookups, and how it derives a
 * seller's categories from the comma-separated category lists on that seller's meals and deals.
 * Rows are inserted with raw SQL or with the other helpers, then looked up by the IDs those
 * inserts return.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class LookupHelperTests
    {
        private readonly DatabaseFixture fixture;

        public LookupHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FoodCategoriesCategoriesAndOrderStatusesAreListedAndFound()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.LookupHelper();
            string name = "Food " + Guid.NewGuid().ToString("N");
            // SCOPE_IDENTITY() returns a decimal, so it is cast to int in SQL to let the boxed
            // result be unboxed with (int).
            int foodID = (int)Db.Scalar(con, "INSERT INTO Product.tblFoodCategory (name, description) VALUES (@name, N'Street food'); SELECT CAST(SCOPE_IDENTITY() AS int)", ("@name", name));
            int categoryID = (int)Db.Scalar(con, "INSERT INTO Product.tblCategory (name, description) VALUES (@name, N'Wraps'); SELECT CAST(SCOPE_IDENTITY() AS int)", ("@name", name));

            Assert.Contains(helper.ListFoodCategory(con), c => c.FoodCategoryID == foodID && c.name == name);
            Assert.Equal("Street food", helper.GetFoodCategoryByID(foodID, con).description);
            Assert.Contains(helper.ListCategories(con), c => c.categoryID == categoryID && c.name == name);
            Assert.Equal("Wraps", helper.GetCategoryByID(categoryID, con).description);

            // Statuses 5 and 6 are not inserted here, so this check depends on seeded order
            // statuses with these names.
            Assert.Contains(helper.OrderStatuses(con), s => s.statusID == 5 && s.statusName == "Delivered");
            Entity.Statuses status = helper.GetOrderStatusByID(6, con);
            Assert.Equal("Cancelled", status.statusName);
        }

        [Fact]
        public void SellerCategoriesComeFromTheCategoryListsOfTheirMealsAndDeals()
        {
            string con = fixture.ConnectionString;
            // A user with only an email is enough to get a profileID that owns the meals and the
            // deal.
            var user = new Entity.User { email = Guid.NewGuid().ToString("N") + "@mail.test" };
            new DAL.Helper.UserHelper().InsertUser(user, con);
            int seller = user.profileID;
            const string insert = "INSERT INTO Product.tblCategory (name) VALUES (@name); SELECT CAST(SCOPE_IDENTITY() AS int)";
            // Category names include the seller ID, so every run uses fresh names.
            int first = (int)Db.Scalar(con, insert, ("@name", "Cat A " + seller));
            int second = (int)Db.Scalar(con, insert, ("@name", "Cat B " + seller));

            var meals = new DAL.Helper.MealHelper();
            // Meal categories are stored as a comma-separated ID list: this meal counts toward
            // both categories, and the next meal counts toward the first one only.
            meals.InsertMeal(new Entity.Meal { profileID = seller, title = "Wrap", category = first + "," + second, TimeFromString = "10:00", TimeToString = "22:00" }, con);
            meals.InsertMeal(new Entity.Meal { profileID = seller, title = "Roll", category = first.ToString(), TimeFromString = "10:00", TimeToString = "22:00" }, con);
            new DAL.Helper.DealHelper().InsertDeal(new Entity.Deal { profileID = seller, title = "Wrap deal", category = second.ToString(), TimeFromString = "10:00", TimeToString = "22:00", ExpiryDate = DateTime.Today.AddDays(7) }, con);

            var helper = new DAL.Helper.LookupHelper();
            // Sorting by ID fixes the order; first was inserted before second, so it has the lower
            // identity.
            var forMeals = helper.ListCategoriesBySellerForMeal(seller, con).OrderBy(c => c.categoryID).ToList();
            Assert.Equal(new int?[] { first, second }, forMeals.Select(c => c.categoryID));
            // TotalRecords is the number of this seller's meals that list each category: first
            // appears in "first,second" and in "first", giving 2, while second appears only in
            // "first,second", giving 1.
            Assert.Equal(new[] { 2, 1 }, forMeals.Select(c => c.TotalRecords));
            Assert.Equal("Cat A " + seller, forMeals[0].name);

            // The deal's list holds only second, so the deal lookup yields that one category with
            // a count of 1, separate from the meals.
            var forDeals = helper.ListCategoriesBySellerForDeal(seller, con);
            Assert.Equal(second, forDeals.Single().categoryID);
            Assert.Equal(1, forDeals.Single().TotalRecords);
        }
    }
}
