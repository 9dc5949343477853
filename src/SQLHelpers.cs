/*
 * Shared plumbing for the DAL classes. ExecuteCommand opens a connection from the TashConString
 * setting, hands it to a caller's lambda and disposes it once the lambda's task completes. The
 * extension methods attach parameter lists to a SqlCommand and fill a DataSet named "myDataSet".
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
namespace DAL
{
    public static class SQLHelpers
    {
        public static void AttachParameters(this SqlCommand command, List<SqlParameter> sParams)
        {
            command.Parameters.AddRange(sParams.ToArray());
        }

        public static System.Data.DataSet FillRecords(this SqlCommand command)
        {
            System.Data.DataSet ds = new System.Data.DataSet("myDataSet");
            SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
            dataAdapter.Fill(ds);
            return ds;
        }
        public static async Task<System.Data.DataSet> FillRecordsAsync(this SqlCommand command)
        {
            System.Data.DataSet ds = new System.Data.DataSet("myDataSet");
            AsyncDataAdapter.SqlDataAdapter sAdap = new AsyncDataAdapter.SqlDataAdapter(command);
            await sAdap.FillAsync(ds);
            return ds;
        }
        public static async Task<T> ExecuteCommand<T>(Func<SqlConnection, Task<T>> command)
        {
            try
            {
                using (var connection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TashConString"].ConnectionString))
                {
                    await connection.OpenAsync();
                    // The await keeps the connection open until the lambda finishes, so all
                    // results must be read inside it.
                    return await command(connection);
                }
            }
            catch (TimeoutException ex)
            {
                // Only the message survives the rewrap. Other exceptions, such as the
                // NullReferenceException from a missing connection-string entry, pass through
                // unchanged.
                throw new Exception(String.Format("command WithConnection() experienced a SQL timeout with exception: {0}", ex.Message));
            }
            catch (SqlException ex)
            {
                throw new Exception(String.Format("command WithConnection() experienced a SQL exception: {0}", ex.Message));
            }
        }
       
    }
}
