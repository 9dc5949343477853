/*
 * Reads and writes orders between buyers and sellers, their line items, per-order status rows and
 * a pool of order numbers in SQL Server. Every method opens and disposes its own SqlConnection
 * from the connection string the caller passes in. The list methods run one joined query for the
 * orders, then call GetOrderItemsByOrderID for each row, and that method calls the meal, deal and
 * package helpers for an image, so one listing issues several queries per order. Write methods
 * swap nulls for fixed defaults before sending parameters, and the inserts return the new
 * identity. No state is kept between calls, so the caller ties together an order number, an order
 * row, its items and its status rows.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;


namespace DAL.Helper
{
    /// <summary>
    /// Has no fields, so an instance can be shared or created per call; each method works only from
    /// its arguments and the database.
    /// </summary>
    public class OrderHelper
    {


        /// <summary>
        /// Loads one order row with every column of tblOrder. If no row matches, the loop never
        /// runs and the method returns a new Order with default field values rather than null, so a
        /// caller detects a miss by testing a field such as orderID. If several rows matched, the
        /// last one read would win, because each pass overwrites the same object.
        /// </summary>
        public Entity.Order GetOrderByID(int OrderID, string con)
        {
            string strquery = string.Format("select * from [Product].[tblOrder] where orderID = {0}", OrderID);

            using (SqlConnection cnn = new SqlConnection(con))
            {

                SqlCommand cmd = new SqlCommand(strquery, cnn);

                cnn.Open();
                Entity.Order order = new Entity.Order();

                SqlDataReader dr;


                // Columns are then fetched by name; a name the result set lacks makes the reader's
                // indexer throw IndexOutOfRangeException rather than return null.
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // Each column is copied only when it isn't DBNull. A NULL in the database
                    // leaves the Order's default in place, where Convert would otherwise throw
                    // InvalidCastException.
                    if (dr["orderID"] != DBNull.Value)
                    {
                        order.orderID = Convert.ToInt32(dr["orderID"]);
                    }

                    if (dr["orderNumber"] != DBNull.Value)
                    {
                        order.orderNumber = Convert.ToInt32(dr["orderNumber"]);
                    }

                    if (dr["sellerProfileID"] != DBNull.Value)
                    {
                        order.sellerProfileID = Convert.ToInt32(dr["sellerProfileID"]);
                    }

                    if (dr["buyerProfileID"] != DBNull.Value)
                    {
                        order.buyerProfileID = Convert.ToInt32(dr["buyerProfileID"]);
                    }

                    if (dr["deliveryDate"] != DBNull.Value)
                    {
                        order.deliveryDate = Convert.ToDateTime(dr["deliveryDate"]);
                    }

                    if (dr["orderDate"] != DBNull.Value)
                    {
                        order.orderDate = Convert.ToDateTime(dr["orderDate"]);
                    }

                    if (dr["deliveryAddress"] != DBNull.Value)
                    {
                        order.deliveryAddress = Convert.ToString(dr["deliveryAddress"]);
                    }

                    if (dr["quantity"] != DBNull.Value)
                    {
                        order.quantity = Convert.ToInt32(dr["quantity"]);
                    }

                    if (dr["ratingID"] != DBNull.Value)
                    {
                        order.ratingID = Convert.ToInt32(dr["ratingID"]);
                    }

                    if (dr["comment"] != DBNull.Value)
                    {
                        order.comment = Convert.ToString(dr["comment"]);
                    }

                    if (dr["isActive"] != DBNull.Value)
                    {
                        order.isActive = Convert.ToBoolean(dr["isActive"]);
                    }

                    if (dr["isDeleted"] != DBNull.Value)
                    {
                        order.isDeleted = Convert.ToBoolean(dr["isDeleted"]);
                    }

                    if (dr["dateModified"] != DBNull.Value)
                    {
                        order.dateModified = Convert.ToDateTime(dr["dateModified"]);
                    }

                    if (dr["dateCreated"] != DBNull.Value)
                    {
                        order.dateCreated = Convert.ToDateTime(dr["dateCreated"]);
                    }

                    if (dr["orderLastStatusID"] != DBNull.Value)
                    {
                        order.orderLastStatusID = Convert.ToInt32(dr["orderLastStatusID"]);
                    }

                    if (dr["lastStatusDate"] != DBNull.Value)
                    {
                        // The lastStatusDate column fills the LastStatusDate property; InsertOrder
                        // and UpdatExistingOrderStatus set it from the database clock.
                        order.LastStatusDate = Convert.ToDateTime(dr["lastStatusDate"]);
                    }


                    if (dr["recieptNumber"] != DBNull.Value)
                    {
                        order.recieptNumber = Convert.ToString(dr["recieptNumber"]);
                    }

                    if (dr["paymentDone"] != DBNull.Value)
                    {
                        order.paymentDone = Convert.ToBoolean(dr["paymentDone"]);
                    }

                    if (dr["price"] != DBNull.Value)
                    {
                        // price is read as text whatever the column type, and InsertOrder and
                        // UpdateOrder write it back as NVarChar.
                        order.price = Convert.ToString(dr["price"]);
                    }

                    if (dr["PaymentMethodID"] != DBNull.Value)
                    {
                        order.PaymentMethodID = Convert.ToInt32(dr["PaymentMethodID"]);
                    }

                    if (dr["PaymentTypeID"] != DBNull.Value)
                    {
                        order.PaymentTypeID = Convert.ToInt32(dr["PaymentTypeID"]);
                    }

                    // With select * the columns carry their table names; when no exact match
                    // exists, the reader's name lookup falls back to a case-insensitive match, so
                    // PickUpDate and PickUpTime still find columns spelled PickupDate and
                    // PickupTime.
                    if (dr["PickUpDate"] != DBNull.Value)
                    {
                        order.PickUpDate = Convert.ToDateTime(dr["PickUpDate"]);
                    }

                    if (dr["PickUpTime"] != DBNull.Value)
                    {
                        // Only the time of day is kept: the stored value is converted to a
                        // DateTime and formatted with ToShortTimeString, whose layout follows the
                        // current culture, e.g. a stored 14:30 gives "2:30 PM" under en-US.
                        // InsertOrder parses this text back by appending it to today's date.
                        order.PickUpTime = Convert.ToDateTime(dr["PickUpTime"]).ToShortTimeString();
                    }
                }


                return order;
            }
        }



        /// <summary>
        /// Returns one Order per joined row for the buyer, each with its Items filled by a separate
        /// GetOrderItemsByOrderID call. Because the seller and both user joins are inner joins, the
        /// list leaves out any order whose seller has no tblSeller row or whose seller or buyer has
        /// no tblUser row. An unknown buyer gives an empty list.
        /// </summary>
        public List<Entity.Order> BuyerOrders(int buyerID, string con)
        {
            // Lists all orders of one buyer, without paging, newest day first. The seller and
            // buyer names are first and last name joined with a space.
            string strquery = @"select ord.[orderID],ord.OrderNumber,ord.[sellerProfileID],ord.[buyerProfileID],sel.displayTitle,sel.FolderID,pro.firstName +' ' + pro.lastName  seller,buy.firstName +' ' + buy.lastName  buyer,ord.deliveryDate,CONVERT(date, ord.orderDate) as orderDate";

            // ISNULL turns an unrated order's ratingID into 1 and its rating into 0, so these two
            // columns are never DBNull in this result. The 1 matches the default InsertOrder
            // writes for a null ratingID.
            strquery += @",ord.deliveryAddress,ord.[quantity],ISNULL(ord.[ratingID],1) as ratingID,ISNULL(rat.[ratingNumber],0) as rating,ord.[comment],ord.[orderLastStatusID],ord.lastStatusDate,status.[status],ord.[price],ord.[paymentDone],ord.recieptNumber,ord.PaymentMethodID,ord.PaymentTypeID,ord.[isActive],ord.[isDeleted],ord.PickupDate,ord.PickupTime";

            // COUNT(1) OVER() repeats on every row the number of rows matching the WHERE clause.
            strquery += ",Count(1) over() AS TotalRecords ";

            strquery += " FROM [Product].[tblOrder] as ord";
            strquery += " inner join [Profile].[tblSeller] as sel ON sel.profileID=ord.sellerProfileID";
            // The user row joined as pro is matched on the seller's profile ID, so the seller
            // column carries the seller's own name. Under SQL Server's default null handling, a
            // NULL first or last name makes the whole joined name NULL, and the seller or buyer
            // field is then left unset.
            strquery += " inner join [Profile].[tblUser] as pro ON pro.profileID=ord.sellerProfileID" ;
            strquery += " Inner join [Profile].[tblUser] as buy ON buy.profileID=ord.buyerProfileID";
            strquery += " LEFT OUTER join  [Lookup].[tblRating] as rat ON rat.ratingID=ord.ratingID";
            // The sort uses the date-only orderDate alias, so orders placed on the same day come
            // back in no fixed order among themselves.
            strquery += " LEFT OUTER join [Lookup].[tblOrderStatus] as status ON status.orderStatusID=ord.orderLastStatusID where ord.[buyerProfileID] = @buyerID order by orderDate desc";

            using (SqlConnection cnn = new SqlConnection(con))
            {

                SqlCommand cmd = new SqlCommand(strquery, cnn);

                cnn.Open();

                List<Entity.Order> listOrders = new List<Entity.Order>();

                // The buyer ID is sent as a typed parameter, so the query text is the same for
                // every buyer.
                cmd.Parameters.Add("@buyerID", SqlDbType.Int).Value = buyerID;

                SqlDataReader dr;


                // The reader stays open on this connection while each row's item lookup opens
                // connections of its own, so no command shares this connection with the open
                // reader.
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Entity.Order order = new Entity.Order();

                    if (dr["orderID"] != DBNull.Value)
                    {
                        order.orderID = Convert.ToInt32(dr["orderID"]);

                        // Items are loaded only when orderID is present, and orderID.Value cannot
                        // be null here because it was assigned just above.
                        order.Items = GetOrderItemsByOrderID(order.orderID.Value, con);

                    }


                    if (dr["OrderNumber"] != DBNull.Value)
                    {
                        order.orderNumber = Convert.ToInt32(dr["OrderNumber"]);
                    }


                    if (dr["sellerProfileID"] != DBNull.Value)
                    {
                        order.sellerProfileID = Convert.ToInt32(dr["sellerProfileID"]);
                    }

                    if (dr["buyerProfileID"] != DBNull.Value)
                    {
                        order.buyerProfileID = Convert.ToInt32(dr["buyerProfileID"]);
                    }

                    if (dr["displayTitle"] != DBNull.Value)
                    {
                        order.displayTitle = Convert.ToString(dr["displayTitle"]);
                    }

                    // FolderID comes from the seller row and is kept as text whatever its column
                    // type.
                    if (dr["FolderID"] != DBNull.Value)
                    {
                        order.folderID = Convert.ToString(dr["FolderID"]);
                    }

                    if (dr["seller"] != DBNull.Value)
                    {
                        order.seller = Convert.ToString(dr["seller"]);
                    }

                    if (dr["buyer"] != DBNull.Value)
                    {
                        order.buyer = Convert.ToString(dr["buyer"]);
                    }

                    if (dr["deliveryDate"] != DBNull.Value)
                    {
                        order.deliveryDate = Convert.ToDateTime(dr["deliveryDate"]);
                    }

                    if (dr["orderDate"] != DBNull.Value)
                    {
                        // orderDate arrives with no time part because the query converted it to a
                        // date, so the time here is always midnight.
                        order.orderDate = Convert.ToDateTime(dr["orderDate"]);
                    }

                    if (dr["deliveryAddress"] != DBNull.Value)
                    {
                        order.deliveryAddress = Convert.ToString(dr["deliveryAddress"]);
                    }

                    if (dr["quantity"] != DBNull.Value)
                    {
                        order.quantity = Convert.ToInt32(dr["quantity"]);
                    }

                    if (dr["ratingID"] != DBNull.Value)
                    {
                        order.ratingID = Convert.ToInt32(dr["ratingID"]);
                    }

                    if (dr["rating"] != DBNull.Value)
                    {
                        // rate keeps the rating number as text, including the query's 0 fallback
                        // for an order that has no rating row.
                        order.rate = Convert.ToString(dr["rating"]);
                    }

                    if (dr["comment"] != DBNull.Value)
                    {
                        order.comment = Convert.ToString(dr["comment"]);
                    }

                    if (dr["isActive"] != DBNull.Value)
                    {
                        order.isActive = Convert.ToBoolean(dr["isActive"]);
                    }

                    if (dr["isDeleted"] != DBNull.Value)
                    {
                        order.isDeleted = Convert.ToBoolean(dr["isDeleted"]);
                    }

                    if (dr["orderLastStatusID"] != DBNull.Value)
                    {
                        order.orderLastStatusID = Convert.ToInt32(dr["orderLastStatusID"]);
                    }

                    if (dr["status"] != DBNull.Value)
                    {
                        // status is the text from the status lookup; it stays unset when
                        // orderLastStatusID has no lookup row, since that join is a left outer
                        // join.
                        order.status = Convert.ToString(dr["status"]);
                    }

                    if (dr["lastStatusDate"] != DBNull.Value)
                    {
                        order.LastStatusDate = Convert.ToDateTime(dr["lastStatusDate"]);
                    }

                    if (dr["recieptNumber"] != DBNull.Value)
                    {
                        order.recieptNumber = Convert.ToString(dr["recieptNumber"]);
                    }

                    if (dr["paymentDone"] != DBNull.Value)
                    {
                        order.paymentDone = Convert.ToBoolean(dr["paymentDone"]);
                    }

                    if (dr["price"] != DBNull.Value)
                    {
                        order.price = Convert.ToString(dr["price"]);
                    }

                    if (dr["PaymentMethodID"] != DBNull.Value)
                    {
                        order.PaymentMethodID = Convert.ToInt32(dr["PaymentMethodID"]);
                    }

                    if (dr["PaymentTypeID"] != DBNull.Value)
                    {
                        order.PaymentTypeID = Convert.ToInt32(dr["PaymentTypeID"]);
                    }

                    if (dr["PickUpDate"] != DBNull.Value)
                    {
                        order.PickUpDate = Convert.ToDateTime(dr["PickUpDate"]);
                    }

                    if (dr["PickUpTime"] != DBNull.Value)
                    {
                        order.PickUpTime = Convert.ToDateTime(dr["PickUpTime"]).ToShortTimeString();
                    }


                    // Every row read is added, even one whose columns were all NULL, so the list
                    // length equals the number of joined rows.
                    listOrders.Add(order);
                }


                return listOrders;
            }
        }



        /// <summary>
        /// Returns one page of a seller's orders, newest day first, optionally limited to one
        /// country and to recent days, with Items, ItemsString and the buyer's photo filled for
        /// each order. StartIndex is a 1-based page number and PageSize the rows per page.
        /// CountryID 0 or below leaves the country filter out.
        /// </summary>
        public List<Entity.Order> SellerOrders(int SellerID,int CountryID, string con,int StartIndex,int PageSize,int DateFilter)
        {
            string strquery = "select ord.[orderID],ord.OrderNumber,ord.[sellerProfileID],ord.[buyerProfileID],sel.displayTitle,sel.FolderID,pro.firstName +' ' + pro.lastName  seller,buy.firstName +' ' + buy.lastName  buyer,buy.profilephoto,ord.deliveryDate,CONVERT(date, ord.orderDate) as orderDate";

            strquery += @",ord.deliveryAddress,ord.[quantity],ISNULL(ord.[ratingID],1) as ratingID,ISNULL(rat.[ratingNumber],0) as rating,ord.[comment],ord.[orderLastStatusID],ord.lastStatusDate,status.[status],ord.[price],ord.[paymentDone],ord.recieptNumber,ord.PaymentMethodID,ord.PaymentTypeID,ord.[isActive],ord.[isDeleted],ord.PickupDate,ord.PickupTime";

            // Window functions are evaluated before OFFSET and FETCH, so this column holds the
            // total across all pages, not the size of the current page.
            strquery += ",Count(1) over() AS TotalRecords ";

            strquery += " FROM [Product].[tblOrder] as ord";
            strquery += " inner join [Profile].[tblSeller] as sel ON sel.profileID=ord.sellerProfileID";
            strquery += " inner join [Profile].[tblUser] as pro ON pro.profileID=ord.sellerProfileID";
            strquery += " Inner join [Profile].[tblUser] as buy ON buy.profileID=ord.buyerProfileID";
            strquery += " LEFT OUTER join  [Lookup].[tblRating] as rat ON rat.ratingID=ord.ratingID";
            strquery += " LEFT OUTER join [Lookup].[tblOrderStatus] as status ON status.orderStatusID=ord.orderLastStatusID where ord.[sellerProfileID] = @SellerID";
            // The country test is on pro, the seller's user row, so it selects orders by the
            // seller's country, not the buyer's.
            if (CountryID > 0)
                strquery += " and pro.countryID=@pCountryID";
            // GETDATE() minus an integer subtracts whole days, so DateFilter 30 keeps orders placed
            // in the last 30 days, counted from the current time of day. DateFilter 0 or below
            // leaves the date filter out, as in SellerOrdersCount.
            if (DateFilter > 0)
                strquery += " and ord.orderDate > =  GETDATE()-@DateFilter";
            // orderDate in ORDER BY is the SELECT alias, which CONVERT has already reduced to a
            // date, so orders on the same day are kept in a fixed order by their ID.
            strquery += " ORDER BY orderDate DESC, ord.orderID DESC";
            // The offset comes from the page number: StartIndex 3 with PageSize 10 skips 10 * (3 -
            // 1) = 20 rows and returns rows 21 to 30, and StartIndex 1 starts at the first row.
            // StartIndex 0 gives a negative offset, which SQL Server rejects with an error, so
            // callers pass 1 or more.
            strquery += " OFFSET @Take * (@Skip - 1) ROWS FETCH NEXT @Take ROWS ONLY ";

            using (SqlConnection cnn = new SqlConnection(con))
            {

                SqlCommand cmd = new SqlCommand(strquery, cnn);

                cnn.Open();

                List<Entity.Order> listOrders = new List<Entity.Order>();

                cmd.Parameters.Add("@SellerID", SqlDbType.Int).Value = SellerID;

                // @pCountryID and @DateFilter are added even when their clauses were left out of
                // the text; a parameter the text doesn't reference is sent along but has no effect
                // on the result.
                cmd.Parameters.Add("@pCountryID", SqlDbType.BigInt).Value = CountryID;


                // StartIndex is bound to @Skip even though it is a page number, not a row count;
                // the OFFSET expression turns it into rows.
                cmd.Parameters.Add("@Skip", SqlDbType.BigInt).Value = StartIndex;
                cmd.Parameters.Add("@Take", SqlDbType.BigInt).Value = PageSize;
                cmd.Parameters.Add("@DateFilter", SqlDbType.BigInt).Value = DateFilter;
                SqlDataReader dr;


                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Entity.Order order = new Entity.Order();

                    if (dr["orderID"] != DBNull.Value)
                    {
                        order.orderID = Convert.ToInt32(dr["orderID"]);
                        // Each order on the page runs its own item query, and each item may run
                        // image lookups, so one page costs one query for the orders plus at least
                        // one more per order.
                        order.Items = GetOrderItemsByOrderID(order.orderID.Value, con);

                        // ItemsString joins the item titles with a comma and a space in the order
                        // the item query returned them, e.g. titles Soup and Bread give "Soup,
                        // Bread". An order with no live items gives an empty string, and an item
                        // with a null title adds an empty entry.
                        order.ItemsString = string.Join(", ", order.Items.Select(item => item.title));
                    }


                    if (dr["OrderNumber"] != DBNull.Value)
                    {
                        order.orderNumber = Convert.ToInt32(dr["OrderNumber"]);
                    }


                    if (dr["sellerProfileID"] != DBNull.Value)
                    {
                        order.sellerProfileID = Convert.ToInt32(dr["sellerProfileID"]);
                    }

                    if (dr["buyerProfileID"] != DBNull.Value)
                    {
                        order.buyerProfileID = Convert.ToInt32(dr["buyerProfileID"]);
                    }

                    if (dr["displayTitle"] != DBNull.Value)
                    {
                        order.displayTitle = Convert.ToString(dr["displayTitle"]);
                    }

                    if (dr["FolderID"] != DBNull.Value)
                    {
                        order.folderID = Convert.ToString(dr["FolderID"]);
                    }

                    if (dr["seller"] != DBNull.Value)
                    {
                        order.seller = Convert.ToString(dr["seller"]);
                    }

                    if (dr["buyer"] != DBNull.Value)
                    {
                        order.buyer = Convert.ToString(dr["buyer"]);
                    }

                    if (dr["deliveryDate"] != DBNull.Value)
                    {
                        order.deliveryDate = Convert.ToDateTime(dr["deliveryDate"]);
                    }

                    if (dr["orderDate"] != DBNull.Value)
                    {
                        order.orderDate = Convert.ToDateTime(dr["orderDate"]);
                    }

                    if (dr["deliveryAddress"] != DBNull.Value)
                    {
                        order.deliveryAddress = Convert.ToString(dr["deliveryAddress"]);
                    }

                    if (dr["quantity"] != DBNull.Value)
                    {
                        order.quantity = Convert.ToInt32(dr["quantity"]);
                    }

                    if (dr["ratingID"] != DBNull.Value)
                    {
                        order.ratingID = Convert.ToInt32(dr["ratingID"]);
                    }

                    if (dr["rating"] != DBNull.Value)
                    {
                        order.rate = Convert.ToString(dr["rating"]);
                    }

                    if (dr["comment"] != DBNull.Value)
                    {
                        order.comment = Convert.ToString(dr["comment"]);
                    }

                    if (dr["isActive"] != DBNull.Value)
                    {
                        order.isActive = Convert.ToBoolean(dr["isActive"]);
                    }

                    if (dr["isDeleted"] != DBNull.Value)
                    {
                        order.isDeleted = Convert.ToBoolean(dr["isDeleted"]);
                    }

                    if (dr["orderLastStatusID"] != DBNull.Value)
                    {
                        order.orderLastStatusID = Convert.ToInt32(dr["orderLastStatusID"]);
                    }

                    if (dr["status"] != DBNull.Value)
                    {
                        order.status = Convert.ToString(dr["status"]);
                    }

                    if (dr["lastStatusDate"] != DBNull.Value)
                    {
                        order.LastStatusDate = Convert.ToDateTime(dr["lastStatusDate"]);
                    }

                    if (dr["recieptNumber"] != DBNull.Value)
                    {
                        order.recieptNumber = Convert.ToString(dr["recieptNumber"]);
                    }

                    if (dr["paymentDone"] != DBNull.Value)
                    {
                        order.paymentDone = Convert.ToBoolean(dr["paymentDone"]);
                    }

                    if (dr["price"] != DBNull.Value)
                    {
                        order.price = Convert.ToString(dr["price"]);
                    }

                    if (dr["PaymentMethodID"] != DBNull.Value)
                    {
                        order.PaymentMethodID = Convert.ToInt32(dr["PaymentMethodID"]);
                    }

                    if (dr["PaymentTypeID"] != DBNull.Value)
                    {
                        order.PaymentTypeID = Convert.ToInt32(dr["PaymentTypeID"]);
                    }

                    // The SELECT names buy.profilephoto; the reader's case-insensitive fallback
                    // lets profilePhoto find it, so photo holds the buyer's picture, not the
                    // seller's.
                    if (dr["profilePhoto"] != DBNull.Value)
                    {
                        order.photo = Convert.ToString(dr["profilePhoto"]);
                    }

                    if (dr["PickUpDate"] != DBNull.Value)
                    {
                        order.PickUpDate = Convert.ToDateTime(dr["PickUpDate"]);
                    }

                    if (dr["PickUpTime"] != DBNull.Value)
                    {
                        order.PickUpTime = Convert.ToDateTime(dr["PickUpTime"]).ToShortTimeString();
                    }

                    listOrders.Add(order);
                }


                return listOrders;
            }
        }



        /// <summary>
        /// Counts a seller's orders with the same joins and country filter as SellerOrders, giving
        /// the total behind its pages. Each matching row is read and an empty Order is added for
        /// it, so the result is the number of matching rows, taken from the list length rather than
        /// from any column; a seller with no orders gives 0.
        /// </summary>
        public int SellerOrdersCount(int SellerID, int CountryID, string con, int DateFilter)
        {
            string strquery = "select ord.[orderID],ord.OrderNumber,ord.[sellerProfileID],ord.[buyerProfileID],sel.displayTitle,sel.FolderID,pro.firstName +' ' + pro.lastName  seller,buy.firstName +' ' + buy.lastName  buyer,ord.deliveryDate,CONVERT(date, ord.orderDate) as orderDate";

            strquery += @",ord.deliveryAddress,ord.[quantity],ISNULL(ord.[ratingID],1) as ratingID,ISNULL(rat.[ratingNumber],0) as rating,ord.[comment],ord.[orderLastStatusID],ord.lastStatusDate,status.[status],ord.[price],ord.[paymentDone],ord.recieptNumber,ord.PaymentMethodID,ord.PaymentTypeID,ord.[isActive],ord.[isDeleted]";

            strquery += ",Count(1) over() AS TotalRecords ";

            strquery += " FROM [Product].[tblOrder] as ord";
            strquery += " inner join [Profile].[tblSeller] as sel ON sel.profileID=ord.sellerProfileID";
            strquery += " inner join [Profile].[tblUser] as pro ON pro.profileID=ord.sellerProfileID";
            strquery += " Inner join [Profile].[tblUser] as buy ON buy.profileID=ord.buyerProfileID";
            strquery += " LEFT OUTER join  [Lookup].[tblRating] as rat ON rat.ratingID=ord.ratingID";
            strquery += " LEFT OUTER join [Lookup].[tblOrderStatus] as status ON status.orderStatusID=ord.orderLastStatusID where ord.[sellerProfileID] = @SellerID";
            if (CountryID > 0)
                strquery += " and pro.countryID=@pCountryID";
            // This bound differs from SellerOrders: there only the lower bound is applied, so
            // orders dated later than now can make the two totals differ.
            if (DateFilter>0)
                strquery += " and orderDate between GETDATE()-@DateFilter and GETDATE()";

            strquery += " ORDER BY orderDate DESC";

            using (SqlConnection cnn = new SqlConnection(con))
            {

                SqlCommand cmd = new SqlCommand(strquery, cnn);

                cnn.Open();

                List<Entity.Order> listOrders = new List<Entity.Order>();

                cmd.Parameters.Add("@SellerID", SqlDbType.Int).Value = SellerID;

                cmd.Parameters.Add("@pCountryID", SqlDbType.BigInt).Value = CountryID;

                cmd.Parameters.Add("@DateFilter", SqlDbType.BigInt).Value = DateFilter;


                SqlDataReader dr;


                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Entity.Order order = new Entity.Order();
                  
                    listOrders.Add(order);
                }


                return listOrders.Count();
            }
        }


        /// <summary>
        /// Inserts a new order, writes the new identity into order.orderID and returns it. Every
        /// new order starts active and not deleted, with last status ID 1, and with dateModified,
        /// dateCreated and lastStatusDate taken from the database's current time. Nulls in the
        /// entity are replaced by the default on each parameter line, e.g. a null quantity becomes
        /// 0 and a null deliveryAddress an empty string.
        /// </summary>
        public int? InsertOrder(Entity.Order order, string connectionString)
        {

            string query = "INSERT INTO [Product].[tblOrder] (OrderNumber,[sellerProfileID],[buyerProfileID],[deliveryDate],[orderDate],[deliveryAddress],[quantity],[ratingID],[comment],[isActive],[isDeleted],[dateModified],[dateCreated],[recieptNumber],[paymentDone],[price],PaymentMethodID,[PaymentTypeID],[orderLastStatusID],lastStatusDate,PickupDate,PickupTime)";
            // The batch ends with SELECT SCOPE_IDENTITY(), so ExecuteScalar reads the identity
            // created by this INSERT in this scope, not one created by a trigger.
            query += " VALUES (@OrderNumber,@sellerProfileID,@buyerProfileID,@deliveryDate,@orderDate,@deliveryAddress,@quantity,@ratingID,@comment,1,0,getDate(),getDate(),@recieptNumber,@paymentDone,@price,@PaymentMethodID,@PaymentTypeID,1,getDate(),@PickupDate,@PickupTime); Select scope_identity()";
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@OrderNumber", SqlDbType.Int).Value = order.orderNumber;
                // The conditional keeps the boxed nullable value when there is one and 0
                // otherwise, so a missing seller or buyer ID is stored as 0 rather than NULL.
                cmd.Parameters.Add("@sellerProfileID", SqlDbType.Int).Value = order.sellerProfileID==null?0: order.sellerProfileID;
                cmd.Parameters.Add("@buyerProfileID", SqlDbType.Int).Value = order.buyerProfileID == null ? 0 :  order.buyerProfileID;
                // A missing delivery or order date becomes the application server's DateTime.Now,
                // while the audit dates come from the database server's getDate(), so the two
                // clocks can differ.
                cmd.Parameters.Add("@deliveryDate", SqlDbType.DateTime).Value = order.deliveryDate == null ? DateTime.Now: order.deliveryDate;
                cmd.Parameters.Add("@orderDate", SqlDbType.DateTime).Value = order.orderDate == null ? DateTime.Now : order.orderDate;
                cmd.Parameters.Add("@deliveryAddress", SqlDbType.NVarChar).Value = order.deliveryAddress == null ? "" : order.deliveryAddress;
                cmd.Parameters.Add("@quantity", SqlDbType.Int).Value = order.quantity == null ? 0 : order.quantity;
                cmd.Parameters.Add("@ratingID", SqlDbType.Int).Value = order.ratingID == null ? 1 : order.ratingID;
                cmd.Parameters.Add("@comment", SqlDbType.NVarChar).Value = order.comment == null ? "" : order.comment;
                cmd.Parameters.Add("@recieptNumber", SqlDbType.NVarChar).Value = order.recieptNumber == null ? "" : order.recieptNumber;
                cmd.Parameters.Add("@price", SqlDbType.NVarChar).Value = order.price == null ? "" : order.price;
                cmd.Parameters.Add("@paymentDone", SqlDbType.Bit).Value = order.paymentDone == null ? false : order.paymentDone;
                cmd.Parameters.Add("@PaymentMethodID", SqlDbType.Int).Value = order.PaymentMethodID == null ? 0 : order.PaymentMethodID;
                cmd.Parameters.Add("@PaymentTypeID", SqlDbType.Int).Value = order.PaymentTypeID == null ? 0 : order.PaymentTypeID;
                // A PickUpDate left unset (DateTime.MinValue, below the range of SQL datetime) is
                // stored as NULL.
                cmd.Parameters.Add("@PickupDate", SqlDbType.DateTime).Value = order.PickUpDate == DateTime.MinValue ? (object)DBNull.Value : order.PickUpDate;
                // PickupTime is stored as today's date joined to the PickUpTime text, e.g. "2:30
                // PM" becomes today at 14:30. Only the time part matters later, since the readers
                // format it back with ToShortTimeString. The text must parse under the current
                // culture, or Convert.ToDateTime throws FormatException before the insert runs.
                cmd.Parameters.Add("@PickupTime", SqlDbType.DateTime).Value = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + order.PickUpTime);
                object Id = cmd.ExecuteScalar();
                // SCOPE_IDENTITY comes back as a decimal, and Convert.ToInt32 turns it into the
                // int that is stored on the entity and returned.
                order.orderID = Convert.ToInt32(Id);
             
                return Convert.ToInt32(Id);
            }
        }


        /// <summary>
        /// Overwrites the editable columns of the order named by order.orderID and stamps
        /// dateModified. Columns outside the SET list, such as the status fields, isActive,
        /// isDeleted, dateCreated, the receipt number, the payment flag and the pickup values, keep
        /// their stored values. Nulls are replaced as in InsertOrder, so a null orderDate or
        /// deliveryDate is overwritten with the current time rather than left as it was.
        /// </summary>
        public void UpdateOrder(Entity.Order order, string connectionString)
        {
            string query = string.Format("Update [Product].[tblOrder] SET OrderNumber = @OrderNumber,[sellerProfileID]= @sellerProfileID ,[buyerProfileID]=@buyerProfileID ,[deliveryDate]=@deliveryDate ,[orderDate]=@orderDate ,[deliveryAddress]=@deliveryAddress ,[quantity]= @quantity,[ratingID]=@ratingID ,[comment]= @comment,[dateModified]= getdate(),[price]= @price,[PaymentMethodID]= @PaymentMethodID,[PaymentTypeID]= @PaymentTypeID  Where OrderID = '{0}'", order.orderID);
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@OrderNumber", SqlDbType.Int).Value = order.orderNumber;
                cmd.Parameters.Add("@sellerProfileID", SqlDbType.Int).Value = order.sellerProfileID == null ? 0 : order.sellerProfileID;
                cmd.Parameters.Add("@buyerProfileID", SqlDbType.Int).Value = order.buyerProfileID == null ? 0 : order.buyerProfileID;
                cmd.Parameters.Add("@deliveryDate", SqlDbType.DateTime).Value = order.deliveryDate == null ? DateTime.Now : order.deliveryDate;
                cmd.Parameters.Add("@orderDate", SqlDbType.DateTime).Value = order.orderDate == null ? DateTime.Now : order.orderDate;
                cmd.Parameters.Add("@deliveryAddress", SqlDbType.NVarChar).Value = order.deliveryAddress == null ? "" : order.deliveryAddress;
                cmd.Parameters.Add("@quantity", SqlDbType.Int).Value = order.quantity == null ? 0 : order.quantity;
                cmd.Parameters.Add("@ratingID", SqlDbType.Int).Value = order.ratingID == null ? 1 : order.ratingID;
                cmd.Parameters.Add("@comment", SqlDbType.NVarChar).Value = order.comment == null ? "" : order.comment;
                cmd.Parameters.Add("@recieptNumber", SqlDbType.NVarChar).Value = order.recieptNumber == null ? "" : order.recieptNumber;
                cmd.Parameters.Add("@price", SqlDbType.NVarChar).Value = order.price == null ? "" : order.price;
                cmd.Parameters.Add("@paymentDone", SqlDbType.Bit).Value = order.paymentDone == null ? false : order.paymentDone;
                cmd.Parameters.Add("@PaymentMethodID", SqlDbType.Int).Value = order.PaymentMethodID == null ? 0 : order.PaymentMethodID;
                cmd.Parameters.Add("@PaymentTypeID", SqlDbType.Int).Value = order.PaymentTypeID == null ? 0 : order.PaymentTypeID;
                // No row count is returned, so an orderID that matches no row ends the call
                // without any signal.
                cmd.ExecuteNonQuery();

            }
        }

        /// <summary>
        /// Reassigns an order to another buyer and stamps dateModified; no other column changes,
        /// and an OrderID that matches nothing updates no row and raises no error.
        /// </summary>
        public void UpdateBuyerIDInOrder(int OrderID,int BuyerID, string connectionString)
        {
            string query = string.Format("Update [Product].[tblOrder] SET [buyerProfileID]=@buyerProfileID ,[dateModified]= getdate() Where OrderID = '{0}'", OrderID);
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@buyerProfileID", SqlDbType.Int).Value = BuyerID;
                cmd.ExecuteNonQuery();

            }
        }


        /// <summary>
        /// Replaces only the delivery address and dateModified; a null Address is stored as an
        /// empty string, the same way InsertOrder and UpdateOrder treat a null address.
        /// </summary>
        public void UpdateDeliveryAddressInOrder(int OrderID, string Address, string connectionString)
        {
            string query = string.Format("Update [Product].[tblOrder] SET [deliveryAddress]=@Address ,[dateModified]= getdate() Where OrderID = '{0}'", OrderID);
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@Address", SqlDbType.NVarChar).Value = Address == null ? "" : Address;
                cmd.ExecuteNonQuery();

            }
        }





        /// <summary>
        /// Adds one line to an order, writes the new identity into OrderItem.orderItemID and
        /// returns it; the row starts active and not deleted. Missing meal, deal and package IDs
        /// are stored as 0 and a missing isPackage as false, never NULL, so rows written here
        /// always give GetOrderItemsByOrderID a PackageID to pass to its package lookup.
        /// </summary>
        public int? InsertOrderItem(Entity.OrderItem OrderItem, string connectionString)
        {

            string query = "INSERT INTO [Product].[tblOrderItem]([orderID],[mealID],[dealID],[PackageID],[isPackage],[quantity],[comment],[isActive],[isDeleted],[dateModified],[dateCreated],[price],[Weight],title)";
            query += " VALUES (@orderID,@mealID,@dealID,@PackageID,@isPackage,@quantity,@comment,1,0,getdate(),getdate(),@price,@Weight,@title); Select scope_identity()";
            using (SqlConnection con = new SqlConnection(connectionString))
            {

                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@orderID", SqlDbType.Int).Value = OrderItem.orderID;
                cmd.Parameters.Add("@dealID", SqlDbType.Int).Value = OrderItem.dealID == null ? 0 : OrderItem.dealID;
                cmd.Parameters.Add("@mealID", SqlDbType.Int).Value = OrderItem.mealID == null ? 0 : OrderItem.mealID;
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = OrderItem.PackageID == null ? 0 : OrderItem.PackageID;
                cmd.Parameters.Add("@isPackage", SqlDbType.Bit).Value = OrderItem.isPackage ?? false;
                cmd.Parameters.Add("@quantity", SqlDbType.Int).Value = OrderItem.quantity == null ? 0 : OrderItem.quantity;
                cmd.Parameters.Add("@comment", SqlDbType.NVarChar).Value = OrderItem.comment == null ? "" : OrderItem.comment;
                cmd.Parameters.Add("@price", SqlDbType.NVarChar).Value = OrderItem.price == null ? "" : OrderItem.price;
                cmd.Parameters.Add("@Weight", SqlDbType.NVarChar).Value = OrderItem.Weight == null ? "" : OrderItem.Weight;
               
                cmd.Parameters.Add("@title", SqlDbType.NVarChar).Value = OrderItem.title == null ? "" : OrderItem.title;

                object Id = cmd.ExecuteScalar();
                // As in InsertOrder, the identity is written back to the entity before it is
                // returned, so the caller's OrderItem carries its database ID after the call.
                OrderItem.orderItemID = Convert.ToInt32(Id);

                return Convert.ToInt32(Id);
            }
        }

        /// <summary>
        /// Rewrites one item, found by orderItemID, with the same null defaults as InsertOrderItem
        /// and a fresh dateModified. The title isn't in the SET list, so an item keeps the title it
        /// was inserted with; isActive and isDeleted are left as they are too, so this call doesn't
        /// bring back a deleted item.
        /// </summary>
        public void UpdateOrderItem(Entity.OrderItem OrderItem, string connectionString)
        {
            string query = string.Format("Update [Product].[tblOrderItem] SET orderID = @orderID,[dealID]= @dealID ,[mealID]=@mealID ,[quantity]=@quantity ,[comment]=@comment ,[price]=@price ,[Weight]= @Weight,[dateModified]= getdate(),[PackageID]= @PackageID,isPackage= @isPackage  Where OrderItemID = '{0}'", OrderItem.orderItemID);
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@orderID", SqlDbType.Int).Value = OrderItem.orderID;
                cmd.Parameters.Add("@dealID", SqlDbType.Int).Value = OrderItem.dealID == null ? 0 : OrderItem.dealID;
                cmd.Parameters.Add("@mealID", SqlDbType.Int).Value = OrderItem.mealID == null ? 0 : OrderItem.mealID;
                cmd.Parameters.Add("@PackageID", SqlDbType.Int).Value = OrderItem.PackageID == null ? 0 : OrderItem.PackageID;
                cmd.Parameters.Add("@isPackage", SqlDbType.Bit).Value = OrderItem.isPackage ?? false;
                cmd.Parameters.Add("@quantity", SqlDbType.Int).Value = OrderItem.quantity == null ? 0 : OrderItem.quantity;
                cmd.Parameters.Add("@comment", SqlDbType.NVarChar).Value = OrderItem.comment == null ? "" : OrderItem.comment;
                cmd.Parameters.Add("@price", SqlDbType.NVarChar).Value = OrderItem.price == null ? "" : OrderItem.price;
                cmd.Parameters.Add("@Weight", SqlDbType.NVarChar).Value = OrderItem.Weight == null ? "" : OrderItem.Weight;
                
                cmd.ExecuteNonQuery();

            }
        }

        /// <summary>
        /// Marks the item deleted instead of removing the row. GetOrderItemsByOrderID filters on
        /// isdeleted = 0, so the item drops out of order listings and ItemsString while staying in
        /// the table. Repeating the call sets the same flag again with no other effect.
        /// </summary>
        public void DeleteOrderItem(int OrderItemID, string connectionString)
        {
            string query = string.Format("Update [Product].[tblOrderItem] SET Isdeleted = 1  Where OrderItemID = '{0}'", OrderItemID);
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();

                cmd.ExecuteNonQuery();

            }
        }


        /// <summary>
        /// Returns the non-deleted items of one order, each with a photo taken from the meal, deal
        /// or package it refers to. An order with no live items, or an unknown OrderID, gives an
        /// empty list. A new helper is created for each lookup and handed the same connection
        /// string.
        /// </summary>
        public List<Entity.OrderItem> GetOrderItemsByOrderID(int OrderID, string con)
        {
           string strquery = @"SELECT item.[orderItemID],item.[orderID],item.[mealID],item.[dealID],item.[PackageID],item.[isPackage],item.[quantity],item.[comment],item.[isActive],item.[isDeleted],item.[dateModified],item.[dateCreated],item.price,item.Weight,item.title FROM [Product].[tblOrderItem] item";

            // The isdeleted = 0 test hides items removed with DeleteOrderItem; a row whose
            // isdeleted is NULL is excluded too, since NULL = 0 is not true in SQL.
            strquery += " Where item.isdeleted =0 and item.orderID = @OrderID";

            using (SqlConnection cnn = new SqlConnection(con))
            {

                SqlCommand cmd = new SqlCommand(strquery, cnn);

                cnn.Open();

                cmd.Parameters.Add("@OrderID", SqlDbType.Int).Value = OrderID;

                List<Entity.OrderItem> listOrderItems = new List<Entity.OrderItem>();

                SqlDataReader dr;


                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    Entity.OrderItem item = new Entity.OrderItem();


                    if (dr["orderItemID"] != DBNull.Value)
                    {
                        item.orderItemID = Convert.ToInt32(dr["orderItemID"]);
                    }

                    if (dr["orderID"] != DBNull.Value)
                    {
                        item.orderID = Convert.ToInt32(dr["orderID"]);
                    }

                    // photo is set in three steps that can overwrite each other: the meal's first
                    // gallery image, then the deal's first gallery image, then the package image
                    // when isPackage is true. An item with both a meal and a package therefore
                    // shows the package image. A mealID of 0, as InsertOrderItem writes for a
                    // missing meal, still runs the meal gallery lookup, while a dealID of 0 skips
                    // the deal lookup.
                    if (dr["mealID"] != DBNull.Value)
                    {
                        item.mealID = Convert.ToInt32(dr["mealID"]);
                        MealHelper mealhelper = new MealHelper();

                        var Images = mealhelper.GetGalleryByMealID(item.mealID.Value,con);
                        // FirstOrDefault gives null for an empty gallery, and photo then keeps
                        // whatever it held before.
                        var img = Images.FirstOrDefault();
                        if (img != null)
                            item.photo = img.filename;
                    }

                    if (dr["dealID"] != DBNull.Value)
                    {
                        item.dealID = Convert.ToInt32(dr["dealID"]);
                        if (item.dealID>0)
                        {
                            DealHelper dealHelper = new DealHelper();
                            var Images =  dealHelper.ListGalleryByDealID(item.dealID.Value,con);
                            var img = Images.FirstOrDefault();
                            if (img != null)
                                item.photo = img.filename;
                        }
                        
                    }

                    if (dr["PackageID"] != DBNull.Value)
                    {
                        item.PackageID = Convert.ToInt32(dr["PackageID"]);
                    }

                    if (dr["isPackage"] != DBNull.Value)
                    {
                        item.isPackage = Convert.ToBoolean(dr["isPackage"]);
                        PackageHelper packagehelper = new PackageHelper();


                        // A non-null isPackage, even false, makes this call, and PackageID.Value
                        // throws when PackageID is null, so any row with isPackage set needs a
                        // PackageID. Only a package line takes the package's image.
                        var package = packagehelper.GetPackageByID(item.PackageID.Value,con);
                        // isPackage is a nullable bool, so it is compared with == true; false
                        // keeps the photo from the meal or deal step.
                        if (item.isPackage==true)
                            item.photo = package.Image;
                    }

                    if (dr["quantity"] != DBNull.Value)
                    {
                        item.quantity = Convert.ToInt32(dr["quantity"]);
                    }

                    if (dr["comment"] != DBNull.Value)
                    {
                        item.comment = Convert.ToString(dr["comment"]);
                    }

                    if (dr["isActive"] != DBNull.Value)
                    {
                        item.isActive = Convert.ToBoolean(dr["isActive"]);
                    }

                    if (dr["isDeleted"] != DBNull.Value)
                    {
                        item.isDeleted = Convert.ToBoolean(dr["isDeleted"]);
                    }

                    if (dr["dateModified"] != DBNull.Value)
                    {
                        item.dateModified = Convert.ToDateTime(dr["dateModified"]);
                    }

                    if (dr["dateCreated"] != DBNull.Value)
                    {
                        item.dateCreated = Convert.ToDateTime(dr["dateCreated"]);
                    }

                    if (dr["price"] != DBNull.Value)
                    {
                        item.price = Convert.ToString(dr["price"]);
                    }

                    if (dr["Weight"] != DBNull.Value)
                    {
                        item.Weight = Convert.ToString(dr["Weight"]);
                    }

                    if (dr["title"] != DBNull.Value)
                    {
                        item.title = Convert.ToString(dr["title"]);
                    }

                    listOrderItems.Add(item);
                }


                return listOrderItems;
            }
        }


        /// <summary>
        /// Returns the smallest OrderNumber in the lookup table that isn't deleted and has isfree =
        /// 0, or 0 when none qualifies. Nothing here claims the number, so calls made before its
        /// flag is changed with UpdateOrderNumberStatus all return the same value.
        /// </summary>
        public int GetLastOrderNumber(string con)
        {
            string strquery = @"SELECT top 1 [OrderNumber] FROM [Lookup].[tblOrderNumber] where isdeleted = 0 and isfree = 0 order by OrderNumber";

            using (SqlConnection cnn = new SqlConnection(con))
            {

                SqlCommand cmd = new SqlCommand(strquery, cnn);

                cnn.Open();

                int OrderNumber = 0;

                SqlDataReader dr;


                dr = cmd.ExecuteReader();

                // TOP 1 limits the result to one row, so the loop runs at most once and the first
                // number in ascending order is the one returned.
                while (dr.Read())
                {
                    if (dr["OrderNumber"] != DBNull.Value)
                    {
                        OrderNumber = Convert.ToInt32(dr["OrderNumber"]);
                    }
                }


                return OrderNumber;
            }
        }


        /// <summary>
        /// Sets the current status on the order row itself, which the list queries join to the
        /// status lookup for the status text, and stamps both dateModified and lastStatusDate.
        /// Returns true when a row was updated and false for an unknown OrderID. The per-order rows
        /// in Product.tblOrderStatus are not touched; InsertOrderStatus and the UpdateOrderStatus
        /// methods handle those separately.
        /// </summary>
        public bool UpdatExistingOrderStatus(int OrderID, int StatusID, string connectionString)
        {
            string query = string.Format("Update [Product].[tblOrder] SET [orderlaststatusID]=@StatusID ,[dateModified]= getdate(),lastStatusDate = getdate() Where OrderID = '{0}'", OrderID);
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@StatusID", SqlDbType.Int).Value = StatusID;


                return cmd.ExecuteNonQuery() > 0;
            }
        }


        /// <summary>
        /// Appends a status row for an order, recording who made the change, and returns its
        /// identity. The order's own orderLastStatusID is not changed here, so
        /// UpdatExistingOrderStatus is called separately to keep the two in step.
        /// </summary>
        public int? InsertOrderStatus(int OrderID, int StatusID,int ModifiedBy, string connectionString)
        {

            string query = "INSERT INTO [Product].[tblOrderStatus]([orderID],[orderStatusTypeID],[ModifiedBy],[isActive],[isDeleted],[dateModified],[dateCreated])";
            query += " VALUES (@orderID,@StatusID,@ModifiedBy,1,0,getdate(),getdate()); Select scope_identity()";
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@orderID", SqlDbType.Int).Value = OrderID;
                cmd.Parameters.Add("@StatusID", SqlDbType.Int).Value = StatusID;
                cmd.Parameters.Add("@ModifiedBy", SqlDbType.Int).Value = ModifiedBy;
                object Id = cmd.ExecuteScalar();

                // A failing insert throws from ExecuteScalar before this line, so a returned value
                // is the ID of the row just added.
                return Convert.ToInt32(Id);
            }
        }

        /// <summary>
        /// Changes one status row, chosen by its own ID, to another status type and records the
        /// modifier and dateModified. Returns true only when a row with that ID exists.
        /// </summary>
        public bool UpdateOrderStatus(int OrderStausID, int StatusID, int ModifiedBy, string connectionString)
        {
            string query = "Update [Product].[tblOrderStatus] SET orderStatusTypeID = @statusID,[dateModified]= getdate(),[ModifiedBy] = @ModifiedBy  Where orderStatusID = @OrderStausID";
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@OrderStausID", SqlDbType.Int).Value = OrderStausID;
                cmd.Parameters.Add("@statusID", SqlDbType.Int).Value = StatusID;
                cmd.Parameters.Add("@ModifiedBy", SqlDbType.Int).Value = ModifiedBy;

                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Sets the isFree flag of one order number and stamps dateModified. GetLastOrderNumber
        /// only offers numbers whose isfree is 0, so passing true takes the number out of its
        /// results and passing false puts it back. Returns false when the number isn't in the
        /// table.
        /// </summary>
        public bool UpdateOrderNumberStatus(int OrderNumber, bool isFree, string connectionString)
        {
            string query = "Update [Lookup].[tblOrderNumber] SET isFree = @isFree,[dateModified]= getdate() Where OrderNumber = @OrderNumber";
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@OrderNumber", SqlDbType.Int).Value = OrderNumber;
                cmd.Parameters.Add("@isFree", SqlDbType.Bit).Value = isFree;

                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Unlike UpdateOrderStatus, this matches on OrderID, so every status row of the order gets
        /// the new type and modifier, not only the latest one. Returns true when at least one row
        /// changed, and false for an order that has no status rows yet.
        /// </summary>
        public bool UpdateOrderStatusByOrderID(int OrderID, int StatusID, int ModifiedBy, string connectionString)
        {
            string query = "Update [Product].[tblOrderStatus] SET orderStatusTypeID = @statusID,[dateModified]= getdate(),[ModifiedBy] = @ModifiedBy  Where OrderID = @OrderID";
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, con);
                con.Open();
                cmd.Parameters.Add("@OrderID", SqlDbType.Int).Value = OrderID;
                cmd.Parameters.Add("@statusID", SqlDbType.Int).Value = StatusID;
                cmd.Parameters.Add("@ModifiedBy", SqlDbType.Int).Value = ModifiedBy;

                return cmd.ExecuteNonQuery() > 0;
            }
        }

    }
}
