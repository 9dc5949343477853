/*
 * Logs a new user in twice from two IP addresses and reads the user's login timeline through a
 * filtered, sorted and paged search. InsertUser fills user.profileID, which both the role insert
 * and the timeline search use.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using DAL.Helper;
using Entity;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class TimelineTests
    {
        private readonly DatabaseFixture fixture;

        public TimelineTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task LoginsShowOnTheUsersTimelinePageByPage()
        {
            string username = "tl" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var helper = new UserHelper();
            var user = new User { username = username, password = "S3cret!", email = username + "@admin.test", firstName = "Tim" };
            helper.InsertUser(user, fixture.ConnectionString);
            helper.InsertUserRole(new UserRole { profileID = user.profileID, roleID = 1 }, fixture.ConnectionString);
            foreach (string ip in new[] { "10.0.0.1", "10.0.0.2" })
                await DAL.Login.LoginMethod(new LoginRequestModel { username = username, password = "S3cret!", machineSignature = "desk", IPAddress = ip });

            var search = new TimelineSearchModel { profileID = user.profileID, SearchedFilterText = "10.0.0", SortColumn = "machineIP", SortDirection = "desc", PageNumber = 2, PageSize = 1 };
            DataRow row = Assert.Single((await DAL.LogTimeline.GetUserTimeline(search)).Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal("10.0.0.1", row["machineIP"]);
            Assert.Equal(2, row["TotalRecords"]);
            Assert.Equal(user.profileID, row["profileID"]);
        }
    }
}
