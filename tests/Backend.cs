/*
 * Starts the stub API server on a free loopback port and points the application's ApiUrl setting
 * at it, with a fixed token and the default data file beside the test binaries.
 */
using System.Net;
using System.Net.Sockets;
using ApiServer;
using RenraVik.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Заглушка бэкенда на свободном порту; RenraVik направляется на неё настройкой ApiUrl
    static class Backend
    {
        public const string Token = "kassir-token-7";
        public static readonly string DataFile = Path.Combine(AppContext.BaseDirectory, "data.json");

        public static Server Start(string dataFile)
        {
            // Port 0 lets the OS pick a free port; the listener is stopped so that the server can
            // bind to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new Server(dataFile);
            server.Start(port);
            Settings.Default["ApiUrl"] = "http://127.0.0.1:" + port;
            return server;
        }
    }
}
