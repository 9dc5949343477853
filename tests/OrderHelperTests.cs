/*
 * Drives the synchronous OrderHelper, and the meal, deal and package helpers it links to, against
 * the shared test database with the fixture's connection string. The first test walks one order
 * through reserving an order number, insert, read-back, field updates and line items whose photos
 * come from the meal, deal or package each item points at. The second test builds three orders of
 * different ages for one seller and buyer. It then checks status history updates and the buyer and
 * seller listings, including paging and a day window. Sellers and buyers are created fresh with
 * unique names, so each test's rows are its own.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class OrderHelperTests
    {
        /// <summary>
        /// The shared fixture; only its connection string is used.
        /// </summary>
        private readonly DatabaseFixture fixture;

        public OrderHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A readable prefix followed by eight GUID hex characters, used for shop, user, receipt
        /// and file names.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Base order with fixed number 1001, delivery one day after the order and pickup at 13:45
        /// on the next calendar day; tests overwrite the fields they care about.
        /// </summary>
        private static Entity.Order NewOrder(int seller, int buyer, DateTime orderDate) =>
            new Entity.Order { orderNumber = 1001, sellerProfileID = seller, buyerProfileID = buyer, orderDate = orderDate, deliveryDate = orderDate.AddDays(1), PickUpDate = orderDate.Date.AddDays(1), PickUpTime = "13:45", price = "900" };

        [Fact]
        public void BuyerPlacesAndEditsOrderWithItems()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.OrderHelper();
            // The last number must rise while a number is marked used and return to the same value
            // once released, so the true then false calls leave the counter as it was found.
            int number = helper.GetLastOrderNumber(con);
            Assert.True(number > 0);
            Assert.True(helper.UpdateOrderNumberStatus(number, true, con));
            Assert.True(helper.GetLastOrderNumber(con) > number);
            Assert.True(helper.UpdateOrderNumberStatus(number, false, con));
            Assert.Equal(number, helper.GetLastOrderNumber(con));

            int seller = Sellers.Add(con, Unique("Shop"));
            int buyer = Sellers.AddUser(con, "Sara", Unique("B"));
            Entity.Order order = NewOrder(seller, buyer, DateTime.Now.AddMinutes(-5));
            order.orderNumber = number;
            order.deliveryAddress = "12 Canal Road";
            order.quantity = 2;
            order.comment = "no onions";
            order.recieptNumber = Unique("R");
            order.paymentDone = true;
            order.PaymentMethodID = 2;
            // InsertOrder returns a nullable id; .Value throws if the insert gave none.
            int id = helper.InsertOrder(order, con).Value;

            Entity.Order read = helper.GetOrderByID(id, con);
            Assert.Equal(id, read.orderID);
            Assert.Equal(number, read.orderNumber);
            Assert.Equal(seller, read.sellerProfileID);
            Assert.Equal(buyer, read.buyerProfileID);
            Assert.Equal("12 Canal Road", read.deliveryAddress);
            Assert.Equal(2, read.quantity);
            // Fields never set on insert come back as defaults: rating 1, last status 1 and
            // active.
            Assert.Equal(1, read.ratingID);
            Assert.Equal("no onions", read.comment);
            Assert.Equal(order.recieptNumber, read.recieptNumber);
            Assert.True(read.paymentDone);
            Assert.Equal("900", read.price);
            Assert.Equal(2, read.PaymentMethodID);
            Assert.Equal(1, read.orderLastStatusID);
            Assert.Equal(order.PickUpDate, read.PickUpDate);
            // The pickup time comes back as text, so it is parsed and compared by time of day
            // rather than as a string.
            Assert.Equal(new TimeSpan(13, 45, 0), DateTime.Parse(read.PickUpTime).TimeOfDay);
            Assert.True(read.isActive);
            Entity.Order unscheduled = NewOrder(seller, buyer, DateTime.Now);
            unscheduled.PickUpDate = default(DateTime);
            // An order whose pickup date is left at its default reads back with DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, helper.GetOrderByID(helper.InsertOrder(unscheduled, con).Value, con).PickUpDate);

            order.quantity = 3;
            order.ratingID = 4;
            order.price = "1200";
            order.comment = "extra raita";
            // UpdateOrder carries quantity, rating, price and comment; buyer and delivery address
            // are changed by their own calls below.
            helper.UpdateOrder(order, con);
            int buyer2 = Sellers.AddUser(con, "Omar", Unique("B"));
            helper.UpdateBuyerIDInOrder(id, buyer2, con);
            helper.UpdateDeliveryAddressInOrder(id, "7 Mall Road", con);
            read = helper.GetOrderByID(id, con);
            Assert.Equal(3, read.quantity);
            Assert.Equal(4, read.ratingID);
            Assert.Equal("1200", read.price);
            Assert.Equal("extra raita", read.comment);
            Assert.Equal(buyer2, read.buyerProfileID);
            Assert.Equal("7 Mall Road", read.deliveryAddress);

            // The meal, deal and package exist so order items can point at them, and each gets an
            // image that item reads should return as the photo.
            var meals = new DAL.Helper.MealHelper();
            var deals = new DAL.Helper.DealHelper();
            int meal = meals.InsertMeal(new Entity.Meal { profileID = seller, title = "Korma", TimeFromString = "09:00", TimeToString = "21:00" }, con).Value;
            var mealPhoto = new Entity.Gallery { sellerID = seller, mealID = meal, filename = Unique("m") + ".jpg" };
            meals.InsertGallery(mealPhoto, con);
            int deal = deals.InsertDeal(new Entity.Deal { profileID = seller, title = "Combo", TimeFromString = "09:00", TimeToString = "21:00", ExpiryDate = DateTime.Today }, con).Value;
            var dealPhoto = new Entity.Gallery { sellerID = seller, dealID = deal, filename = Unique("d") + ".jpg" };
            deals.InsertGallery(dealPhoto, con);
            string packageImage = Unique("p") + ".jpg";
            int package = new DAL.Helper.PackageHelper().InsertPackage(new Entity.Package { SellerID = seller, Name = "Plan", Image = packageImage }, con).Value;

            var mealLine = new Entity.OrderItem { orderID = id, mealID = meal, quantity = 2, price = "300", title = "Korma" };
            int mealItem = helper.InsertOrderItem(mealLine, con).Value;
            // Each item points at one source: a meal, a deal, or a package flagged with isPackage.
            int dealItem = helper.InsertOrderItem(new Entity.OrderItem { orderID = id, dealID = deal, quantity = 1, title = "Combo" }, con).Value;
            int packageItem = helper.InsertOrderItem(new Entity.OrderItem { orderID = id, PackageID = package, isPackage = true, title = "Plan" }, con).Value;
            var items = helper.GetOrderItemsByOrderID(id, con);
            // Ids are sorted before comparing because the read order is not what is being tested.
            Assert.Equal(new[] { mealItem, dealItem, packageItem }, items.Select(i => i.orderItemID).OrderBy(i => i));
            Entity.OrderItem line = items.Single(i => i.orderItemID == mealItem);
            Assert.Equal(mealPhoto.filename, line.photo);
            Assert.False(line.isPackage);
            Assert.Equal(2, line.quantity);
            Assert.Equal("Korma", line.title);
            Assert.Equal(dealPhoto.filename, items.Single(i => i.orderItemID == dealItem).photo);
            // A package line's photo is the package's Image, while meal and deal lines take theirs
            // from their gallery entry.
            Assert.Equal(packageImage, items.Single(i => i.orderItemID == packageItem).photo);

            mealLine.quantity = 5;
            mealLine.comment = "spicy";
            // Updating an item keeps its photo link, and deleting removes only that one line.
            helper.UpdateOrderItem(mealLine, con);
            helper.DeleteOrderItem(dealItem, con);
            items = helper.GetOrderItemsByOrderID(id, con);
            Assert.Equal(new[] { mealItem, packageItem }, items.Select(i => i.orderItemID).OrderBy(i => i));
            line = items.Single(i => i.orderItemID == mealItem);
            Assert.Equal(5, line.quantity);
            Assert.Equal("spicy", line.comment);
            Assert.Equal(mealPhoto.filename, line.photo);
        }

        [Fact]
        public async Task OrderStatusHistoryAndBuyerAndSellerLists()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.OrderHelper();
            string shop = Unique("Shop");
            int seller = Sellers.Add(con, shop);
            string buyerName = Unique("B");
            int buyer = Sellers.AddUser(con, "Sara", buyerName, "sara.png");
            // Orders one, three and forty days old; the 30-day window passed to SellerOrders below
            // keeps the first two and leaves out the third.
            int recent = helper.InsertOrder(NewOrder(seller, buyer, DateTime.Now.AddDays(-1)), con).Value;
            int older = helper.InsertOrder(NewOrder(seller, buyer, DateTime.Now.AddDays(-3)), con).Value;
            int old = helper.InsertOrder(NewOrder(seller, buyer, DateTime.Now.AddDays(-40)), con).Value;
            helper.InsertOrderItem(new Entity.OrderItem { orderID = recent, title = "Korma" }, con);
            helper.InsertOrderItem(new Entity.OrderItem { orderID = recent, title = "Naan" }, con);

            // Status rows get increasing ids; the second names the seller as modifier.
            int first = helper.InsertOrderStatus(recent, 1, buyer, con).Value;
            int second = helper.InsertOrderStatus(recent, 2, seller, con).Value;
            Assert.True(second > first);
            // UpdatExistingOrderStatus sets the order's last status and returns false for an order
            // that does not exist, here -1.
            Assert.True(helper.UpdatExistingOrderStatus(recent, 2, con));
            Assert.False(helper.UpdatExistingOrderStatus(-1, 2, con));
            Assert.Equal(2, helper.GetOrderByID(recent, con).orderLastStatusID);
            // UpdateOrderStatus takes a status row id, not an order id: it rewrites only the first
            // row to type 3, and the raw count confirms exactly one such row.
            Assert.True(helper.UpdateOrderStatus(first, 3, seller, con));
            Assert.Equal(1, Convert.ToInt32(Db.Scalar(con, "SELECT COUNT(1) FROM [Product].[tblOrderStatus] WHERE orderID = @o AND orderStatusTypeID = 3", ("@o", recent))));
            // Keyed by order id, every status row of the order changes, so both rows end up with
            // type 5 and the seller as modifier.
            Assert.True(helper.UpdateOrderStatusByOrderID(recent, 5, seller, con));
            Assert.Equal(2, Convert.ToInt32(Db.Scalar(con, "SELECT COUNT(1) FROM [Product].[tblOrderStatus] WHERE orderID = @o AND orderStatusTypeID = 5 AND ModifiedBy = @m", ("@o", recent), ("@m", seller))));
            Assert.False(helper.UpdateOrderStatus(-1, 3, seller, con));

            // Buyer orders come newest first.
            var bought = helper.BuyerOrders(buyer, con);
            Assert.Equal(new[] { recent, older, old }, bought.Select(o => o.orderID.Value));
            Entity.Order mine = bought[0];
            // The listed status is Accepted, matching the order's last status 2 rather than the
            // status rows now at type 5.
            Assert.Equal("Accepted", mine.status);
            // Labels are composed: the seller's is Chef followed by the shop title, and the
            // buyer's joins the two names given to AddUser with a space.
            Assert.Equal("Chef " + shop, mine.seller);
            Assert.Equal("Sara " + buyerName, mine.buyer);
            Assert.Equal(shop, mine.displayTitle);
            Assert.Equal("0", mine.rate);
            // an order placed here starts unrated, so its buyer can rate it once
            Assert.Equal(1, await DAL.Order.AddOrderRating(recent, buyer, 4));
            // The new rating appears only on a fresh read; mine still holds the earlier snapshot.
            Assert.Equal("4", helper.BuyerOrders(buyer, con)[0].rate);
            // The listing gives the order date with its time part dropped.
            Assert.Equal(DateTime.Now.AddDays(-1).Date, mine.orderDate);
            Assert.Equal(2, mine.Items.Count);

            // After the connection string come page number, page size and a day window; with 2 as
            // the second argument nothing matches here, while 0 lists the orders.
            var sold = helper.SellerOrders(seller, 0, con, 1, 10, 30);
            Assert.Equal(new[] { recent, older }, sold.Select(o => o.orderID.Value));
            // ItemsString joins item titles with a comma and a space, and photo is the buyer's
            // picture.
            Assert.Equal("Korma, Naan", sold[0].ItemsString);
            Assert.Equal("sara.png", sold[0].photo);
            // Page 2 with a page size of 1 holds only the second of the two orders in the window.
            Assert.Equal(older, Assert.Single(helper.SellerOrders(seller, 0, con, 2, 1, 30)).orderID);
            Assert.Empty(helper.SellerOrders(seller, 2, con, 1, 10, 30));
            Assert.Equal(2, helper.SellerOrdersCount(seller, 0, con, 30));
            // A window of 0 lifts the date limit, so the forty-day-old order is back.
            Assert.Equal(new[] { recent, older, old }, helper.SellerOrders(seller, 0, con, 1, 10, 0).Select(o => o.orderID.Value));
            Assert.Equal(3, helper.SellerOrdersCount(seller, 1, con, 0));
        }
    }
}
