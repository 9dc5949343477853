/*
 * Holds a subcategory's fields with the categoryID it points to and creator and modifier IDs;
 * unset ints read 0.
 */
namespace Entity
{
    public class SubCategory
    {
        public int categoryID { get; set; }
        public int createdBy { get; set; }
        public string description { get; set; }
        public bool isActive { get; set; }
        public int modifiedBy { get; set; }
        public string name { get; set; }
        public int subCategoryID { get; set; }
    }
}
