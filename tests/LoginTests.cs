/*
 * Exercises the login and sign-up data layer against a real database shared through the "Database"
 * collection fixture. Admins are created directly with UserHelper and log in through LoginMethod.
 * Clients are registered through ClientRegistration.JoinAllano and log in through LoginClient.
 * Most login checks read the result table and then count "Logged in" timeline rows: a successful
 * login must leave exactly one such row and a refused one none. Usernames and emails carry a
 * random suffix from Unique, so tests can share the database without clashing.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using DAL.Helper;
using Entity;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The collection attribute makes xUnit inject the shared DatabaseFixture and runs this class
    /// serially with the other classes of the same collection.
    /// </summary>
    [Collection("Database")]
    public class LoginTests
    {
        private readonly DatabaseFixture fixture;

        public LoginTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Takes the first 10 of the 32 hex digits of a new GUID, which is enough to keep usernames
        /// and emails apart across tests and runs.
        /// </summary>
        private static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 10);

        private static LoginRequestModel Request(string username, string password) =>
            new LoginRequestModel { username = username, password = password, machineSignature = "test-machine", IPAddress = "127.0.0.1" };

        /// <summary>
        /// Registers a client under a random username; the returned int is the new profile ID, or 0
        /// when the email is already taken, as DuplicateEmailIsFoundAndNotSignedUpAgain expects.
        /// </summary>
        private static async Task<int> SignUp(string email, string password) =>
            await DAL.ClientRegistration.JoinAllano(email, "u" + Unique(), password, false, Guid.NewGuid().ToString(), false, false, null);

        /// <summary>
        /// InsertUser fills in user.profileID, and the role row needs that ID, so the role is
        /// inserted after the user; a user left without role 1 is refused by LoginMethod in
        /// AdminLoginRefusesWrongPasswordAndNonAdmins.
        /// </summary>
        private int AddUser(string username, string password, bool isAdmin = true)
        {
            var helper = new UserHelper();
            var user = new User { username = username, password = password, email = username + "@admin.test", firstName = "Ada" };
            helper.InsertUser(user, fixture.ConnectionString);
            if (isAdmin)
                helper.InsertUserRole(new UserRole { profileID = user.profileID, roleID = 1 }, fixture.ConnectionString);
            return user.profileID;
        }

        private int TimelineEntries(int profileID)
        {
            // Counts only 'Logged in' activity rows for one profile, so other timeline activity
            // for the same user does not affect the checks.
            return (int)Db.Scalar(fixture.ConnectionString, "SELECT COUNT(1) FROM dbo.tblTimeline WHERE profileID = @id AND activity = 'Logged in'", ("@id", profileID));
        }

        [Fact]
        public async Task AdminLogsInAndIsPutOnTheTimeline()
        {
            string username = "admin" + Unique();
            int profileID = AddUser(username, "S3cret!");

            DataSet ds = await DAL.Login.LoginMethod(Request(username, "S3cret!"));

            // Assert.Single also proves that a successful login returns exactly one row in the
            // rootNode table.
            DataRow row = Assert.Single(ds.Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal(profileID, row["profileID"]);
            Assert.Equal("Ada", row["firstName"]);
            Assert.Equal(1, TimelineEntries(profileID));
        }

        [Fact]
        public async Task AdminLoginRefusesWrongPasswordAndNonAdmins()
        {
            string username = "admin" + Unique();
            int profileID = AddUser(username, "S3cret!");
            string client = "client" + Unique();
            AddUser(client, "S3cret!", isAdmin: false);

            // Both a wrong password and a user without role 1 yield an empty first table rather
            // than an exception.
            Assert.Empty((await DAL.Login.LoginMethod(Request(username, "wrong"))).Tables[0].Rows);
            Assert.Empty((await DAL.Login.LoginMethod(Request(client, "S3cret!"))).Tables[0].Rows);
            // Failed attempts must not be written to the timeline.
            Assert.Equal(0, TimelineEntries(profileID));
        }

        [Fact]
        public async Task ClientSignsUpByEmailAndLogsIn()
        {
            string email = Unique() + "@client.test";
            // The email is checked before and after sign-up, which shows that the registration
            // itself created it.
            Assert.False(await DAL.ClientRegistration.CheckEmailIfExists(email));

            int profileID = await SignUp(email, "pa55");

            Assert.True(profileID > 0);
            // CheckEmailExist returns an int, and 1 is expected for the newly registered email.
            Assert.Equal(1, await DAL.Login.CheckEmailExist(email));
            DataRow user = Assert.Single(((await DAL.Login.GetUserByEmail(email)).Tables["Profile"]).Rows.Cast<DataRow>());
            Assert.Equal(profileID, user["profileID"]);
            Assert.Equal(false, user["isSeller"]);
            DataRow login = Assert.Single((await DAL.Login.LoginClient(Request(email, "pa55"), false, false, null)).Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal(profileID, login["profileID"]);
            Assert.Equal(1, TimelineEntries(profileID));
        }

        [Fact]
        public async Task SellerSignsUpWithGoogleAndLogsInByAppID()
        {
            string email = Unique() + "@gmail.test";
            // Signs up with no username or password and an app ID of "g-" plus the email; the
            // fourth and seventh arguments are true here, while SignUp passes false for both.
            int profileID = await DAL.ClientRegistration.JoinAllano(email, null, null, true, Guid.NewGuid().ToString(), false, true, "g-" + email);

            // Login with a null password succeeds when the two flags are (true, false) and the app
            // ID matches the one stored at sign-up.
            DataRow login = Assert.Single((await DAL.Login.LoginClient(Request(email, null), true, false, "g-" + email)).Tables["rootNode"].Rows.Cast<DataRow>());
            Assert.Equal(profileID, login["profileID"]);
            Assert.Equal(true, login["isSeller"]);
            // A different app ID, or the flags swapped to (false, true), returns no rows even
            // though the email is correct.
            Assert.Empty((await DAL.Login.LoginClient(Request(email, null), true, false, "other")).Tables[0].Rows);
            Assert.Empty((await DAL.Login.LoginClient(Request(email, null), false, true, "g-" + email)).Tables[0].Rows);
        }

        [Fact]
        public async Task ClientLoginRefusesWrongPassword()
        {
            string email = Unique() + "@client.test";
            int profileID = await SignUp(email, "pa55");

            Assert.Empty((await DAL.Login.LoginClient(Request(email, "pa56"), false, false, null)).Tables[0].Rows);
            Assert.Equal(0, TimelineEntries(profileID));
        }

        [Fact]
        public async Task DuplicateEmailIsFoundAndNotSignedUpAgain()
        {
            string email = Unique() + "@client.test";
            await SignUp(email, "pa55");

            // The upper-cased email is still found, so the lookup is expected to ignore case.
            Assert.True(await DAL.ClientRegistration.CheckEmailIfExists(email.ToUpperInvariant()));
            // A second sign-up with the same email returns 0, and the next line checks that only
            // one Profile row exists.
            Assert.Equal(0, await SignUp(email, "other"));
            Assert.Single((await DAL.Login.GetUserByEmail(email)).Tables["Profile"].Rows.Cast<DataRow>());
        }

        [Fact]
        public async Task PasswordsAreChangedAndRecovered()
        {
            string username = "admin" + Unique();
            int adminID = AddUser(username, "old-admin");
            // The admin change takes only the profile ID and the new password, and returns 1 when
            // a row was updated.
            Assert.Equal(1, await DAL.Login.ChangePassword(new ChangePasswordModel { profileID = adminID, password = "new-admin" }));
            Assert.Empty((await DAL.Login.LoginMethod(Request(username, "old-admin"))).Tables[0].Rows);
            Assert.Single((await DAL.Login.LoginMethod(Request(username, "new-admin"))).Tables[0].Rows.Cast<DataRow>());

            string email = Unique() + "@client.test";
            int clientID = await SignUp(email, "first");
            // RecoverPassword sets the client password to "second" without needing the old one,
            // and the next call then supplies "second" as the current password.
            Assert.Equal(1, await DAL.Login.RecoverPassword(clientID, "second"));
            // FeatureRequest.ChangePassword needs the current password: it returns 1 here, and 0
            // on a mismatch, as the last test shows.
            Assert.Equal(1, await DAL.FeatureRequest.ChangePassword(clientID, "second", "third"));
            Assert.Empty((await DAL.Login.LoginClient(Request(email, "second"), false, false, null)).Tables[0].Rows);
            Assert.Single((await DAL.Login.LoginClient(Request(email, "third"), false, false, null)).Tables[0].Rows.Cast<DataRow>());
        }

        [Fact]
        public async Task ClientChangePasswordRefusesWrongOldPassword()
        {
            string email = Unique() + "@client.test";
            int profileID = await SignUp(email, "first");

            // A wrong old password returns 0 and leaves the original password working.
            Assert.Equal(0, await DAL.FeatureRequest.ChangePassword(profileID, "wrong", "second"));
            Assert.Single((await DAL.Login.LoginClient(Request(email, "first"), false, false, null)).Tables[0].Rows.Cast<DataRow>());
        }
    }
}
