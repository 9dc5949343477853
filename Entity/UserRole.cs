/*
 * Links a nullable profile ID to a nullable role ID.
 */
namespace Entity
{
    public class UserRole
    {
        public int? profileID { get; set; }
        public int? roleID { get; set; }
        public int userRoleID { get; set; }
    }
}
