/*
 * Builds an admin user with UserHelper and gives it role 1. It then adds a notice and a contact
 * query and reads the admin dashboard data set. It expects named tables for the user, its latest
 * notice, its latest query, the categories and the summary figures.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using DAL.Helper;
using Entity;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class DashboardTests
    {
        private readonly DatabaseFixture fixture;

        public DashboardTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task DashboardShowsAdminLatestNoticesQueriesAndFigures()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            var admin = new User { username = "a" + tag, email = "a" + tag + "@admin.test", firstName = "Ada" };
            // InsertUser is expected to fill admin.profileID, which the role insert and the
            // dashboard calls then use.
            new UserHelper().InsertUser(admin, fixture.ConnectionString);
            new UserHelper().InsertUserRole(new UserRole { profileID = admin.profileID, roleID = 1 }, fixture.ConnectionString);
            // The count is taken first, so the check at the end is relative; other tests in the
            // collection also save queries.
            int queriesBefore = (int)(await DAL.Dashboard.GetAdminDashboardData(admin.profileID)).Tables["dashData"].Rows[0]["NewQueries"];

            int noticeID = await DAL.Notification.AddEditAdminNotice(new Entity.Notification { groupID = 1, notificationTypeID = 1, title = "Dash " + tag, isActive = true, noticeDate = DateTime.Today, modifiedBy = admin.profileID });
            await DAL.ContactUs.SaveQuery(new Entity.ContactUs { name = "Dash " + tag, email = "q@mail.test", query = "Hello" });
            DataSet ds = await DAL.Dashboard.GetAdminDashboardData(admin.profileID);

            Assert.Equal("Ada", ds.Tables["rootNode"].Rows[0]["firstName"]);
            // The new notice is expected to be the first row of "note", ahead of older notices.
            Assert.Equal(noticeID, ds.Tables["note"].Rows[0]["notificationID"]);
            Assert.Equal("Dash " + tag, ds.Tables["cont"].Rows[0]["name"]);
            Assert.NotNull(ds.Tables["category"]);
            Assert.Equal(queriesBefore + 1, ds.Tables["dashData"].Rows[0]["NewQueries"]);
        }
    }
}
