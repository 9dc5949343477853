/*
 * Pairs a subscription ID with an email string and holds values only.
 */
namespace Entity
{
    public class SubscriptionEmail
    {
        public int SubscriptionID { get; set; }
        public string email { get; set; }
    }
}
