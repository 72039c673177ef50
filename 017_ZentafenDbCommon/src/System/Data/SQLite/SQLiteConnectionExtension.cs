/*
 * Shortcut helpers that format SQL text with string.Format and run it on a SQLite connection.
 * Overloads also add a typed parameter to a command and return it for further setup.
 */
using System.Data.Common;

namespace System.Data.SQLite;

public static class SQLiteConnectionExtension
{
    /// <summary>
    /// The arguments are inserted as text into the SQL, so literal braces in sqlFormat must be
    /// doubled; the returned reader belongs to the caller, who must close it.
    /// </summary>
    public static SQLiteDataReader ExecuteReader(this SQLiteConnection cn, string sqlFormat, params object[] args)
    {
        using (var cmd = new SQLiteCommand(string.Format(sqlFormat, args), cn))
        {
            return cmd.ExecuteReader();
        }
    }

    public static object ExecuteScalar(this SQLiteConnection cn, string sqlFormat, params object[] args)
    {
        using (var cmd = new SQLiteCommand(string.Format(sqlFormat, args), cn))
        {
            return cmd.ExecuteScalar();
        }
    }

    public static int ExecuteNonQuery(this SQLiteConnection cn, string sqlFormat, params object[] args)
    {
        using (var cmd = new SQLiteCommand(string.Format(sqlFormat, args), cn))
        {
            return cmd.ExecuteNonQuery();
        }
    }
}

public static class SQLiteCommandExtension
{
    public static SQLiteParameter CreateParameter(this SQLiteCommand cmd, string parameterName, DbType parameterType, int parameterSize)
    {
        return cmd.Parameters.Add(parameterName, parameterType, parameterSize);
    }
    public static SQLiteParameter CreateParameter(this SQLiteCommand cmd, string parameterName, DbType parameterType, object value)
    {
        // The parameter is added without a size, and its value is set before it is returned.
        var ret = cmd.Parameters.Add(parameterName, parameterType);
        ret.Value = value;
        return ret;
    }
    public static SQLiteParameter CreateParameter(this SQLiteCommand cmd, string parameterName, DbType parameterType)
    {
        return cmd.Parameters.Add(parameterName, parameterType);
    }
}
