/*
 * Tests the buyer's cart and checkout through DAL.Order. It covers filling a cart, changing
 * quantities, removing items and orders, storing a delivery address and placing the order, along
 * with the rules around each step. Seller and buyer IDs are random numbers of at least one
 * million, so queries by buyer, seller and day are unlikely to meet orders from other tests.
 * NewMeal and Cart build the meals and orders, and Items takes the order items out of a
 * GetOrderByID result.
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
    public class CheckoutTests
    {
        private readonly string con;

        public CheckoutTests(DatabaseFixture fixture) { con = fixture.ConnectionString; }

        internal static int NewMeal(string con, int seller, string title, string price) =>
            new DAL.Helper.MealHelper().InsertMeal(new Entity.Meal { profileID = seller, title = title, price = price, TimeFromString = "10:00", TimeToString = "22:00" }, con).Value;

        /// <summary>
        /// An orderID of 0 makes AddEditOrder insert a new cart. Each meal becomes one item of
        /// quantity 1, and the order price is the string passed in, not a sum of the meals.
        /// </summary>
        internal static Entity.Order Cart(int seller, int buyer, DateTime date, string price, params int[] mealIDs) => new Entity.Order
        {
            orderID = 0, sellerProfileID = seller, buyerProfileID = buyer, orderDate = date, price = price, quantity = mealIDs.Length,
            Items = mealIDs.Select(m => new Entity.OrderItem { mealID = m, quantity = 1 }).ToList(),
            addOns = new List<Entity.OrderAddOns>()
        };

        private static DataRow One(DataTable table) => Assert.Single(table.Rows.Cast<DataRow>());

        /// <summary>
        /// GetOrderByID returns the items as its third table; when that table is absent, an empty
        /// table is used, so a missing item list reads as no rows.
        /// </summary>
        private static DataTable Items(DataSet ds) => ds.Tables.Count > 2 ? ds.Tables[2] : new DataTable();

        [Fact]
        public async Task BuyerFillsCartChangesItAndChecksOut()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
            int seller = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            DateTime day = DateTime.Today.AddDays(2);
            int karahi = NewMeal(con, seller, "Karahi " + tag, "250"), naan = NewMeal(con, seller, "Naan " + tag, "20");

            Entity.Order cart = Cart(seller, buyer, day, "540", karahi, naan);
            cart.Items[0].quantity = 2;
            cart.Items[0].comment = "less spicy";
            cart.addOns.Add(new Entity.OrderAddOns { mealID = karahi, OptionID = 1 });
            int orderID = await DAL.Order.AddEditOrder(cart);
            Assert.True(orderID > 0);

            // A time 15 hours into the day still finds the cart made for that day.
            DataTable open = (await DAL.Order.GetBuyerIncompleteOrder(seller, buyer, day.AddHours(15))).Tables["rootNode"];
            Assert.Equal(orderID, One(open)["orderID"]);
            Assert.Equal("540", open.Rows[0]["price"]);

            // A cart for another seller is a separate order. Checkout for the buyer and day lists
            // both, ordered by orderID, along with add-on option 1 of the first.
            int other = await DAL.Order.AddEditOrder(Cart(seller + 1, buyer, day, "20", naan));
            DataSet checkout = await DAL.Order.GetBuyerCheckOutOrders(buyer, day);
            Assert.Equal(new[] { orderID, other }, checkout.Tables["rootNode"].Rows.Cast<DataRow>().Select(r => (int)r["orderID"]));
            Assert.Equal(1, One(checkout.Tables["orderAddOn"])["optionID"]);
            // DataTable.Select keeps this order's items and sorts them by orderItemID, which
            // matches the order they were added in.
            DataRow[] items = checkout.Tables["orderItems"].Select("orderID = " + orderID, "orderItemID");
            Assert.Equal(new[] { "Karahi " + tag, "Naan " + tag }, items.Select(r => (string)r["title"]));
            Assert.Equal("250", items[0]["price"]);
            Assert.Equal(2, items[0]["quantity"]);
            Assert.Equal("less spicy", items[0]["comment"]);

            // The arguments are the item ID, the new item price, the new order price and the
            // quantity. For the Karahi, 3 × 250 = 750, and 750 + 20 = 770 while the Naan is still
            // in the cart; each of these three calls returns 1 on success.
            Assert.Equal(1, await DAL.Order.changeItemQuantity((int)items[0]["orderItemID"], "750", "770", 3));
            Assert.Equal(1, await DAL.Order.DeleteOrderItem(buyer, (int)items[1]["orderItemID"]));
            Assert.Equal(1, await DAL.Order.DeleteOrder(buyer, other));
            checkout = await DAL.Order.GetBuyerCheckOutOrders(buyer, day);
            Assert.Equal(orderID, One(checkout.Tables["rootNode"])["orderID"]);
            // The order keeps the 770 set above even though the Naan was removed, so removing an
            // item does not reprice the order.
            Assert.Equal("770", checkout.Tables["rootNode"].Rows[0]["price"]);
            DataRow item = One(checkout.Tables["orderItems"]);
            Assert.Equal(3, item["quantity"]);
            Assert.Equal("750", item["price"]);

            string address = "12 Canal Road " + tag;
            int addressID = await DAL.Order.AddBuyerDeliveryAddress(new Entity.UserAddress { profileID = buyer, countryID = 1, address = address, postalCode = "54000" });
            Assert.True(addressID > 0);
            DataRow stored = One((await DAL.Order.GetBuyerAddress(buyer)).Tables["rootNode"]);
            Assert.Equal(addressID, stored["addressID"]);
            Assert.Equal("54000", stored["postalCode"]);

            var rows = new List<Entity.OrderDeliveryAddress> { new Entity.OrderDeliveryAddress { orderID = orderID, price = "800", comment = "ring twice" } };
            // Placing the order stores the address and the row's price of 800 on the order. The
            // stored comment is the row's "ring twice", not "call first". Afterwards the order no
            // longer shows as an incomplete cart, and its status is Pending.
            Assert.Equal(1, await DAL.Order.AddOrderDeliveryAddress(rows, address, "call first", "800"));
            Assert.Empty((await DAL.Order.GetBuyerIncompleteOrder(seller, buyer, day)).Tables["rootNode"].Rows);
            DataSet placed = await DAL.Order.GetOrderByID(orderID);
            DataRow order = placed.Tables["rootNode"].Rows[0];
            Assert.Equal(address, order["deliveryAddress"]);
            Assert.Equal("800", order["price"]);
            Assert.Equal("ring twice", order["comment"]);
            Assert.Equal("Pending", One(placed.Tables["status"])["statusName"]);
        }

        [Fact]
        public async Task PlacedOrderTakesNoMoreCartChanges()
        {
            int seller = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            int meal = NewMeal(con, seller, "Pulao", "300");
            int orderID = await DAL.Order.AddEditOrder(Cart(seller, buyer, DateTime.Today, "300", meal));
            int itemID = (int)Items(await DAL.Order.GetOrderByID(orderID)).Rows[0]["orderItemID"];
            var rows = new List<Entity.OrderDeliveryAddress> { new Entity.OrderDeliveryAddress { orderID = orderID } };
            Assert.Equal(1, await DAL.Order.AddOrderDeliveryAddress(rows, "5 Mall Road", "no onions", "300"));
            // Placing the same order a second time returns 0 and changes nothing.
            Assert.Equal(0, await DAL.Order.AddOrderDeliveryAddress(rows, "6 Mall Road", null, "1"));

            // Once an order is placed, edits return 0 and the buyer's deletes are ignored. The
            // order keeps its address, price, comment and single item, and it is not marked
            // deleted.
            Entity.Order more = Cart(seller, buyer, DateTime.Today, "600", meal);
            more.orderID = orderID;
            Assert.Equal(0, await DAL.Order.AddEditOrder(more));
            Assert.Equal(0, await DAL.Order.changeItemQuantity(itemID, "900", "900", 3));
            await DAL.Order.DeleteOrderItem(buyer, itemID);
            await DAL.Order.DeleteOrder(buyer, orderID);

            DataSet ds = await DAL.Order.GetOrderByID(orderID);
            DataRow order = ds.Tables["rootNode"].Rows[0];
            Assert.False((bool)order["isDeleted"]);
            Assert.Equal("5 Mall Road", order["deliveryAddress"]);
            Assert.Equal("300", order["price"]);
            Assert.Equal("no onions", order["comment"]);
            Assert.Equal(1, One(Items(ds))["quantity"]);
        }

        [Fact]
        public async Task OnlyTheBuyerRemovesCartItemsAndTheLastItemTakesTheOrderAndAddOnsWithIt()
        {
            int seller = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            DateTime day = DateTime.Today.AddDays(3);
            int soup = NewMeal(con, seller, "Soup", "90"), rice = NewMeal(con, seller, "Rice", "110");
            Entity.Order cart = Cart(seller, buyer, day, "200", soup, rice);
            cart.addOns.Add(new Entity.OrderAddOns { mealID = soup, OptionID = 2 });
            cart.addOns.Add(new Entity.OrderAddOns { mealID = rice, OptionID = 3 });
            int orderID = await DAL.Order.AddEditOrder(cart);
            DataRow[] items = Items(await DAL.Order.GetOrderByID(orderID)).Select("", "orderItemID");

            // Using another buyer's ID does nothing, so both items and both add-ons remain.
            await DAL.Order.DeleteOrderItem(buyer + 1, (int)items[0]["orderItemID"]);
            await DAL.Order.DeleteOrder(buyer + 1, orderID);
            Assert.Equal(2, Items(await DAL.Order.GetOrderByID(orderID)).Rows.Count);
            Assert.Equal(2, (await DAL.Order.GetBuyerCheckOutOrders(buyer, day)).Tables["orderAddOn"].Rows.Count);

            // Removing the soup also removes its add-on, option 2, leaving only option 3 on the
            // rice.
            await DAL.Order.DeleteOrderItem(buyer, (int)items[0]["orderItemID"]);
            DataSet checkout = await DAL.Order.GetBuyerCheckOutOrders(buyer, day);
            Assert.Equal(3, One(checkout.Tables["orderAddOn"])["optionID"]);
            Assert.Equal(rice, One(checkout.Tables["orderItems"])["mealID"]);

            // Removing the last item marks the whole order deleted, so it is no longer an open
            // cart.
            await DAL.Order.DeleteOrderItem(buyer, (int)items[1]["orderItemID"]);
            Assert.Empty((await DAL.Order.GetBuyerIncompleteOrder(seller, buyer, day)).Tables["rootNode"].Rows);
            Assert.True((bool)(await DAL.Order.GetOrderByID(orderID)).Tables["rootNode"].Rows[0]["isDeleted"]);
        }

        [Fact]
        public async Task ItemQuantityMustBeAtLeastOne()
        {
            int seller = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            int orderID = await DAL.Order.AddEditOrder(Cart(seller, buyer, DateTime.Today, "70", NewMeal(con, seller, "Tea", "70")));
            int itemID = (int)Items(await DAL.Order.GetOrderByID(orderID)).Rows[0]["orderItemID"];

            // Quantity 0 is refused with 0, and the item quantity and order price stay at 1 and
            // "70".
            Assert.Equal(0, await DAL.Order.changeItemQuantity(itemID, "0", "0", 0));
            DataSet ds = await DAL.Order.GetOrderByID(orderID);
            Assert.Equal(1, Items(ds).Rows[0]["quantity"]);
            Assert.Equal("70", ds.Tables["rootNode"].Rows[0]["price"]);
        }

        [Fact]
        public async Task NewOrdersTakeTheNextFreePoolNumber()
        {
            var helper = new DAL.Helper.OrderHelper();
            int seller = Random.Shared.Next(1000000, int.MaxValue), buyer = Random.Shared.Next(1000000, int.MaxValue);
            // Only when this number is positive must the first new order take it; otherwise the
            // test checks only that the numbers differ.
            int free = helper.GetLastOrderNumber(con);

            // Carts with no meals and a price of "0" are accepted and still get an order number.
            int first = await DAL.Order.AddEditOrder(Cart(seller, buyer, DateTime.Today, "0"));
            int second = await DAL.Order.AddEditOrder(Cart(seller + 1, buyer, DateTime.Today, "0"));
            int firstNumber = helper.GetOrderByID(first, con).orderNumber, secondNumber = helper.GetOrderByID(second, con).orderNumber;

            if (free > 0)
                Assert.Equal(free, firstNumber);
            Assert.NotEqual(firstNumber, secondNumber);
            // The number taken by the first order is no longer reported by the helper.
            Assert.NotEqual(firstNumber, helper.GetLastOrderNumber(con));
        }

        [Fact]
        public async Task DeliveryAddressIsStoredOnceAndNeedsText()
        {
            int buyer = Random.Shared.Next(1000000, int.MaxValue);
            var address = new Entity.UserAddress { profileID = buyer, cityID = 1, address = "7 Jail Road" };
            int id = await DAL.Order.AddBuyerDeliveryAddress(address);
            // The same address in a different case and with a trailing space returns the existing
            // ID instead of adding a row.
            Assert.Equal(id, await DAL.Order.AddBuyerDeliveryAddress(new Entity.UserAddress { profileID = buyer, address = "7 JAIL ROAD " }));
            // Whitespace-only text is refused with 0, and the buyer ends up with exactly one
            // stored address.
            Assert.Equal(0, await DAL.Order.AddBuyerDeliveryAddress(new Entity.UserAddress { profileID = buyer, address = "  " }));
            One((await DAL.Order.GetBuyerAddress(buyer)).Tables["rootNode"]);
        }
    }
}
