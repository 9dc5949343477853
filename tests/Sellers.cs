/*
 * Insert users and sellers directly with parameterized SQL and return each new profileID read from
 * SCOPE_IDENTITY. Add calls AddUser first and uses the id it returns for the seller row, which is
 * active and has a folder named "folder" plus that id. The email is the last name at mail.test, so
 * reusing a last name reuses the email.
 */
using System;

namespace Tests
{
    /// <summary>Users and sellers for the DAL.Helper tests, written with plain parameterized SQL.</summary>
    static class Sellers
    {
        public static int AddUser(string con, string firstName, string lastName, string photo = "")
        {
            return Convert.ToInt32(Db.Scalar(con, "INSERT INTO [Profile].[tblUser] (firstName, lastName, email, profilePhoto, countryID, isActive) VALUES (@f, @l, @e, @p, 1, 1); SELECT SCOPE_IDENTITY()",
                ("@f", firstName), ("@l", lastName), ("@e", lastName + "@mail.test"), ("@p", photo)));
        }

        public static int Add(string con, string title)
        {
            int profileID = AddUser(con, "Chef", title);
            Db.Scalar(con, "INSERT INTO [Profile].[tblSeller] (profileID, displayTitle, FolderID, isActive) VALUES (@p, @t, @f, 1)",
                ("@p", profileID), ("@t", title), ("@f", "folder" + profileID));
            return profileID;
        }
    }
}
