using System;
using System.Diagnostics;
using System.Threading;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// The kernel32 calls the code uses, in managed form, and the log sink: every line goes to the
    /// debug output (Trace) with a time and thread prefix. DebugLog and LogThreadInfo are in
    /// 014 ZentafenCore/Kernel32.cs.
    /// </summary>
    public static partial class Kernel32
    {
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;

        public static void LogException(Exception ex, string message = null)
        {
            Write((message == null ? "" : message + ": ") + ex);
        }

        /// <summary>Milliseconds since the system started, wrapping like the Win32 call.</summary>
        public static uint GetTickCount() => (uint)Environment.TickCount;

        public static uint GetCurrentProcessId() => (uint)Environment.ProcessId;

        public static uint GetCurrentThreadId() => (uint)Environment.CurrentManagedThreadId;

        public static void OutputDebugString(string message) => Trace.Write(message);

        private static void Write(string message)
        {
            Trace.WriteLine($"{DateTime.Now:HH:mm:ss.fff} [{Thread.CurrentThread.ManagedThreadId}] {message}");
        }
    }
}
