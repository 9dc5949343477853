/*
 * Synchronous ADO.NET access to address data: reading address-type lookups, reading one user's
 * address joined with its city name, and inserting or updating that address. Unlike the static
 * async classes, each method takes the connection string as an argument, opens its own
 * SqlConnection inside a using block and runs inline SQL. Reads copy a column onto an entity
 * property only when the value is not DBNull, so null columns leave the property at its default.
 * The constructor does nothing, and an instance carries no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Entity;
using System.Data.SqlClient;

namespace DAL.Helper
{
    public class AddressHelper
    {
        public AddressHelper()
        {

        }
        /// <summary>
        /// Reads every address type whose isDeleted is 0 and returns one AddressType per row, in
        /// the order the reader yields them; no rows gives an empty list, not null.
        /// </summary>
        public  List<AddressType> GetAddressTypes(string con)
        {
            string queryString = "select * from Lookup.tblAddressType where isDeleted = 0";
            using (SqlConnection connection = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(queryString, connection);
                connection.Open();
                List<AddressType> addressTypes = new List<AddressType>();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    AddressType addressTypesData = new AddressType();
                    if (!(reader["addressTypeID"] == DBNull.Value))
                    {
                        addressTypesData.addressTypeID = Convert.ToInt32(reader["addressTypeID"]);
                    }
                    if (!(reader["addressType"] == DBNull.Value))
                    {
                        addressTypesData.addressType = Convert.ToString(reader["addressType"]);
                    }                    
                    addressTypes.Add(addressTypesData);
                }
                return addressTypes;
            }

        }
        /// <summary>
        /// Returns a single UserAddress even if several rows match: each row overwrites the fields
        /// it has non-null values for, so later rows win, and a null in a later row keeps the
        /// earlier value. With no matching rows the result is a new, unfilled UserAddress rather
        /// than null.
        /// </summary>
        public UserAddress GetAddressByProfileID(int profileID,string con)
        {
            // The integer profileID is formatted straight into the SQL text; the left join keeps
            // the address row when no city matches, in which case the city column is DBNull and
            // address.city stays unset.
            string queryString = string.Format("select * from [Profile].[tblUserAddress] a left join lookup.tblcity c on a.cityID = c.CityID where profileID = {0}", profileID);
            using (SqlConnection connection = new SqlConnection(con))
            {
                SqlCommand command = new SqlCommand(queryString, connection);
                connection.Open();
                UserAddress address = new UserAddress();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    if (!(reader["addressID"] == DBNull.Value))
                    {
                        address.addressID = Convert.ToInt32(reader["addressID"]);
                    }
                    if (!(reader["profileID"] == DBNull.Value))
                    {
                        address.profileID = Convert.ToInt32(reader["profileID"]);
                    }
                    if (!(reader["addressTypeID"] == DBNull.Value))
                    {
                        address.addressTypeID = Convert.ToInt32(reader["addressTypeID"]);
                    }
                    if (!(reader["countryID"] == DBNull.Value))
                    {
                        address.countryID = Convert.ToInt32(reader["countryID"]);
                    }                    
                    if (!(reader["cityID"] == DBNull.Value))
                    {
                        address.cityID = Convert.ToInt32(reader["cityID"]);
                    }                    
                    if (!(reader["postalCode"] == DBNull.Value))
                    {
                        address.postalCode = Convert.ToString(reader["postalCode"]);
                    }                    
                    if (!(reader["address"] == DBNull.Value))
                    {
                        address.address = Convert.ToString(reader["address"]);
                    }                    
                    if (!(reader["city"] == DBNull.Value))
                    {
                        address.city = Convert.ToString(reader["city"]);
                    }                    
                    if (!(reader["isActive"] == DBNull.Value))
                    {
                        address.isActive = Convert.ToBoolean(reader["isActive"]);
                    }
                    if (!(reader["isDeleted"] == DBNull.Value))
                    {
                        address.isDeleted = Convert.ToBoolean(reader["isDeleted"]);
                    }
                }
                return address;
            }

        }
        /// <summary>
        /// Inserts one address row and writes the new identity back into address.addressID, so the
        /// caller's object is changed in place.
        /// </summary>
        public void InsertAddress(UserAddress address, string connectionString)
        {
            string queryString = "INSERT INTO [Profile].[tblUserAddress] ([addressTypeID] ,[profileID],[countryID],[cityID],[postalCode] ,[address] ,[dateCreated])";
            // Appending Select scope_identity() in the same batch makes ExecuteScalar return the
            // identity created by this insert, which Convert.ToInt32 then turns into an int.
            queryString += " VALUES (@addressTypeID,@profileID,@countryID,@cityID,@postalCode,@address,@dateCreated); Select scope_identity()";
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(queryString, connection);
                connection.Open();
                // Missing values get fixed defaults: a null addressTypeID becomes 1, null profile,
                // country and city IDs become 0, null strings become empty, and a null dateCreated
                // becomes the local DateTime.Now. For example, an address with only profileID 7
                // set is stored with type 1, country 0, city 0 and an empty postal code and
                // address.
                command.Parameters.Add("@addressTypeID", SqlDbType.Int).Value = address.addressTypeID.HasValue ? address.addressTypeID : 1;
                command.Parameters.Add("@profileID", SqlDbType.Int).Value = address.profileID.HasValue? address.profileID : 0;
                command.Parameters.Add("@countryID", SqlDbType.Int).Value = address.countryID.HasValue ? address.countryID : 0; 
                command.Parameters.Add("@cityID", SqlDbType.Int).Value = address.cityID.HasValue ? address.cityID : 0;
                command.Parameters.Add("@postalCode", SqlDbType.NVarChar).Value = address.postalCode !=null? address.postalCode: "";
                command.Parameters.Add("@address", SqlDbType.NVarChar).Value = address.address !=null? address.address: "";
                command.Parameters.Add("@dateCreated", SqlDbType.DateTime).Value = address.dateCreated.HasValue? address.dateCreated: DateTime.Now;
                Object result = command.ExecuteScalar();
                address.addressID = Convert.ToInt32(result);               

            }
        }

        /// <summary>
        /// Updates every address row for the address's profileID, not a single addressID;
        /// dateModified comes from the server's GetDate() and dateCreated is left untouched. A null
        /// profileID becomes 0, so the update then targets rows with profileID 0. The other fields
        /// take the same defaults as in InsertAddress.
        /// </summary>
        public void UpdateAddress(UserAddress address, string connectionString)
        {
            string queryString = "UPDATE [Profile].[tblUserAddress] SET addressTypeID =@addressTypeID,countryID =@countryID,cityID =@cityID,postalCode =@postalCode,address =@address,dateModified =GetDate() Where profileID = @profileID";
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(queryString, connection);
                connection.Open();
                command.Parameters.Add("@addressTypeID", SqlDbType.Int).Value = address.addressTypeID.HasValue ? address.addressTypeID : 1;
                command.Parameters.Add("@profileID", SqlDbType.Int).Value = address.profileID.HasValue ? address.profileID : 0;
                command.Parameters.Add("@countryID", SqlDbType.Int).Value = address.countryID.HasValue ? address.countryID : 0;
                command.Parameters.Add("@cityID", SqlDbType.Int).Value = address.cityID.HasValue ? address.cityID : 0;
                command.Parameters.Add("@postalCode", SqlDbType.NVarChar).Value = address.postalCode != null ? address.postalCode : "";
                command.Parameters.Add("@address", SqlDbType.NVarChar).Value = address.address != null ? address.address : "";
                command.ExecuteNonQuery();

            }
        }
    }
}
