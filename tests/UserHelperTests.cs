/*
 * Tests the synchronous UserHelper against the database: sign-up, reads by id and email, password,
 * Google and Facebook login checks, profile and photo updates, password change, roles, newsletter
 * subscriptions and the contact form. Inserts write the generated id back into the entity. Lookups
 * that find nothing return an entity whose id is 0, which the tests check directly on the result.
 * Unique adds eight GUID hex characters to a prefix so names and emails do not clash with other
 * rows in the shared database.
 */
using System;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class UserHelperTests
    {
        private readonly DatabaseFixture fixture;

        public UserHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void UserSignsUpLogsInAndEditsProfile()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.UserHelper();
            // The Google and Facebook flags are set so those login checks find this user.
            var user = new Entity.User { email = Unique("u") + "@mail.test", password = "pw-1", firstName = Unique("F"), lastName = "Khan", isGoogle = true, isFacebook = true, countryID = 2, DOB = new DateTime(1990, 5, 6) };
            helper.InsertUser(user, con);
            Assert.True(user.profileID > 0);

            Entity.User byID = helper.GetUserByID(user.profileID, con);
            Assert.Equal(user.email, byID.email);
            Assert.Equal(user.firstName, byID.firstName);
            // The password reads back exactly as stored.
            Assert.Equal("pw-1", byID.password);
            Assert.Equal(new DateTime(1990, 5, 6), byID.DOB);
            Assert.Equal(2, byID.countryID);
            // isActive was never set, yet the stored user comes back active, and isSeller defaults
            // to false.
            Assert.True(byID.isActive);
            Assert.True(byID.isGoogle);
            Assert.False(byID.isSeller);

            Assert.Equal(user.profileID, helper.GetUserByEmail(user.email, con).profileID);
            Assert.Equal(user.profileID, helper.Login(user.email, con).profileID);
            Assert.Equal(user.profileID, helper.CheckCustomLogin(user.email, "pw-1", con).profileID);
            // A wrong password yields a user with profileID 0.
            Assert.Equal(0, helper.CheckCustomLogin(user.email, "pw-2", con).profileID);
            Assert.Equal(user.profileID, helper.CheckGoogleLogin(user.email, con).profileID);
            Assert.Equal(user.profileID, helper.CheckFacebookLogin(user.email, con).profileID);

            user.firstName = Unique("G");
            user.phoneNumber = "042-111";
            user.isSeller = true;
            helper.UpdateUser(user, con);
            // The photo is saved by its own call, and the read below checks it together with the
            // fields UpdateUser wrote.
            helper.UpdateProfilePic(user.profileID, "me.png", con);
            Entity.User changed = helper.GetUserByID(user.profileID, con);
            Assert.Equal(user.firstName, changed.firstName);
            Assert.Equal("042-111", changed.phoneNumber);
            Assert.True(changed.isSeller);
            Assert.Equal("me.png", changed.profilePhoto);
        }

        [Fact]
        public void PasswordChangesOnlyWithTheOldPassword()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.UserHelper();
            var user = new Entity.User { email = Unique("p") + "@mail.test", password = "old-1" };
            helper.InsertUser(user, con);
            // not signed up with Google
            Assert.Equal(0, helper.CheckGoogleLogin(user.email, con).profileID);

            // A wrong old password returns false and leaves the stored password as it was.
            Assert.False(helper.UpdatePassword(user.profileID, "wrong", "new-1", con));
            Assert.Equal("old-1", helper.GetUserByID(user.profileID, con).password);

            Assert.True(helper.UpdatePassword(user.profileID, "old-1", "new-1", con));
            Assert.Equal(user.profileID, helper.CheckCustomLogin(user.email, "new-1", con).profileID);
            // After the change only the new password logs in.
            Assert.Equal(0, helper.CheckCustomLogin(user.email, "old-1", con).profileID);
        }

        [Fact]
        public void RolesNewsletterAndContactFormAreStored()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.UserHelper();
            // The hash modulo 1,000,000 lies between -999,999 and 999,999, so the profileID falls
            // in 1,000,000 to 1,999,999.
            var role = new Entity.UserRole { profileID = Math.Abs(Guid.NewGuid().GetHashCode() % 1000000) + 1000000, roleID = 2 };
            helper.InsertUserRole(role, con);
            Assert.True(role.userRoleID > 0);
            role.roleID = 3;
            helper.UpdateUserRole(role, con);
            // The role changes to 3 while keeping its id and profileID.
            Assert.Equal(3, Db.Scalar(con, "SELECT roleID FROM Profile.tblUserRole WHERE userRoleID = @id AND profileID = @profile", ("@id", role.userRoleID), ("@profile", role.profileID)));

            string email = Unique("n") + "@mail.test";
            // An email not yet subscribed yields SubscriptionID 0.
            Assert.Equal(0, helper.CheckSubscriptionEmail(email, con).SubscriptionID);
            var subscription = new Entity.SubscriptionEmail { email = email };
            helper.InsertSubscriptionEmail(subscription, con);
            Entity.SubscriptionEmail found = helper.CheckSubscriptionEmail(email, con);
            Assert.True(subscription.SubscriptionID > 0);
            Assert.Equal(subscription.SubscriptionID, found.SubscriptionID);
            Assert.Equal(email, found.email);

            var contact = new Entity.ContactUs { name = Unique("N"), email = email, phone = "0300", query = "Do you deliver at night?" };
            helper.InsertContactUs(contact, con);
            Assert.True(contact.contactUsID > 0);
            // Name and query are read back joined with "|", so one assertion checks both.
            Assert.Equal(contact.name + "|Do you deliver at night?", Db.Scalar(con, "SELECT name + '|' + query FROM dbo.tblContactUs WHERE contactUsID = @id AND email = @email", ("@id", contact.contactUsID), ("@email", email)));
        }
    }
}
