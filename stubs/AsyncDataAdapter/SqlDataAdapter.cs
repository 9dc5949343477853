// Stand-in for the AsyncDataAdapter package, which NuGet does not serve here: only what
// SQLHelpers calls. FillAsync reads every result set asynchronously into its own DataTable,
// named and shaped as SqlDataAdapter.Fill names and shapes them.
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AsyncDataAdapter
{
    public class SqlDataAdapter
    {
        private readonly SqlCommand command;

        public SqlDataAdapter(SqlCommand command)
        {
            this.command = command;
        }

        /// <summary>
        /// Adds one DataTable per result set ("Table", "Table1", ...) and returns the rows read.
        /// Opens the connection for the fill when it is closed, and closes it again.
        /// </summary>
        public async Task<int> FillAsync(DataSet dataSet)
        {
            bool opened = command.Connection.State != ConnectionState.Open;
            if (opened)
                await command.Connection.OpenAsync();
            try
            {
                int rows = 0;
                using (SqlDataReader reader = await command.ExecuteReaderAsync())
                {
                    do
                    {
                        if (reader.FieldCount == 0)
                            continue;
                        DataTable table = dataSet.Tables.Add(dataSet.Tables.Count == 0 ? "Table" : "Table" + dataSet.Tables.Count);
                        for (int i = 0; i < reader.FieldCount; i++)
                            table.Columns.Add(ColumnName(table, reader.GetName(i)), reader.GetFieldType(i));
                        object[] values = new object[reader.FieldCount];
                        while (await reader.ReadAsync())
                        {
                            reader.GetValues(values);
                            table.Rows.Add(values);
                            rows++;
                        }
                    } while (await reader.NextResultAsync());
                }
                return rows;
            }
            finally
            {
                if (opened)
                    command.Connection.Close();
            }
        }

        // Unnamed columns become Column1, Column2, ...; a repeated name gets 1, 2, ... appended.
        private static string ColumnName(DataTable table, string name)
        {
            string baseName = string.IsNullOrEmpty(name) ? "Column" : name;
            string result = string.IsNullOrEmpty(name) ? baseName + "1" : baseName;
            for (int n = 1; table.Columns.Contains(result); n++)
                result = baseName + n;
            return result;
        }
    }
}
