/*
 * Calls every parameterless lookup in DAL.Lookups and requires each one to return rows in its
 * rootNode table. One buyer and one seller are added first, so the people lists are never empty.
 * The test then checks by profile ID that the buyer and the seller land in the right lists.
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
    public class LookupsTests
    {
        private readonly DatabaseFixture fixture;

        public LookupsTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task EveryLookupListReturnsItsRows()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            var users = new UserHelper();
            var buyer = new User { username = "b" + tag, email = "b" + tag + "@mail.test", firstName = "Bea" };
            var seller = new User { username = "s" + tag, email = "s" + tag + "@mail.test", firstName = "Sol", isSeller = true };
            users.InsertUser(buyer, fixture.ConnectionString);
            users.InsertUser(seller, fixture.ConnectionString);
            // Before the lists are read, the seller gets both the isSeller flag and a seller row
            // with registration status 1.
            new SellerHelper().InsertSeller(new Entity.Seller { profileID = seller.profileID, registrationStatusID = 1 }, fixture.ConnectionString);

            // Method groups convert to Func<Task<DataSet>>, so all the lookups can be awaited in
            // one loop.
            var calls = new Func<Task<DataSet>>[]
            {
                DAL.Lookups.GetAddressTypes, DAL.Lookups.GetCities, DAL.Lookups.GetCountries, DAL.Lookups.GetGenders,
                DAL.Lookups.GetRegistrationStatus, DAL.Lookups.GetProfileTitles, DAL.Lookups.GetUserRoles, DAL.Lookups.GetMaritalStatus,
                DAL.Lookups.GetUserFilter, DAL.Lookups.GetAllSubCategories, DAL.Lookups.GetAllCategories, DAL.Lookups.GetAllSellers,
                DAL.Lookups.GetAllMealTypes, DAL.Lookups.GetAllOrderStatus, DAL.Lookups.GetAllRating, DAL.Lookups.GetAllBuyers,
                DAL.Lookups.GetAllContactUsStatus, DAL.Lookups.GetAllContactUsType, DAL.Lookups.GetAllNotificationType,
                DAL.Lookups.GetAllNoitificationGroups, DAL.Lookups.GetAllDistanceUnit, DAL.Lookups.GetAllCurrencies,
            };
            foreach (var call in calls)
                Assert.NotEmpty((await call()).Tables["rootNode"].Rows);

            // Reads the given column of every rootNode row as an int; the unboxing cast throws if
            // the column holds any other type.
            Func<DataSet, string, int[]> ids = (ds, column) => ds.Tables["rootNode"].Rows.Cast<DataRow>().Select(r => (int)r[column]).ToArray();
            Assert.Contains(buyer.profileID, ids(await DAL.Lookups.GetAllBuyers(), "profileID"));
            // The seller, flagged isSeller, must be kept out of the buyer list.
            Assert.DoesNotContain(seller.profileID, ids(await DAL.Lookups.GetAllBuyers(), "profileID"));
            Assert.Contains(seller.profileID, ids(await DAL.Lookups.GetAllSellers(), "profileID"));
            Assert.Contains(seller.profileID, ids(await DAL.Lookups.GetUserFilter(), "profileID"));
        }
    }
}
