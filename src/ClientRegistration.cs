/*
 * Looks up and saves account and profile data for buyers and sellers by calling SQL Server stored
 * procedures. Every method follows the same path: it builds a list of SqlParameter objects from
 * its arguments, creates a stored-procedure SqlCommand on the connection con that
 * SQLHelpers.ExecuteCommand gives its lambda, attaches the list with SQLHelpers.AttachParameters,
 * and reads the result sets with SQLHelpers.FillRecordsAsync. The seller and buyer save methods
 * turn null or empty optional strings into DBNull first. Every integer-returning method starts its
 * result at 1 and replaces it with the first cell of the first result table when one comes back.
 * Nothing is kept between calls.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DAL
{
    public static class ClientRegistration
    {

        /// <summary>
        /// Asks the check procedure about email and returns true only when the first cell of the
        /// first result table reads "1" as text, so an integer 1 gives true and 0 gives false.
        /// </summary>
        public static async Task<bool> CheckEmailIfExists(string email)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                
                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();
                // The name here is @pEmailID, unlike the @pEmail used when joining, and it must
                // match the procedure's own parameter name.
                sParams.Add(new SqlParameter("@pEmailID", email));

                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[profile].[uspCheckForEmailID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion

                // The rename only changes the table's name inside the DataSet, and the return
                // below reads by index, so the rename has no effect on the returned bool.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";

                // The cell is compared through ToString, so its value must render exactly as "1"
                // to count as existing.
                return ds.Tables[0].Rows[0][0].ToString() == "1";
            });
        }

        public static async Task<int> JoinAllano(string email, string username, string password, bool isSeller,string guid, bool isFacebook,bool isGoogle, string AppID )
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pEmail", email));
                sParams.Add(new SqlParameter("@pUsername", username));
                sParams.Add(new SqlParameter("@pPassword", password));
                sParams.Add(new SqlParameter("@pIsSeller", isSeller));
                sParams.Add(new SqlParameter("@pFolderID", guid));
                sParams.Add(new SqlParameter("@pIsFacebook", isFacebook));
                sParams.Add(new SqlParameter("@pIsGoogle", isGoogle));
                sParams.Add(new SqlParameter("@pAppID", AppID));

                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[Profile].[uspJoinAllano]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // Setting result to 1 before the fill means a procedure that returns no result set
                // still reports 1 to the caller.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion
                // Only the first cell of the first table is read, and it must be integer text. For
                // example, "5" gives 5, while text that is not an integer makes int.Parse throw.
                if(ds.Tables.Count > 0)
                   result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Saves a seller's name, contact, photo, address, pickup, bank, identity and image fields
        /// in one procedure call and returns its integer answer, or 1 when no table comes back.
        /// seller.profile and seller.address are read directly, so both must be non-null.
        /// </summary>
        public static async Task<int> AddEditSellerPersonalInfo(Entity.Seller seller)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();

                // The same seller.countryID feeds both @pDefaultCountryID here and @pCountryID for
                // the address further down.
                sParams.Add(new SqlParameter("@pDefaultCountryID", seller.countryID));

                sParams.Add(new SqlParameter("@pProfileID", seller.profileID));

                sParams.Add(new SqlParameter("@pFirstName", seller.firstName));

                sParams.Add(new SqlParameter("@pLastName", seller.lastName));

                // Optional strings go through string.IsNullOrEmpty, so both null and "" reach the
                // procedure as SQL NULL rather than as an empty string or as a missing parameter.
                if (string.IsNullOrEmpty(seller.profile.mobile))

                    sParams.Add(new SqlParameter("@pMobile", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pMobile", seller.profile.mobile));


                if (string.IsNullOrEmpty(seller.profile.phoneNumber))

                    sParams.Add(new SqlParameter("@pPhoneNumber", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pPhoneNumber", seller.profile.phoneNumber));


                // titleID, like the IDs above, is passed straight through without a DBNull check.
                sParams.Add(new SqlParameter("@pTitleID", seller.profile.titleID));

                if (string.IsNullOrEmpty(seller.profile.profilePhoto))

                    sParams.Add(new SqlParameter("@pProfilePhoto", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pProfilePhoto", seller.profile.profilePhoto));

                if (string.IsNullOrEmpty(seller.description))

                    sParams.Add(new SqlParameter("@pDescription", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pDescription", seller.description));


                // The address type is fixed at 4 for every call, whatever the seller object holds.
                sParams.Add(new SqlParameter("@pAddressTypeID", 4));

                sParams.Add(new SqlParameter("@pCountryID", seller.countryID));

                // cityID comes from seller.address while the country comes from the seller itself.
                sParams.Add(new SqlParameter("@pCityID", seller.address.cityID));

                if (string.IsNullOrEmpty(seller.address.postalCode))

                    sParams.Add(new SqlParameter("@pPostalCode", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pPostalCode", seller.address.postalCode));

                // The address text has no DBNull check, so an empty string reaches the procedure
                // as an empty string.
                sParams.Add(new SqlParameter("@pAddress", seller.address.address));

                // lineAddress is sent as the pickup address.
                if (string.IsNullOrEmpty(seller.lineAddress))

                    sParams.Add(new SqlParameter("@pPickupAddress", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pPickupAddress", seller.lineAddress));

                if (string.IsNullOrEmpty(seller.accountTitle))

                    sParams.Add(new SqlParameter("@pAccountTitle", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pAccountTitle", seller.accountTitle));

                if (string.IsNullOrEmpty(seller.accountNumber))

                    sParams.Add(new SqlParameter("@pAccountNumber", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pAccountNumber", seller.accountNumber));

                if (string.IsNullOrEmpty(seller.bankName))

                    sParams.Add(new SqlParameter("@pBankName", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pBankName", seller.bankName));

                // Several entity fields are sent under different parameter names: displayTitle as
                // @pTitle, NICNumber as @pCNIC and bannarPhoto as @pBanner.
                if (string.IsNullOrEmpty(seller.displayTitle))

                    sParams.Add(new SqlParameter("@pTitle", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pTitle", seller.displayTitle));

                if (string.IsNullOrEmpty(seller.NICNumber))

                    sParams.Add(new SqlParameter("@pCNIC", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pCNIC", seller.NICNumber));

                if (string.IsNullOrEmpty(seller.NTNNumber))

                    sParams.Add(new SqlParameter("@pNTN", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pNTN", seller.NTNNumber));

                if (string.IsNullOrEmpty(seller.bannarPhoto))

                    sParams.Add(new SqlParameter("@pBanner", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pBanner", seller.bannarPhoto));
                
                if (string.IsNullOrEmpty(seller.CNICFrontPic))

                    sParams.Add(new SqlParameter("@pCNICFrontPic", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pCNICFrontPic", seller.CNICFrontPic));

                if (string.IsNullOrEmpty(seller.CNICBackPic))

                    sParams.Add(new SqlParameter("@pCNICBackPic", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pCNICBackPic", seller.CNICBackPic));


                if (string.IsNullOrEmpty(seller.logo))

                    sParams.Add(new SqlParameter("@plogo", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@plogo", seller.logo));

                #endregion

                #region Command

                // The procedure name and every parameter name above must match the procedure's
                // declaration, because the command type is StoredProcedure and parameters are
                // bound by name.
                SqlCommand sCommand = new SqlCommand("[Profile].[uspInsertUpdateSellerPersonalInfo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // As in the join call, 1 stands as the answer when no result table is returned.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion
                // The first cell must hold integer text, as described for the join call.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Sends the seller's identity number, nationality, banner, delivery flag, display title
        /// and delivery range to the work-info procedure, and returns its integer answer or 1. Only
        /// profileID and these fields are read, so seller.profile and seller.address may be null
        /// here.
        /// </summary>
        public static async Task<int> AddEditSellerWorkInfo(Entity.Seller seller)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();

                sParams.Add(new SqlParameter("@pProfileID", seller.profileID));

                if (string.IsNullOrEmpty(seller.NICNumber))

                    sParams.Add(new SqlParameter("@pNICNumber", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pNICNumber", seller.NICNumber));

                if (string.IsNullOrEmpty(seller.nationality))

                    sParams.Add(new SqlParameter("@pNationality", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pNationality", seller.nationality));

                if (string.IsNullOrEmpty(seller.bannarPhoto))

                    sParams.Add(new SqlParameter("@pBannarPhoto", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pBannarPhoto", seller.bannarPhoto));

                // offerDelivery is passed as it is, with no DBNull mapping.
                sParams.Add(new SqlParameter("@pOfferDelivery", seller.offerDelivery));

                // displayTitle is not checked for null or empty, unlike the fields around it, so
                // an empty title reaches the procedure as "".
                sParams.Add(new SqlParameter("@pDisplayTitle", seller.displayTitle));

                if (string.IsNullOrEmpty(seller.deliveryRange))

                    sParams.Add(new SqlParameter("@pDeliveryRange", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pDeliveryRange", seller.deliveryRange));



                #endregion

                #region Command

                // The parameter names here (@pNICNumber, @pBannarPhoto) differ from those in the
                // personal-info call for the same fields, because each procedure declares its own
                // names.
                SqlCommand sCommand = new SqlCommand("[Profile].[uspInsertUpdateSellerWorkInfo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion

                // The returned cell is parsed the same way as in the other save methods, with 1
                // kept when no table comes back.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Saves pickup address, bank details, identity, nationality, logo, delivery settings,
        /// display title and description in one call to the seller-info procedure, and returns its
        /// integer answer or 1. It does not read seller.profile or seller.address.
        /// </summary>
        public static async Task<int> AddEditSellerInfo(Entity.Seller seller)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();

                sParams.Add(new SqlParameter("@pProfileID", seller.profileID));

                // The parameter names @plineAddress and @paccountNumber are spelled with
                // lower-case letters as given, and they must keep matching the procedure's
                // declared names.
                if (string.IsNullOrEmpty(seller.lineAddress))

                    sParams.Add(new SqlParameter("@plineAddress", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@plineAddress", seller.lineAddress));

                if (string.IsNullOrEmpty(seller.accountTitle))

                    sParams.Add(new SqlParameter("@pAccountTitle", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pAccountTitle", seller.accountTitle));

                if (string.IsNullOrEmpty(seller.bankName))

                    sParams.Add(new SqlParameter("@pBankName", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pBankName", seller.bankName));

                if (string.IsNullOrEmpty(seller.accountNumber))

                    sParams.Add(new SqlParameter("@paccountNumber", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@paccountNumber", seller.accountNumber));

                if (string.IsNullOrEmpty(seller.NICNumber))

                    sParams.Add(new SqlParameter("@pNICNumber", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pNICNumber", seller.NICNumber));

                if (string.IsNullOrEmpty(seller.nationality))

                    sParams.Add(new SqlParameter("@pNationality", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pNationality", seller.nationality));

                if (string.IsNullOrEmpty(seller.logo))

                    sParams.Add(new SqlParameter("@pLogo", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pLogo", seller.logo));

                sParams.Add(new SqlParameter("@pOfferDelivery", seller.offerDelivery));

                // displayTitle and description are sent without the IsNullOrEmpty mapping, so
                // empty strings stay empty here while the other optional strings become NULL.
                sParams.Add(new SqlParameter("@pDisplayTitle", seller.displayTitle));

                sParams.Add(new SqlParameter("@pDescription", seller.description));

                if (string.IsNullOrEmpty(seller.deliveryRange))

                    sParams.Add(new SqlParameter("@pDeliveryRange", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pDeliveryRange", seller.deliveryRange));


                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[Profile].[uspInsertUpdateSellerInfo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion

                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Updates only the seller's bank account fields: title, number and bank name, keyed by
        /// profileID. Each empty or null value is sent as NULL, and the result is read as in the
        /// other save methods.
        /// </summary>
        public static async Task<int> AddEditSellerAccInfo(Entity.Seller seller)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();

                sParams.Add(new SqlParameter("@pProfileID", seller.profileID));

                if (string.IsNullOrEmpty(seller.accountTitle))

                    sParams.Add(new SqlParameter("@pAccountTitle", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pAccountTitle", seller.accountTitle));

                if (string.IsNullOrEmpty(seller.accountNumber))

                    sParams.Add(new SqlParameter("@pAccountNumber", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pAccountNumber", seller.accountNumber));

                if (string.IsNullOrEmpty(seller.bankName))

                    sParams.Add(new SqlParameter("@pBankName", DBNull.Value));

                else

                    sParams.Add(new SqlParameter("@pBankName", seller.bankName));


                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[Profile].[uspInsertUpdateSellerAccountInfo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion

                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

        /// <summary>
        /// Saves a buyer's profile and all of their addresses in one procedure call. The addresses
        /// are copied into a DataTable before the database work starts and then sent as a single
        /// parameter. The result is the procedure's first cell parsed as an int, or 1 when no table
        /// is returned.
        /// </summary>
        public static async Task<int> SaveBuyerInfo(Entity.Client Buyer)
        {
            DataTable dtAddress = new DataTable();
            // The columns are declared in the same order the rows are filled below. Table-valued
            // parameter columns are matched by position, so this order must match the table type
            // the procedure expects.
            dtAddress.Columns.AddRange(new DataColumn[] {
               new DataColumn("addressTypeID", typeof(int)),
                new DataColumn("countryID", typeof(int)),
                new DataColumn("cityID", typeof(int)),
                new DataColumn("postalCode", typeof(string)),
                new DataColumn("address", typeof(string)),
            });
            // A null or empty addressList leaves the table with columns but no rows. The table is
            // still sent, so the procedure receives an empty set rather than NULL.
            if (Buyer.addressList!=null && Buyer.addressList.Count > 0)
            {
                foreach (Entity.UserAddress row in Buyer.addressList)
                {
                    // Each address becomes one row in column order. For example, type 1, country
                    // 2, city 3, postal code "54000" and address "Main St" give the row (1, 2, 3,
                    // "54000", "Main St").
                    dtAddress.Rows.Add(row.addressTypeID, row.countryID, row.cityID, row.postalCode, row.address);
                }
            }
            // dtAddress is built outside the lambda and captured by it, so the table exists before
            // the command is created.
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pCountryID", Buyer.countryID));
                sParams.Add(new SqlParameter("@pProfileID", Buyer.profileID));
                sParams.Add(new SqlParameter("@pFirstName", Buyer.firstName));
                sParams.Add(new SqlParameter("@pLastName", Buyer.lastName));
                if (string.IsNullOrEmpty(Buyer.mobile))
                    sParams.Add(new SqlParameter("@pMobile", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pMobile", Buyer.mobile));
                if (string.IsNullOrEmpty(Buyer.phoneNumber))
                    sParams.Add(new SqlParameter("@pPhoneNumber", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pPhoneNumber", Buyer.phoneNumber));
                sParams.Add(new SqlParameter("@pTitleID", Buyer.titleID));
                // genderID and maritalStatusID are passed through with no DBNull handling.
                sParams.Add(new SqlParameter("@pGenderID", Buyer.genderID));
                sParams.Add(new SqlParameter("@pMaritalStatusID", Buyer.maritalStatusID));
                // DOB is nullable. A missing date is sent as DBNull, and a present one is sent as
                // its DateTime value.
                if (!Buyer.DOB.HasValue)
                    sParams.Add(new SqlParameter("@pDOB", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pDOB", Buyer.DOB));
                if (string.IsNullOrEmpty(Buyer.profilePhoto))
                    sParams.Add(new SqlParameter("@pProfilePhoto", DBNull.Value));
                else
                    sParams.Add(new SqlParameter("@pProfilePhoto", Buyer.profilePhoto));

                // A DataTable value makes ADO.NET infer a structured (table-valued) parameter for
                // @pAddress.
                sParams.Add(new SqlParameter("@pAddress", dtAddress));


                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[Profile].[uspSaveBuyerProfileInfo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion

                // As in the seller methods, the first cell must be integer text, and 1 is kept
                // when no table comes back.
                if (ds.Tables.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                return result;
            });
        }

    }
}
