/*
 * Tests the admin data access for subcategories. It covers adding with id 0 and editing with an
 * existing id through AddEditSubCategory, paged listing by search text together with the parent
 * category's name, deactivating and deleting. It also checks that deleting a parent category
 * removes its subcategories from the list. Search builds the first page of up to ten rows sorted
 * by name, and the GUID tag in each name keeps the listing to that test's rows.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class SubCategoryTests
    {
        public SubCategoryTests(DatabaseFixture fixture) { }

        private static Entity.SubCategorySearchModel Search(string text) =>
            new Entity.SubCategorySearchModel { SearchedFilterText = text, SortColumn = "name", SortDirection = "asc", PageNumber = 1, PageSize = 10 };

        [Fact]
        public async Task AdminAddsListsEditsDeactivatesAndDeletesSubCategory()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            // The category is made first because each subcategory needs its categoryID.
            int categoryID = await DAL.Category.AddEditCategory(new Entity.Category { categoryID = 0, name = "Cat " + tag, createdBy = 1 });
            int id = await DAL.SubCategory.AddEditSubCategory(new Entity.SubCategory { subCategoryID = 0, categoryID = categoryID, name = "Sub " + tag, description = "first", createdBy = 1 });
            Assert.True(id > 0);

            DataTable list = (await DAL.SubCategory.GetAllSubCategories(Search(tag))).Tables["rootNode"];
            Assert.Single(list.Rows);
            Assert.Equal(id, list.Rows[0]["subCategoryID"]);
            Assert.Equal("Cat " + tag, list.Rows[0]["categoryName"]);
            // TotalRecords counts every match, one here.
            Assert.Equal(1, list.Rows[0]["TotalRecords"]);

            // Saving with an existing id updates the row and returns the same id.
            Assert.Equal(id, await DAL.SubCategory.AddEditSubCategory(new Entity.SubCategory { subCategoryID = id, categoryID = categoryID, name = "Sub " + tag, description = "changed", createdBy = 1 }));
            await DAL.SubCategory.MarkSubCategoryActive(new Entity.SubCategory { subCategoryID = id, isActive = false, modifiedBy = 1 });
            DataRow row = (await DAL.SubCategory.GetSubCategoryByID(id)).Tables["rootNode"].Rows[0];
            Assert.Equal("changed", row["description"]);
            Assert.Equal(categoryID, row["categoryID"]);
            // After deactivation the row still reads back, with the new description, its category
            // and isActive false.
            Assert.Equal(false, row["isActive"]);

            await DAL.SubCategory.DeleteSubCategory(new Entity.SubCategory { subCategoryID = id, modifiedBy = 1 });
            // A deleted subcategory is gone from both the read by id and the list.
            Assert.Empty((await DAL.SubCategory.GetSubCategoryByID(id)).Tables["rootNode"].Rows);
            Assert.Empty((await DAL.SubCategory.GetAllSubCategories(Search(tag))).Tables["rootNode"].Rows);
        }

        [Fact]
        public async Task SubCategoriesOfADeletedCategoryLeaveTheList()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int categoryID = await DAL.Category.AddEditCategory(new Entity.Category { categoryID = 0, name = "Cat " + tag, createdBy = 1 });
            await DAL.SubCategory.AddEditSubCategory(new Entity.SubCategory { subCategoryID = 0, categoryID = categoryID, name = "Sub " + tag, createdBy = 1 });
            Assert.Single((await DAL.SubCategory.GetAllSubCategories(Search(tag))).Tables["rootNode"].Rows);

            // Only the category is deleted, yet its subcategory must vanish from the list.
            await DAL.Category.DeleteCategory(new Entity.Category { categoryID = categoryID, modifiedBy = 1 });
            Assert.Empty((await DAL.SubCategory.GetAllSubCategories(Search(tag))).Tables["rootNode"].Rows);
        }
    }
}
