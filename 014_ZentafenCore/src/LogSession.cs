/*
 * Times named debug sessions: StartLog starts or restarts a stopwatch for a name, EndLog stops it,
 * logs elapsed seconds and removes it; calls vanish unless DEBUG is defined.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Zentafen.Db.Common;

public static class LogSession
{
    private static readonly SortedDictionary<string, Stopwatch> _sessions =
        new();

    private static string _lastSession;

    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void StartLog(string sessionName)
    {
        Stopwatch watch = Stopwatch.StartNew();
        if (_sessions.ContainsKey(sessionName))
        {
            _sessions[sessionName] = watch;
        }
        else
        {
            _sessions.Add(sessionName, watch);
        }

        _lastSession = sessionName;
    }

    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void EndLastLog()
    {
    }

    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void EndLog(string sessionName)
    {
        // A name never started, or already ended, throws KeyNotFoundException here.
        Stopwatch watch = _sessions[sessionName];
        watch.Stop();

        // For example, 1234 ms becomes 1.234 and is logged as 1.234 seconds.
        double elapsed_time = watch.ElapsedMilliseconds / 1000d;

        Logging.DebugLog($"{sessionName} took {elapsed_time:0.000} seconds");
        _sessions.Remove(sessionName);
    }
}
