using System;
using System.Configuration;
using System.Data;
using DAL.Helper;
using Entity;

// Lists the address types through a stored procedure, then stores an address with the helper
// classes and reads it back. Start the SQL Server stand-in first (see README).
string con = ConfigurationManager.ConnectionStrings["TashConString"].ConnectionString;

DataSet types = await DAL.Lookups.GetAddressTypes();
Console.WriteLine("Address types:");
foreach (DataRow row in types.Tables["rootNode"].Rows)
    Console.WriteLine("  " + row["addressTypeID"] + " " + row["addressType"]);

var helper = new AddressHelper();
var address = new UserAddress { profileID = 1001, addressTypeID = 1, countryID = 1, cityID = 1, postalCode = "54000", address = "12 Canal View" };
helper.InsertAddress(address, con);
Console.WriteLine("Stored address " + address.addressID);

address.address = "14 Canal View";
helper.UpdateAddress(address, con);
UserAddress stored = helper.GetAddressByProfileID(1001, con);
Console.WriteLine("Read back: " + stored.address + ", " + stored.city + " " + stored.postalCode);
