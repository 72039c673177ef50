/*
 * Wraps an Npgsql connection string builder so that connection settings can be parsed, read back
 * as a string and ordered against another connection. The constructor parses the string and keeps
 * the password retrievable. CompareTo then walks a fixed sequence of settings and returns at the
 * first one that differs.
 */
using System;

using Npgsql;


namespace Zentafen.Db.Common
{
	/// <summary>
	/// Connectionstring class for use with npgsql
	/// </summary>
	public class PgConnectionString : IComparable<PgConnectionString>
	{
		private NpgsqlConnectionStringBuilder CsBuilder { get; set; }


		public PgConnectionString(string connectionString)
		{
			CsBuilder = new NpgsqlConnectionStringBuilder(connectionString);
			CsBuilder.PersistSecurityInfo = true; // Allow retrieving password from this connection string (otherwise it won't be available for retrieving clear text password)
		}


		public string GetConnectionString()
		{
			return CsBuilder.ConnectionString;
		}


		public int CompareTo(PgConnectionString other)
		{
			if (other == null)
				return 1;

			// The keys are compared in this order: host, database, username, password, port,
			// command timeout, pooling, min pool size, max pool size, SSL mode and timeout.
			var result = string.CompareOrdinal(CsBuilder.Host, other.CsBuilder.Host);
			if (result != 0)
				return result;

			result = string.CompareOrdinal(CsBuilder.Database, other.CsBuilder.Database);
			if (result != 0)
				return result;

			result = string.CompareOrdinal(CsBuilder.Username, other.CsBuilder.Username);
			if (result != 0)
				return result;

			result = string.CompareOrdinal(CsBuilder.Password, other.CsBuilder.Password);
			if (result != 0)
				return result;

			// For numeric settings the instance with the smaller value returns 1. For example,
			// port 5432 against 5433 gives 1, whereas in the ordinal string steps the smaller
			// value gives a negative result.
			result = (CsBuilder.Port == other.CsBuilder.Port ? 0 : (CsBuilder.Port < other.CsBuilder.Port ? 1 : -1));
			if (result != 0)
				return result;

			result = (CsBuilder.CommandTimeout == other.CsBuilder.CommandTimeout ? 0 : (CsBuilder.CommandTimeout < other.CsBuilder.CommandTimeout ? 1 : -1));
			if (result != 0)
				return result;

			// Pooling on against pooling off gives 1.
			result = (CsBuilder.Pooling == other.CsBuilder.Pooling ? 0 : ((CsBuilder.Pooling && !other.CsBuilder.Pooling) ? 1 : -1));
			if (result != 0)
				return result;

			result = (CsBuilder.MinPoolSize == other.CsBuilder.MinPoolSize ? 0 : (CsBuilder.MinPoolSize < other.CsBuilder.MinPoolSize ? 1 : -1));
			if (result != 0)
				return result;

			result = (CsBuilder.MaxPoolSize == other.CsBuilder.MaxPoolSize ? 0 : (CsBuilder.MaxPoolSize < other.CsBuilder.MaxPoolSize ? 1 : -1));
			if (result != 0)
				return result;

			result = string.CompareOrdinal(CsBuilder.SslMode.ToString(), other.CsBuilder.SslMode.ToString());
			if (result != 0)
				return result;

			result = (CsBuilder.Timeout == other.CsBuilder.Timeout ? 0 : (CsBuilder.Timeout < other.CsBuilder.Timeout ? 1 : -1));
			if (result != 0)
				return result;

			// Reached only when every setting matched, so result is 0 here.
			return result;
		}
	}
}
