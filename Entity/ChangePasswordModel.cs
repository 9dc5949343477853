/*
 * Pairs a profile ID with a password string and holds values only.
 */
namespace Entity
{
    public class ChangePasswordModel
    {
        public string password { get; set; }
        public int profileID { get; set; }
    }
}
