/*
 * Exercises the notification data layer against the shared test database. Admin notices are added,
 * edited, deactivated and deleted. Order notices are sent to one receiver's buyer or seller side
 * and marked read. A group notice shows only in its group's list while it is active. Titles carry
 * a GUID fragment and are searched by that text, so rows from other tests or earlier runs do not
 * match. Results come back as DataSets, and small helpers treat a set with no tables the same as
 * an empty one.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Entity;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class NotificationTests
    {
        /// <summary>
        /// The fixture is taken only so xUnit joins these tests to the Database collection; the DAL
        /// calls here are not given a connection string from it.
        /// </summary>
        public NotificationTests(DatabaseFixture fixture) { }

        /// <summary>
        /// Ten hex characters of a new GUID, so each run's titles differ from those of earlier
        /// runs.
        /// </summary>
        private static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// Builds a first-page search of up to ten rows, sorted by title ascending; the filter text
        /// is how each test finds only its own notices.
        /// </summary>
        private static NoticeSearchModel Search(string text) =>
            new NoticeSearchModel { SearchedFilterText = text, SortColumn = "title", SortDirection = "asc", PageNumber = 1, PageSize = 10 };

        /// <summary>
        /// Yields an empty array whether the call returned no table or an empty one, so emptiness
        /// can be asserted either way.
        /// </summary>
        private static DataRow[] Rows(DataSet ds) =>
            ds.Tables.Count == 0 ? new DataRow[0] : ds.Tables[0].Rows.Cast<DataRow>().ToArray();

        /// <summary>
        /// Returns null when no row has the id; the cast needs the column to hold an int.
        /// </summary>
        private static DataRow Find(DataSet ds, int id) =>
            Rows(ds).FirstOrDefault(r => (int)r["notificationID"] == id);

        [Fact]
        public async Task AdminAddsEditsDeactivatesAndDeletesNotice()
        {
            string title = "Notice " + Unique();
            var notice = new Entity.Notification { groupID = 1, notificationTypeID = 1, title = title, notice = "Closed on Friday", isActive = true, noticeDate = DateTime.Today, modifiedBy = 1 };

            int id = await DAL.Notification.AddEditAdminNotice(notice);
            Assert.True(id > 0);
            DataSet list = await DAL.Notification.GetAllAdminNotifications(Search(title));
            // The admin list names its table rootNode and carries TotalRecords on each row; with a
            // unique title, both the row count and TotalRecords are 1.
            DataRow row = Assert.Single(list.Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal(id, row["notificationID"]);
            Assert.Equal(1, row["TotalRecords"]);

            notice.notificationID = id;
            notice.title = title + " edited";
            // Passing the existing id makes AddEditAdminNotice update rather than insert, and it
            // returns that same id.
            Assert.Equal(id, await DAL.Notification.AddEditAdminNotice(notice));
            // Deactivating needs only the id, the new flag and the modifier, not the rest of the
            // notice.
            await DAL.Notification.MarkNoitceActive(new Entity.Notification { notificationID = id, isActive = false, modifiedBy = 1 });
            row = Assert.Single(Rows(await DAL.Notification.GetAdminNoticeByID(id)));
            Assert.Equal(title + " edited", row["title"]);
            Assert.False((bool)row["isActive"]);

            await DAL.Notification.DeleteAdminNotice(new Entity.Notification { notificationID = id, modifiedBy = 1 });
            // After deletion the notice is gone from both the by-id read and the title search.
            Assert.Empty(Rows(await DAL.Notification.GetAdminNoticeByID(id)));
            Assert.Empty(Rows(await DAL.Notification.GetAllAdminNotifications(Search(title))));
        }

        [Fact]
        public async Task OrderNoticeReachesItsReceiverAndIsMarkedRead()
        {
            // The top-notice reads filter only by receiver, not by title, so a random id in a high
            // range keeps other tests' notices out of them.
            int receiver = new Random().Next(1000000, 2000000);
            string title = "Order " + Unique();

            // The last argument picks the side: false lands in the buyer reads and true in the
            // seller reads, as the assertions below show.
            int buyerNotice = await DAL.Notification.AddOrderNotice(title, "Your order is on its way", 5, receiver, DateTime.Now, false);
            int sellerNotice = await DAL.Notification.AddOrderNotice(title, "New order received", 6, receiver, DateTime.Now, true);

            // Taking row 0 expects the newest notice for this receiver at the top, still unread.
            DataRow top = Rows(await DAL.Notification.GetBuyerTopNotice(receiver))[0];
            Assert.Equal(buyerNotice, top["notificationID"]);
            Assert.False((bool)top["isRead"]);
            Assert.Equal(sellerNotice, Rows(await DAL.Notification.GetSellerTopNotice(receiver))[0]["notificationID"]);
            DataRow[] buyerList = Rows(await DAL.Notification.GetAllBuyerNotifications(Search(title), receiver));
            Assert.Equal(buyerNotice, Assert.Single(buyerList)["notificationID"]);
            DataRow[] sellerList = Rows(await DAL.Notification.GetAllSellerNotifications(Search(title), receiver));
            Assert.Equal(sellerNotice, Assert.Single(sellerList)["notificationID"]);

            // A notice is marked read only from its own side.
            await DAL.Notification.MarkNoitceRead(buyerNotice, true);
            // Passing true for a buyer notice leaves it unread, so the flag has to match the
            // notice's side.
            Assert.False((bool)Find(await DAL.Notification.GetBuyerTopNotice(receiver), buyerNotice)["isRead"]);
            await DAL.Notification.MarkNoitceRead(buyerNotice, false);
            // Reading on the buyer side leaves the seller notice to the same receiver unread.
            Assert.True((bool)Find(await DAL.Notification.GetBuyerTopNotice(receiver), buyerNotice)["isRead"]);
            Assert.False((bool)Find(await DAL.Notification.GetSellerTopNotice(receiver), sellerNotice)["isRead"]);
        }

        [Fact]
        public async Task GroupNoticeReachesItsGroupWhileActive()
        {
            // Any profile id works here, because the group notice is found by its group, not by a
            // receiver.
            int profileID = new Random().Next(1000000, 2000000);
            string title = "Sellers " + Unique();
            var notice = new Entity.Notification { groupID = 3, notificationTypeID = 1, title = title, notice = "Fees change", isActive = true, noticeDate = DateTime.Today, modifiedBy = 1 };
            notice.notificationID = await DAL.Notification.AddEditAdminNotice(notice);

            // Group 3 reaches the seller list but not the buyer list for the same profile.
            Assert.Single(Rows(await DAL.Notification.GetAllSellerNotifications(Search(title), profileID)));
            Assert.Empty(Rows(await DAL.Notification.GetAllBuyerNotifications(Search(title), profileID)));

            notice.isActive = false;
            await DAL.Notification.MarkNoitceActive(notice);
            // Once it is inactive, the group notice drops out of the seller list.
            Assert.Empty(Rows(await DAL.Notification.GetAllSellerNotifications(Search(title), profileID)));
        }
    }
}
