/*
 * Drives the admin data access end to end. It adds two admins, pages and sorts a filtered list,
 * updates profiles, and deactivates and deletes an admin; it also checks that an email or username
 * belonging to someone else is refused. Each test tags its rows with a random string and filters
 * on it, so rows from other tests and runs stay out of the counts.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Entity;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class AdminTests
    {
        public AdminTests(DatabaseFixture fixture) { }

        /// <summary>
        /// The tag goes into the username, email and last name, so searching for it finds the
        /// admins of one test; mobile takes the tag's first four characters.
        /// </summary>
        static User NewAdmin(string tag, string name) => new User
        {
            username = name + tag, password = "pw-" + tag, firstName = name, lastName = tag,
            email = name + tag + "@example.com", mobile = "0300" + tag.Substring(0, 4)
        };

        [Fact]
        public async Task AdminIsAddedListedChangedDeactivatedAndDeleted()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int first = await DAL.Admin.AddEditAdmin(NewAdmin(tag, "ann"), "Site Admin");
            int second = await DAL.Admin.AddEditAdmin(NewAdmin(tag, "bob"), "Site Admin");
            Assert.True(first > 0 && second > first);

            // Sorted by firstName descending, the order is bob then ann, so page 2 of size 1 holds
            // ann. TotalRecords still counts both matches, not just the page.
            DataSet page = await DAL.Admin.GetAllAdmin(new AdminSearchModel { SearchedFilterText = tag, SortColumn = "firstName", SortDirection = "desc", PageNumber = 2, PageSize = 1 });
            DataRow row = Assert.Single(page.Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal(first, row["profileID"]);
            Assert.Equal(2, row["TotalRecords"]);

            User changed = NewAdmin(tag, "ann");
            changed.profileID = first;
            changed.firstName = "Anna";
            // A null mobile is written as DBNull rather than keeping the old number.
            changed.mobile = null;
            Assert.Equal(first, await DAL.Admin.UpdateUserProfile(changed, "Site Admin"));
            DataRow read = (await DAL.Admin.GetAdminByID(first)).Tables["rootNode"].Rows[0];
            Assert.Equal("Anna", read["firstName"]);
            Assert.Equal(DBNull.Value, read["mobile"]);
            Assert.Equal(true, read["isActive"]);

            changed.lastName = "Changed";
            // With profileID set, AddEditAdmin updates instead of inserting and returns the same
            // ID.
            Assert.Equal(first, await DAL.Admin.AddEditAdmin(changed, "Site Admin"));
            Assert.Equal("Changed", (await DAL.Admin.GetAdminByID(first)).Tables["rootNode"].Rows[0]["lastName"]);

            // The third argument is stored as modifiedBy.
            await DAL.Admin.MarkAdminActive(first, false, second);
            read = (await DAL.Admin.GetAdminByID(first)).Tables["rootNode"].Rows[0];
            Assert.Equal(false, read["isActive"]);
            Assert.Equal(second, read["modifiedBy"]);

            await DAL.Admin.DeleteAdmin(first, second);
            Assert.Empty((await DAL.Admin.GetAdminByID(first)).Tables[0].Rows);
            DataTable left = (await DAL.Admin.GetAllAdmin(new AdminSearchModel { SearchedFilterText = tag, PageNumber = 1, PageSize = 10 })).Tables["rootNode"];
            Assert.Equal(second, Assert.Single(left.Rows.Cast<DataRow>())["profileID"]);
        }

        [Fact]
        public async Task EmailOrUsernameOfAnotherUserIsRefused()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int first = await DAL.Admin.AddEditAdmin(NewAdmin(tag, "cat"), "Site Admin");
            Assert.True(first > 0);

            User sameEmail = NewAdmin(tag, "dan");
            sameEmail.email = "cat" + tag + "@example.com";
            // A clash with another user's email makes AddEditAdmin return 0 instead of an ID.
            Assert.Equal(0, await DAL.Admin.AddEditAdmin(sameEmail, "Site Admin"));

            int second = await DAL.Admin.AddEditAdmin(NewAdmin(tag, "eve"), "Site Admin");
            User sameName = NewAdmin(tag, "eve");
            sameName.profileID = second;
            sameName.username = "cat" + tag;
            // UpdateUserProfile also returns 0 for a taken username and leaves the stored username
            // unchanged.
            Assert.Equal(0, await DAL.Admin.UpdateUserProfile(sameName, "Site Admin"));
            Assert.Equal("eve" + tag, (await DAL.Admin.GetAdminByID(second)).Tables["rootNode"].Rows[0]["username"]);
        }
    }
}
