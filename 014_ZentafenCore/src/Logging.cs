using System;
using System.Threading;
using Npgsql;

namespace Zentafen.Db.Common;

/// <summary>
///     Static wrappers for common debug and database exception logging helpers.
/// </summary>
public static class Logging
{
    /// <summary>
    ///     Writes a formatted message to the console.
    /// </summary>
    public static void DebugLog(string format, params object[] args)
    {
        Console.WriteLine(format, args);
    }

    /// <summary>
    ///     Writes a message to the console.
    /// </summary>
    public static void DebugLog(string message)
    {
        Console.WriteLine(message);
    }

    /// <summary>
    /// Intentionally discards trace output; calls cost only argument evaluation.
    /// </summary>
    public static void DebugTrace(string format, params object[] args)
    {
    }

    /// <summary>
    ///     Logs an exception and includes database query and stack trace information when available.
    /// </summary>
    public static void LogException(Exception ex, string location = null)
    {
        if (ex is PostgresException db_exception)
        {
            // For location "Save" this gives "DbException in [Save]: ...".
            string location_info = string.IsNullOrWhiteSpace(location) ? "" : " in [" + location + "]";

            string error_sql = db_exception.InternalQuery;
            string message = db_exception.Message;
            if (string.IsNullOrWhiteSpace(db_exception.Detail))
            {
                DebugLog("DbException{0}: {1}\r\n\tErrorSql: {2}", location_info, message, error_sql);
            }
            else
            {
                DebugLog("DbException{0}: {1}\r\n\tDetail: {2}\r\n\tErrorSql: {3}",
                    location_info, message, db_exception.Detail, error_sql);
            }

            return;
        }

        if (string.IsNullOrWhiteSpace(location))
        {
            DebugLog(ex.ToString());
        }
        else
        {
            DebugLog("Exception in {0},\r\n{1}", location, ex);
        }
    }

    /// <summary>
    ///     Logs the current process and thread information.
    /// </summary>
    public static void LogThreadInfo(string location)
    {
        DebugLog($"{location}#> ProcessId: {Environment.ProcessId} " +
                 $"ThreadId: {Thread.CurrentThread.ManagedThreadId}, " +
                 $"IsBackground: {Thread.CurrentThread.IsBackground}");
    }
}
