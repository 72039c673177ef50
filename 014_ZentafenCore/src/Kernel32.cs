using System;
using System.Threading;

namespace Zentafen.SystemUtils;

/// <summary>
/// Logging helpers; the rest of the class (LogException, tick count, ids) is in
/// 012 Zentafen/SystemUtils/Kernel32.cs. DebugTrace discards its input.
/// </summary>
public static partial class Kernel32
{
    public static void DebugLog(string format, params object[] args)
    {
        Write(args == null || args.Length == 0 ? format : string.Format(format, args));
    }

    public static void DebugTrace(string format, params object[] args)
    {
    }

    public static void DebugLog(string message)
    {
        Write(message);
    }

    /// <summary>
    /// Output looks like "Load#&gt; ProcessId: 1234 ThreadId: 5, IsBackground: False".
    /// </summary>
    public static void LogThreadInfo(string location)
    {
        DebugLog($"{location}#> ProcessId: {Environment.ProcessId} " +
                 $"ThreadId: {Thread.CurrentThread.ManagedThreadId}, " +
                 $"IsBackground: {Thread.CurrentThread.IsBackground}");
    }
}
