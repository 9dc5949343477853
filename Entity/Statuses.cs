/*
 * Pairs a status ID with its name and holds values only.
 */
namespace Entity
{
    public class Statuses
    {
        public int statusID { get; set; }
        public string statusName { get; set; }
    }
}
