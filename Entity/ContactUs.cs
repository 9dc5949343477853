/*
 * Holds one message: its integer ID, the sender's email, name and phone, and the query text.
 */
namespace Entity
{
    public class ContactUs
    {
        public int contactUsID { get; set; }
        public string email { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string query { get; set; }
    }
}
