/*
 * Carries username, password, IP address and machine signature strings, unchecked, and holds
 * values only.
 */
namespace Entity
{
    public class LoginRequestModel
    {
        public string IPAddress { get; set; }
        public string machineSignature { get; set; }
        public string password { get; set; }
        public string username { get; set; }
    }
}
