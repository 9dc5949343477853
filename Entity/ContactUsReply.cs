/*
 * Holds a reply text with status, profile and editor IDs; ContactUsIDs and Emails are each one
 * string, not lists.
 */
namespace Entity
{
    public class ContactUsReply
    {
        public string ContactUsIDs { get; set; }
        public string Emails { get; set; }
        public int ProfileID { get; set; }
        public int StatusID { get; set; }
        public int modifiedBy { get; set; }
        public string reply { get; set; }
    }
}
