/*
 * Covers PackageHelper for both sides of a meal-package service. A seller creates, edits, pages
 * and deletes packages and their weekly day plans. A buyer searches packages and manages a
 * subscription. Package rows are checked field by field after each write, including a nullable
 * date and price that can be cleared. Day plans store meal ids as comma-separated text per meal
 * time, and reads return the matching meal titles. Names carry GUID fragments and each test
 * creates its own seller, so lists and counts see only that test's packages.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class PackageHelperTests
    {
        private readonly DatabaseFixture fixture;

        public PackageHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void SellerPlansEditsAndDeletesPackages()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.PackageHelper();
            var meals = new DAL.Helper.MealHelper();
            string shop = Unique("Shop");
            int seller = Sellers.Add(con, shop);
            string daal = Unique("Daal"), kheer = Unique("Kheer");
            int m1 = meals.InsertMeal(new Entity.Meal { profileID = seller, title = daal, TimeFromString = "09:00", TimeToString = "21:00" }, con).Value;
            int m2 = meals.InsertMeal(new Entity.Meal { profileID = seller, title = kheer, TimeFromString = "09:00", TimeToString = "21:00" }, con).Value;
            var package = new Entity.Package { SellerID = seller, PackageType = 2, NoOfMeals = 3, Name = Unique("Month"), Description = "Four weeks", PackageDate = DateTime.Today, Price = 1500.50m, Image = "plan.png" };
            // InsertPackage returns a nullable id, and .Value throws if none came back.
            int id = helper.InsertPackage(package, con).Value;

            Entity.Package read = helper.GetPackageByID(id, con);
            Assert.Equal(id, read.PackageID);
            Assert.Equal(seller, read.SellerID);
            Assert.Equal(2, read.PackageType);
            Assert.Equal(3, read.NoOfMeals);
            Assert.Equal(package.Name, read.Name);
            Assert.Equal("Four weeks", read.Description);
            Assert.Equal(1500.50m, read.Price);
            Assert.Equal(DateTime.Today, read.PackageDate);
            // The read adds the seller's shop title and a folder name made of the word folder
            // followed by the seller id.
            Assert.Equal(shop, read.SellerTitle);
            Assert.Equal("folder" + seller, read.FolderID);
            Assert.Equal("plan.png", read.Image);

            package.PackageID = id;
            package.Name = Unique("Week");
            package.NoOfMeals = 5;
            package.Price = 1600m;
            // UpdatePackage finds its row by the PackageID copied onto the object above.
            helper.UpdatePackage(package, con);
            read = helper.GetPackageByID(id, con);
            Assert.Equal(package.Name, read.Name);
            Assert.Equal(5, read.NoOfMeals);
            Assert.Equal(1600m, read.Price);
            package.PackageDate = null;
            package.Price = null;
            // Setting date and price to null and updating clears both, so the update writes nulls
            // rather than skipping them.
            helper.UpdatePackage(package, con);
            read = helper.GetPackageByID(id, con);
            Assert.Null(read.PackageDate);
            Assert.Null(read.Price);

            int other = helper.InsertPackage(new Entity.Package { SellerID = seller, Name = "Snacks", PackageDate = DateTime.Today.AddDays(1) }, con).Value;
            // Ids are sorted before comparing because only membership is checked here.
            Assert.Equal(new[] { id, other }, helper.ListPackageBySellerID(seller, con).Select(p => p.PackageID).OrderBy(i => i));
            Assert.Equal(2, helper.PackagesCount(seller, con));
            // Packages takes a page number and then a page size; pages 1 and 2 of size 1 return id
            // and then other.
            Assert.Equal(id, Assert.Single(helper.Packages(seller, con, 1, 1)).PackageID);
            Entity.Package second = Assert.Single(helper.Packages(seller, con, 2, 1));
            Assert.Equal(other, second.PackageID);
            // A package inserted without a PackageType reads back as type 1.
            Assert.Equal(1, second.PackageType);

            // MealTime fields hold meal ids as comma-separated text, and Week is what the filtered
            // read below selects on.
            var monday = new Entity.PackageDetail { PackageID = id, Week = 1, Day = "Monday", MealTime1 = m1 + "," + m2, MealTime2 = m2.ToString() };
            monday.PackageDetailID = helper.InsertPackageDetail(monday, con).Value;
            int tuesday = helper.InsertPackageDetail(new Entity.PackageDetail { PackageID = id, Week = 2, Day = "Tuesday", MealTime5 = m1.ToString() }, con).Value;
            // Without a week the read lists every detail of the package; with week 1, only the
            // Monday detail.
            Assert.Equal(new[] { monday.PackageDetailID, tuesday }, helper.LisPackageDetailByPackageID(id, con).Select(d => d.PackageDetailID).OrderBy(i => i));
            Entity.PackageDetail day = Assert.Single(helper.LisPackageDetailByPackageID(id, 1, con));
            Assert.Equal("Monday", day.Day);
            // Every title is followed by a comma, so ids m1,m2 read as daal,kheer, and a meal time
            // with no ids reads as empty text.
            Assert.Equal(daal + "," + kheer + ",", day.MealTime1Title);
            Assert.Equal(kheer + ",", day.MealTime2Title);
            Assert.Equal("", day.MealTime3Title);
            Assert.Equal(daal + ",", helper.LisPackageDetailByPackageID(id, con).Single(d => d.PackageDetailID == tuesday).MealTime5Title);

            monday.Day = "Friday";
            monday.MealTime2 = m1.ToString();
            // Updating a detail rewrites its day and meal ids, and the titles follow the new ids.
            helper.UpdatePackageDetail(monday, con);
            day = Assert.Single(helper.LisPackageDetailByPackageID(id, 1, con));
            Assert.Equal("Friday", day.Day);
            Assert.Equal(daal + ",", day.MealTime2Title);

            Assert.True(helper.DeletePackage(id, con));
            // A deleted package reads back as an object with PackageID 0, not as null.
            Assert.Equal(0, helper.GetPackageByID(id, con).PackageID);
            // Paging and counting no longer see the deleted package.
            Assert.Equal(other, Assert.Single(helper.Packages(seller, con, 1, 10)).PackageID);
            Assert.Equal(1, helper.PackagesCount(seller, con));
        }

        [Fact]
        public void BuyerFindsPackagesAndSubscribes()
        {
            string con = fixture.ConnectionString;
            var helper = new DAL.Helper.PackageHelper();
            string term = Unique("Zp");
            int seller = Sellers.Add(con, Unique("Shop"));
            // Adds a dated package for this seller whose name starts with the shared search term.
            Func<int, string, decimal, int> add = (type, name, price) => helper.InsertPackage(new Entity.Package { SellerID = seller, PackageType = type, Name = term + name, Price = price, PackageDate = DateTime.Today }, con).Value;
            int lunch = add(1, " Lunch", 1000m);
            int dinner = add(1, " Dinner", 1000.40m);
            int plan = add(2, " Plan", 2000m);
            int buyer = Sellers.AddUser(con, "Sara", Unique("B"));

            var subscription = new Entity.PackageSubscription { ProfileID = buyer, PackageID = lunch, StartDate = DateTime.Today.AddDays(-1), EndDate = DateTime.Today.AddDays(30) };
            // The insert also writes the new id into the subscription object, as the next
            // assertion checks.
            int subscriptionID = helper.InsertPackageSubscription(subscription, con).Value;
            Assert.Equal(subscriptionID, subscription.PackageSubscriptionID);
            Entity.PackageSubscription listed = Assert.Single(helper.SubscribedPackagesByProfileID(buyer, con));
            Assert.Equal(subscriptionID, listed.PackageSubscriptionID);
            Assert.Equal(lunch, listed.PackageID);
            Assert.Equal(DateTime.Today.AddDays(30), listed.EndDate);
            Entity.PackageSubscription byIDs = helper.SubscribedPackageByIDs(buyer, lunch, con);
            Assert.Equal(subscriptionID, byIDs.PackageSubscriptionID);
            Assert.Equal(DateTime.Today.AddDays(-1), byIDs.StartDate);
            Assert.True(byIDs.isActive);

            // The term is searched in upper case and the mixed-case names still match, so the
            // search ignores case.
            string search = term.ToUpper();
            // Arguments are search text, minimum and maximum price, package type, page number,
            // page size, connection and the profile whose subscriptions set isSubscribed; null or
            // empty bounds apply no price limit.
            var found = helper.PackageList(search, null, null, 1, 1, 10, con, buyer);
            Assert.Equal(new[] { lunch, dinner }, found.Select(p => p.PackageID).OrderBy(i => i));
            Assert.True(found.Single(p => p.PackageID == lunch).isSubscribed);
            Assert.False(found.Single(p => p.PackageID == dinner).isSubscribed);
            Assert.Equal(2, helper.PackageListCount(search, null, null, 1, con));
            // With bounds 1000 and 5000, the package priced exactly 1000 is left out and the one
            // at 1000.40 is kept.
            Assert.Equal(dinner, Assert.Single(helper.PackageList(search, "1000", "5000", 1, 1, 10, con, 0)).PackageID);
            Assert.Equal(1, helper.PackageListCount(search, "1000", "5000", 1, con));
            Entity.Package mealPlan = Assert.Single(helper.PackageList(search, "", "", 2, 1, 10, con, 0));
            Assert.Equal(plan, mealPlan.PackageID);
            // A package with no details has an empty week-1 list, not null.
            Assert.Empty(mealPlan.packageDetailWeek1);
            // Page 2 of size 1 over the two type-1 packages holds one row.
            Assert.Single(helper.PackageList(search, "", "", 1, 2, 1, con, 0));

            subscription.EndDate = DateTime.Today.AddDays(-1);
            helper.UpdatePackageSubscription(subscription, con);
            Assert.Equal(DateTime.Today.AddDays(-1), helper.SubscribedPackageByIDs(buyer, lunch, con).EndDate);
            // An end date of yesterday keeps the subscription row but clears isSubscribed in the
            // list.
            Assert.False(helper.PackageList(search, "", "", 1, 1, 10, con, buyer).Single(p => p.PackageID == lunch).isSubscribed);

            int buyer2 = Sellers.AddUser(con, "Omar", Unique("B"));
            // Moving the subscription to another profile takes it out of the first profile's list.
            helper.UpdatePackageSubscriptionProfileID(subscriptionID, buyer2, con);
            Assert.Empty(helper.SubscribedPackagesByProfileID(buyer, con));
            Assert.Equal(lunch, Assert.Single(helper.SubscribedPackagesByProfileID(buyer2, con)).PackageID);
        }
    }
}
