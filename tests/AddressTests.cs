/*
 * Tests address storage and the address-type lookup against the shared database fixture. One test
 * inserts an address through AddressHelper, edits its text and city, and reads it back by profile.
 * The other reads the address types through DAL.Lookups.
 */
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using DAL.Helper;
using Entity;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class AddressTests
    {
        private readonly string con;

        public AddressTests(DatabaseFixture fixture)
        {
            con = fixture.ConnectionString;
        }

        [Fact]
        public void AddressIsStoredUpdatedAndReadBackWithItsCity()
        {
            var helper = new AddressHelper();
            Assert.Contains(helper.GetAddressTypes(con), t => t.addressType == "Home");

            var address = new UserAddress { profileID = 250001, addressTypeID = 2, countryID = 1, cityID = 2, postalCode = "54000", address = "12 Canal View" };
            helper.InsertAddress(address, con);
            // InsertAddress writes the new identity back into the object it was given.
            Assert.True(address.addressID > 0);

            address.address = "14 Canal View";
            address.cityID = 3;
            helper.UpdateAddress(address, con);

            UserAddress stored = helper.GetAddressByProfileID(250001, con);
            Assert.Equal(address.addressID, stored.addressID);
            Assert.Equal(2, stored.addressTypeID);
            Assert.Equal("14 Canal View", stored.address);
            Assert.Equal("54000", stored.postalCode);
            // The read returns the city name as well as its ID, and city 3 must be seeded as
            // Islamabad.
            Assert.Equal("Islamabad", stored.city);
        }

        [Fact]
        public async Task LookupsListAddressTypesThroughTheProcedure()
        {
            DataSet ds = await DAL.Lookups.GetAddressTypes();

            DataTable types = ds.Tables["rootNode"];
            // Only the first four rows are compared, in order, so extra types after Shop do not
            // fail the test.
            Assert.Equal(new[] { "Home", "Office", "Other", "Shop" }, types.Rows.Cast<DataRow>().Select(r => (string)r["addressType"]).Take(4));
            Assert.IsType<int>(types.Rows[0]["addressTypeID"]);
        }
    }
}
