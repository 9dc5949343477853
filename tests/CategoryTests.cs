/*
 * Takes categories through their whole life via DAL.Category. Two categories are added and listed
 * by page; one is then edited, deactivated and deleted, after which the list holds only the other.
 * A random tag in the names keeps the filtered list to this test's rows.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class CategoryTests
    {
        public CategoryTests(DatabaseFixture fixture) { }

        private static Entity.CategorySearchModel Search(string text, string sortColumn, string direction, int page, int size) =>
            new Entity.CategorySearchModel { SearchedFilterText = text, SortColumn = sortColumn, SortDirection = direction, PageNumber = page, PageSize = size };

        [Fact]
        public async Task AdminAddsListsEditsDeactivatesAndDeletesCategory()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            // A categoryID of 0 asks for an insert. The result is the new ID, and a later insert
            // gets a higher one.
            int first = await DAL.Category.AddEditCategory(new Entity.Category { categoryID = 0, name = "Alpha " + tag, description = "first", createdBy = 1 });
            int second = await DAL.Category.AddEditCategory(new Entity.Category { categoryID = 0, name = "Beta " + tag, description = "second", createdBy = 1 });
            Assert.True(first > 0 && second > first);

            // Sorting by name descending puts Beta before Alpha, so page 2 of size 1 is the first
            // category, while TotalRecords counts both.
            DataTable page = (await DAL.Category.GetAllCategories(Search(tag, "name", "desc", 2, 1))).Tables["rootNode"];
            Assert.Single(page.Rows);
            Assert.Equal(first, page.Rows[0]["categoryID"]);
            Assert.Equal(2, page.Rows[0]["TotalRecords"]);

            Assert.Equal(first, await DAL.Category.AddEditCategory(new Entity.Category { categoryID = first, name = "Alpha " + tag, description = "changed", createdBy = 1 }));
            DataTable one = (await DAL.Category.GetCategoryByID(first)).Tables["rootNode"];
            Assert.Equal("changed", one.Rows[0]["description"]);
            Assert.Equal(true, one.Rows[0]["isActive"]);

            await DAL.Category.MarkCategoryActive(new Entity.Category { categoryID = first, isActive = false, modifiedBy = 1 });
            Assert.Equal(false, (await DAL.Category.GetCategoryByID(first)).Tables["rootNode"].Rows[0]["isActive"]);

            await DAL.Category.DeleteCategory(new Entity.Category { categoryID = first, modifiedBy = 1 });
            // A deleted category is not returned, even when asked for by its ID.
            Assert.Empty((await DAL.Category.GetCategoryByID(first)).Tables["rootNode"].Rows);
            // A null sort column and direction are accepted.
            DataTable left = (await DAL.Category.GetAllCategories(Search(tag, null, null, 1, 10))).Tables["rootNode"];
            Assert.Single(left.Rows);
            Assert.Equal(second, left.Rows[0]["categoryID"]);
        }
    }
}
