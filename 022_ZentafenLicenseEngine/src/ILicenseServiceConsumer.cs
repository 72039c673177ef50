namespace Zentafen.LicenseEngine;

/// <summary>
/// Properties and methods that must be implemented by some consumer of the ILicenseService. Responsible to check availability to keep license alive and get usage info from Erp.
/// </summary>
public interface ILicenseServiceConsumer
{
    /// <summary>
    /// Feches a license to be used by one of the many instances
    /// </summary>
    /// <returns>true if fetch success, false otherwise</returns>
    bool GetLicense();

    /// <summary>
    /// Maintains license alive
    /// </summary>
    /// <returns>true if keep alive success, false otherwise</returns>
    bool KeepLicenseAlive();

    /// <summary>
    /// Returns license to be used by any instance
    /// </summary>
    void ReturnLicense();

    /// <summary>
    /// Gets usage info from Erp
    /// </summary>
    string GetUsageInfo();
}
