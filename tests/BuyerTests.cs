/*
 * Drives the buyer data access. It adds buyers with addresses, pages a filtered list, edits with
 * and without an address list, deactivates and deletes a buyer, and lists a buyer's favourite
 * sellers. Rows carry a random tag and lists are filtered by it, so other tests and runs do not
 * change the counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Entity;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class BuyerTests
    {
        private readonly DatabaseFixture fixture;

        public BuyerTests(DatabaseFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Addresses are optional; with none, the buyer gets an empty addressList, which an edit
        /// treats as keeping the stored addresses.
        /// </summary>
        static User NewBuyer(string tag, string name, params UserAddress[] addresses) => new User
        {
            username = name + tag, password = "pw", firstName = name, lastName = tag, email = name + tag + "@example.com",
            titleID = 1, genderID = 2, countryID = 1, DOB = new DateTime(1990, 5, 17), addressList = addresses.ToList()
        };

        [Fact]
        public async Task BuyerIsAddedListedChangedDeactivatedAndDeleted()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            // The second address has no addressTypeID, yet it is read back below as type 1.
            int first = await DAL.Buyer.AddEditBuyer(NewBuyer(tag, "amy",
                new UserAddress { addressTypeID = 1, countryID = 1, cityID = 2, postalCode = "54000", address = "1 Mall Road" },
                new UserAddress { countryID = 1, cityID = 1, address = "9 Beach Avenue" }), "Site Admin");
            int second = await DAL.Buyer.AddEditBuyer(NewBuyer(tag, "ben"), "Site Admin");
            Assert.True(first > 0 && second > first);

            // Sorted by email ascending, amy comes before ben, so page 2 of size 1 is the second
            // buyer.
            DataSet page = await DAL.Buyer.GetAllBuyer(new BuyerSearchModel { SearchedFilterText = tag, SortColumn = "email", SortDirection = "asc", PageNumber = 2, PageSize = 1 });
            DataRow row = Assert.Single(page.Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal(second, row["profileID"]);
            Assert.Equal(2, row["TotalRecords"]);

            DataSet read = await DAL.Buyer.GetBuyerByID(first);
            Assert.Equal(new DateTime(1990, 5, 17), read.Tables["rootNode"].Rows[0]["DOB"]);
            DataRow[] addresses = read.Tables["address"].Rows.Cast<DataRow>().ToArray();
            // City 2 is seeded as Lahore and city 1 as Karachi, and the addresses come back in the
            // order they were given.
            Assert.Equal(new object[] { "Lahore", "Karachi" }, addresses.Select(a => a["city"]));
            Assert.Equal(1, addresses[1]["addressTypeID"]);

            // An edit without addresses keeps them; an edit with addresses replaces them.
            User changed = NewBuyer(tag, "amy");
            changed.profileID = first;
            changed.middleName = "Jo";
            Assert.Equal(first, await DAL.Buyer.AddEditBuyer(changed, "Site Admin"));
            Assert.Equal(2, (await DAL.Buyer.GetBuyerByID(first)).Tables["address"].Rows.Count);
            // The list held no addresses until now, so this single entry replaces both stored
            // ones; city 4 is Dubai.
            changed.addressList.Add(new UserAddress { addressTypeID = 2, countryID = 2, cityID = 4, address = "Tower 5" });
            await DAL.Buyer.AddEditBuyer(changed, "Site Admin");
            read = await DAL.Buyer.GetBuyerByID(first);
            Assert.Equal("Jo", read.Tables["rootNode"].Rows[0]["middleName"]);
            Assert.Equal("Dubai", Assert.Single(read.Tables["address"].Rows.Cast<DataRow>())["city"]);

            await DAL.Buyer.MarkBuyerActive(first, false, second);
            Assert.Equal(false, (await DAL.Buyer.GetBuyerByID(first)).Tables["rootNode"].Rows[0]["isActive"]);

            await DAL.Buyer.DeleteBuyer(first, second);
            Assert.Empty((await DAL.Buyer.GetBuyerByID(first)).Tables[0].Rows);
            DataTable left = (await DAL.Buyer.GetAllBuyer(new BuyerSearchModel { SearchedFilterText = tag, PageNumber = 1, PageSize = 10 })).Tables["rootNode"];
            Assert.Equal(second, Assert.Single(left.Rows.Cast<DataRow>())["profileID"]);
        }

        [Fact]
        public async Task BuyerFavouritesListTheirSellers()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int buyer = await DAL.Buyer.AddEditBuyer(NewBuyer(tag, "fay"), "Site Admin");
            int sellerProfile = await DAL.Seller.AddEditSeller(SellerAdminTests.NewSeller(tag, "Fay's Kitchen"), "Site Admin");
            // Favourites are keyed by the seller's sellerID, not its profile ID, so the sellerID
            // is read from the seller row.
            int sellerID = (int)(await DAL.Seller.GetSellerByID(sellerProfile)).Tables["rootNode"].Rows[0]["sellerID"];
            await DAL.UserFavourites.AddFavourites(sellerID, buyer);

            // The buyer data access and the favourites data access must both return the same
            // favourite row.
            foreach (DataSet ds in new[] { await DAL.Buyer.GetBuyerFavourites(buyer), await DAL.UserFavourites.GetBuyerFavourites(buyer) })
            {
                DataRow fav = Assert.Single(ds.Tables["rootNode"].Rows.Cast<DataRow>());
                Assert.Equal(sellerProfile, fav["profileID"]);
                Assert.Equal("Fay's Kitchen", fav["displayTitle"]);
            }

            // Favourites of a deleted seller are no longer listed.
            await DAL.Seller.DeleteSeller(sellerProfile, buyer);
            Assert.Empty((await DAL.Buyer.GetBuyerFavourites(buyer)).Tables[0].Rows);
        }
    }
}
