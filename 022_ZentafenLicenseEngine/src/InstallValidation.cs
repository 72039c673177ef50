namespace Zentafen.LicenseEngine;

/// <summary>
/// common InstallValidation values
/// </summary>
public enum InstallValidation
{
    /// <summary>
    /// All ksy and ids are valid.
    /// </summary>
    Valid,

    /// <summary>
    /// License key is invalid for this Erp installation.
    /// </summary>
    InvalidLicenseKey,

    /// <summary>
    /// Site key is invalid for the system.
    /// </summary>
    InvalidSiteKey,

    /// <summary>
    /// No install key registered
    /// </summary>
    MissingInstallationKey,

    /// <summary>
    /// Email is invalid
    /// </summary>
    InvalidEmail,

    /// <summary>
    /// Version is invalid
    /// </summary>
    InvalidVersion,

    /// <summary>
    /// License expired
    /// </summary>
    Expired,

    /// <summary>
    /// Key expired
    /// </summary>
    KeyExpired,

    /// <summary>
    /// License service is unavailable
    /// </summary>
    LicenseServiceUnavailable,

    /// <summary>
    /// All sessions are token order to run in that license.
    /// </summary>
    AllInstancesTaken,


    /// <summary>
    /// Unexpected erp install validation status value. Contact Zentafen technical support.
    /// </summary>
    Unexpected,
}
