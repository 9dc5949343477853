/*
 * Checks that an admin can change a country's configuration and its active flag, and that an
 * unknown country id is rejected. The first test works on whichever country the list returns
 * first. It turns that country back on in a finally block, so other tests in the collection still
 * find it in the lookup list.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class CountryTests
    {
        public CountryTests(DatabaseFixture fixture) { }

        [Fact]
        public async Task AdminConfiguresAndDeactivatesCountry()
        {
            DataRow first = (await DAL.Country.GetCountries()).Tables["rootNode"].Rows[0];
            int id = (int)first["countryID"];
            // The test expects distanceUnitID 2 to be read back as "Mile".
            var country = new Entity.Country { countryID = id, currency = "PKR", VAT = "17", commisionValue = "5", distanceUnitID = 2, isHalal = true, dateActivated = new DateTime(2024, 1, 1), modifiedBy = 1 };

            // On success the call returns the edited country's id.
            Assert.Equal(id, await DAL.Country.EditCountryConfiguration(country));
            DataRow row = (await DAL.Country.GetCountryByID(id)).Tables["rootNode"].Rows[0];
            Assert.Equal("17", row["VAT"]);
            Assert.Equal("Mile", row["distanceUnit"]);
            Assert.True((bool)row["isHalal"]);
            Assert.Equal(new DateTime(2024, 1, 1), row["dateActivated"]);

            country.isActive = false;
            await DAL.Country.MarkCountryActive(country);
            try
            {
                Assert.False((bool)(await DAL.Country.GetCountryByID(id)).Tables["rootNode"].Rows[0]["isActive"]);
                // The lookup list of countries is expected to leave out inactive ones.
                Assert.DoesNotContain((await DAL.Lookups.GetCountries()).Tables["rootNode"].Rows.Cast<DataRow>(), r => (int)r["countryID"] == id);
            }
            finally
            {
                // Runs even if an assertion above fails, so the country is not left inactive for
                // later tests.
                country.isActive = true;
                await DAL.Country.MarkCountryActive(country);
            }
        }

        [Fact]
        public async Task ConfiguringUnknownCountryReturnsZero()
        {
            // No country has id -5, so the edit changes nothing and returns 0.
            Assert.Equal(0, await DAL.Country.EditCountryConfiguration(new Entity.Country { countryID = -5, currency = "USD", dateActivated = DateTime.Today }));
        }
    }
}
