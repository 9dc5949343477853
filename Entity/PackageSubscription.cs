using System;

namespace Entity
{
    /// <summary>
    /// Links a profile to a nullable PackageID between start and end dates, with active and deleted
    /// flags.
    /// </summary>
    public class PackageSubscription
    {
        public DateTime EndDate { get; set; }
        public int? PackageID { get; set; }
        public int PackageSubscriptionID { get; set; }
        public int ProfileID { get; set; }
        public DateTime StartDate { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
    }
}
