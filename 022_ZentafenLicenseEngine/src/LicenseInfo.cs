namespace Zentafen.LicenseEngine;

/// <summary>
/// A licence as the licence manager keeps it.
/// </summary>
public class LicenseInfo : LicenseBaseInfo
{
}
