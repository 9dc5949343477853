/*
 * Checks that the ToDataTable methods of Admin, Buyer and Deal turn a list into the same table.
 * The table is named after the item type, has one column per public property and one row per item,
 * and stores nulls as DBNull.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace Tests
{
    public class ToDataTableTests
    {
        [Fact]
        public void ListBecomesTableWithColumnPerPropertyAndNullsAsDBNull()
        {
            var items = new List<Entity.UserAddress>
            {
                new Entity.UserAddress { addressID = 7, address = "1 Mall Road", cityID = 3 },
                new Entity.UserAddress { addressID = 8, address = null, cityID = null },
            };
            // The same assertions run against each of the three methods in turn.
            foreach (Func<List<Entity.UserAddress>, DataTable> toDataTable in new Func<List<Entity.UserAddress>, DataTable>[] { DAL.Admin.ToDataTable, DAL.Buyer.ToDataTable, DAL.Deal.ToDataTable })
            {
                DataTable table = toDataTable(items);

                Assert.Equal("UserAddress", table.TableName);
                Assert.Equal(typeof(Entity.UserAddress).GetProperties().Length, table.Columns.Count);
                // cityID can hold null, yet its column type is plain int, so the nullable wrapper
                // is removed.
                Assert.Equal(typeof(int), table.Columns["cityID"].DataType);
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal(7, table.Rows[0]["addressID"]);
                Assert.Equal("1 Mall Road", table.Rows[0]["address"]);
                Assert.Equal(3, table.Rows[0]["cityID"]);
                Assert.Equal(DBNull.Value, table.Rows[1]["address"]);
                // Null in both a reference property and a nullable int becomes DBNull.Value.
                Assert.Equal(DBNull.Value, table.Rows[1]["cityID"]);
            }
        }
    }
}
