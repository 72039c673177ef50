using System;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Utils;

/// <summary>
/// The map library's log; it writes to the debug log.
/// </summary>
public class Logger
{
    public static Logger Current { get; } = new Logger();

    public void Warn(string message, Exception ex) => Kernel32.DebugLog("Warning: {0} {1}", message, ex);
}
