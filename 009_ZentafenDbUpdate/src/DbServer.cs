/*
 * Holds a database server's host, port and user name, resolving the host to its IP addresses once
 * at construction; Name joins host and port.
 */
using System.Net;

namespace Zentafen.DbUpdate
{
    public class DbServer
    {
        public DbServer(string host, int port, string username)
        {
            Host = host;
            Port = port;
            Username = username;
            IPs = Dns.GetHostAddresses(host);
        }


        public string Host { get; }
        public int Port { get; }
        public string Username { get; private set; }

        public IPAddress[] IPs { get; private set; }

        public string Name => Host + ":" + Port;
    }
}
