using System;
using System.Threading;

namespace Zentafen.Core;

/// <summary>
/// Console-only logging helpers mirroring Logging; DebugTrace discards its input.
/// </summary>
internal static class Kernel32
{
    public static void DebugLog(string format, params object[] args)
    {
        Console.WriteLine(format, args);
    }

    public static void DebugTrace(string format, params object[] args)
    {
    }

    public static void DebugLog(string message)
    {
        Console.WriteLine(message);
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
