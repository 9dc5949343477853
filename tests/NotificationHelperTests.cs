/*
 * Checks NotificationHelper end to end. A sender and a receiver are inserted, and three notices
 * with type 2, group 2 and country 1 are sent to the receiver. The test then reads one notice by
 * ID, pages through the receiver's list, reads the top list and marks a notice read. The type,
 * group and country names checked in the top list come from seeded rows.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class NotificationHelperTests
    {
        private readonly DatabaseFixture fixture;

        public NotificationHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void NoticesAreSentFoundListedPagedAndMarkedRead()
        {
            string con = fixture.ConnectionString;
            var users = new DAL.Helper.UserHelper();
            var sender = new Entity.User { email = Guid.NewGuid().ToString("N") + "@mail.test", firstName = "Sender " + Guid.NewGuid().ToString("N") };
            var receiver = new Entity.User { email = Guid.NewGuid().ToString("N") + "@mail.test" };
            users.InsertUser(sender, con);
            users.InsertUser(receiver, con);

            var helper = new DAL.Helper.NotificationHelper();
            // A local factory, so the three notices differ only in title and in whether they are
            // group notices.
            Entity.Notification Notice(string title, bool group) => new Entity.Notification { senderID = sender.profileID, receiverID = receiver.profileID, notificationTypeID = 2, groupID = 2, countryID = 1, title = title, notice = "Text of " + title, isGroupNotice = group };
            var plain = Notice("Order ABC", false);
            var group = Notice("Group Offer", true);
            // InsertNotification both returns the new ID and writes it into the notice's
            // notificationID.
            int? plainID = helper.InsertNotification(plain, con);
            helper.InsertNotification(group, con);
            helper.InsertNotification(Notice("Order XYZ", false), con);
            Assert.Equal(plain.notificationID, plainID);

            Entity.Notification found = helper.GetNotificationByID(plain.notificationID, con);
            Assert.Equal("Order ABC", found.title);
            Assert.Equal("Text of Order ABC", found.notice);
            Assert.Equal(2, found.notificationTypeID);
            Assert.Equal(receiver.profileID, found.receiverID);
            Assert.True(found.isActive);

            // With a page size of 2, the three notices split into pages of 2 and 1; TotalRecords
            // on every row is the full count of 3, not the page size.
            var page1 = helper.Notifications(receiver.profileID, con, 1, 2);
            var page2 = helper.Notifications(receiver.profileID, con, 2, 2);
            Assert.Equal(2, page1.Count);
            Assert.Single(page2);
            Assert.Equal(3, page1.Concat(page2).Select(n => n.notificationID).Distinct().Count());
            Assert.All(page1.Concat(page2), n => Assert.Equal(3, n.TotalRecords));
            Assert.Equal(3, helper.NotificationsCount(receiver.profileID, con));

            var top = helper.GetTopNotifications(receiver.profileID, con);
            Assert.Equal(3, top.Count);
            Entity.Notification listed = top.Single(n => n.notificationID == plain.notificationID);
            // The top list lower-cases a plain notice's title, so "Order ABC" becomes "order abc",
            // and shows the sender's first name.
            Assert.Equal("order abc", listed.title);
            Assert.Equal("New Order", listed.notificationType);
            Assert.Equal("Buyers", listed.groupTitle);
            Assert.Equal("Pakistan", listed.country);
            Assert.Equal(sender.firstName, listed.Sender);
            Assert.Equal("Logo-small.png", listed.logo);
            // A notice inserted moments ago is described as "just now".
            Assert.Equal("just now", listed.NoticeDateString);
            Assert.False(listed.isRead);
            // a group notice shows its type as title and its own title as text
            Entity.Notification grouped = top.Single(n => n.notificationID == group.notificationID);
            Assert.Equal("new order", grouped.title);
            Assert.Equal("Group Offer", grouped.notice);

            // Returns true when a row was updated; the ID -1 matches no row and gives false.
            Assert.True(helper.UpdateNotificationsStatus(plain.notificationID, true, con));
            // The notice is read back through the sender's top list, where it is expected to show
            // as read.
            Assert.True(helper.GetTopNotifications(sender.profileID, con).Single(n => n.notificationID == plain.notificationID).isRead);
            Assert.False(helper.UpdateNotificationsStatus(-1, true, con));
        }
    }
}
