namespace Zentafen.LicenseEngine;

/// <summary>
/// The administration side of the licences: the manager settings, the licence database and the
/// key services, for one licensed type.
/// </summary>
public class LicenseManager
{
    public LicenseManager(RegistryManagerSettings settings, PostgreManagerStorage storage, LicenseKeyServices keyServices, Type licensedType)
    {
        Settings = settings;
        Storage = storage;
        KeyServices = keyServices;
        LicensedType = licensedType;
    }

    protected RegistryManagerSettings Settings { get; }
    protected PostgreManagerStorage Storage { get; }
    protected LicenseKeyServices KeyServices { get; }
    protected Type LicensedType { get; }
}
