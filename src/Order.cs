/*
 * Static data-access methods for orders and their items, add-ons, delivery addresses, status
 * changes and ratings, with each method running exactly one stored procedure. Every method passes
 * a lambda to SQLHelpers.ExecuteCommand, which supplies the connection as con. Inside the lambda
 * it builds a list of SqlParameter objects, creates a StoredProcedure SqlCommand and attaches the
 * list with SQLHelpers.AttachParameters. It then runs the command through
 * SQLHelpers.FillRecordsAsync or ExecuteScalarAsync. Read methods return the filled DataSet after
 * naming its tables for lookup, such as rootNode, and write methods return an int that is either 1
 * or the first cell the procedure sends back. Methods that send lists first copy them into
 * DataTables used as table-valued parameters.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using System.Threading.Tasks;


namespace DAL
{
    /// <summary>
    /// The class has no fields, so nothing carries over between calls, and each call builds its own
    /// parameter list and command.
    /// </summary>
    public static class Order
    {

        /// <summary>
        /// Returns one page of orders filtered by the search model; paging, sorting and ID values
        /// are sent as they are, so the procedure decides how zero or negative values are treated.
        /// </summary>
        public static async Task<DataSet> GetAllOrders(OrderSearchModel orderModel)
        {
            // ExecuteCommand hands the lambda its connection and returns whatever the lambda
            // returns, which here is the DataSet.
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                // Null or empty search text is sent as DBNull.Value so the procedure gets SQL
                // NULL; a SqlParameter whose Value is a C# null would be treated as not supplied
                // at all.
                if (string.IsNullOrEmpty(orderModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", orderModel.SearchedFilterText));
                if (string.IsNullOrEmpty(orderModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", orderModel.SortColumn));
                // SortDirection is sent under the name @pSortColumnIndex, and every parameter name
                // must match the procedure's declaration exactly.
                sParams.Add(new SqlParameter("@pSortColumnIndex", orderModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", orderModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", orderModel.PageSize));
                sParams.Add(new SqlParameter("@pRatingID", orderModel.ratingID));
                sParams.Add(new SqlParameter("@pSellerID", orderModel.sellerID));
                sParams.Add(new SqlParameter("@pBuyerID", orderModel.buyerID));
                sParams.Add(new SqlParameter("@pOrderStatusID", orderModel.OrderStatusID));
                // The default DateTime.MinValue means no date and is sent as NULL; year 1 is also
                // below the range of the SQL datetime type that SqlClient infers for a DateTime
                // value, so sending it would fail.
                if (orderModel.OrderDate == null || orderModel.OrderDate == DateTime.MinValue)
                    sParams.Add(new SqlParameter("@pOrderDate", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pOrderDate", orderModel.OrderDate));

                SqlCommand sCommand = new SqlCommand("[Product].[uspGetAllOrders]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                // The helper's DataSet replaces the empty one created above, which is never used.
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // Only the first result table is renamed, and the count check keeps a call that
                // returns no result set from throwing on Tables[0].
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }

        /// <summary>
        /// Loads one order as up to three result tables, which are named rootNode, status and items
        /// in the order the procedure returns them.
        /// </summary>
        public static async Task<DataSet> GetOrderByID(int orderID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                // The order ID is the only input, so an unknown ID simply comes back as empty
                // tables or no tables, depending on the procedure.
                sParams.Add(new SqlParameter("@pOrderID", orderID));

                SqlCommand sCommand = new SqlCommand("[Product].[uspGetOrderByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // The first two tables are renamed only when they have rows, so an empty order or
                // status table keeps the name the fill gave it and a lookup by rootNode or status
                // finds nothing; the items table is renamed even when empty.
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";
                if (ds.Tables.Count > 1)
                    if (ds.Tables[1].Rows.Count > 0)
                        ds.Tables[1].TableName = "status";
                if (ds.Tables.Count > 2)
                    ds.Tables[2].TableName = "items";

                return ds;
            });
        }

        /// <summary>
        /// Saves an order with its items and add-ons in one procedure call and returns the int the
        /// procedure sends back, or 1 when it sends no result table.
        /// </summary>
        public static async Task<int> AddEditOrder(Entity.Order ord)
        {
            // Both tables are built before ExecuteCommand and captured by the lambda, so the
            // lambda does only database work.
            DataTable dtOrderItems = new DataTable();
            DataTable dtOrderAddOns = new DataTable();

            // SQL Server matches table-valued parameter columns by position, not name, so this
            // column order must line up with the table type the procedure declares.
            dtOrderItems.Columns.AddRange(
                                    new DataColumn[4]
                                           {new DataColumn("mealID", typeof(int)),
                                           new DataColumn("dealID", typeof(int)),
                                           new DataColumn("quantity", typeof(int)),
                                           new DataColumn("comment", typeof(string))
                                           });

            dtOrderAddOns.Columns.AddRange(
                                    new DataColumn[2]
                                           { new DataColumn("orderID", typeof(int)),
                                           new DataColumn("optionID", typeof(int))
                                           });


            // A null or empty Items list leaves the table without rows, and it is still sent as an
            // empty table-valued parameter.
            if (ord.Items != null && ord.Items.Count > 0)
            {
                foreach (OrderItem row in ord.Items)
                {
                    // DataRowCollection.Add fills columns by position, so mealID, dealID, quantity
                    // and comment must keep this order to match the columns above.
                    dtOrderItems.Rows.Add(row.mealID, row.dealID, row.quantity, row.comment);
                }
            }

            if (ord.addOns != null && ord.addOns.Count > 0)
            {
                foreach (OrderAddOns row in ord.addOns)
                {
                    // Values go in by position, so the first argument fills the orderID column and
                    // the second fills optionID.
                    dtOrderAddOns.Rows.Add(row.mealID, row.OptionID);
                }
            }

            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();

                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                // The same procedure handles insert and edit, and it receives the orderID from the
                // entity to choose between them.
                sParams.Add(new SqlParameter("@pOrderID", ord.orderID));
                sParams.Add(new SqlParameter("@pSellerID", ord.sellerProfileID));
                sParams.Add(new SqlParameter("@pBuyerID", ord.buyerProfileID));
                sParams.Add(new SqlParameter("@pOrderDate", ord.orderDate));
                sParams.Add(new SqlParameter("@pDeliveryAddress", ord.deliveryAddress));
                sParams.Add(new SqlParameter("@pComment", ord.comment));
                sParams.Add(new SqlParameter("@pPrice", ord.price));
                sParams.Add(new SqlParameter("@pQuantity", ord.quantity));
                // A DataTable given as the value makes SqlClient infer a structured, table-valued
                // parameter.
                sParams.Add(new SqlParameter("@pOrderItems", dtOrderItems));
                sParams.Add(new SqlParameter("@pOrderAddOns", dtOrderAddOns));
                SqlCommand sCommand = new SqlCommand("[Product].[uspInsertOrder]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                // 1 is the fallback result and stays when the procedure returns no result set.
                result = 1;

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // When a table exists, the first cell of its first row becomes the result, so that
                // table needs at least one row whose first value prints as an integer. A cell
                // holding 42 makes the method return 42, while a NULL cell prints as an empty
                // string and int.Parse throws a FormatException.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Finds a buyer's order with one seller on one date; the date is sent without the
        /// MinValue-to-NULL step the search methods use, so callers must pass a date the SQL
        /// datetime type can hold.
        /// </summary>
        public static async Task<DataSet> GetBuyerIncompleteOrder(int sellerID, int buyerID, DateTime orderDate)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pBuyerID", buyerID));
                sParams.Add(new SqlParameter("@pSellerID", sellerID));
                sParams.Add(new SqlParameter("@pOrderDate", orderDate));

                SqlCommand sCommand = new SqlCommand("[Product].[uspGetBuyerIncompleteOrder]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }

        /// <summary>
        /// Returns up to three tables for a buyer and date.
        /// </summary>
        public static async Task<DataSet> GetBuyerCheckOutOrders(int buyerID, DateTime orderDate)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pBuyerID", buyerID));
                sParams.Add(new SqlParameter("@pOrderDate", orderDate));

                SqlCommand sCommand = new SqlCommand("[Product].[uspGetBuyerCheckOutOrders]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // Each table is renamed to rootNode, orderAddOn or orderItems only when it has
                // rows, so callers must treat a missing name as an empty set.
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";
                if (ds.Tables.Count > 1)
                    if (ds.Tables[1].Rows.Count > 0)
                        ds.Tables[1].TableName = "orderAddOn";
                if (ds.Tables.Count > 2)
                    if (ds.Tables[2].Rows.Count > 0)
                        ds.Tables[2].TableName = "orderItems";

                return ds;
            });
        }

        public static async Task<int> DeleteOrder(int buyerID, int orderID)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", buyerID));
                sParams.Add(new SqlParameter("@pOrderID", orderID));

                SqlCommand sCommand = new SqlCommand("[Product].[uspDeleteOrder]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                // The call is awaited only for completion, so the method returns 1 whenever the
                // procedure finishes without raising an error, whether or not any row was
                // affected.
                await sCommand.ExecuteScalarAsync();

                result = 1;

                return result;
            });
        }

        /// <summary>
        /// Uses the same pattern as DeleteOrder but is keyed by order item ID, and a result of 1
        /// means only that the procedure ran without an error.
        /// </summary>
        public static async Task<int> DeleteOrderItem(int buyerID, int orderItemID)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", buyerID));
                sParams.Add(new SqlParameter("@pOrderItemID", orderItemID));

                SqlCommand sCommand = new SqlCommand("[Product].[uspDeleteOrderItem]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                await sCommand.ExecuteScalarAsync();

                result = 1;

                return result;
            });
        }

        /// <summary>
        /// Records a status change for an order. statusDate is sent unconverted, so it must fall
        /// within the SQL datetime range, and the method returns 1 unless the call throws.
        /// </summary>
        public static async Task<int> UpdateOrderStatus(int orderID, int statusID, DateTime statusDate)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pOrderID", orderID));
                sParams.Add(new SqlParameter("@pStatusID", statusID));
                sParams.Add(new SqlParameter("@pStatusDate", statusDate));

                SqlCommand sCommand = new SqlCommand("[Product].[uspUpdateOrderStatus]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                await sCommand.ExecuteScalarAsync();

                result = 1;

                return result;
            });
        }

        public static async Task<DataSet> GetBuyerOrderHistory(OrderSearchModel orderModel)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                if (string.IsNullOrEmpty(orderModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", orderModel.SearchedFilterText));
                if (string.IsNullOrEmpty(orderModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", orderModel.SortColumn));
                sParams.Add(new SqlParameter("@pSortColumnIndex", orderModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", orderModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", orderModel.PageSize));
                sParams.Add(new SqlParameter("@pRatingID", orderModel.ratingID));
                sParams.Add(new SqlParameter("@pSellerID", orderModel.sellerID));
                sParams.Add(new SqlParameter("@pProfileID", orderModel.buyerID));
                sParams.Add(new SqlParameter("@pOrderStatusID", orderModel.OrderStatusID));
                // Uses the same DateTime.MinValue-to-NULL rule as GetAllOrders, so an unset date
                // does not filter.
                if (orderModel.OrderDate == null || orderModel.OrderDate == DateTime.MinValue)
                    sParams.Add(new SqlParameter("@pOrderDate", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pOrderDate", orderModel.OrderDate));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetBuyerOrderHistory]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }

        public static async Task<DataSet> GetSellerOrderHistory(OrderSearchModel orderModel)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                if (string.IsNullOrEmpty(orderModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", orderModel.SearchedFilterText));
                if (string.IsNullOrEmpty(orderModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", orderModel.SortColumn));
                sParams.Add(new SqlParameter("@pSortColumnIndex", orderModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", orderModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", orderModel.PageSize));
                sParams.Add(new SqlParameter("@pRatingID", orderModel.ratingID));
                // Swapping the IDs between @pProfileID and @pBuyerID would change whose orders the
                // procedure returns, because the two history methods map them in opposite ways.
                sParams.Add(new SqlParameter("@pProfileID", orderModel.sellerID));
                sParams.Add(new SqlParameter("@pBuyerID", orderModel.buyerID));
                sParams.Add(new SqlParameter("@pOrderStatusID", orderModel.OrderStatusID));
                if (orderModel.OrderDate == null || orderModel.OrderDate == DateTime.MinValue)
                    sParams.Add(new SqlParameter("@pOrderDate", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pOrderDate", orderModel.OrderDate));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerOrderHistory]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }

        /// <summary>
        /// Returns the dashboard list for one profile, and rootNode is set only when the first
        /// table has rows.
        /// </summary>
        public static async Task<DataSet> GetBuyerDashboardOrders(int profileID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetBuyerDashboardOrders]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }

        public static async Task<int> AddBuyerDeliveryAddress(Entity.UserAddress address)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();

                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pBuyerID", address.profileID));
                sParams.Add(new SqlParameter("@pCountryID", address.countryID));
                sParams.Add(new SqlParameter("@pCityID", address.cityID));
                sParams.Add(new SqlParameter("@pAddress", address.address));
                // postalCode is sent under the name @pPostCode, which must match the procedure's
                // declaration.
                sParams.Add(new SqlParameter("@pPostCode", address.postalCode));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspInsertDeliveryAddress]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                result = 1;

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Returns the stored addresses for one buyer as the rootNode table; the procedure name has
        /// no usp prefix and must be spelled exactly as it exists in the Profile schema.
        /// </summary>
        public static async Task<DataSet> GetBuyerAddress(int buyerID)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pBuyerID", buyerID));

                SqlCommand sCommand = new SqlCommand("[Profile].[GetBuyerAddress]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }

        /// <summary>
        /// Sends the rating unchecked, so any range rule lives in the procedure, and the result
        /// follows the same pattern of 1 or the first returned cell.
        /// </summary>
        public static async Task<int> AddOrderRating(int orderID, int profileID, int rating)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();

                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pRating", rating));
                sParams.Add(new SqlParameter("@pOrderID", orderID));
                sParams.Add(new SqlParameter("@pProfileID", profileID));

                SqlCommand sCommand = new SqlCommand("[Product].[uspInsertOrderRating]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                result = 1;

                // The result becomes the procedure's first returned cell when a table comes back,
                // and a non-integer cell makes int.Parse throw.
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Applies one delivery address, comment and price to a set of orders in a single call,
        /// along with a table of per-order order ID, price and comment rows.
        /// </summary>
        public static async Task<int> AddOrderDeliveryAddress(List<OrderDeliveryAddress> ord, string address, string comment, string price)
        {
            DataTable dtOrderAddress = new DataTable();

            // price is a string column here, so the procedure's table type must accept text in
            // that second position.
            dtOrderAddress.Columns.AddRange(
                                    new DataColumn[3]
                                           {new DataColumn("orderID", typeof(int)),
                                           new DataColumn("price", typeof(string)),
                                           new DataColumn("comment", typeof(string))
                                           });

            // A null or empty list sends an empty table, while the scalar address, comment and
            // price are still passed.
            if (ord != null && ord.Count > 0)
            {
                foreach (OrderDeliveryAddress row in ord)
                {
                    dtOrderAddress.Rows.Add(row.orderID, row.price, row.comment);
                }
            }

            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();

                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pDeliveryAddress", address));
                sParams.Add(new SqlParameter("@pComment", comment));
                // Price is a string, so SqlClient sends it as text and any numeric conversion
                // happens in the procedure.
                sParams.Add(new SqlParameter("@pPrice", price));
                sParams.Add(new SqlParameter("@pOrderAddress", dtOrderAddress));

                SqlCommand sCommand = new SqlCommand("[Product].[uspAddDeliveryAddress]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                result = 1;

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // Follows the same rule as the other writes: 1 when no table returns, otherwise
                // the parsed first cell.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Takes the same search inputs and MinValue handling as GetAllOrders but runs a different
        /// procedure, and its first table is named rootNode.
        /// </summary>
        public static async Task<DataSet> GetAllClientOrders(OrderSearchModel orderModel)
        {
            return await SQLHelpers.ExecuteCommand<DataSet>(async (con) =>
            {
                DataSet ds = new DataSet();

                List<SqlParameter> sParams = new List<SqlParameter>();
                if (string.IsNullOrEmpty(orderModel.SearchedFilterText))
                    sParams.Add(new SqlParameter("@pSearchText", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSearchText", orderModel.SearchedFilterText));
                if (string.IsNullOrEmpty(orderModel.SortColumn))
                    sParams.Add(new SqlParameter("@pSortColumn", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pSortColumn", orderModel.SortColumn));
                sParams.Add(new SqlParameter("@pSortColumnIndex", orderModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", orderModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", orderModel.PageSize));
                sParams.Add(new SqlParameter("@pRatingID", orderModel.ratingID));
                sParams.Add(new SqlParameter("@pSellerID", orderModel.sellerID));
                sParams.Add(new SqlParameter("@pBuyerID", orderModel.buyerID));
                sParams.Add(new SqlParameter("@pOrderStatusID", orderModel.OrderStatusID));
                if (orderModel.OrderDate == null || orderModel.OrderDate == DateTime.MinValue)
                    sParams.Add(new SqlParameter("@pOrderDate", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pOrderDate", orderModel.OrderDate));

                SqlCommand sCommand = new SqlCommand("[Product].[uspGetAllClientOrders]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                return ds;
            });
        }

        /// <summary>
        /// Updates one order item, whose ID is id, with a new quantity and prices. Both prices are
        /// strings, so 12.50 arrives as the text '12.50'. Returns the procedure's first returned
        /// cell, or 1 when no table comes back.
        /// </summary>
        public static async Task<int> changeItemQuantity(int id, string price, string totalPrice, int quantity)
        {
            return await SQLHelpers.ExecuteCommand<int>(async (con) =>
            {
                DataSet ds = new DataSet();

                int result = 0;

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pOrderItemID", id));
                sParams.Add(new SqlParameter("@pPrice", price));
                sParams.Add(new SqlParameter("@pTotalPrice", totalPrice));
                // quantity is sent as given, so zero or negative values reach the procedure
                // unchanged.
                sParams.Add(new SqlParameter("@pQuantity", quantity));

                SqlCommand sCommand = new SqlCommand("[Product].[uspUpdateItemQuantity]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);

                result = 1;

                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }
    }
}
