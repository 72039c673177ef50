namespace Zentafen.SystemUtils;

/// <summary>
/// Version of the product, taken from the assembly that holds this class.
/// </summary>
public static class VersionInfo
{
    /// <summary>
    /// "Major.Minor", the version a licence is issued for.
    /// </summary>
    public static string GetVersion()
    {
        Version version = typeof(VersionInfo).Assembly.GetName().Version;
        return version.Major + "." + version.Minor;
    }
}
