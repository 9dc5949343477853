// Stand-in for SQL Server: runs the stand-in as a program.
//   dotnet run --project stubs/SqlServer -- [port] [sqlDir]
// The port defaults to 14333; sqlDir to the first folder named "sql" found walking up from the
// current directory, then from the program's own folder. Not SQL Server; see README.
using System;
using System.IO;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 14333;
            string sqlDir = args.Length > 1 ? args[1] : FindSql(Directory.GetCurrentDirectory()) ?? FindSql(AppContext.BaseDirectory);
            if (sqlDir == null || !Directory.Exists(sqlDir))
            {
                Console.Error.WriteLine("no sql folder found; pass it as the second argument");
                return 1;
            }
            using var server = TdsServer.Start(sqlDir, port);
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
            return 0;
        }

        static string FindSql(string from)
        {
            for (var dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "sql");
                if (Directory.Exists(candidate)) return candidate;
            }
            return null;
        }
    }
}
