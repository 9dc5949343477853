/*
 * Exercises the asynchronous seller data-access methods against the shared test database: adding
 * and editing through one call, paged searching, reading a seller's profile, address and
 * documents, deactivating, deleting, changing registration status and keeping address history.
 * Each test tags its sellers with a fresh ten-character GUID fragment, so searches filtered by
 * that tag see only that test's rows. NewSeller builds the entity that AddEditSeller saves, and
 * Find wraps GetAllSellers in a one-row page sorted by title. Results come back as DataSets whose
 * tables are read by name, such as rootNode, Profile and address.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Entity;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another and share the DatabaseFixture
    /// instance.
    /// </summary>
    [Collection("Database")]
    public class SellerAdminTests
    {
        /// <summary>
        /// The fixture is requested so xUnit creates it before these tests run; nothing from it is
        /// kept.
        /// </summary>
        public SellerAdminTests(DatabaseFixture fixture) { }

        /// <summary>
        /// Username and email are the first word of the title plus the tag. Two sellers with one
        /// tag but different titles therefore stay distinct, for example "Biryani" + tag and
        /// "Curry" + tag. The NIC number also carries the tag so the documents check can match it.
        /// </summary>
        internal static Entity.Seller NewSeller(string tag, string title) => new Entity.Seller
        {
            profile = new User { username = title.Split(' ')[0] + tag, password = "pw", firstName = "Sam", lastName = tag, email = title.Split(' ')[0] + tag + "@example.com", titleID = 1 },
            address = new UserAddress { countryID = 1, cityID = 1, postalCode = "74000", address = "12 Clifton Block 4" },
            displayTitle = title, NICNumber = "42101-" + tag, bannarPhoto = "banner.png", workPhone = "021-555", deliveryRange = "5",
            countryID = 1, age = 40, registrationStatusID = 1, offerDelivery = true
        };

        /// <summary>
        /// With PageSize 1 and ascending displayTitle order, PageNumber n returns exactly the nth
        /// matching seller. The first test expects status 0 to list sellers whose
        /// registrationStatusID is 1.
        /// </summary>
        static Task<DataSet> Find(string tag, int status, int pageNumber = 1) =>
            DAL.Seller.GetAllSellers(new SellerSearchModel { SearchedFilterText = tag, RegistrationStatus = status, SortColumn = "displayTitle", SortDirection = "asc", PageNumber = pageNumber, PageSize = 1 });

        [Fact]
        public async Task SellerIsAddedListedChangedDeactivatedAndDeleted()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            // A profileID of 0 on the entity makes AddEditSeller insert, and it returns the new
            // profileID.
            int first = await DAL.Seller.AddEditSeller(NewSeller(tag, "Biryani House"), "Site Admin");
            int second = await DAL.Seller.AddEditSeller(NewSeller(tag, "Curry Corner"), "Site Admin");
            Assert.True(first > 0 && second > first);

            // Sorted by title, "Biryani House" comes before "Curry Corner", so page 2 holds the
            // second seller. TotalRecords still counts both matches, not only the page.
            DataRow row = Assert.Single((await Find(tag, 0, 2)).Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal(second, row["profileID"]);
            Assert.Equal(2, row["TotalRecords"]);

            DataSet read = await DAL.Seller.GetSellerByID(first);
            DataRow seller = read.Tables["rootNode"].Rows[0];
            Assert.Equal("Biryani House", seller["displayTitle"]);
            Assert.Equal(true, seller["offerDelivery"]);
            Assert.Equal("Sam", read.Tables["Profile"].Rows[0]["firstName"]);
            // The seller was saved with cityID 1, and the read returns it joined to its city name.
            Assert.Equal("Karachi", read.Tables["address"].Rows[0]["city"]);
            DataRow docs = (await DAL.Seller.GetSellerDocuments(first)).Tables["rootNode"].Rows[0];
            Assert.Equal("42101-" + tag, docs["NICNumber"]);
            Assert.Equal("banner.png", docs["bannarPhoto"]);

            // Setting profileID turns the same AddEditSeller call into an update that returns the
            // existing id. The single address row afterwards shows that the edit changes the
            // address rather than adding one.
            Entity.Seller changed = NewSeller(tag, "Biryani House");
            changed.profileID = first;
            changed.description = "Since 1990";
            changed.address.address = "7 Zamzama";
            Assert.Equal(first, await DAL.Seller.AddEditSeller(changed, "Site Admin"));
            read = await DAL.Seller.GetSellerByID(first);
            Assert.Equal("Since 1990", read.Tables["rootNode"].Rows[0]["description"]);
            Assert.Equal("7 Zamzama", Assert.Single(read.Tables["address"].Rows.Cast<DataRow>())["address"]);

            await DAL.Seller.MarkSellerActive(first, false, second);
            // A deactivated seller can still be read by id, with isActive false.
            Assert.Equal(false, (await DAL.Seller.GetSellerByID(first)).Tables["rootNode"].Rows[0]["isActive"]);

            await DAL.Seller.DeleteSeller(first, second);
            // After deletion the read returns no rows, and the tagged search lists only the
            // remaining seller.
            Assert.Empty((await DAL.Seller.GetSellerByID(first)).Tables[0].Rows);
            Assert.Equal(second, Assert.Single((await Find(tag, 0)).Tables["rootNode"].Rows.Cast<DataRow>())["profileID"]);
        }

        [Fact]
        public async Task RegistrationStatusChangeIsRecordedAndFiltersTheList()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int profileID = await DAL.Seller.AddEditSeller(NewSeller(tag, "Daal Roti"), "Site Admin");
            // sellerID is a separate key from profileID. It is read from the saved row because the
            // status change and the history call need it.
            int sellerID = (int)(await DAL.Seller.GetSellerByID(profileID)).Tables["rootNode"].Rows[0]["sellerID"];
            int admin = await DAL.Admin.AddEditAdmin(new User { username = "rev" + tag, password = "pw", firstName = "Rita", lastName = "Reviewer", email = "rev" + tag + "@example.com" }, "Site Admin");

            // The new admin's id is passed as the one making the change, so the history can name
            // the reviewer.
            await DAL.Seller.ChangeRegistrationStatus(profileID, admin, 2, sellerID);

            // Once the status is 2, filtering by 1 finds nothing and filtering by 2 finds the
            // seller.
            Assert.Empty((await Find(tag, 1)).Tables["rootNode"].Rows);
            Assert.Equal(2, (await Find(tag, 2)).Tables["rootNode"].Rows[0]["registrationStatusID"]);
            DataRow[] history = (await DAL.Seller.GetSellerRegistrationHistory(sellerID)).Tables["rootNode"].Rows.Cast<DataRow>().ToArray();
            // History is expected newest first: the new status 2, then the original 1. The
            // modifier's name is first and last name joined with a space.
            Assert.Equal(new object[] { 2, 1 }, history.Select(h => h["registrationStatusID"]));
            Assert.Equal(admin, history[0]["modifiedBy"]);
            Assert.Equal("Rita Reviewer", history[0]["modifiedByName"]);
        }

        [Fact]
        public async Task OnlyAChangedAddressGoesIntoTheAddressHistory()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            Entity.Seller seller = NewSeller(tag, "Nihari Point");
            // Storing the returned id on the entity makes the next saves update this seller.
            seller.profileID = await DAL.Seller.AddEditSeller(seller, "Site Admin");
            // Saving an unchanged address must leave the address history empty.
            await DAL.Seller.AddEditSeller(seller, "Site Admin");
            Assert.Empty((await DAL.Seller.GetSellerAddressHistory(seller.profileID)).Tables["rootNode"].Rows);

            // Changing the city moves the previous address, still with city Karachi and the old
            // street, into the history.
            seller.address.cityID = 2;
            await DAL.Seller.AddEditSeller(seller, "Site Admin");
            DataRow old = Assert.Single((await DAL.Seller.GetSellerAddressHistory(seller.profileID)).Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal("Karachi", old["city"]);
            Assert.Equal("12 Clifton Block 4", old["address"]);
        }
    }
}
