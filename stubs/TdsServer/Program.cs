// Stand-in for SQL Server for this project's tests and runs (a TDS front for PostgreSQL); not part of the product.
// Usage: dotnet TdsServer.dll <port> "<Npgsql connection string without Database>"
// Listens on 127.0.0.1:<port>; every TDS session gets its own NpgsqlConnection to the login's Initial Catalog.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TdsServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: TdsServer <port> \"<Npgsql connection string without Database>\"");
                return 2;
            }
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            TypeInfo.Narrow = Encoding.GetEncoding(936);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"listening on 127.0.0.1:{port}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => new Session(client, args[1]).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
