/*
 * Holds one gallery entry: a filename and title, deal, meal, seller and type IDs, and active and
 * deleted flags; unset IDs read 0.
 */
namespace Entity
{
    public class Gallery
    {
        public int dealID { get; set; }
        public string filename { get; set; }
        public int galleryID { get; set; }
        public int galleryTypeID { get; set; }
        public int mealID { get; set; }
        public int sellerID { get; set; }
        public string title { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
    }
}
