namespace Zentafen.SystemUtils;

/// <summary>
/// Debug logging used across the parts (only the members the licence engine calls).
/// </summary>
public static class Kernel32
{
    public static void DebugLog(string message)
    {
        Console.WriteLine(message);
    }

    public static void DebugLog(string format, params object[] args)
    {
        Console.WriteLine(format, args);
    }
}
