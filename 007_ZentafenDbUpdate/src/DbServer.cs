/*
 * Describes one database server to connect to by host, port and user name; Name gives "host:port",
 * and IPs are resolved through DNS once, in the constructor.
 */
using System.Net;
using System.Net.Sockets;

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

		public string Name
		{
			get { return Host + ":" + Port; }
		}
	}
}
