/*
 * Checks a buyer's favourite sellers: adding, paging and searching the list, and deleting. Sellers
 * come from SellerSearchTests.NewSeller under a random country, and the buyer id is random too.
 * AddFavourites is expected to return the new favourite's id. Adding the same seller again returns
 * the existing id, and an unknown seller returns 0. A delete only takes effect when the buyer id
 * matches.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class FavouriteTests
    {
        private readonly string con;

        public FavouriteTests(DatabaseFixture fixture) { con = fixture.ConnectionString; }

        /// <summary>
        /// A result with no tables counts as an empty list.
        /// </summary>
        private static int[] IDs(DataSet ds) =>
            ds.Tables.Count == 0 ? new int[0] : ds.Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["favouriteID"]).ToArray();

        private static Entity.FavouriteSearchModel Search(int buyer, string text, int pageNumber = 1, int pageSize = 10) => new Entity.FavouriteSearchModel
        {
            buyerID = buyer, SearchedFilterText = text, SortColumn = "displayTitle", SortDirection = "asc", PageNumber = pageNumber, PageSize = pageSize
        };

        [Fact]
        public async Task BuyerKeepsListsAndDropsFavouriteSellers()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int country = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            var tikka = SellerSearchTests.NewSeller(con, "Tikka Corner " + tag, country, "1 Main Street");
            var halwa = SellerSearchTests.NewSeller(con, "Halwa Shop " + tag, country, "2 Main Street");

            int first = await DAL.UserFavourites.AddFavourites(tikka.sellerID, buyer);
            int second = await DAL.UserFavourites.AddFavourites(halwa.sellerID, buyer);
            Assert.True(first > 0 && second > first);
            Assert.Equal(first, await DAL.UserFavourites.AddFavourites(tikka.sellerID, buyer));
            Assert.Equal(0, await DAL.UserFavourites.AddFavourites(-1, buyer));

            // The list is sorted by display title, so "Halwa Shop…" comes before "Tikka Corner…";
            // page one of size one holds halwa's favourite, while TotalRecords still counts both.
            DataSet page = await DAL.UserFavourites.GetBuyerAllFavourites(Search(buyer, null, 1, 1));
            Assert.Equal(new[] { second }, IDs(page));
            Assert.Equal(2, page.Tables["rootNode"].Rows[0]["TotalRecords"]);
            // The lower-case term matches "Tikka Corner", so the search ignores case.
            Assert.Equal(new[] { first }, IDs(await DAL.UserFavourites.GetBuyerAllFavourites(Search(buyer, "tikka"))));
            DataTable all = (await DAL.UserFavourites.GetBuyerFavourites(buyer)).Tables["rootNode"];
            // This call gives seller profile ids, not favourite ids; both sides are sorted so
            // order does not matter.
            Assert.Equal(new[] { tikka.profileID, halwa.profileID }.OrderBy(p => p), all.Rows.Cast<DataRow>().Select(r => (int)r["profileID"]).OrderBy(p => p));

            // The wrong buyer id leaves the favourite in place.
            await DAL.UserFavourites.DeleteFavourite(first, buyer + 1);
            Assert.Equal(new[] { second, first }, IDs(await DAL.UserFavourites.GetBuyerAllFavourites(Search(buyer, null))));
            await DAL.UserFavourites.DeleteFavourite(first, buyer);
            Assert.Equal(new[] { second }, IDs(await DAL.UserFavourites.GetBuyerAllFavourites(Search(buyer, null))));
        }
    }
}
