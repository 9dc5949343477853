/*
 * Tests the coupon lookups. Raw SQL inserts one coupon and one plain offer. AdminHelper must then
 * find only the coupon by its title, and UserHelper must find a claim on that coupon only for the
 * profile that holds it.
 */
using System;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class AdminHelperTests
    {
        private readonly DatabaseFixture fixture;

        public AdminHelperTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void CouponIsFoundByTitleAndPerUser()
        {
            string con = fixture.ConnectionString;
            // Random suffixes keep the titles unique, so a lookup by title cannot match rows left
            // by earlier runs.
            string coupon = "CPN-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string offer = "OFR-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var start = new DateTime(2024, 3, 1);
            // SCOPE_IDENTITY returns a decimal, so the cast makes Scalar yield an int that can be
            // unboxed below.
            const string insert = "INSERT INTO Profile.tblOffer (SellerID, title, StartDate, EndDate, DiscountPrice, IsCoupin, isActive) VALUES (@seller, @title, @start, @end, @price, @coupon, 1); SELECT CAST(SCOPE_IDENTITY() AS int)";
            int couponID = (int)Db.Scalar(con, insert, ("@seller", 7), ("@title", coupon), ("@start", start), ("@end", start.AddDays(30)), ("@price", 15), ("@coupon", true));
            Db.Scalar(con, insert, ("@seller", 7), ("@title", offer), ("@start", start), ("@end", start.AddDays(30)), ("@price", 20), ("@coupon", false));

            Entity.Offer found = new DAL.Helper.AdminHelper().CheckCouponExist(coupon, con);
            Assert.Equal(couponID, found.OfferID);
            Assert.Equal(coupon, found.title);
            Assert.Equal(15, found.DiscountPrice);
            Assert.Equal(start.AddDays(30), found.EndDate);
            Assert.True(found.IsCoupin);
            // an offer that is not a coupon is not found by its title
            Assert.Equal(0, new DAL.Helper.AdminHelper().CheckCouponExist(offer, con).OfferID);

            // This is derived from the coupon's ID so that each run claims the coupon for a
            // different profile; for example, coupon 12 gives profile 500012.
            int profileID = couponID + 500000;
            var expiry = new DateTime(2024, 4, 1);
            int userOfferID = (int)Db.Scalar(con, "INSERT INTO Profile.UserProfile (ProfileID, OfferID, ExpiryDate, isActive) VALUES (@profile, @offer, @expiry, 1); SELECT CAST(SCOPE_IDENTITY() AS int)",
                ("@profile", profileID), ("@offer", couponID), ("@expiry", expiry));

            Entity.UserOffer used = new DAL.Helper.UserHelper().CheckCouponExist(couponID, profileID, con);
            Assert.Equal(userOfferID, used.UserOfferID);
            Assert.Equal(expiry, used.ExpiryDate);
            Assert.False(used.isExpired);
            // A profile with no claim gets an empty UserOffer whose UserOfferID is 0, not null.
            Assert.Equal(0, new DAL.Helper.UserHelper().CheckCouponExist(couponID, profileID + 1, con).UserOfferID);
        }
    }
}
