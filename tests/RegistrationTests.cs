/*
 * Checks client sign-up and profile saving through the async registration, seller, login and order
 * DAL calls. Each test signs up a fresh account with a random email, then saves profile sections
 * and reads them back. A seller fills personal, work, shop and account info in separate calls,
 * each returning the profile id, and a buyer saves personal info with one typed address. The buyer
 * test also checks that saving the profile again replaces the address of that type while a
 * delivery address added on its own is kept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using DAL.Helper;
using Entity;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class RegistrationTests
    {
        private readonly DatabaseFixture fixture;

        public RegistrationTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// JoinAllano creates the account, the bool chooses seller or buyer, and the returned
        /// profile id is used by every later call.
        /// </summary>
        private static async Task<(string email, int profileID)> SignUp(bool isSeller)
        {
            string email = Guid.NewGuid().ToString("N").Substring(0, 10) + "@client.test";
            int profileID = await DAL.ClientRegistration.JoinAllano(email, null, "pa55", isSeller, Guid.NewGuid().ToString(), false, false, null);
            return (email, profileID);
        }

        [Fact]
        public async Task SellerCompletesAndReadsTheirProfile()
        {
            var (_, profileID) = await SignUp(true);
            var seller = new Entity.Seller
            {
                profileID = profileID, countryID = 1, firstName = "Sana", lastName = "Khan",
                profile = new User { mobile = "0300-1112223", phoneNumber = "042-3334445", titleID = 2 },
                workPhone = "111", SecondaryPhone = "222",
                address = new UserAddress { cityID = 1, postalCode = "54000", address = "1 Mall Road" },
                lineAddress = "Pickup gate", displayTitle = "Sana's Kitchen", NICNumber = "35202-1", bankName = "First Bank",
            };

            // Personal info comes from the nested profile and address objects, and the read
            // returns it as a rootNode table plus a separate address table.
            Assert.Equal(profileID, await DAL.ClientRegistration.AddEditSellerPersonalInfo(seller));
            DataSet personal = await DAL.Seller.GetSellerPersonalInfo(profileID);
            DataRow root = personal.Tables["rootNode"].Rows[0];
            Assert.Equal("0300-1112223", root["mobile"]);
            Assert.Equal("042-3334445", root["phoneNumber"]);
            Assert.Equal("Sana's Kitchen", root["displayTitle"]);
            Assert.Equal("1 Mall Road", personal.Tables["address"].Rows[0]["address"]);

            seller.nationality = "PK";
            seller.offerDelivery = true;
            seller.deliveryRange = "5";
            // Work, shop and account info are separate saves of the same object, and each returns
            // the profile id.
            Assert.Equal(profileID, await DAL.ClientRegistration.AddEditSellerWorkInfo(seller));
            seller.description = "Home cooked meals";
            seller.logo = "logo1.png";
            Assert.Equal(profileID, await DAL.ClientRegistration.AddEditSellerInfo(seller));
            seller.accountTitle = "Sana Khan";
            seller.accountNumber = "PK00-123";
            Assert.Equal(profileID, await DAL.ClientRegistration.AddEditSellerAccInfo(seller));
            // UpdateLogo returns 1, and the later work-info read shows the new logo in place of
            // the one saved with the shop info.
            Assert.Equal(1, await DAL.Seller.UpdateLogo(profileID, "logo2.png"));

            DataRow work = (await DAL.Seller.GetSellerWorkInfo(profileID)).Tables["rootNode"].Rows[0];
            Assert.Equal("PK", work["nationality"]);
            Assert.Equal(true, work["offerDelivery"]);
            Assert.Equal("Home cooked meals", work["description"]);
            Assert.Equal("logo2.png", work["logo"]);
            DataRow account = (await DAL.Seller.GetSellerAccountInfo(profileID)).Tables["rootNode"].Rows[0];
            Assert.Equal("Sana Khan", account["accountTitle"]);
            Assert.Equal("PK00-123", account["accountNumber"]);
            // The bank name was saved with the personal info yet is read back with the account
            // info.
            Assert.Equal("First Bank", account["bankName"]);
        }

        [Fact]
        public async Task BuyerSavesProfileAndAnAddressOfATypeReplacesTheOldOne()
        {
            var (email, profileID) = await SignUp(false);
            var buyer = new Client
            {
                profileID = profileID, countryID = 1, firstName = "Bilal", lastName = "Ahmed", mobile = "0321-5556667",
                titleID = 1, genderID = 1, maritalStatusID = 1, DOB = new DateTime(1990, 1, 2),
                addressList = new List<UserAddress> { new UserAddress { addressTypeID = 1, countryID = 1, cityID = 1, postalCode = "54000", address = "12 Canal View" } },
            };

            Assert.Equal(profileID, await DAL.ClientRegistration.SaveBuyerInfo(buyer));
            // The login lookup by email returns the saved names in its Profile table.
            DataRow user = (await DAL.Login.GetUserByEmail(email)).Tables["Profile"].Rows[0];
            Assert.Equal("Bilal", user["firstName"]);
            Assert.Equal("0321-5556667", user["mobile"]);
            // AddressHelper is synchronous and needs the fixture's connection string.
            Assert.Equal("12 Canal View", new AddressHelper().GetAddressByProfileID(profileID, fixture.ConnectionString).address);

            // A delivery address added at checkout stays when the profile's Home address is replaced.
            await DAL.Order.AddBuyerDeliveryAddress(new UserAddress { profileID = profileID, countryID = 1, address = "3 Mall Road" });
            // Changing the type-1 address and saving again replaces that address rather than
            // adding a second one.
            buyer.addressList[0].address = "14 Canal View";
            Assert.Equal(profileID, await DAL.ClientRegistration.SaveBuyerInfo(buyer));
            DataTable current = (await DAL.Order.GetBuyerAddress(profileID)).Tables["rootNode"];
            // The buyer's addresses are exactly the replaced typed address and then the delivery
            // address, in that order.
            Assert.Equal(new[] { "14 Canal View", "3 Mall Road" }, current.Rows.Cast<DataRow>().Select(r => (string)r["address"]));
        }
    }
}
