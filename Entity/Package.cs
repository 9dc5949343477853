/*
 * Holds one package: seller, name, image, price, meal count and date, plus five PackageDetail
 * lists, packageDetails and one per week, all null until assigned. Week one is spelled
 * packageDetailWeek1, while weeks two to four use packageDetailsWeekN, so code that chooses a list
 * by name must match each spelling.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    public class Package
    {
        public string Description { get; set; }
        public string FolderID { get; set; }
        public string Image { get; set; }
        public string Name { get; set; }
        public int? NoOfMeals { get; set; }
        public DateTime? PackageDate { get; set; }
        public int PackageID { get; set; }
        public int? PackageType { get; set; }
        public decimal? Price { get; set; }
        public int SellerID { get; set; }
        public string SellerTitle { get; set; }
        public bool isSubscribed { get; set; }
        public List<PackageDetail> packageDetailWeek1 { get; set; }
        public List<PackageDetail> packageDetails { get; set; }
        public List<PackageDetail> packageDetailsWeek2 { get; set; }
        public List<PackageDetail> packageDetailsWeek3 { get; set; }
        public List<PackageDetail> packageDetailsWeek4 { get; set; }
    }
}
