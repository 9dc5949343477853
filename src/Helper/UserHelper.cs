/*
 * Maps rows of the user, role, subscription-email, contact and user-offer tables in SQL Server to
 * entity objects, and writes entity objects back, with one parameterized ADO.NET command per call.
 * The class holds no state. Every method takes a connection string, opens its own SqlConnection
 * inside a using block, runs its statement and disposes the connection on exit; UpdatePassword
 * runs two statements on that one connection. Select methods start from a freshly constructed
 * entity and copy each non-DBNull column of every row read into it, so when nothing matches the
 * caller gets an entity with none of those fields assigned. Insert methods append Select
 * scope_identity() and write the generated key back onto the entity they were given, so the caller
 * reads the new ID from that same object after the call.
 */
using System;
using System.Data.SqlClient;
using System.Linq;

namespace DAL.Helper
{
    /// <summary>
    /// No field carries data between calls, so an instance can be shared or recreated freely; the
    /// connection string is passed to each method rather than stored.
    /// </summary>
    public class UserHelper
    {
        /// <summary>
        /// Empty constructor; all configuration arrives through each method's connection-string
        /// argument.
        /// </summary>
        public UserHelper()
        {

        }

        #region User

        #region Select

        /// <summary>
        /// Loads the row of [Profile].[tblUser] whose profileID matches. It does not filter on
        /// IsDeleted, so soft-deleted users are returned too. Unlike the email-based lookups, it
        /// also copies isSeller, isGoogle, isFacebook and password. When no row matches, the caller
        /// receives the new User with none of its fields assigned by this method.
        /// </summary>
        public Entity.User GetUserByID(int profileID, string con)
        {
            // With select *, the reader's columns follow the table definition. Every column name
            // read below must exist in the table, or the reader's indexer throws
            // IndexOutOfRangeException.
            string querySelect = "select * from [Profile].[tblUser] where profileID = @profileID";
            // Opening a connection on every call relies on ADO.NET connection pooling, which is on
            // by default, to keep repeated opens cheap.
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand comm = new SqlCommand(querySelect, conn);
                // The command is built before the connection opens; Open only has to happen before
                // ExecuteReader runs.
                conn.Open();
                // The typed Int parameter keeps the ID out of the SQL text.
                comm.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = profileID;
                Entity.User User = new Entity.User();
                System.Data.SqlClient.SqlDataReader drOut;
                drOut = comm.ExecuteReader();
                // Walks every returned row. With more than one match, later rows overwrite values
                // taken from earlier ones, while a DBNull in a later row leaves the earlier value
                // in place.
                while (drOut.Read())
                {
                    // Each column is checked against DBNull before conversion. The integer, date
                    // and boolean Convert calls throw InvalidCastException on DBNull, and
                    // Convert.ToString would turn it into an empty string. A NULL column therefore
                    // leaves the property at whatever the User constructor set.
                    if (drOut["profileID"] != System.DBNull.Value)
                        User.profileID = Convert.ToInt32(drOut["profileID"]);

                    if (drOut["username"] != System.DBNull.Value)
                        User.username = Convert.ToString(drOut["username"]);

                    if (drOut["firstName"] != System.DBNull.Value)
                        User.firstName = Convert.ToString(drOut["firstName"]);

                    if (drOut["middleName"] != System.DBNull.Value)
                        User.middleName = Convert.ToString(drOut["middleName"]);

                    if (drOut["lastName"] != System.DBNull.Value)
                        User.lastName = Convert.ToString(drOut["lastName"]);

                    if (drOut["mobile"] != System.DBNull.Value)
                        User.mobile = Convert.ToString(drOut["mobile"]);

                    if (drOut["phoneNumber"] != System.DBNull.Value)
                        User.phoneNumber = Convert.ToString(drOut["phoneNumber"]);

                    if (drOut["titleID"] != System.DBNull.Value)
                        User.titleID = Convert.ToInt32(drOut["titleID"]);

                    if (drOut["genderID"] != System.DBNull.Value)
                        User.genderID = Convert.ToInt32(drOut["genderID"]);

                    if (drOut["maritalStatusID"] != System.DBNull.Value)
                        User.maritalStatusID = Convert.ToInt32(drOut["maritalStatusID"]);

                    // DOB is read as a DateTime, and Convert.ToDateTime passes a DateTime value
                    // through unchanged, including the 1900-01-01 default that InsertUser stores
                    // for a missing DOB.
                    if (drOut["DOB"] != System.DBNull.Value)
                        User.DOB = Convert.ToDateTime(drOut["DOB"]);

                    if (drOut["profilePhoto"] != System.DBNull.Value)
                        User.profilePhoto = Convert.ToString(drOut["profilePhoto"]);

                    // isActive and isDeleted are copied as stored; this lookup does not use them
                    // as filters.
                    if (drOut["isActive"] != System.DBNull.Value)
                        User.isActive = Convert.ToBoolean(drOut["isActive"]);

                    if (drOut["isDeleted"] != System.DBNull.Value)
                        User.isDeleted = Convert.ToBoolean(drOut["isDeleted"]);

                    if (drOut["dateModified"] != System.DBNull.Value)
                        User.dateModified = Convert.ToDateTime(drOut["dateModified"]);

                    if (drOut["dateCreated"] != System.DBNull.Value)
                        User.dateCreated = Convert.ToDateTime(drOut["dateCreated"]);

                    if (drOut["email"] != System.DBNull.Value)
                        User.email = Convert.ToString(drOut["email"]);

                    if (drOut["modifiedBy"] != System.DBNull.Value)
                        User.modifiedBy = Convert.ToInt32(drOut["modifiedBy"]);

                    if (drOut["countryID"] != System.DBNull.Value)
                        User.countryID = Convert.ToInt32(drOut["countryID"]);
                    if (drOut["isSeller"] != System.DBNull.Value)
                        User.isSeller = Convert.ToBoolean(drOut["isSeller"]);
                    if (drOut["isGoogle"] != System.DBNull.Value)
                        User.isGoogle = Convert.ToBoolean(drOut["isGoogle"]);
                    if (drOut["isFacebook"] != System.DBNull.Value)
                        User.isFacebook = Convert.ToBoolean(drOut["isFacebook"]);
                    // The password is copied exactly as stored. This is the only lookup in the
                    // class that fills the password property.
                    if (drOut["password"] != System.DBNull.Value)
                        User.password = Convert.ToString(drOut["password"]);
                }
                // The value is returned from inside the using block, so the connection is disposed
                // after the result has been built.
                return User;
            }
        }
        /// <summary>
        /// Finds a non-deleted user by exact Email match; case sensitivity follows the column
        /// collation. A null Email is sent as an empty string, so it matches only rows whose Email
        /// is empty, never rows where it is NULL, because = is never true against NULL in SQL. It
        /// copies the same columns as GetUserByID except isSeller, isGoogle, isFacebook and
        /// password, which stay at their constructor values.
        /// </summary>
        public Entity.User GetUserByEmail(string Email, string con)
        {
            // IsDeleted = 0 excludes soft-deleted rows. A row whose IsDeleted is NULL is also
            // excluded, since that comparison is unknown rather than true.
            string querySelect = "select * from [Profile].[tblUser] where Email = @Email and IsDeleted = 0";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand comm = new SqlCommand(querySelect, conn);
                conn.Open();
                // No Size is set on the NVarChar parameter, so the provider sizes it from the
                // length of the string passed.
                comm.Parameters.Add("@Email", System.Data.SqlDbType.NVarChar).Value = Email != null ? Email : "";
                Entity.User User = new Entity.User();
                System.Data.SqlClient.SqlDataReader drOut;
                drOut = comm.ExecuteReader();
                // The query does not enforce a unique email. If several non-deleted rows share it,
                // the last row read supplies the values, as in GetUserByID.
                while (drOut.Read())
                {
                    if (drOut["profileID"] != System.DBNull.Value)
                        User.profileID = Convert.ToInt32(drOut["profileID"]);

                    if (drOut["username"] != System.DBNull.Value)
                        User.username = Convert.ToString(drOut["username"]);

                    if (drOut["firstName"] != System.DBNull.Value)
                        User.firstName = Convert.ToString(drOut["firstName"]);

                    if (drOut["middleName"] != System.DBNull.Value)
                        User.middleName = Convert.ToString(drOut["middleName"]);

                    if (drOut["lastName"] != System.DBNull.Value)
                        User.lastName = Convert.ToString(drOut["lastName"]);

                    if (drOut["mobile"] != System.DBNull.Value)
                        User.mobile = Convert.ToString(drOut["mobile"]);

                    if (drOut["phoneNumber"] != System.DBNull.Value)
                        User.phoneNumber = Convert.ToString(drOut["phoneNumber"]);

                    if (drOut["titleID"] != System.DBNull.Value)
                        User.titleID = Convert.ToInt32(drOut["titleID"]);

                    if (drOut["genderID"] != System.DBNull.Value)
                        User.genderID = Convert.ToInt32(drOut["genderID"]);

                    if (drOut["maritalStatusID"] != System.DBNull.Value)
                        User.maritalStatusID = Convert.ToInt32(drOut["maritalStatusID"]);

                    if (drOut["DOB"] != System.DBNull.Value)
                        User.DOB = Convert.ToDateTime(drOut["DOB"]);

                    if (drOut["profilePhoto"] != System.DBNull.Value)
                        User.profilePhoto = Convert.ToString(drOut["profilePhoto"]);

                    if (drOut["isActive"] != System.DBNull.Value)
                        User.isActive = Convert.ToBoolean(drOut["isActive"]);

                    if (drOut["isDeleted"] != System.DBNull.Value)
                        User.isDeleted = Convert.ToBoolean(drOut["isDeleted"]);

                    if (drOut["dateModified"] != System.DBNull.Value)
                        User.dateModified = Convert.ToDateTime(drOut["dateModified"]);

                    if (drOut["dateCreated"] != System.DBNull.Value)
                        User.dateCreated = Convert.ToDateTime(drOut["dateCreated"]);

                    if (drOut["email"] != System.DBNull.Value)
                        User.email = Convert.ToString(drOut["email"]);

                    if (drOut["modifiedBy"] != System.DBNull.Value)
                        User.modifiedBy = Convert.ToInt32(drOut["modifiedBy"]);

                    if (drOut["countryID"] != System.DBNull.Value)
                        User.countryID = Convert.ToInt32(drOut["countryID"]);

                }
                return User;
            }
        }
        /// <summary>
        /// Runs the same query, null handling and column mapping as GetUserByEmail. No password is
        /// compared and the password column is not read, so a match only shows that a non-deleted
        /// row with this email exists.
        /// </summary>
        public Entity.User Login(string Email, string con)
        {
            string querySelect = "select * from [Profile].[tblUser] where Email = @Email and IsDeleted = 0";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand comm = new SqlCommand(querySelect, conn);
                conn.Open();
                // A null Email becomes an empty string, as in GetUserByEmail, so it can only match
                // rows with an empty Email.
                comm.Parameters.Add("@Email", System.Data.SqlDbType.NVarChar).Value = Email != null ? Email : "";
                Entity.User User = new Entity.User();
                System.Data.SqlClient.SqlDataReader drOut;
                drOut = comm.ExecuteReader();
                while (drOut.Read())
                {
                    if (drOut["profileID"] != System.DBNull.Value)
                        User.profileID = Convert.ToInt32(drOut["profileID"]);

                    if (drOut["username"] != System.DBNull.Value)
                        User.username = Convert.ToString(drOut["username"]);

                    if (drOut["firstName"] != System.DBNull.Value)
                        User.firstName = Convert.ToString(drOut["firstName"]);

                    if (drOut["middleName"] != System.DBNull.Value)
                        User.middleName = Convert.ToString(drOut["middleName"]);

                    if (drOut["lastName"] != System.DBNull.Value)
                        User.lastName = Convert.ToString(drOut["lastName"]);

                    if (drOut["mobile"] != System.DBNull.Value)
                        User.mobile = Convert.ToString(drOut["mobile"]);

                    if (drOut["phoneNumber"] != System.DBNull.Value)
                        User.phoneNumber = Convert.ToString(drOut["phoneNumber"]);

                    if (drOut["titleID"] != System.DBNull.Value)
                        User.titleID = Convert.ToInt32(drOut["titleID"]);

                    if (drOut["genderID"] != System.DBNull.Value)
                        User.genderID = Convert.ToInt32(drOut["genderID"]);

                    if (drOut["maritalStatusID"] != System.DBNull.Value)
                        User.maritalStatusID = Convert.ToInt32(drOut["maritalStatusID"]);

                    if (drOut["DOB"] != System.DBNull.Value)
                        User.DOB = Convert.ToDateTime(drOut["DOB"]);

                    if (drOut["profilePhoto"] != System.DBNull.Value)
                        User.profilePhoto = Convert.ToString(drOut["profilePhoto"]);

                    if (drOut["isActive"] != System.DBNull.Value)
                        User.isActive = Convert.ToBoolean(drOut["isActive"]);

                    if (drOut["isDeleted"] != System.DBNull.Value)
                        User.isDeleted = Convert.ToBoolean(drOut["isDeleted"]);

                    if (drOut["dateModified"] != System.DBNull.Value)
                        User.dateModified = Convert.ToDateTime(drOut["dateModified"]);

                    if (drOut["dateCreated"] != System.DBNull.Value)
                        User.dateCreated = Convert.ToDateTime(drOut["dateCreated"]);

                    if (drOut["email"] != System.DBNull.Value)
                        User.email = Convert.ToString(drOut["email"]);

                    if (drOut["modifiedBy"] != System.DBNull.Value)
                        User.modifiedBy = Convert.ToInt32(drOut["modifiedBy"]);

                    if (drOut["countryID"] != System.DBNull.Value)
                        User.countryID = Convert.ToInt32(drOut["countryID"]);

                }
                return User;
            }
        }
        /// <summary>
        /// Returns the non-deleted user whose Email and password columns both equal the given
        /// strings. SQL Server does the comparison under the column collation, on the text exactly
        /// as passed. A wrong password and an unknown email give the same result: the new User with
        /// no fields assigned. The password column itself is not copied into the result.
        /// </summary>
        public Entity.User CheckCustomLogin(string Email, string Password, string con)
        {
            // Both conditions sit in the WHERE clause, so the password never leaves the database
            // on a failed match.
            string querySelect = "select * from [Profile].[tblUser] where Email = @Email and password=@Password and IsDeleted = 0";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand comm = new SqlCommand(querySelect, conn);
                conn.Open();
                comm.Parameters.Add("@Email", System.Data.SqlDbType.NVarChar).Value = Email != null ? Email : "";
                // The password parameter is compared as given, with no conversion here. To match,
                // the caller's value must be in the same form as the text InsertUser or
                // UpdatePassword stored. A null Password becomes an empty string, matching only
                // rows whose stored password is empty.
                comm.Parameters.Add("@Password", System.Data.SqlDbType.NVarChar).Value = Password != null ? Password : "";
                Entity.User User = new Entity.User();
                System.Data.SqlClient.SqlDataReader drOut;
                drOut = comm.ExecuteReader();
                while (drOut.Read())
                {
                    if (drOut["profileID"] != System.DBNull.Value)
                        User.profileID = Convert.ToInt32(drOut["profileID"]);

                    if (drOut["username"] != System.DBNull.Value)
                        User.username = Convert.ToString(drOut["username"]);

                    if (drOut["firstName"] != System.DBNull.Value)
                        User.firstName = Convert.ToString(drOut["firstName"]);

                    if (drOut["middleName"] != System.DBNull.Value)
                        User.middleName = Convert.ToString(drOut["middleName"]);

                    if (drOut["lastName"] != System.DBNull.Value)
                        User.lastName = Convert.ToString(drOut["lastName"]);

                    if (drOut["mobile"] != System.DBNull.Value)
                        User.mobile = Convert.ToString(drOut["mobile"]);

                    if (drOut["phoneNumber"] != System.DBNull.Value)
                        User.phoneNumber = Convert.ToString(drOut["phoneNumber"]);

                    if (drOut["titleID"] != System.DBNull.Value)
                        User.titleID = Convert.ToInt32(drOut["titleID"]);

                    if (drOut["genderID"] != System.DBNull.Value)
                        User.genderID = Convert.ToInt32(drOut["genderID"]);

                    if (drOut["maritalStatusID"] != System.DBNull.Value)
                        User.maritalStatusID = Convert.ToInt32(drOut["maritalStatusID"]);

                    if (drOut["DOB"] != System.DBNull.Value)
                        User.DOB = Convert.ToDateTime(drOut["DOB"]);

                    if (drOut["profilePhoto"] != System.DBNull.Value)
                        User.profilePhoto = Convert.ToString(drOut["profilePhoto"]);

                    if (drOut["isActive"] != System.DBNull.Value)
                        User.isActive = Convert.ToBoolean(drOut["isActive"]);

                    if (drOut["isDeleted"] != System.DBNull.Value)
                        User.isDeleted = Convert.ToBoolean(drOut["isDeleted"]);

                    if (drOut["dateModified"] != System.DBNull.Value)
                        User.dateModified = Convert.ToDateTime(drOut["dateModified"]);

                    if (drOut["dateCreated"] != System.DBNull.Value)
                        User.dateCreated = Convert.ToDateTime(drOut["dateCreated"]);

                    if (drOut["email"] != System.DBNull.Value)
                        User.email = Convert.ToString(drOut["email"]);

                    if (drOut["modifiedBy"] != System.DBNull.Value)
                        User.modifiedBy = Convert.ToInt32(drOut["modifiedBy"]);

                    if (drOut["countryID"] != System.DBNull.Value)
                        User.countryID = Convert.ToInt32(drOut["countryID"]);
                }
                return User;
            }
        }
        /// <summary>
        /// Query and mapping are identical to GetUserByEmail and Login. Unlike CheckGoogleLogin, it
        /// does not filter on isFacebook, so any non-deleted account with this email is returned,
        /// whatever its isFacebook value.
        /// </summary>
        public Entity.User CheckFacebookLogin(string Email, string con)
        {
            string querySelect = "select * from [Profile].[tblUser] where Email = @Email and IsDeleted = 0";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand comm = new SqlCommand(querySelect, conn);
                conn.Open();
                comm.Parameters.Add("@Email", System.Data.SqlDbType.NVarChar).Value = Email != null ? Email : "";
                Entity.User User = new Entity.User();
                System.Data.SqlClient.SqlDataReader drOut;
                drOut = comm.ExecuteReader();
                while (drOut.Read())
                {
                    if (drOut["profileID"] != System.DBNull.Value)
                        User.profileID = Convert.ToInt32(drOut["profileID"]);

                    if (drOut["username"] != System.DBNull.Value)
                        User.username = Convert.ToString(drOut["username"]);

                    if (drOut["firstName"] != System.DBNull.Value)
                        User.firstName = Convert.ToString(drOut["firstName"]);

                    if (drOut["middleName"] != System.DBNull.Value)
                        User.middleName = Convert.ToString(drOut["middleName"]);

                    if (drOut["lastName"] != System.DBNull.Value)
                        User.lastName = Convert.ToString(drOut["lastName"]);

                    if (drOut["mobile"] != System.DBNull.Value)
                        User.mobile = Convert.ToString(drOut["mobile"]);

                    if (drOut["phoneNumber"] != System.DBNull.Value)
                        User.phoneNumber = Convert.ToString(drOut["phoneNumber"]);

                    if (drOut["titleID"] != System.DBNull.Value)
                        User.titleID = Convert.ToInt32(drOut["titleID"]);

                    if (drOut["genderID"] != System.DBNull.Value)
                        User.genderID = Convert.ToInt32(drOut["genderID"]);

                    if (drOut["maritalStatusID"] != System.DBNull.Value)
                        User.maritalStatusID = Convert.ToInt32(drOut["maritalStatusID"]);

                    if (drOut["DOB"] != System.DBNull.Value)
                        User.DOB = Convert.ToDateTime(drOut["DOB"]);

                    if (drOut["profilePhoto"] != System.DBNull.Value)
                        User.profilePhoto = Convert.ToString(drOut["profilePhoto"]);

                    if (drOut["isActive"] != System.DBNull.Value)
                        User.isActive = Convert.ToBoolean(drOut["isActive"]);

                    if (drOut["isDeleted"] != System.DBNull.Value)
                        User.isDeleted = Convert.ToBoolean(drOut["isDeleted"]);

                    if (drOut["dateModified"] != System.DBNull.Value)
                        User.dateModified = Convert.ToDateTime(drOut["dateModified"]);

                    if (drOut["dateCreated"] != System.DBNull.Value)
                        User.dateCreated = Convert.ToDateTime(drOut["dateCreated"]);

                    if (drOut["email"] != System.DBNull.Value)
                        User.email = Convert.ToString(drOut["email"]);

                    if (drOut["modifiedBy"] != System.DBNull.Value)
                        User.modifiedBy = Convert.ToInt32(drOut["modifiedBy"]);

                    if (drOut["countryID"] != System.DBNull.Value)
                        User.countryID = Convert.ToInt32(drOut["countryID"]);
                }
                return User;
            }
        }
        /// <summary>
        /// Like GetUserByEmail but adds isGoogle = 1. An account with this email whose isGoogle is
        /// 0 or NULL returns the empty User here, while GetUserByEmail would find it. Comparing the
        /// two results therefore separates "no account" from "account without isGoogle set".
        /// </summary>
        public Entity.User CheckGoogleLogin(string Email, string con)
        {
            // isGoogle = 1 is a literal in the SQL, not a parameter, so the flag filter cannot be
            // changed by the caller.
            string querySelect = "select * from [Profile].[tblUser] where Email = @Email  and isGoogle =  1  and IsDeleted = 0";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand comm = new SqlCommand(querySelect, conn);
                conn.Open();
                comm.Parameters.Add("@Email", System.Data.SqlDbType.NVarChar).Value = Email != null ? Email : "";
                Entity.User User = new Entity.User();
                System.Data.SqlClient.SqlDataReader drOut;
                drOut = comm.ExecuteReader();
                while (drOut.Read())
                {
                    if (drOut["profileID"] != System.DBNull.Value)
                        User.profileID = Convert.ToInt32(drOut["profileID"]);

                    if (drOut["username"] != System.DBNull.Value)
                        User.username = Convert.ToString(drOut["username"]);

                    if (drOut["firstName"] != System.DBNull.Value)
                        User.firstName = Convert.ToString(drOut["firstName"]);

                    if (drOut["middleName"] != System.DBNull.Value)
                        User.middleName = Convert.ToString(drOut["middleName"]);

                    if (drOut["lastName"] != System.DBNull.Value)
                        User.lastName = Convert.ToString(drOut["lastName"]);

                    if (drOut["mobile"] != System.DBNull.Value)
                        User.mobile = Convert.ToString(drOut["mobile"]);

                    if (drOut["phoneNumber"] != System.DBNull.Value)
                        User.phoneNumber = Convert.ToString(drOut["phoneNumber"]);

                    if (drOut["titleID"] != System.DBNull.Value)
                        User.titleID = Convert.ToInt32(drOut["titleID"]);

                    if (drOut["genderID"] != System.DBNull.Value)
                        User.genderID = Convert.ToInt32(drOut["genderID"]);

                    if (drOut["maritalStatusID"] != System.DBNull.Value)
                        User.maritalStatusID = Convert.ToInt32(drOut["maritalStatusID"]);

                    if (drOut["DOB"] != System.DBNull.Value)
                        User.DOB = Convert.ToDateTime(drOut["DOB"]);

                    if (drOut["profilePhoto"] != System.DBNull.Value)
                        User.profilePhoto = Convert.ToString(drOut["profilePhoto"]);

                    if (drOut["isActive"] != System.DBNull.Value)
                        User.isActive = Convert.ToBoolean(drOut["isActive"]);

                    if (drOut["isDeleted"] != System.DBNull.Value)
                        User.isDeleted = Convert.ToBoolean(drOut["isDeleted"]);

                    if (drOut["dateModified"] != System.DBNull.Value)
                        User.dateModified = Convert.ToDateTime(drOut["dateModified"]);

                    if (drOut["dateCreated"] != System.DBNull.Value)
                        User.dateCreated = Convert.ToDateTime(drOut["dateCreated"]);

                    if (drOut["email"] != System.DBNull.Value)
                        User.email = Convert.ToString(drOut["email"]);

                    if (drOut["modifiedBy"] != System.DBNull.Value)
                        User.modifiedBy = Convert.ToInt32(drOut["modifiedBy"]);

                    if (drOut["countryID"] != System.DBNull.Value)
                        User.countryID = Convert.ToInt32(drOut["countryID"]);
                }
                // When the isGoogle filter removes every row, this is the constructor-initialised
                // User.
                return User;
            }
        }
        /// <summary>
        /// Looks up a non-deleted row of [Profile].[tblSubscriptionEmail] by email and copies only
        /// SubscriptionID and email. When nothing matches, the new SubscriptionEmail is returned
        /// with neither field assigned here. InsertSubscriptionEmail writes to the same table.
        /// </summary>
        public Entity.SubscriptionEmail CheckSubscriptionEmail(string Email, string con)
        {
            string querySelect = "select * from [Profile].[tblSubscriptionEmail] where Email = @Email and IsDeleted = 0";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand comm = new SqlCommand(querySelect, conn);
                conn.Open();
                comm.Parameters.Add("@Email", System.Data.SqlDbType.NVarChar).Value = Email != null ? Email : "";
                Entity.SubscriptionEmail SubscriptionEmail = new Entity.SubscriptionEmail();
                System.Data.SqlClient.SqlDataReader drOut;
                drOut = comm.ExecuteReader();
                while (drOut.Read())
                {
                    // Only these two columns are mapped, even though select * returns every column
                    // of the row.
                    if (drOut["SubscriptionID"] != System.DBNull.Value)
                        SubscriptionEmail.SubscriptionID = Convert.ToInt32(drOut["SubscriptionID"]);
                    if (drOut["email"] != System.DBNull.Value)
                        SubscriptionEmail.email = Convert.ToString(drOut["email"]);
                }
                // If several non-deleted rows share the email, the values come from the last row
                // read.
                return SubscriptionEmail;
            }
        }

        #endregion
        #region Insert
        /// <summary>
        /// Inserts a new tblUser row from User and writes the generated key into User.profileID, so
        /// the caller can use it in follow-up calls such as InsertUserRole. isActive and isDeleted
        /// are not read from the entity; the SQL fixes them at 1 and 0. phoneNumber is not inserted
        /// here; in this class only UpdateUser writes it. Null properties are replaced by the
        /// defaults noted at each parameter rather than stored as NULL.
        /// </summary>
        public void InsertUser(Entity.User User, string connectionString)
        {
            // The column list and the VALUES list are matched by position. Adding a column means
            // adding it to both strings and adding its parameter below.
            String queryInsert = "INSERT INTO [Profile].[tblUser] ([username],password,isGoogle,isFacebook,token,[firstName],[middleName],[lastName],[mobile],titleID,genderID,maritalStatusID,DOB,profilePhoto,isActive,isDeleted,[dateModified],[dateCreated],[email],[modifiedBy],[countryID],isSeller)";
            // The trailing Select scope_identity() returns the identity value produced by this
            // INSERT in the same scope. It arrives as a decimal, because scope_identity() is
            // numeric, which is why the result is passed through Convert.ToInt32.
            queryInsert += " VALUES (@username,@password,@isGoogle,@isFacebook,@token,@firstName,@middleName,@lastName,@mobile,@titleID,@genderID,@maritalStatusID,@DOB,@profilePhoto,1,0,@dateModified,@dateCreated,@email,@modifiedBy,@countryID,@isSeller); Select scope_identity()";
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = new SqlCommand(queryInsert, conn);
                conn.Open();
                // Null strings become empty strings, so this method never writes NULL into these
                // text columns.
                comm.Parameters.Add("@username", System.Data.SqlDbType.NVarChar).Value = User.username != null ? User.username : "";
                comm.Parameters.Add("@firstName", System.Data.SqlDbType.NVarChar).Value = User.firstName != null ? User.firstName : "";
                comm.Parameters.Add("@middleName", System.Data.SqlDbType.NVarChar).Value = User.middleName != null ? User.middleName : "";
                comm.Parameters.Add("@lastName", System.Data.SqlDbType.NVarChar).Value = User.lastName != null ? User.lastName : "";
                // The password is stored exactly as given. CheckCustomLogin and UpdatePassword
                // compare against this stored text, so all three must receive the value in the
                // same form.
                comm.Parameters.Add("@password", System.Data.SqlDbType.NVarChar).Value = User.password != null ? User.password : "";
                comm.Parameters.Add("@mobile", System.Data.SqlDbType.NVarChar).Value = User.mobile != null ? User.mobile : "";
                // A null titleID, genderID or maritalStatusID is each sent as 1.
                comm.Parameters.Add("@titleID", System.Data.SqlDbType.Int).Value = User.titleID != null ? User.titleID : 1;
                comm.Parameters.Add("@genderID", System.Data.SqlDbType.Int).Value = User.genderID != null ? User.genderID : 1;
                comm.Parameters.Add("@maritalStatusID", System.Data.SqlDbType.Int).Value = User.maritalStatusID != null ? User.maritalStatusID : 1;
                // A null DOB is stored as 1900-01-01 at midnight; the literal is parsed by
                // Convert.ToDateTime under the current culture. GetUserByID later reads that date
                // back as a real value, not as null.
                comm.Parameters.Add("@DOB", System.Data.SqlDbType.DateTime).Value = User.DOB != null ? User.DOB : Convert.ToDateTime("1900-01-01 00:00:00.000");
                comm.Parameters.Add("@profilePhoto", System.Data.SqlDbType.NVarChar).Value = User.profilePhoto != null ? User.profilePhoto : "";
                // Missing timestamps fall back to DateTime.Now, the local clock of the application
                // machine. UpdateUser and the role and subscription inserts use the database
                // server's GetDate() instead.
                comm.Parameters.Add("@dateModified", System.Data.SqlDbType.DateTime).Value = User.dateModified != null ? User.dateModified : System.DateTime.Now;
                comm.Parameters.Add("@dateCreated", System.Data.SqlDbType.DateTime).Value = User.dateCreated != null ? User.dateCreated : System.DateTime.Now;
                comm.Parameters.Add("@email", System.Data.SqlDbType.NVarChar).Value = User.email != null ? User.email : "";
                // modifiedBy and countryID are sent as they are, with no default substituted.
                comm.Parameters.Add("@modifiedBy", System.Data.SqlDbType.Int).Value = User.modifiedBy;
                comm.Parameters.Add("@countryID", System.Data.SqlDbType.Int).Value = User.countryID;
                // Null flags are sent as false, so a new user has isGoogle, isFacebook and
                // isSeller false unless the entity sets them.
                comm.Parameters.Add("@isGoogle", System.Data.SqlDbType.Bit).Value = User.isGoogle != null ? User.isGoogle : false;
                comm.Parameters.Add("@isFacebook", System.Data.SqlDbType.Bit).Value = User.isFacebook != null ? User.isFacebook : false;
                comm.Parameters.Add("@isSeller", System.Data.SqlDbType.Bit).Value = User.isSeller != null ? User.isSeller : false;
                // token is written only here; none of the lookups in this class read it back.
                comm.Parameters.Add("@token", System.Data.SqlDbType.NVarChar).Value = User.token != null ? User.token : "";
                // ExecuteScalar returns the first column of the first row of the first result set.
                // The INSERT produces no rows, so that value is the scope_identity() result.
                object result = comm.ExecuteScalar();
                // Overwrites any profileID already on the entity with the key the database
                // generated.
                User.profileID = Convert.ToInt32(result);
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Rewrites the profile columns of the row whose profileID equals User.profileID, and sets
        /// dateModified to the server's GetDate(), ignoring User.dateModified. Columns outside the
        /// SET list keep their stored values: password, genderID, maritalStatusID, DOB, isGoogle,
        /// isFacebook, token, isActive, isDeleted and dateCreated. Every listed column is
        /// overwritten, so a caller changing one field must pass back a fully loaded object, or
        /// empty strings replace the missing text values. GetUserByEmail-style lookups leave
        /// isSeller unset, which then sends false.
        /// </summary>
        public void UpdateUser(Entity.User User, string connectionString)
        {
            String queryUpdate = "Update [Profile].[tblUser] SET username=@username,firstName =@firstName,middleName =@middleName,lastName =@lastName,mobile =@mobile,phoneNumber =@phoneNumber,titleID =@titleID,profilePhoto =@profilePhoto,dateModified =GetDate(),email =@email,modifiedBy =@modifiedBy,countryID =@countryID,isSeller = @isSeller Where profileID = @profileID";
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = new SqlCommand(queryUpdate, conn);
                conn.Open();
                comm.Parameters.Add("@username", System.Data.SqlDbType.NVarChar).Value = User.username != null ? User.username : "";
                comm.Parameters.Add("@firstName", System.Data.SqlDbType.NVarChar).Value = User.firstName != null ? User.firstName : "";
                comm.Parameters.Add("@middleName", System.Data.SqlDbType.NVarChar).Value = User.middleName != null ? User.middleName : "";
                comm.Parameters.Add("@lastName", System.Data.SqlDbType.NVarChar).Value = User.lastName != null ? User.lastName : "";
                comm.Parameters.Add("@mobile", System.Data.SqlDbType.NVarChar).Value = User.mobile != null ? User.mobile : "";
                comm.Parameters.Add("@phoneNumber", System.Data.SqlDbType.NVarChar).Value = User.phoneNumber != null ? User.phoneNumber : "";
                // Unlike InsertUser, a null titleID boxes to null and is sent as DBNull. This
                // clears the column instead of defaulting it to 1.
                comm.Parameters.Add("@titleID", System.Data.SqlDbType.Int).Value = (object)User.titleID ?? System.DBNull.Value;
                comm.Parameters.Add("@profilePhoto", System.Data.SqlDbType.NVarChar).Value = User.profilePhoto != null ? User.profilePhoto : "";
                comm.Parameters.Add("@email", System.Data.SqlDbType.NVarChar).Value = User.email != null ? User.email : "";
                comm.Parameters.Add("@modifiedBy", System.Data.SqlDbType.Int).Value = User.modifiedBy;
                comm.Parameters.Add("@countryID", System.Data.SqlDbType.Int).Value = User.countryID;
                // profileID only selects the row to update; the statement does not change it.
                comm.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = User.profileID;
                comm.Parameters.Add("@isSeller", System.Data.SqlDbType.Bit).Value = User.isSeller != null ? User.isSeller : false;
                // The affected-row count from ExecuteNonQuery is discarded. A profileID that
                // matches no row changes nothing and raises no error.
                comm.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Sets only profilePhoto for the given profileID; unlike UpdateUser, it leaves
        /// dateModified unchanged. A null ProfilePic stores an empty string. No IsDeleted filter
        /// applies, so soft-deleted rows are updated too.
        /// </summary>
        public void UpdateProfilePic(int profileID, string ProfilePic, string connectionString)
        {
            String queryUpdate = "Update [Profile].[tblUser] SET profilePhoto =@profilePhoto Where profileID = @profileID";
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = new SqlCommand(queryUpdate, conn);
                conn.Open();
                comm.Parameters.Add("@profilePhoto", System.Data.SqlDbType.NVarChar).Value = ProfilePic != null ? ProfilePic : "";
                comm.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = profileID;
                comm.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Changes the password only when pass equals the currently stored value. It returns false
        /// without writing when they differ, and true after the update. Both statements run as
        /// separate commands on the one open connection. Example: stored "abc", pass "abc", newPass
        /// "xyz" updates the row and returns true. With pass "ABC" it returns false and writes
        /// nothing, because the C# comparison is ordinal and case-sensitive whatever the column
        /// collation.
        /// </summary>
        public bool UpdatePassword(int profileID, string pass, string newPass, string connectionString)
        {
            // Reads the stored password so the comparison happens in C# rather than in SQL, unlike
            // CheckCustomLogin.
            String querypass = "Select Password From Profile.tblUser Where profileID=@profileID";
            String queryUpdate = "Update Profile.tblUser SET Password=@newPass Where profileID=@profileID";
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = new SqlCommand(querypass, conn);
                conn.Open();
                comm.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = profileID;
                // ExecuteScalar returns null when no row has this profileID, so an unknown ID
                // yields false for any non-null pass. A NULL password column comes back as
                // DBNull.Value, and the (string) cast then throws InvalidCastException.
                string result = (string)comm.ExecuteScalar();
                // String inequality here compares ordinally; two nulls count as equal.
                if (result != pass)
                {
                    return false;
                }
                // The second command reuses the still-open connection. The first command's
                // ExecuteScalar has already consumed its result, so no reader is holding the
                // connection.
                SqlCommand comm1 = new SqlCommand(queryUpdate, conn);
                // A null newPass is stored as an empty string, which CheckCustomLogin would then
                // match with an empty Password.
                comm1.Parameters.Add("@newPass", System.Data.SqlDbType.NVarChar).Value = newPass != null ? newPass : "";
                comm1.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = profileID;
                comm1.ExecuteNonQuery();
                // true means the stored password matched; the update's row count is not checked.
                return true;
            }
        }

        #endregion

        #region UserRole
        #region Insert
        /// <summary>
        /// Adds a role link for profileID and roleID, with isActive 1, isDeleted 0 and both dates
        /// set by the server's GetDate(). It then stores the new identity in UserRole.userRoleID,
        /// the key that UpdateUserRole uses. Nothing here checks for an existing identical pair, so
        /// two calls add two rows unless the table itself prevents it.
        /// </summary>
        public void InsertUserRole(Entity.UserRole UserRole, string connectionString)
        {
            String queryInsert = "INSERT INTO [Profile].[tblUserRole] ([profileID] ,[roleID],[isActive],[isDeleted],[dateModified],[dateCreated])";
            queryInsert += " VALUES (@profileID,@roleID,1,0,GETDATE(),GETDATE()); Select scope_identity()";
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = new SqlCommand(queryInsert, conn);
                conn.Open();
                // Boxing with (object) and then applying ?? sends DBNull when the property is
                // null. If the property is a non-nullable int, the boxed value is never null and
                // the number is sent as is.
                comm.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = (object)UserRole.profileID ?? System.DBNull.Value;
                comm.Parameters.Add("@roleID", System.Data.SqlDbType.Int).Value = (object)UserRole.roleID ?? System.DBNull.Value;
                object resultIdentity = comm.ExecuteScalar();
                // The decimal from scope_identity() is converted and written back onto the entity
                // passed in.
                UserRole.userRoleID = Convert.ToInt32(resultIdentity);
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Points the row identified by userRoleID at the given profileID and roleID and refreshes
        /// dateModified; isActive, isDeleted and dateCreated stay as stored. The entity must carry
        /// a userRoleID written by InsertUserRole or read from the table. An unmatched ID changes
        /// nothing and raises no error.
        /// </summary>
        public void UpdateUserRole(Entity.UserRole UserRole, string connectionString)
        {
            String queryUpdate = "Update [Profile].[tblUserRole] SET profileID=@profileID,roleID =@roleID,dateModified =GetDate() Where userRoleID = @userRoleID";
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = new SqlCommand(queryUpdate, conn);
                conn.Open();
                comm.Parameters.Add("@profileID", System.Data.SqlDbType.Int).Value = (object)UserRole.profileID ?? System.DBNull.Value;
                comm.Parameters.Add("@roleID", System.Data.SqlDbType.Int).Value = (object)UserRole.roleID ?? System.DBNull.Value;
                // userRoleID is sent without a null substitution, unlike the two columns being
                // set.
                comm.Parameters.Add("@userRoleID", System.Data.SqlDbType.Int).Value = UserRole.userRoleID;
                comm.ExecuteNonQuery();
            }
        }
        #endregion
        #endregion

        #region SubscriptionEmail
        #region Insert

        /// <summary>
        /// Inserts an active, non-deleted subscription row for the email and writes the new
        /// identity into SubscriptionID. Nothing here checks whether the email is already present;
        /// CheckSubscriptionEmail performs that lookup separately.
        /// </summary>
        public void InsertSubscriptionEmail(Entity.SubscriptionEmail SubscriptionEmail, string connectionString)
        {
            String queryInsert = "INSERT INTO [Profile].[tblSubscriptionEmail] ([email],isActive,isDeleted,[dateModified],[dateCreated])";
            queryInsert += " VALUES (@email,1,0,getDate(),getDate()); Select scope_identity()";
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = new SqlCommand(queryInsert, conn);
                conn.Open();
                // A null email is stored as an empty string.
                comm.Parameters.Add("@email", System.Data.SqlDbType.NVarChar).Value = SubscriptionEmail.email != null ? SubscriptionEmail.email : "";
                object result = comm.ExecuteScalar();
                // Overwrites any SubscriptionID already on the entity with the generated key.
                SubscriptionEmail.SubscriptionID = Convert.ToInt32(result);
            }
        }
        #endregion

        #region Update
        #endregion
        #endregion

        #region ContactUs
        #region Insert

        /// <summary>
        /// Stores a contact message using the email, query text, phone and name from the entity.
        /// queryTypeID 2, queryStatusID 1, isActive 1, isDeleted 0, profileID 0, isSeller 0 and
        /// isBuyer 0 are fixed in the SQL and are not read from the entity. The new key is written
        /// back to ContactUs.contactUsID.
        /// </summary>
        public void InsertContactUs(Entity.ContactUs ContactUs, string connectionString)
        {
            // This table sits in the dbo schema, not the Profile schema used elsewhere in this
            // class. The p-prefixed parameters still line up with the column list by position.
            String queryInsert = "INSERT INTO [dbo].[tblContactUs]([email],query,[queryTypeID],[queryStatusID],[isActive],[isDeleted],[dateModified],[dateCreated],[profileID],[isSeller],[isBuyer],[phone],[name])";
            queryInsert += " VALUES (@pEmail,@pQuery,2,1,1,0,GETDATE(),GETDATE(),0,0,0,@pPhone,@pName); Select scope_identity()";
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand comm = new SqlCommand(queryInsert, conn);
                conn.Open();
                // Each null text property is replaced by an empty string before being sent.
                comm.Parameters.Add("@pEmail", System.Data.SqlDbType.NVarChar).Value = ContactUs.email != null ? ContactUs.email : "";
                comm.Parameters.Add("@pQuery", System.Data.SqlDbType.NVarChar).Value = ContactUs.query != null ? ContactUs.query : "";
                comm.Parameters.Add("@pPhone", System.Data.SqlDbType.NVarChar).Value = ContactUs.phone != null ? ContactUs.phone : "";
                comm.Parameters.Add("@pName", System.Data.SqlDbType.NVarChar).Value = ContactUs.name != null ? ContactUs.name : "";
                // ExecuteScalar yields the scope_identity() value from the second statement of the
                // batch.
                object result = comm.ExecuteScalar();
                ContactUs.contactUsID = Convert.ToInt32(result);
            }
        }
        #endregion
        #endregion

        #region Coupons
        /// <summary>
        /// Reads the row of Profile.UserProfile matching both OfferID and ProfileID into a
        /// UserOffer. When no row matches, the UserOffer comes back with none of its fields
        /// assigned here, and callers detect absence from those fields. Expiry is not evaluated:
        /// ExpiryDate and isExpired are copied as stored, and no isDeleted or isActive filter
        /// applies.
        /// </summary>
        public Entity.UserOffer CheckCouponExist(int OfferID, int ProfileID, string con)
        {
            // Both IDs must match, so the same offer held by a different profile is not found.
            string querySelect = "select * from Profile.UserProfile where OfferID = @OfferID and ProfileID = @ProfileID";
            using (SqlConnection conn = new SqlConnection(con))
            {
                SqlCommand comm = new SqlCommand(querySelect, conn);
                conn.Open();
                // Both IDs are typed Int parameters; a value of 0 is queried like any other
                // number.
                comm.Parameters.Add("@OfferID", System.Data.SqlDbType.Int).Value = OfferID;
                comm.Parameters.Add("@ProfileID", System.Data.SqlDbType.Int).Value = ProfileID;
                Entity.UserOffer Offer = new Entity.UserOffer();
                System.Data.SqlClient.SqlDataReader drOut;
                drOut = comm.ExecuteReader();
                while (drOut.Read())
                {
                    if (drOut["UserOfferID"] != System.DBNull.Value)
                        Offer.UserOfferID = Convert.ToInt32(drOut["UserOfferID"]);
                    if (drOut["ProfileID"] != System.DBNull.Value)
                        Offer.ProfileID = Convert.ToInt32(drOut["ProfileID"]);
                    if (drOut["OfferID"] != System.DBNull.Value)
                        Offer.OfferID = Convert.ToInt32(drOut["OfferID"]);
                    // ExpiryDate is copied without being compared to the current time; deciding
                    // whether the offer has lapsed is left to the caller.
                    if (drOut["ExpiryDate"] != System.DBNull.Value)
                        Offer.ExpiryDate = Convert.ToDateTime(drOut["ExpiryDate"]);
                    if (drOut["isExpired"] != System.DBNull.Value)
                        Offer.isExpired = Convert.ToBoolean(drOut["isExpired"]);
                    if (drOut["isActive"] != System.DBNull.Value)
                        Offer.isActive = Convert.ToBoolean(drOut["isActive"]);
                    if (drOut["isDeleted"] != System.DBNull.Value)
                        Offer.isDeleted = Convert.ToBoolean(drOut["isDeleted"]);
                    if (drOut["dateCreated"] != System.DBNull.Value)
                        Offer.dateCreated = Convert.ToDateTime(drOut["dateCreated"]);
                    if (drOut["dateModified"] != System.DBNull.Value)
                        Offer.dateModified = Convert.ToDateTime(drOut["dateModified"]);
                }
                // If several rows share the OfferID and ProfileID pair, the last row read supplies
                // the values.
                return Offer;
            }
        }
        #endregion

        #endregion
    }
}
