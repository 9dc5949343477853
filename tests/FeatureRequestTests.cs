/*
 * Follows a seller's feature request from asking to paying. A request is saved with a date range,
 * then listed for the seller and for the admin. The admin accepts it, it is marked paid, and only
 * then is the seller featured for dates inside the range. A later status change drops the seller
 * from the featured list again.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class FeatureRequestTests
    {
        private readonly string con;

        public FeatureRequestTests(DatabaseFixture fixture) { con = fixture.ConnectionString; }

        private static Entity.SellerSearchModel Search(string text, int pageNumber = 1, int pageSize = 10) => new Entity.SellerSearchModel
        {
            SearchedFilterText = text, SortColumn = "startDate", SortDirection = "asc", PageNumber = pageNumber, PageSize = pageSize
        };

        private static int[] IDs(DataSet ds) => ds.Tables["rootNode"].Rows.Cast<DataRow>().Select(r => (int)r["requestID"]).ToArray();

        [Fact]
        public async Task SellerAsksAdminAcceptsAndPaidRequestFeaturesTheSeller()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int country = Random.Shared.Next(1000000, int.MaxValue), admin = Random.Shared.Next(1000000, int.MaxValue);
            var seller = SellerSearchTests.NewSeller(con, "Featured " + tag, country, "1 Main Street");
            DateTime now = DateTime.Now;

            // A range from yesterday to tomorrow, so "now" falls inside it; a saved request
            // returns 1.
            Assert.Equal(1, await DAL.FeatureRequest.AddFeatureRequest(seller.profileID, now.Date.AddDays(-1), now.Date.AddDays(1), "front page " + tag, "500"));
            Assert.Equal(1, await DAL.FeatureRequest.AddFeatureRequest(seller.profileID, now.Date.AddDays(10), now.Date.AddDays(12), "later " + tag, "700"));
            // The start date falls after the end date, so the request is refused with 0.
            Assert.Equal(0, await DAL.FeatureRequest.AddFeatureRequest(seller.profileID, now.Date.AddDays(5), now.Date.AddDays(4), "backwards " + tag, "100"));

            // Sorted by start date with a page of one, the earliest request comes first;
            // TotalRecords of 2 shows the refused request was not stored.
            DataSet mine = await DAL.FeatureRequest.GetSellerFeature(Search(null, 1, 1), seller.profileID);
            int request = Assert.Single(IDs(mine));
            DataRow row = mine.Tables["rootNode"].Rows[0];
            Assert.Equal(2, row["TotalRecords"]);
            Assert.Equal("Pending", row["status"]);
            Assert.Equal("500", row["amount"]);
            Assert.Equal(now.Date.AddDays(-1), row["startDate"]);
            // The search text matches the request's description and returns the seller's display
            // title.
            DataSet all = await DAL.FeatureRequest.GetAllFeatureUsers(Search("later " + tag));
            Assert.Equal("Featured " + tag, Assert.Single(all.Tables["rootNode"].Rows.Cast<DataRow>())["displayTitle"]);

            Assert.Empty(SellerSearchTests.Profiles(await DAL.Seller.GetFeaturedSellers(now, country)));
            // Acceptance alone (status 2) does not feature the seller; the paid flag set below is
            // also needed.
            Assert.Equal(1, await DAL.FeatureRequest.MarkFeatureStatus(request, 2, admin));
            Assert.Empty(SellerSearchTests.Profiles(await DAL.Seller.GetFeaturedSellers(now, country)));
            Assert.Equal(1, await DAL.FeatureRequest.ChangeFeatureReqStatus(request, 2, true));
            Assert.Equal(new[] { seller.profileID }, SellerSearchTests.Profiles(await DAL.Seller.GetFeaturedSellers(now, country)));
            // Tomorrow at 20:00 is still inside the range ending tomorrow, so the seller stays
            // featured.
            Assert.Equal(new[] { seller.profileID }, SellerSearchTests.Profiles(await DAL.Seller.GetFeaturedSellers(now.Date.AddDays(1).AddHours(20), country)));
            // The day after the end date falls outside the range.
            Assert.Empty(SellerSearchTests.Profiles(await DAL.Seller.GetFeaturedSellers(now.Date.AddDays(2), country)));
            row = (await DAL.FeatureRequest.GetSellerFeature(Search(null), seller.profileID)).Tables["rootNode"].Rows[0];
            Assert.Equal("Accepted", row["status"]);
            Assert.Equal(true, row["isPayed"]);
            Assert.Equal(admin, row["adminProfileID"]);

            // Status 3 takes the seller off the featured list even though the request is paid.
            await DAL.FeatureRequest.MarkFeatureStatus(request, 3, admin);
            Assert.Empty(SellerSearchTests.Profiles(await DAL.Seller.GetFeaturedSellers(now, country)));
        }
    }
}
