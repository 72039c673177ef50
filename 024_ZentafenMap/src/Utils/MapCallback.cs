using MapWinGIS;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Utils;

/// <summary>
/// The one callback handed to MapWinGIS objects: errors go to the debug log, progress is not shown
/// and operations are never stopped.
/// </summary>
public sealed class MapCallback : ICallback, IStopExecution
{
    public static MapCallback Instance { get; } = new MapCallback();

    private MapCallback()
    {
    }

    public void Progress(string KeyOfSender, int Percent, string Message)
    {
    }

    public void Error(string KeyOfSender, string ErrorMsg)
    {
        Kernel32.DebugLog($"MapWinGIS error ({KeyOfSender}): {ErrorMsg}");
    }

    public bool StopFunction() => false;
}
