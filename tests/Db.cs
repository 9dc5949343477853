using System.Data.SqlClient;

namespace Tests
{
    /// <summary>Plain parameterized SQL for the rows that no call of the library writes.</summary>
    static class Db
    {
        public static object Scalar(string con, string sql, params (string Name, object Value)[] args)
        {
            using (var connection = new SqlConnection(con))
            {
                var command = new SqlCommand(sql, connection);
                foreach (var arg in args) command.Parameters.AddWithValue(arg.Name, arg.Value);
                connection.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
