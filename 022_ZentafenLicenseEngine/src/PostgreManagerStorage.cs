/*
 * Holds the Npgsql connection string for the manager database and can test credentials by opening
 * a connection. Both uses go through BuildConnectionString. That method always sets host, user and
 * password, and adds port and database only when they are given.
 */
using Npgsql;
using Zentafen.SystemUtils;

namespace Zentafen.LicenseEngine;

/// <summary>
/// The licence manager's PostgreSQL database.
/// </summary>
public class PostgreManagerStorage
{
    public PostgreManagerStorage(string server, string port, string database, string user, string password)
    {
        ConnectionString = BuildConnectionString(server, port, user, password, database);
    }

    public string ConnectionString { get; }

    /// <summary>
    /// True when a connection to the server opens with the given credentials.
    /// </summary>
    public static bool ValidCredentials(string server, string port, string user, string password)
    {
        try
        {
            // No database is named, so only the server and the login are tested.
            using var connection = new NpgsqlConnection(BuildConnectionString(server, port, user, password, null));
            connection.Open();
            return true;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog("ValidCredentials failed: " + e.Message);
            return false;
        }
    }

    private static string BuildConnectionString(string server, string port, string user, string password, string database)
    {
        var builder = new NpgsqlConnectionStringBuilder { Host = server, Username = user, Password = password };
        // A port that is not an integer, such as an empty string, is left out, and Npgsql's
        // default port applies.
        if (int.TryParse(port, out int portNumber))
            builder.Port = portNumber;
        if (!string.IsNullOrEmpty(database))
            builder.Database = database;
        return builder.ConnectionString;
    }
}
