using System.Management;
using Zentafen.SystemUtils;

namespace Zentafen.LicenseEngine;

/// <summary>
/// Information about other processes.
/// </summary>
internal static class ProcessInfo
{
    /// <summary>
    /// Gets the SID of the user that owns the process; false when it cannot be read.
    /// </summary>
    public static bool ExGetProcessInfoByPID(int pid, out string? sid)
    {
        sid = null;
        try
        {
            using var process = new ManagementObject($"Win32_Process.Handle='{pid}'");
            ManagementBaseObject result = process.InvokeMethod("GetOwnerSid", null, null);
            if (result == null || Convert.ToInt32(result["ReturnValue"]) != 0)
                return false;
            sid = result["Sid"] as string;
            return sid != null;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog("ExGetProcessInfoByPID({0}) failed: {1}", pid, e.Message);
            return false;
        }
    }
}
