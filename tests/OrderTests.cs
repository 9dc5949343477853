/*
 * Tests the async DAL.Order procedures that list, read, move and rate orders, and the client and
 * dashboard views built on them. An order is placed by adding a cart through the CheckoutTests
 * helpers and then attaching a delivery address. These tests show that this second step is what
 * makes an order appear in the lists. Searches filter on a GUID tag written into the address, and
 * seller and buyer ids are random in a high range, so each test sees only its own orders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class OrderTests
    {
        private readonly string con;

        public OrderTests(DatabaseFixture fixture) { con = fixture.ConnectionString; }

        /// <summary>
        /// Adds a one-meal cart for the given day and price, then records its delivery address;
        /// without that second call the order stays a cart and the lists leave it out.
        /// </summary>
        private async Task<int> PlaceOrder(int seller, int buyer, DateTime day, string address, string price)
        {
            int orderID = await DAL.Order.AddEditOrder(CheckoutTests.Cart(seller, buyer, day, price, CheckoutTests.NewMeal(con, seller, "Haleem", price)));
            var rows = new List<Entity.OrderDeliveryAddress> { new Entity.OrderDeliveryAddress { orderID = orderID, price = price } };
            await DAL.Order.AddOrderDeliveryAddress(rows, address, null, price);
            return orderID;
        }

        /// <summary>
        /// The expected id orders asserted below follow this sort by orderNumber ascending.
        /// </summary>
        private static Entity.OrderSearchModel Search(string text, int pageNumber = 1, int pageSize = 10) => new Entity.OrderSearchModel
        {
            SearchedFilterText = text, SortColumn = "orderNumber", SortDirection = "asc", PageNumber = pageNumber, PageSize = pageSize
        };

        private static DataRow One(DataTable table) => Assert.Single(table.Rows.Cast<DataRow>());

        /// <summary>
        /// Keeps the rows' order, so comparisons against an array also check ordering.
        /// </summary>
        private static int[] IDs(DataSet ds) => ds.Tables["rootNode"].Rows.Cast<DataRow>().Select(r => (int)r["orderID"]).ToArray();

        [Fact]
        public async Task OrdersAreListedReadMovedRatedAndKeptInHistories()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int seller = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            DateTime day = DateTime.Today.AddDays(1);
            int a = await PlaceOrder(seller, buyer, day, "1 Gulberg " + tag, "100");
            int b = await PlaceOrder(seller, buyer, day.AddDays(1), "2 Gulberg " + tag, "200");
            // Using seller + 1 gives the same buyer an order under another seller, which the
            // seller filters must exclude.
            int c = await PlaceOrder(seller + 1, buyer, day, "3 Gulberg " + tag, "300");

            // Page 1 of size 2 holds two of the three tagged orders, while TotalRecords still
            // counts all three.
            DataSet page = await DAL.Order.GetAllOrders(Search(tag, 1, 2));
            Assert.Equal(new[] { a, b }, IDs(page));
            Assert.Equal(3, page.Tables["rootNode"].Rows[0]["TotalRecords"]);
            Assert.Equal(new[] { c }, IDs(await DAL.Order.GetAllOrders(Search(tag, 2, 2))));
            Entity.OrderSearchModel filtered = Search(tag);
            filtered.sellerID = seller;
            // Seller and date together narrow the list to a alone, since b is a day later and c
            // belongs to another seller.
            filtered.OrderDate = day;
            Assert.Equal(new[] { a }, IDs(await DAL.Order.GetAllOrders(filtered)));

            DataSet one = await DAL.Order.GetOrderByID(a);
            Assert.Equal("1 Gulberg " + tag, one.Tables["rootNode"].Rows[0]["deliveryAddress"]);
            Assert.Equal("Haleem", One(one.Tables["items"])["title"]);

            DateTime accepted = DateTime.Today.AddHours(9);
            // Status 2 reads back as Accepted, with the given time as both the last status date
            // and the second history row's date, after an initial Pending row.
            Assert.Equal(1, await DAL.Order.UpdateOrderStatus(a, 2, accepted));
            one = await DAL.Order.GetOrderByID(a);
            Assert.Equal("Accepted", one.Tables["rootNode"].Rows[0]["status"]);
            Assert.Equal(accepted, one.Tables["rootNode"].Rows[0]["lastStatusDate"]);
            Assert.Equal(new[] { "Pending", "Accepted" }, one.Tables["status"].Rows.Cast<DataRow>().Select(r => (string)r["statusName"]));
            Assert.Equal(accepted, one.Tables["status"].Rows[1]["statusDate"]);
            Entity.OrderSearchModel byStatus = Search(tag);
            byStatus.OrderStatusID = 2;
            Assert.Equal(new[] { a }, IDs(await DAL.Order.GetAllOrders(byStatus)));

            Assert.Equal(1, await DAL.Order.AddOrderRating(b, buyer, 4));
            Entity.OrderSearchModel byRating = Search(tag);
            // A rating filter of 5 returns only b, which was rated 4; the unrated orders are left
            // out.
            byRating.ratingID = 5;
            DataSet rated = await DAL.Order.GetAllOrders(byRating);
            Assert.Equal(new[] { b }, IDs(rated));
            Assert.Equal(4, rated.Tables["rootNode"].Rows[0]["rate"]);

            // With a null filter text and buyerID set, the lists cover that buyer's orders under
            // both sellers.
            Entity.OrderSearchModel mine = Search(null);
            mine.buyerID = buyer;
            Assert.Equal(new[] { a, b, c }, IDs(await DAL.Order.GetBuyerOrderHistory(mine)));
            Assert.Equal(new[] { a, b, c }, IDs(await DAL.Order.GetAllClientOrders(mine)));
            mine.sellerID = seller;
            Assert.Equal(new[] { a, b }, IDs(await DAL.Order.GetSellerOrderHistory(mine)));
            // The dashboard lists the same orders in its own order, b then c then a.
            Assert.Equal(new[] { b, c, a }, IDs(await DAL.Order.GetBuyerDashboardOrders(buyer)));
        }

        [Fact]
        public async Task ListsLeaveOutCartsAndClientListsNeedAClient()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int seller = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            // This cart has an address on the order itself but never goes through
            // AddOrderDeliveryAddress, and every list below leaves it out.
            Entity.Order cart = CheckoutTests.Cart(seller, buyer, DateTime.Today, "50");
            cart.deliveryAddress = "9 Mall " + tag;
            await DAL.Order.AddEditOrder(cart);
            int placed = await PlaceOrder(seller, buyer, DateTime.Today, "8 Mall " + tag, "80");

            Assert.Equal(new[] { placed }, IDs(await DAL.Order.GetAllOrders(Search(tag))));
            // Without a buyer on the search, the client list returns no rows at all.
            Assert.Empty((await DAL.Order.GetAllClientOrders(Search(tag))).Tables["rootNode"].Rows);
            Entity.OrderSearchModel mine = Search(null);
            mine.buyerID = buyer;
            Assert.Equal(new[] { placed }, IDs(await DAL.Order.GetAllClientOrders(mine)));
            Assert.Equal(new[] { placed }, IDs(await DAL.Order.GetBuyerDashboardOrders(buyer)));
        }

        [Fact]
        public async Task StatusAndRatingChangeOnlyPlacedOrdersWithKnownValuesAndRatingsAreFinal()
        {
            int seller = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            int placed = await PlaceOrder(seller, buyer, DateTime.Today, "4 Model Town", "90");
            int cart = await DAL.Order.AddEditOrder(CheckoutTests.Cart(seller, buyer, DateTime.Today.AddDays(1), "90"));

            // Status 99 on a placed order and status 5 on a cart are both ignored; the reads at
            // the end still show status 1 and a single history row.
            await DAL.Order.UpdateOrderStatus(placed, 99, DateTime.Now);
            await DAL.Order.UpdateOrderStatus(cart, 5, DateTime.Now);
            // AddOrderRating returns 0 for another buyer, for a rate of 9, for a cart and for a
            // second rating, and returns 1 only for the first acceptable one.
            Assert.Equal(0, await DAL.Order.AddOrderRating(placed, buyer + 1, 5));
            Assert.Equal(0, await DAL.Order.AddOrderRating(placed, buyer, 9));
            Assert.Equal(0, await DAL.Order.AddOrderRating(cart, buyer, 5));
            Assert.Equal(1, await DAL.Order.AddOrderRating(placed, buyer, 3));
            Assert.Equal(0, await DAL.Order.AddOrderRating(placed, buyer, 5));

            DataSet ds = await DAL.Order.GetOrderByID(placed);
            Assert.Equal(1, ds.Tables["rootNode"].Rows[0]["orderLastStatusID"]);
            Assert.Equal(3, ds.Tables["rootNode"].Rows[0]["rate"]);
            One(ds.Tables["status"]);
            ds = await DAL.Order.GetOrderByID(cart);
            Assert.Equal(1, ds.Tables["rootNode"].Rows[0]["orderLastStatusID"]);
            // The cart keeps status 1 and rate 0.
            Assert.Equal(0, ds.Tables["rootNode"].Rows[0]["rate"]);
        }
    }
}
