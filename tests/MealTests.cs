/*
 * Tests the DAL.Meal and DAL.Category calls, which take entities or search models instead of a
 * connection string. AddEditMealItem writes a meal: mealID 0 inserts it, and the returned ID is
 * used for later edits. GetMealItemByID reads it back as a DataSet with rootNode, MealType,
 * gallery and addOns tables. Searches use MealSearchModel, where IsFeatured and IsSpeciality take
 * 2 for no filter, 1 for flagged meals only and 0 for unflagged meals only. Sellers are random IDs
 * of 1000000 or more with no user inserted, which makes a clash between tests unlikely.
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
    public class MealTests
    {
        /// <summary>
        /// The fixture parameter is not stored, since none of the DAL calls below takes a
        /// connection string.
        /// </summary>
        public MealTests(DatabaseFixture fixture) { }

        /// <summary>
        /// Builds a meal ready to insert: mealID 0, subCategoryID 1, which decides the add-ons
        /// returned with it, and empty type and gallery lists for the caller to fill.
        /// </summary>
        internal static Entity.Meal NewMeal(int sellerID, string title) => new Entity.Meal
        {
            mealID = 0, profileID = sellerID, modifiedBy = sellerID, subCategoryID = 1, title = title, description = "rice",
            price = "250", serving = 2, isActive = true, monday = true,
            MealTypesList = new List<Entity.MealType>(), galleryItemList = new List<Entity.Gallery>()
        };

        /// <summary>
        /// Featured and speciality default to 2, which means no filter; the first test uses
        /// sellerID 0 with a text search instead of a seller.
        /// </summary>
        private static Entity.MealSearchModel Search(int sellerID, string text, int featured = 2, int speciality = 2) => new Entity.MealSearchModel
        {
            sellerID = sellerID, SearchedFilterText = text, IsFeatured = featured, IsSpeciality = speciality, PageNumber = 1, PageSize = 10
        };

        /// <summary>
        /// Returns the first rootNode row, which throws once the meal is deleted, so it is only
        /// called while the meal still exists.
        /// </summary>
        private static async Task<DataRow> ByID(int mealID) => (await DAL.Meal.GetMealItemByID(mealID)).Tables["rootNode"].Rows[0];

        [Fact]
        public async Task SellerAddsListsViewsFlagsAndDeletesMeal()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            // A random seller ID with no user behind it; with this range, collisions with other
            // tests are unlikely.
            int seller = Random.Shared.Next(1000000, int.MaxValue);
            // categoryID 0 makes AddEditCategory create a new category and return its ID.
            int categoryID = await DAL.Category.AddEditCategory(new Entity.Category { categoryID = 0, name = "Cat " + tag, createdBy = 1 });
            Entity.Meal meal = NewMeal(seller, "Biryani " + tag);
            meal.categoryID = categoryID;
            meal.MealTypesList.Add(new Entity.MealType { mealTypeID = 0, typeID = 1 });
            meal.galleryItemList.Add(new Entity.Gallery { galleryID = 0, filename = "biryani.jpg", isActive = true });
            int id = await DAL.Meal.AddEditMealItem(meal);
            Assert.True(id > 0);

            Entity.MealSearchModel search = Search(0, tag);
            // Filtering by the new category plus the unique tag in the search text leaves only
            // this meal.
            search.CategoryID = categoryID;
            DataTable list = (await DAL.Meal.GetAllMealItems(search)).Tables["rootNode"];
            Assert.Single(list.Rows);
            Assert.Equal(id, list.Rows[0]["mealID"]);
            Assert.Equal("250", list.Rows[0]["price"]);
            // The listing's category column holds the category ID as a string.
            Assert.Equal(categoryID.ToString(), list.Rows[0]["category"]);

            DataSet ds = await DAL.Meal.GetMealItemByID(id);
            Assert.Equal("Biryani " + tag, ds.Tables["rootNode"].Rows[0]["title"]);
            Assert.Equal(1, ((DataRow)Assert.Single(ds.Tables["MealType"].Rows))["typeID"]);
            Assert.Equal("biryani.jpg", ((DataRow)Assert.Single(ds.Tables["gallery"].Rows))["filename"]);
            // Add-ons follow the meal's subCategoryID, which is 1 from NewMeal; GetAllAddOns(2)
            // below returns those of subcategory 2.
            Assert.NotEmpty(ds.Tables["addOns"].Rows);
            Assert.All(ds.Tables["addOns"].Rows.Cast<DataRow>(), r => Assert.Equal(1, r["subCategoryID"]));

            DataTable addOns = (await DAL.Meal.GetAllAddOns(2)).Tables["rootNode"];
            Assert.NotEmpty(addOns.Rows);
            Assert.All(addOns.Rows.Cast<DataRow>(), r => Assert.Equal(2, r["subCategoryID"]));

            meal.mealID = id;
            meal.isFeature = true;
            meal.isSpeciality = true;
            meal.isActive = false;
            // Each Mark call reads its own flag from the whole meal object, so one object carries
            // all three new values.
            await DAL.Meal.MarkMealFeatured(meal);
            await DAL.Meal.MarkMealSpeciality(meal);
            await DAL.Meal.MarkMealActive(meal);
            DataRow row = await ByID(id);
            Assert.Equal(true, row["isFeature"]);
            Assert.Equal(true, row["isSpeciality"]);
            Assert.Equal(false, row["isActive"]);

            Assert.Equal(id, ((DataRow)Assert.Single((await DAL.Meal.GetAllSellerMeals(Search(seller, null))).Tables["rootNode"].Rows))["mealID"]);
            // After DeleteMeal, the meal is gone from both the by-ID read and the seller listing.
            await DAL.Meal.DeleteMeal(meal);
            Assert.Empty((await DAL.Meal.GetMealItemByID(id)).Tables["rootNode"].Rows);
            Assert.Empty((await DAL.Meal.GetAllSellerMeals(Search(seller, null))).Tables["rootNode"].Rows);
        }

        [Fact]
        public async Task FeaturedAndSpecialityFiltersAreTriState()
        {
            int seller = Random.Shared.Next(1000000, int.MaxValue);
            Entity.Meal featured = NewMeal(seller, "Featured");
            featured.isFeature = true;
            Entity.Meal speciality = NewMeal(seller, "Speciality");
            speciality.isSpeciality = true;
            int featuredID = await DAL.Meal.AddEditMealItem(featured);
            int specialityID = await DAL.Meal.AddEditMealItem(speciality);

            async Task<int[]> Ids(int isFeatured, int isSpeciality) =>
                (await DAL.Meal.GetAllMealItems(Search(seller, null, isFeatured, isSpeciality))).Tables["rootNode"].Rows
                    .Cast<DataRow>().Select(r => (int)r["mealID"]).ToArray();

            // Assert.Equal on arrays also compares order, so the listing must return the featured
            // meal before the speciality one.
            Assert.Equal(new[] { featuredID, specialityID }, await Ids(2, 2));
            // Value 1 keeps flagged meals only and 0 unflagged meals only; for example,
            // IsSpeciality 0 returns the featured meal, whose speciality flag is false.
            Assert.Equal(new[] { featuredID }, await Ids(1, 2));
            Assert.Equal(new[] { specialityID }, await Ids(0, 2));
            Assert.Equal(new[] { specialityID }, await Ids(2, 1));
            Assert.Equal(new[] { featuredID }, await Ids(2, 0));
        }

        [Fact]
        public async Task EditAddsNewAndRemovesDeletedTypeAndGalleryRows()
        {
            int seller = Random.Shared.Next(1000000, int.MaxValue);
            Entity.Meal meal = NewMeal(seller, "Karahi");
            meal.MealTypesList.Add(new Entity.MealType { typeID = 1 });
            meal.MealTypesList.Add(new Entity.MealType { typeID = 2 });
            meal.galleryItemList.Add(new Entity.Gallery { filename = "a.jpg", isActive = true });
            meal.galleryItemList.Add(new Entity.Gallery { filename = "b.jpg", isActive = true });
            meal.mealID = await DAL.Meal.AddEditMealItem(meal);

            DataSet ds = await DAL.Meal.GetMealItemByID(meal.mealID.Value);
            DataRow type1 = ds.Tables["MealType"].Rows.Cast<DataRow>().Single(r => (int)r["typeID"] == 1);
            DataRow galleryA = ds.Tables["gallery"].Rows.Cast<DataRow>().Single(r => (string)r["filename"] == "a.jpg");
            // The edit list names type 1 by its row ID with isDeleted set and adds type 3. Type 2
            // is left out of the list yet survives, so rows missing from the list are kept.
            meal.MealTypesList = new List<Entity.MealType>
            {
                new Entity.MealType { mealTypeID = (int)type1["mealTypeID"], typeID = 1, isDeleted = true },
                new Entity.MealType { typeID = 3 }
            };
            // The gallery follows the same rule: a.jpg is deleted by its galleryID, b.jpg is left
            // untouched and c.jpg is added.
            meal.galleryItemList = new List<Entity.Gallery>
            {
                new Entity.Gallery { galleryID = (int)galleryA["galleryID"], filename = "a.jpg", isDeleted = true },
                new Entity.Gallery { filename = "c.jpg", isActive = true }
            };
            meal.title = "Karahi half";
            // An edit returns the existing meal ID, not a new one.
            Assert.Equal(meal.mealID, await DAL.Meal.AddEditMealItem(meal));

            ds = await DAL.Meal.GetMealItemByID(meal.mealID.Value);
            Assert.Equal("Karahi half", ds.Tables["rootNode"].Rows[0]["title"]);
            // The expected result is types 2 and 3 and files b.jpg and c.jpg, in this order.
            Assert.Equal(new[] { 2, 3 }, ds.Tables["MealType"].Rows.Cast<DataRow>().Select(r => (int)r["typeID"]).ToArray());
            Assert.Equal(new[] { "b.jpg", "c.jpg" }, ds.Tables["gallery"].Rows.Cast<DataRow>().Select(r => (string)r["filename"]).ToArray());
        }
    }
}
