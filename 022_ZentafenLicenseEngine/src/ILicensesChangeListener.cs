namespace Zentafen.LicenseEngine;

/// <summary>
/// Interface responsible for registering necessary events of the license system: when license has been added, updated or deleted.
/// </summary>
public interface ILicensesChangeListener
{
    /// <summary>
    /// Licence has been added
    /// </summary>
    /// <param name="license">the license added</param>
    void LicenseAdded(LicenseBaseInfo license);

    /// <summary>
    /// Licence has been updated
    /// </summary>
    /// <param name="license">the license updated</param>
    void LicenseUpdated(LicenseInfo license);

    /// <summary>
    /// Licence has been deleted
    /// </summary>
    /// <param name="license">the license deleted</param>
    void LicenseDeleted(LicenseInfo license);
}
