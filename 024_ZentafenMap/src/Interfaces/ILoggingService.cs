/*
 * Logs messages per level with format arguments, keeps them as read-only entries, raises
 * EntryAdded, and counts them per level, and it also acts as a global listener.
 */
using Zentafen.Map.Enums;
using Zentafen.Map.Platform;
using System;
using System.Collections.Generic;

namespace Zentafen.Map.Interfaces
{
    public interface ILoggingService : IGlobalListener
    {
        void Clear();
        void Debug(string msg, params object[] param);

        event EventHandler<LogEventArgs> EntryAdded;

        IReadOnlyList<ILogEntry> Entries { get; }

        /// <summary>
        /// The optional exception comes before the params array, so format arguments must follow an
        /// explicit exception or null, as in Error("m {0}", null, x).
        /// </summary>
        void Error(string msg, Exception ex = null, params object[] param);
        void Fatal(string msg, Exception ex = null, params object[] param);
        void Info(string msg, params object[] param);
        void Init(object context);
        int MessageCount(LogLevel level, bool notDisplayed);
        void Warn(string msg, Exception ex = null, params object[] param);
        void Write(string msg, LogLevel level, params object[] param);
        void Trace(string msg, params object[] param);
    }
}
