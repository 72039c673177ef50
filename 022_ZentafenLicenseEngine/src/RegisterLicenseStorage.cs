#pragma warning disable SYSLIB0014

namespace Zentafen.LicenseEngine;

/// <summary>
/// One function to read/write to credentials values defined in the registery (License key, Erp key, Email, Name and Organisation)
/// </summary>
public class RegisterLicenseStorage
{
    /// <summary>
    /// The five name properties below are registry value names under the shared base key; renaming
    /// one orphans values already saved under the old name.
    /// </summary>
    public string LicenseKeyName
    {
        get
        {
            return "LK";
        }
    }

    public string InstallationKeyName
    {
        get
        {
            return "IK";
        }
    }

    public string EmailName
    {
        get
        {
            return "Email";
        }
    }

    public string NameName
    {
        get
        {
            return "Name";
        }
    }

    public string OrganizationName
    {
        get
        {
            return "Organization";
        }
    }

    protected RegistryServices RegistryServices { get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    public RegisterLicenseStorage(RegistryServices registryServices)
    {
        // All reads and writes go through this instance, so a subclass of RegistryServices can
        // redirect storage, since its members are virtual.
        RegistryServices = registryServices;
    }


    /// <summary>
    /// Saves the License Key into the Windows Registry
    /// </summary>
    public void SaveLicenseKey(string licenseKey)
    {
        // A registry failure is logged inside SaveReg and not thrown, so the caller cannot tell
        // whether the key was stored.
        RegistryServices.SaveReg(LicenseKeyName, licenseKey);
    }

    /// <summary>
    /// Returns the License Key from Windows Registry if it has been saved
    /// </summary>
    public string ReadLicenseKey()
    {
        // Returns an empty string when the value was never saved, and null when the registry read
        // itself failed.
        return RegistryServices.ReadReg(LicenseKeyName);
    }

    /// <summary>
    /// Deletes the License Key from Windows Registry
    /// </summary>
    public void DeleteLicenseKey()
    {
        // Deleting a value that was never saved throws inside DeleteReg, which catches it, so this
        // is harmless when repeated.
        RegistryServices.DeleteReg(LicenseKeyName);
    }

    /// <summary>
    /// Saves the Installation Key into the Windows Registry
    /// </summary>
    public void SaveInstallationKey(string installationKey)
    {
        RegistryServices.SaveReg(InstallationKeyName, installationKey);
    }

    /// <summary>
    /// Returns the Installation Key from Windows Registry if it has been saved
    /// </summary>
    public string ReadInstallationKey()
    {
        return RegistryServices.ReadReg(InstallationKeyName);
    }

    /// <summary>
    /// Deletes the Installation Key from Windows Registry
    /// </summary>
    public void DeleteInstallationKey()
    {
        RegistryServices.DeleteReg(InstallationKeyName);
    }

    /// <summary>
    /// Saves the Email into the Windows Registry
    /// </summary>
    public void SaveEmail(string email)
    {
        RegistryServices.SaveReg(EmailName, email);
    }

    /// <summary>
    /// Returns the Email from Windows Registry if it has been saved
    /// </summary>
    public string ReadEmail()
    {
        return RegistryServices.ReadReg(EmailName);
    }

    /// <summary>
    /// Deletes the Email from Windows Registry
    /// </summary>
    public void DeleteEmail()
    {
        RegistryServices.DeleteReg(EmailName);
    }

    /// <summary>
    /// Saves the Name into the Windows Registry
    /// </summary>
    public void SaveName(string name)
    {
        RegistryServices.SaveReg(NameName, name);
    }

    /// <summary>
    /// Returns the Name from Windows Registry if it has been saved
    /// </summary>
    public string ReadName()
    {
        return RegistryServices.ReadReg(NameName);
    }

    /// <summary>
    /// Deletes the Name from Windows Registry
    /// </summary>
    public void DeleteName()
    {
        RegistryServices.DeleteReg(NameName);
    }

    /// <summary>
    /// Saves the Organization into the Windows Registry
    /// </summary>
    public void SaveOrganization(string organization)
    {
        RegistryServices.SaveReg(OrganizationName, organization);
    }

    /// <summary>
    /// Returns the Organization from Windows Registry if it has been saved
    /// </summary>
    public string ReadOrganization()
    {
        return RegistryServices.ReadReg(OrganizationName);
    }

    /// <summary>
    /// Deletes the Organization from Windows Registry
    /// </summary>
    public void DeleteOrganization()
    {
        RegistryServices.DeleteReg(OrganizationName);
    }
}
