/*
 * Tests the async DAL.Deal calls with seller ids drawn at random, so no seller row is made. Meals
 * come from MealTests.NewMeal and AddEditMealItem. A deal is saved with AddEditDeal under the
 * "Seller" role, with dealID 0 to create and its own id to edit. An edit's item list carries only
 * the changed items, and a removed item is flagged isDeleted. The second test expects a deal to
 * drop meals that belong to another seller.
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
    public class DealTests
    {
        public DealTests(DatabaseFixture fixture) { }

        /// <summary>
        /// Id 0 on the deal and on each item marks them as new for AddEditDeal.
        /// </summary>
        private static Entity.Deal NewDeal(int sellerID, string title, params int[] mealIDs) => new Entity.Deal
        {
            dealID = 0, profileID = sellerID, modifiedBy = sellerID, title = title, description = "for two", Price = "400",
            serving = 2, isActive = true,
            dealItemList = mealIDs.Select(id => new Entity.DealItem { itemID = 0, mealID = id }).ToList()
        };

        private static int[] MealIDs(DataTable items) => items.Rows.Cast<DataRow>().Select(r => (int)r["mealID"]).ToArray();

        [Fact]
        public async Task SellerBuildsListsEditsDeactivatesAndDeletesDeal()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            // Next excludes int.MaxValue, so the second test's seller + 1 can reach int.MaxValue
            // at most and cannot overflow.
            int seller = Random.Shared.Next(1000000, int.MaxValue);
            int rice = await DAL.Meal.AddEditMealItem(MealTests.NewMeal(seller, "Rice"));
            int curry = await DAL.Meal.AddEditMealItem(MealTests.NewMeal(seller, "Curry"));
            // The meal list is expected newest first: curry was made after rice.
            Assert.Equal(new[] { curry, rice }, MealIDs((await DAL.Deal.GetSellerMealItems(seller)).Tables["rootNode"]));

            Entity.Deal deal = NewDeal(seller, "Combo " + tag, rice, curry);
            deal.dealID = await DAL.Deal.AddEditDeal(deal, "Seller");
            Assert.True(deal.dealID > 0);

            var search = new Entity.DealSearchModel { SearchedFilterText = tag, PageNumber = 1, PageSize = 10 };
            DataRow listed = (DataRow)Assert.Single((await DAL.Deal.GetAllDeals(search)).Tables["rootNode"].Rows);
            Assert.Equal(deal.dealID, listed["dealID"]);
            Assert.Equal("400", listed["Price"]);

            DataSet ds = await DAL.Deal.GetDealByID(deal.dealID.Value);
            Assert.Equal("Combo " + tag, ds.Tables["rootNode"].Rows[0]["title"]);
            // The deal's "items" table keeps the order the meals were given in.
            Assert.Equal(new[] { rice, curry }, MealIDs(ds.Tables["items"]));

            DataTable items = (await DAL.Deal.GetDealItemByID(deal.dealID.Value)).Tables["rootNode"];
            // Only rice's item is sent, flagged isDeleted; curry's item is left out of the list
            // and is expected to stay.
            deal.dealItemList = new List<Entity.DealItem>
            {
                new Entity.DealItem { itemID = (int)items.Rows[0]["itemID"], dealID = deal.dealID.Value, mealID = rice, isDeleted = true }
            };
            deal.Price = "350";
            Assert.Equal(deal.dealID, await DAL.Deal.AddEditDeal(deal, "Seller"));
            Assert.Equal(new[] { curry }, MealIDs((await DAL.Deal.GetDealItemByID(deal.dealID.Value)).Tables["rootNode"]));

            deal.isActive = false;
            await DAL.Deal.MarkDealActive(deal);
            var sellerSearch = new Entity.MealSearchModel { sellerID = seller, PageNumber = 1, PageSize = 10 };
            DataRow own = (DataRow)Assert.Single((await DAL.Deal.GetAllSellerDeals(sellerSearch)).Tables["rootNode"].Rows);
            // An inactive deal still shows in the seller's own list, with the edited price.
            Assert.Equal(false, own["isActive"]);
            Assert.Equal("350", own["Price"]);

            await DAL.Deal.DeleteDeal(deal);
            Assert.Empty((await DAL.Deal.GetDealByID(deal.dealID.Value)).Tables[0].Rows);
            Assert.Empty((await DAL.Deal.GetAllSellerDeals(sellerSearch)).Tables["rootNode"].Rows);
        }

        [Fact]
        public async Task DealTakesOnlyTheSellersOwnMeals()
        {
            int seller = Random.Shared.Next(1000000, int.MaxValue);
            int own = await DAL.Meal.AddEditMealItem(MealTests.NewMeal(seller, "Own"));
            // This meal belongs to the next seller id, so the deal below must reject it.
            int others = await DAL.Meal.AddEditMealItem(MealTests.NewMeal(seller + 1, "Other"));

            int dealID = await DAL.Deal.AddEditDeal(NewDeal(seller, "Mixed", own, others), "Seller");
            Assert.Equal(new[] { own }, MealIDs((await DAL.Deal.GetDealItemByID(dealID)).Tables["rootNode"]));
        }
    }
}
