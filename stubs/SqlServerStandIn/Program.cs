// Stand-in for Microsoft SQL Server, which can't be had here. The web application's raw SqlClient
// code (shift, leave, employee, holiday, group and type classes, reports, server setup, system
// update, API data access) connects to it as to a server: Mono's System.Data.SqlClient speaks TDS
// 7.4 to this listener on 127.0.0.1, which runs each batch and sp_executesql call on one SQLite file
// after TSqlRewriter has turned the T-SQL forms that code uses into SQLite. Of the stored procedures,
// it serves the five reports whose logic 004 holds in C# (BelsaNixReport/StoredProcedures.cs, see
// TdsSession.Report); calling any other answers with SQL Server's ordinary "Could not find stored
// procedure" error, so the callers' error path runs.
//
//   mono SqlServerStandIn.exe <sqlite file> [port]      (port defaults to 14330)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public class StandInServer
    {
        public const int DefaultPort = 14330;

        readonly TcpListener listener;
        readonly string databaseFile;

        public StandInServer(int port, string databaseFile)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.databaseFile = databaseFile;
        }

        /// <summary>The port listened on (the one picked by the system when 0 was asked for).</summary>
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "SqlServerStandIn" }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                // One thread per connection, each with its own SQLite connection.
                new Thread(() => new TdsSession(client, databaseFile, Port).Run()) { IsBackground = true }.Start();
            }
        }

        static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe <sqlite file> [port]");
                return 2;
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : DefaultPort;
            var server = new StandInServer(port, args[0]);
            server.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + server.Port + " over " + args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
