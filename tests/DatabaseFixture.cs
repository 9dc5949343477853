using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using SqlServerStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once for all database tests, on the port that the
    /// connection string in the tests' config names, with the database that sql/ ships.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        private readonly TdsServer server;

        /// <summary>The connection string SQLHelpers reads, for the DAL.Helper classes.</summary>
        public string ConnectionString { get; }

        public DatabaseFixture()
        {
            ConnectionString = ConfigurationManager.ConnectionStrings["TashConString"].ConnectionString;
            string dataSource = new SqlConnectionStringBuilder(ConnectionString).DataSource;
            int port = int.Parse(dataSource.Substring(dataSource.IndexOf(',') + 1));
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "sql")))
                dir = Path.GetDirectoryName(dir);
            server = TdsServer.Start(Path.Combine(dir, "sql"), port);
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
