/*
 * Loads the admin dashboard with one stored-procedure call, keyed by the admin's ID, and returns
 * every result set the procedure produces. The first five tables get fixed names, so callers can
 * look them up by name instead of by position.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DAL
{
    public static class Dashboard
    {
        /// <summary>
        /// Returns the whole DataSet unchanged apart from the table names.
        /// </summary>
        public static async Task<DataSet> GetAdminDashboardData(int adminID)
        {
            return await SQLHelpers.ExecuteCommand(async (con) =>
            {
                DataSet ds = new DataSet();

                #region Parameters

                List<SqlParameter> sParams = new List<SqlParameter>();
                sParams.Add(new SqlParameter("@pAdminID", adminID));
                #endregion

                #region Command

                SqlCommand sCommand = new SqlCommand("[dbo].[uspGetAdminDashboard]", con);
                sCommand.CommandType = CommandType.StoredProcedure;
                SQLHelpers.AttachParameters(sCommand, sParams);
                ds = await SQLHelpers.FillRecordsAsync(sCommand);

                #endregion

                // Table 0 is renamed to rootNode only when it has rows. An empty first table keeps
                // its default name.
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        ds.Tables[0].TableName = "rootNode";
                // Tables 1 to 4 are named note, cont, category and dashData by position, and each
                // rename only runs when that many tables exist. Any further tables keep their
                // default names.
                if (ds.Tables.Count > 1)
                        ds.Tables[1].TableName = "note";
                    if (ds.Tables.Count > 2)
                        ds.Tables[2].TableName = "cont";
                 if (ds.Tables.Count > 3)
                     ds.Tables[3].TableName = "category";
                if (ds.Tables.Count > 4)
                    ds.Tables[4].TableName = "dashData";
                return ds;
            });
        }
    }
}
