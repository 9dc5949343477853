/*
 * Exposes seller operations as static async methods, each of which calls one stored procedure in
 * the Profile schema. Every method passes a lambda to SQLHelpers.ExecuteCommand, which supplies
 * the connection `con`. Inside the lambda the method builds a fresh parameter list, creates a
 * stored-procedure command on that connection, attaches the parameters and either fills a DataSet
 * or executes a scalar. Read methods rename the returned tables ("rootNode" first, then names such
 * as "Profile", "address" or "meal") so callers can find them by name. Write methods return an int
 * status.
 */
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DAL
{
    /// <summary>
    /// The class has no fields, so its methods share no state and can be called in any order. Each
    /// call builds its own DataSet, parameter list and command.
    /// </summary>
    public static class Seller
    {
        /// <summary>
        /// Returns the procedure's tables for a filtered, sorted, paged seller list. `sellerModel`
        /// is dereferenced without a check, so it must not be null. The first table is renamed
        /// "rootNode" whenever it exists, even with zero rows, unlike the single-seller lookups
        /// below.
        /// </summary>
        public async static Task<DataSet> GetAllSellers(SellerSearchModel sellerModel)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                // Null and empty strings both become DBNull, so the procedure sees SQL NULL in
                // either case. A string of spaces is not empty and is sent as it is. The same
                // null-or-empty test governs the sort column on the next line.
                if (string.IsNullOrEmpty(sellerModel.SearchedFilterText)) sParams.Add(new SqlParameter("@pSearchText", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pSearchText", sellerModel.SearchedFilterText));
                if (string.IsNullOrEmpty(sellerModel.SortColumn)) sParams.Add(new SqlParameter("@pSortColumn", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pSortColumn", sellerModel.SortColumn));
                // The model's SortDirection value is sent under the parameter name
                // @pSortColumnIndex. Page number and size follow as given, with no range checks
                // here.
                sParams.Add(new SqlParameter("@pSortColumnIndex", sellerModel.SortDirection));
                sParams.Add(new SqlParameter("@pPageNumber", sellerModel.PageNumber));
                sParams.Add(new SqlParameter("@pPageSize", sellerModel.PageSize));
                // The model's RegistrationStatus is sent as @pRegistrationID. The names on both
                // sides must stay as they are for the procedure to bind them.
                sParams.Add(new SqlParameter("@pRegistrationID", sellerModel.RegistrationStatus));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellers]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Looks up one seller by profile ID and names up to three result tables.
        /// </summary>
        public async static Task<DataSet> GetSellerByID(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerByID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Tables 0 and 1 are renamed only when they hold rows, while table 2 is renamed
                // whenever it exists. For example, if three tables come back and table 1 is empty,
                // the names become "rootNode", the unchanged fill name, and "address". A caller
                // asking for "Profile" must therefore allow for it being absent.
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                if (ds.Tables.Count > 1) if (ds.Tables[1].Rows.Count > 0) ds.Tables[1].TableName = "Profile";
                if (ds.Tables.Count > 2) ds.Tables[2].TableName = "address";
                return ds;
            });
        }

        /// <summary>
        /// Returns the address history for a profile, with the first table renamed "rootNode" even
        /// when it is empty.
        /// </summary>
        public async static Task<DataSet> GetSellerAddressHistory(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerAddressHistory]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        public async static Task<DataSet> GetSellerRegistrationHistory(int sellerID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pSellerID", sellerID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerRegistrationHistory]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Returns the documents for a profile, with the first table renamed "rootNode" whenever it
        /// exists.
        /// </summary>
        public async static Task<DataSet> GetSellerDocuments(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerDocuments]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Inserts or updates a seller through one procedure, keyed by `seller.profileID`, and
        /// records `fullName` as the modifier. `seller`, `seller.profile` and `seller.address` are
        /// all dereferenced, so none may be null. The int returned comes from the procedure's first
        /// result cell, or is 1 when no table comes back.
        /// </summary>
        public async static Task<int> AddEditSeller(Entity.Seller seller,string fullName)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", seller.profileID));
                // Username, password and first name are passed exactly as given, without the
                // null-or-empty test applied to the optional fields.
                sParams.Add(new SqlParameter("@pUsername",seller.profile.username));
                sParams.Add(new SqlParameter("@pPassword",seller.profile.password));
                sParams.Add(new SqlParameter("@pFirstName", seller.profile.firstName));
                // Optional text fields use the same pattern throughout this method: null or empty
                // becomes DBNull, and anything else is sent as is. This covers middle name, folder
                // ID, mobile, phone, photos, NIC number, nationality, religion, description and
                // postal code.
                if (string.IsNullOrEmpty(seller.profile.middleName)) sParams.Add(new SqlParameter("@pMiddleName", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pMiddleName", seller.profile.middleName));
                if (string.IsNullOrEmpty(seller.FolderID)) sParams.Add(new SqlParameter("@pFolderID", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pFolderID", seller.FolderID));
                sParams.Add(new SqlParameter("@pLastName", seller.profile.lastName));
                if (string.IsNullOrEmpty(seller.profile.mobile)) sParams.Add(new SqlParameter("@pMobile", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pMobile",seller.profile.mobile));
                if (string.IsNullOrEmpty(seller.profile.phoneNumber)) sParams.Add(new SqlParameter("@pPhoneNumber", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pPhoneNumber", seller.profile.phoneNumber));
                sParams.Add(new SqlParameter("@pTitleID",seller.profile.titleID));
                sParams.Add(new SqlParameter("@pGenderID",seller.profile.genderID));
                sParams.Add(new SqlParameter("@pMaritalStatusID",seller.profile.maritalStatusID));
                // DOB is nullable, so the test is HasValue rather than a string check. A missing
                // date reaches the procedure as SQL NULL.
                if (!seller.profile.DOB.HasValue) sParams.Add(new SqlParameter("@pDOB", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pDOB", seller.profile.DOB));
                if (string.IsNullOrEmpty(seller.profile.profilePhoto)) sParams.Add(new SqlParameter("@pProfilePhoto", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pProfilePhoto", seller.profile.profilePhoto));
                sParams.Add(new SqlParameter("@pEmail", seller.profile.email));
                sParams.Add(new SqlParameter("@pModifiedby", fullName));
                if (string.IsNullOrEmpty(seller.NICNumber)) sParams.Add(new SqlParameter("@pNICNumber", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pNICNumber", seller.NICNumber));
                if (string.IsNullOrEmpty(seller.nationality)) sParams.Add(new SqlParameter("@pNationality", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pNationality", seller.nationality));
                if (string.IsNullOrEmpty(seller.religion)) sParams.Add(new SqlParameter("@pReligion", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pReligion", seller.religion));
                sParams.Add(new SqlParameter("@pIsFeatured", seller.isFeatured));
                sParams.Add(new SqlParameter("@pIsTopSeller", seller.isTopSeller));
                // Age, flags, work phone, delivery range and the status and display fields are
                // sent as given. Value types can't be null, so no DBNull substitution is needed
                // for them.
                sParams.Add(new SqlParameter("@pAge", seller.age));
                if (string.IsNullOrEmpty(seller.bannarPhoto)) sParams.Add(new SqlParameter("@pBannarPhoto", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pBannarPhoto", seller.bannarPhoto));
                sParams.Add(new SqlParameter("@pWorkPhone", seller.workPhone));
                sParams.Add(new SqlParameter("@pDeliveryRange",seller.deliveryRange));
                sParams.Add(new SqlParameter("@pRegistrationStatusID", seller.registrationStatusID));
                sParams.Add(new SqlParameter("@pOfferDelivery", seller.offerDelivery));
                sParams.Add(new SqlParameter("@pDisplayTitle",seller.displayTitle));
                // `seller.countryID` is sent as the default country. The address's own country is
                // sent separately below as @pCountryID, so the two values can differ.
                sParams.Add(new SqlParameter("@pDefaultCountryID", seller.countryID));
                if (string.IsNullOrEmpty(seller.description)) sParams.Add(new SqlParameter("@pDescription", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pDescription", seller.description));
                sParams.Add(new SqlParameter("@pRecordModified", seller.recordModified));
                sParams.Add(new SqlParameter("@pModificationVerified", seller.modificationVerified));
                // The address type ID is always the literal 4, whatever the address object holds.
                sParams.Add(new SqlParameter("@pAddressTypeID", 4));
                sParams.Add(new SqlParameter("@pCountryID", seller.address.countryID));
                sParams.Add(new SqlParameter("@pCityID", seller.address.cityID));
                if (string.IsNullOrEmpty(seller.address.postalCode)) sParams.Add(new SqlParameter("@pPostalCode", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pPostalCode", seller.address.postalCode));
                sParams.Add(new SqlParameter("@pAddress", seller.address.address));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspInsertUpdateSeller]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The result is set to 1 before the fill, so a procedure that returns no table
                // still yields 1.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // When a table exists, the first cell of its first row is converted through
                // ToString and int.Parse. For example, a cell holding 57 makes the method return
                // 57. A non-integer value makes int.Parse throw.
                if (ds.Tables.Count > 0) result = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                return result;
            });
        }

        public async static Task<int> MarkSellerActive(int sellerID, bool isActive, int adminProfileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", sellerID));
                sParams.Add(new SqlParameter("@pAdminProfileID", adminProfileID));
                sParams.Add(new SqlParameter("@pIsActive", isActive));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspMarkSellerActive]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // Any scalar the procedure returns is discarded. The returned 1 only means the
                // call came back here without throwing.
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;

            });
        }

        /// <summary>
        /// Changes a seller's registration status. The procedure receives both the profile ID and
        /// the seller ID, plus the admin and the new status ID.
        /// </summary>
        public async static Task<int> ChangeRegistrationStatus(int profileID, int adminProfileID, int statusID,int sellerID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                sParams.Add(new SqlParameter("@pSellerID", sellerID));
                sParams.Add(new SqlParameter("@pAdminProfileID", adminProfileID));
                sParams.Add(new SqlParameter("@pRegistrationStatusID", statusID));

                SqlCommand sCommand = new SqlCommand("[Profile].[uspChangeSellerRegistrationStatus]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // As with the other write calls, the scalar is ignored and the method reports 1
                // once execution returns.
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        public async static Task<int> DeleteSeller(int profileID, int modifiedBy)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                sParams.Add(new SqlParameter("@pAdminProfileID", modifiedBy));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspDeleteSellerProfile]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The procedure's output is discarded, and the method returns 1 whenever this
                // await completes.
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
                
            });
        }

        /// <summary>
        /// Returns personal details and an address table for a profile.
        /// </summary>
        public async static Task<DataSet> GetSellerPersonalInfo(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerPersonalInfo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Each table is renamed only when it exists and has rows. An empty personal-info
                // result therefore leaves no "rootNode" table for callers.
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                if (ds.Tables.Count > 1) if (ds.Tables[1].Rows.Count > 0) ds.Tables[1].TableName = "address";
                return ds;
            });
        }

        /// <summary>
        /// Returns a single work-info table, renamed "rootNode" only when it has rows.
        /// </summary>
        public async static Task<DataSet> GetSellerWorkInfo(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerWorkInfo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Returns a single account-info table, renamed "rootNode" only when it has rows.
        /// </summary>
        public async static Task<DataSet> GetSellerAccountInfo(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerAccountInfo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Returns seller details plus meals, meal types and deals as up to four named tables.
        /// </summary>
        public async static Task<DataSet> GetSellerDetails(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerDetails]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // Each of the four tables is renamed only when it has rows. For example, a seller
                // with meals but no deals gets "rootNode", "meal" and "mealType", and the fourth
                // table keeps its fill name.
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                if (ds.Tables.Count > 1) if (ds.Tables[1].Rows.Count > 0) ds.Tables[1].TableName = "meal";
                if (ds.Tables.Count > 2) if (ds.Tables[2].Rows.Count > 0) ds.Tables[2].TableName = "mealType";
                if (ds.Tables.Count > 3) if (ds.Tables[3].Rows.Count > 0) ds.Tables[3].TableName = "deal";
                return ds;
            });
        }


        /// <summary>
        /// Returns the meals shown on a seller's dashboard, renamed "rootNode" only when rows
        /// exist.
        /// </summary>
        public async static Task<DataSet> GetSellerDashboardMeals(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerDashboardMeals]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Returns the deals shown on a seller's dashboard, with the same rows-present renaming
        /// rule.
        /// </summary>
        public async static Task<DataSet> GetSellerDashboardDeals(int profileID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetSellerDashboardDeals]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Stores a new logo value for a profile. `logo` is passed as given, without the DBNull
        /// substitution used for optional strings elsewhere in this class.
        /// </summary>
        public async static Task<int> UpdateLogo(int profileID, string logo)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pProfileID", profileID));
                sParams.Add(new SqlParameter("@pLogo", logo));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspSellerUpdateLogo]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // The scalar result is ignored, and 1 is returned once the call completes.
                await sCommand.ExecuteScalarAsync();
                result = 1;
                return result;
            });
        }

        /// <summary>
        /// Returns featured sellers for a country as of `CurrentDate`.
        /// </summary>
        public async static Task<DataSet> GetFeaturedSellers(System.DateTime CurrentDate,int countryID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                // The date is sent as formatted text with millisecond precision rather than as a
                // DateTime parameter. The procedure therefore receives a string and must convert
                // it itself.
                sParams.Add(new SqlParameter("@pCurrentDate", CurrentDate.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                sParams.Add(new SqlParameter("@pCountryID", countryID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetFeaturedSellers]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Returns popular sellers for one country, with "rootNode" applied only when rows come
        /// back.
        /// </summary>
        public async static Task<DataSet> GetPopularSellers(int countryID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pCountryID", countryID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetPopularSellers]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Returns the latest sellers for one country, with the same renaming rule.
        /// </summary>
        public async static Task<DataSet> GetLatestSellers(int countryID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pCountryID", countryID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspGetLatestSellers]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Searches sellers by an address string within a country. The address is sent as given, so
        /// null or empty values reach the procedure unchanged rather than as DBNull.
        /// </summary>
        public async static Task<DataSet> SellerSearchByAddress(string address, int countryID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pAddress", address));
                sParams.Add(new SqlParameter("@pCountryID", countryID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspSellerSearchByAddress]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Searches sellers by category within a country.
        /// </summary>
        public async static Task<DataSet> SellerSearchByCategory(int categoryID,int countryID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                // The parameter name is spelled @pCatgoryID. It must match the procedure's
                // declared name exactly, so it can't be corrected on this side alone.
                sParams.Add(new SqlParameter("@pCatgoryID", categoryID));
                sParams.Add(new SqlParameter("@pCountryID", countryID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspSellerSearchByCategory]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }

        /// <summary>
        /// Searches for the buyer dashboard by category, with optional seller, address and
        /// meal-title filters, within a country.
        /// </summary>
        public async static Task<DataSet> BuyerDashboardSearch(int categoryID,string seller,string address, string mealTitle,int countryID)
        {
            return await SQLHelpers.ExecuteCommand(async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pCatgoryID", categoryID));
                // Each text filter left null or empty becomes DBNull. The procedure can then tell
                // an unused filter from a supplied one, though it can't tell null from empty.
                if (string.IsNullOrEmpty(seller)) sParams.Add(new SqlParameter("@pSeller", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pSeller", seller));
                if (string.IsNullOrEmpty(address)) sParams.Add(new SqlParameter("@pAddress", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pAddress", address));
                if (string.IsNullOrEmpty(mealTitle)) sParams.Add(new SqlParameter("@pMealTitle", System.DBNull.Value)); else sParams.Add(new SqlParameter("@pMealTitle",mealTitle));
                // This parameter is named @CountryID, without the "p" prefix used everywhere else.
                // It must still match the procedure's declaration.
                sParams.Add(new SqlParameter("@CountryID",countryID));
                SqlCommand sCommand = new SqlCommand("[Profile].[uspSearchBuyerDasboard]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);
                // The first table is renamed "rootNode" only when the search returns rows, so an
                // empty search leaves the fill name in place.
                if (ds.Tables.Count > 0) if (ds.Tables[0].Rows.Count > 0) ds.Tables[0].TableName = "rootNode";
                return ds;
            });
        }
    }
}
