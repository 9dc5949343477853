/*
 * Looks up a coupon offer by its title and maps the matching row onto an Offer entity. The method
 * opens its own SqlConnection from the passed connection string, runs a parameterised query
 * limited to rows flagged IsCoupin = 1, and copies each non-DBNull column into the result.
 */
using System;
using System.Linq;
using System.Data;
using Entity;
using System.Data.SqlClient;
namespace DAL.Helper
{
    public class AdminHelper
    {
        public AdminHelper()
        {

        }
        /// <summary>
        /// Never returns null: when no row matches, the Offer comes back with every field at its
        /// default, so callers must inspect a field such as OfferID to tell a hit from a miss. If
        /// several coupon rows share the title, the loop overwrites field by field and the last row
        /// read wins for each non-null column.
        /// </summary>
        public Offer CheckCouponExist(string Coupon,string con)
        {
            string queryString = "select * from Profile.tblOffer where IsCoupin = 1 and title = @Coupon";
            using (SqlConnection connection = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(queryString, connection);
                connection.Open();
                // A null coupon is turned into DBNull.Value, because ADO.NET does not send a
                // parameter whose Value is a C# null.
                command.Parameters.Add("@Coupon", SqlDbType.NVarChar).Value = (object)Coupon ?? DBNull.Value;
                Offer offer = new Offer();
                SqlDataReader reader = command.ExecuteReader();
               
                while (reader.Read())
                {
                    if (!(reader["offerID"] == DBNull.Value))
                    {
                        offer.OfferID = Convert.ToInt32(reader["OfferID"]);
                    }
                    if (!(reader["OfferTypeID"] == DBNull.Value))
                    {
                        offer.OfferTypeID = Convert.ToInt32(reader["OfferTypeID"]);
                    }
                    if (!(reader["SellerID"] == DBNull.Value))
                    {
                        offer.SellerID = Convert.ToInt32(reader["SellerID"]);
                    }
                    // StartDate, EndDate and Duration are copied as stored; no date-range or
                    // active check is made here, so an expired or inactive coupon is still
                    // returned.
                    if (!(reader["StartDate"] == DBNull.Value))
                    {
                        offer.StartDate = Convert.ToDateTime(reader["StartDate"]);
                    }
                    if (!(reader["EndDate"] == DBNull.Value))
                    {
                        offer.EndDate = Convert.ToDateTime(reader["EndDate"]);
                    }
                    if (!(reader["IsCoupin"] == DBNull.Value))
                    {
                        offer.IsCoupin = Convert.ToBoolean(reader["IsCoupin"]);
                    }
                    if (!(reader["Duration"] == DBNull.Value))
                    {
                        offer.Duration = Convert.ToInt32(reader["Duration"]);
                    }
                    if (!(reader["title"] == DBNull.Value))
                    {
                        offer.title = Convert.ToString(reader["title"]);
                    }
                    if (!(reader["Description"] == DBNull.Value))
                    {
                        offer.Description = Convert.ToString(reader["Description"]);
                    }
                    if (!(reader["DiscountPrice"] == DBNull.Value))
                    {
                        offer.DiscountPrice = Convert.ToInt32(reader["DiscountPrice"]);
                    }
                    if (!(reader["isActive"] == DBNull.Value))
                    {
                        offer.isActive = Convert.ToBoolean(reader["isActive"]);
                    }
                    if (!(reader["isDeleted"] == DBNull.Value))
                    {
                        offer.isDeleted = Convert.ToBoolean(reader["isDeleted"]);
                    }
                    if (!(reader["dateCreated"] == DBNull.Value))
                    {
                        offer.dateCreated = Convert.ToDateTime(reader["dateCreated"]);
                    }
                    if (!(reader["dateModified"] == DBNull.Value))
                    {
                        offer.dateModified = Convert.ToDateTime(reader["dateModified"]);
                    }
                } 
                return offer;
            }

        }
    }
}
