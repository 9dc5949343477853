/*
 * Drives the contact-us data calls through their whole flow: a visitor's query is saved, then
 * replied to, then has its status changed. Each step is read back through the same paged text
 * search. Every query's name carries a random suffix, so the search matches only the rows that
 * test made in the database the "Database" collection shares. The tests expect status 1 to read
 * "New", 3 to read "Replied" and 4 to read "Closed". A status change given a comma-separated list
 * of ids is expected to touch exactly those queries.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Entity;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class ContactUsTests
    {
        public ContactUsTests(DatabaseFixture fixture) { }

        /// <summary>
        /// The first ten hex digits of a new GUID, such as "3f9a0c1b2d", so each run's names
        /// differ.
        /// </summary>
        private static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 10);

        private static async Task<DataRow[]> Find(string text)
        {
            // A page of ten is enough, since no test makes more than three rows with one name.
            var search = new ContactUsSearchModel { SearchedFilterText = text, SortColumn = "name", SortDirection = "asc", PageNumber = 1, PageSize = 10 };
            return (await DAL.ContactUs.GetAllContactUs(search)).Tables["rootNode"].Rows.Cast<DataRow>().ToArray();
        }

        [Fact]
        public async Task QueryIsSavedListedRepliedAndClosed()
        {
            string name = "Sam " + Unique();
            // SaveQuery is expected to report one saved row.
            Assert.Equal(1, await DAL.ContactUs.SaveQuery(new Entity.ContactUs { name = name, email = "sam@mail.test", phone = "0300", query = "Where is my order?" }));

            DataRow row = Assert.Single(await Find(name));
            Assert.Equal("Where is my order?", row["query"]);
            Assert.Equal("New", row["queryStatus"]);
            // The id is kept as text because ContactUsReply takes its ids as one comma-separated
            // string.
            string id = row["contactUsID"].ToString();

            await DAL.ContactUs.SaveReply(new ContactUsReply { ContactUsIDs = id, StatusID = 3, Emails = "sam@mail.test", modifiedBy = 1, reply = "It left today." });
            row = Assert.Single(await Find(name));
            Assert.Equal("It left today.", row["reply"]);
            Assert.Equal("Replied", row["queryStatus"]);

            await DAL.ContactUs.UpdateQueryStatus(new ContactUsReply { ContactUsIDs = id, StatusID = 4, modifiedBy = 1 });
            Assert.Equal("Closed", Assert.Single(await Find(name))["queryStatus"]);
        }

        [Fact]
        public async Task StatusChangeTakesEveryListedQueryAndNoOther()
        {
            string name = "Kim " + Unique();
            for (int i = 0; i < 3; i++)
                await DAL.ContactUs.SaveQuery(new Entity.ContactUs { name = name, email = "kim@mail.test", phone = "0300", query = "Query " + i });
            // All three rows share a name, so sorting by name leaves their order open; sorting by
            // id puts them in creation order.
            DataRow[] rows = (await Find(name)).OrderBy(r => (int)r["contactUsID"]).ToArray();

            // The list "first,third" leaves the middle query out on purpose.
            await DAL.ContactUs.UpdateQueryStatus(new ContactUsReply { ContactUsIDs = rows[0]["contactUsID"] + "," + rows[2]["contactUsID"], StatusID = 2, modifiedBy = 1 });

            var status = (await Find(name)).ToDictionary(r => (int)r["contactUsID"], r => (int)r["queryStatusID"]);
            Assert.Equal(2, status[(int)rows[0]["contactUsID"]]);
            // The skipped query keeps status 1, the status a new query starts with.
            Assert.Equal(1, status[(int)rows[1]["contactUsID"]]);
            Assert.Equal(2, status[(int)rows[2]["contactUsID"]]);
        }
    }
}
