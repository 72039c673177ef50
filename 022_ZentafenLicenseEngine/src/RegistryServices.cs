#pragma warning disable SYSLIB0014

using Zentafen.SystemUtils;

namespace Zentafen.LicenseEngine;

/// <summary>
/// Wraps key-value pairs stored in windows registry
/// </summary>
public class RegistryServices
{
    /// <summary>
    /// Every stored value lives under this one HKEY_LOCAL_MACHINE subkey, so all settings share the
    /// same access rights.
    /// </summary>
    private const string _baseKey = "Software\\ZALMEREX\\Zentafen\\LicenceManager";


    /// <summary>
    /// Check if current user has rights to accesss to the Windows Regitry to write.
    /// </summary>
    public virtual bool HasRights
    {
        get
        {
            try
            {
                // The 64-bit view is forced so that 32-bit and 64-bit processes see the same key.
                Microsoft.Win32.RegistryKey rk2 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);

                // Opening for write throws a security exception without rights; a missing key
                // returns null, which still counts as having rights here.
                rk2.OpenSubKey(_baseKey, true);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("User can not write to registry: " + ex.Message);
                return false;
            }
            return true;
        }
    }


    /// <summary>
    /// Store a string key-value pair in Windows Registry
    /// </summary>
    /// <param name="name">key</param>
    /// <param name="val">value</param>
    public virtual void SaveReg(string name, string val)
    {
        try
        {
            //HKEY_LOCAL_MACHINE works only under admin rights.
            // If an application manifest is included in your app specifying that the app requires access to 64-bit space 
            /* 
             <security>
               <requestedPrivileges xmlns="urn:schemas-microsoft-com:asm.v3">
                  <requestedExecutionLevel level="requireAdministrator" uiAccess="false" />
               </requestedPrivileges>
            </security>
            */
            //then let the system fetch the 64-bit portion of the registry similar to how a 32-bit app gets the 32-bit portion.
            Microsoft.Win32.RegistryKey rk2 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);

            // The fallback create uses Registry.LocalMachine, not the 64-bit view, so a 32-bit
            // process may create the key in the redirected 32-bit hive.
            Microsoft.Win32.RegistryKey? regKey = rk2.OpenSubKey(_baseKey, true) ?? Microsoft.Win32.Registry.LocalMachine.CreateSubKey(_baseKey);
            // CreateSubKey can still return null; the write is then skipped without any log entry.
            if (regKey is null) { return; }

            // Stored as a string value; a null val makes SetValue throw, which is logged below.
            regKey.SetValue(name, val);
        }
        catch (Exception ex)
        {
            // Failures are only logged, so callers must read the value back to confirm a save.
            Kernel32.DebugLog("SaveReg(" + name + ") failed: " + ex.Message);
        }
    }

    /// <summary>
    /// Fetches a string value by key name from Windows Registry
    /// </summary>
    /// <param name="name">key name</param>
    /// <returns>the value or null or empty it the key doesn't exist</returns>
    public virtual string? ReadReg(string name)
    {
        try
        {
            //HKEY_LOCAL_MACHINE works only under admin rights.
            // If an application manifest is included in your app specifying that the app requires access to 64-bit space 
            // readonly
            Microsoft.Win32.RegistryKey rk2 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);

            // Opened read-only, but the fallback CreateSubKey needs write access and throws
            // without it, which then returns null.
            Microsoft.Win32.RegistryKey? regKey = rk2.OpenSubKey(_baseKey) ?? Microsoft.Win32.Registry.LocalMachine.CreateSubKey(_baseKey);
            object? val = regKey?.GetValue(name);

            // A missing value gives an empty string, so callers can tell "not set" apart from a
            // null "read failed".
            return val is not null ? val.ToString() : string.Empty;

        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("ReadReg(" + name + ") failed: " + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// Deletes a key name value pair from Windows Registry
    /// </summary>
    public virtual void DeleteReg(string name)
    {
        try
        {
            //HKEY_LOCAL_MACHINE works only under admin rights.
            // If an application manifest is included in your app specifying that the app requires access to 64-bit space 
            Microsoft.Win32.RegistryKey rk2 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);

            Microsoft.Win32.RegistryKey? regKey = rk2.OpenSubKey(_baseKey, true) ?? Microsoft.Win32.Registry.LocalMachine.CreateSubKey(_baseKey);
            if (regKey is null) { return; }

            // DeleteValue throws when the value does not exist, which the catch below absorbs.
            regKey.DeleteValue(name);
        }
        catch (Exception ex)
        {

            // Unlike the other methods this goes to the console rather than the debug log.
            Console.WriteLine("DeleteReg(" + name + ") failed: " + ex.Message);
        }
    }
}
