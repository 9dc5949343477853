/*
 * Holds an order ID with a comment and a price kept as a string.
 */
namespace Entity
{
    public class OrderDeliveryAddress
    {
        public string comment { get; set; }
        public int orderID { get; set; }
        public string price { get; set; }
    }
}
