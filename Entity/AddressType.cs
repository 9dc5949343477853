/*
 * Pairs an address type name with its integer ID and holds values only.
 */
namespace Entity
{
    public class AddressType
    {
        public string addressType { get; set; }
        public int addressTypeID { get; set; }
    }
}
