/*
 * Calls country stored procedures, each inside a lambda that SQLHelpers.ExecuteCommand runs with a
 * connection. The two readers fill a DataSet and may name its first table rootNode, and the two
 * writers return an int status. Each method points a stored-procedure SqlCommand at the connection
 * and attaches any parameters through SQLHelpers.AttachParameters. It then either fills records or
 * runs the command as a scalar. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DAL
{
    public static class Country
    {
        /// <summary>
        /// Fetches one country by ID. The first table is named rootNode only when it holds a row,
        /// so a missing ID returns a DataSet whose first table keeps the name the fill gave it.
        /// </summary>
        public static async Task<DataSet> GetCountryByID(int countryID)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pCountryID", countryID));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetByCountryID]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }

        /// <summary>
        /// Sends every editable field of coun to uspUpdateCountry and returns the number in the
        /// first result cell. For example, a first cell of 0 returns 0, and a result with no table
        /// at all returns 1.
        /// </summary>
        public static async Task<int> EditCountryConfiguration(Entity.Country coun)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pCountryID", coun.countryID));
                sParams.Add(new SqlParameter("@pCurrency", coun.currency));
                sParams.Add(new SqlParameter("@pVat", coun.VAT));
                sParams.Add(new SqlParameter("@pCommisionValue", coun.commisionValue));
                sParams.Add(new SqlParameter("@pDistanceUnitID", coun.distanceUnitID));
                sParams.Add(new SqlParameter("@pIsHalal", coun.isHalal));
                sParams.Add(new SqlParameter("@pDateActivated", coun.dateActivated));
                sParams.Add(new SqlParameter("@pModifiedby", coun.modifiedBy));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspUpdateCountry]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                // Preset before the fill so that a result without rows still reports 1; an
                // exception from the fill leaves the lambda instead.
                result = 1;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                // A first table without rows leaves the preset result; a non-numeric or null first
                // cell makes int.Parse throw.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    result = int.Parse(ds.Tables[0].Rows[0][0].ToString());


                return result;
            }));
        }

        /// <summary>
        /// Sets the active flag, sending modifiedBy as the profile ID. The scalar the procedure
        /// returns is discarded, so the method returns 1 whenever the command completes and throws
        /// otherwise.
        /// </summary>
        public static async Task<int> MarkCountryActive(Entity.Country coun)
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                int result = 0;
                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pCountryID", coun.countryID));
                sParams.Add(new SqlParameter("@pProfileID", coun.modifiedBy));
                sParams.Add(new SqlParameter("@pIsActive", coun.isActive));
                SqlCommand sCommand = new SqlCommand("[dbo].[uspMarkCountryActive]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                await sCommand.ExecuteScalarAsync();

                result = 1;

                return result;
            }));
        }

        /// <summary>
        /// Lists all countries with no parameters; unlike GetCountryByID, the first table is named
        /// rootNode even when it is empty.
        /// </summary>
        public static async Task<DataSet> GetCountries()
        {
            return await SQLHelpers.ExecuteCommand((async con =>
            {
                DataSet ds = new DataSet();
                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetAllCountries]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "rootNode";


                return ds;
            }));
        }
    }   
}
