using System;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Platform;

/// <summary>The entry an ILoggingService has just added (its EntryAdded event).</summary>
public class LogEventArgs : EventArgs
{
    public LogEventArgs(ILogEntry entry)
    {
        Entry = entry;
    }

    public ILogEntry Entry { get; }
}
