/*
 * Checks whether a fixed database host accepts TCP connections on SQL Server's default port 1433,
 * and reports this machine's first IPv4 address.
 */
using System.Net.Sockets;
using System.Data.Entity;
using System.Net;
using System.Security.Cryptography;

namespace GarvaVan.Logic.Handlers
{
    class csSqlServerConnectionHandler
    {
        public static bool IsPortOpen()
        {
            string host;
            int port;
            host = "203.0.113.10";
            port = 1433;
            // Any connect failure returns false. The using block closes a successful connection at
            // once.
            try
            {
                using (System.Net.Sockets.TcpClient tcpClient = new System.Net.Sockets.TcpClient())
                {
                    tcpClient.Connect(host, port);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static string GetLocalIPAddress()
        {
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            // Returns the first IPv4 address found, or null when the host has none.
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            return null;
        }
    }
}
