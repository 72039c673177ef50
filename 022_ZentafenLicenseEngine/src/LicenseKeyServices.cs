/*
 * Hashes a licence key and a hardware key with separate salts to form request, uninstall and site
 * keys, and checks licence and installation keys. Both key pairs get their site key from
 * CalcSiteKey. ValidateInstallationKey runs the cheap input checks first. It then opens the
 * installation key into a composite and compares the composite's licence key, site key, version
 * and dates with the caller's values, returning the first check that fails.
 */
using System.Linq;
using Zentafen.SystemUtils;

namespace Zentafen.LicenseEngine;

/// <summary>
/// Computes the site, request and uninstall keys and validates licence and installation keys.
/// An installation key is a composite sealed with the private key; only the public key is held
/// here, so only keys issued with the private key validate.
/// </summary>
public class LicenseKeyServices
{
    public LicenseKeyServices(LicenseCryptoServices cryptoServices)
    {
        CryptoServices = cryptoServices;
    }

    protected LicenseCryptoServices CryptoServices { get; }

    public LicenseKeyValidation ValidateLicenseKey(string email, string licenseKey)
    {
        try
        {
            // Only the characters are checked. An empty key passes because All is true over no
            // characters. A null key throws inside the try and yields InternalError.
            return licenseKey.All(c => char.IsAsciiLetterOrDigit(c) || c == '-')
                ? LicenseKeyValidation.Valid
                : LicenseKeyValidation.IllegalCharacters;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog("ValidateLicenseKey failed: " + e.Message);
            return LicenseKeyValidation.InternalError;
        }
    }

    public string CalcSiteKey(string hwKey)
    {
        return CryptoServices.CalcHash(hwKey, Salt.SiteKeySalt);
    }

    public RequestAndSiteKey CalcRequestAndSiteKey(string licenseKey, string hwKey)
    {
        return new RequestAndSiteKey(CryptoServices.CalcHash(licenseKey, Salt.RequestKeySalt), CalcSiteKey(hwKey));
    }

    public string CombineRequestAndSiteKey(RequestAndSiteKey key)
    {
        return key.ToString();
    }

    public UninstallAndSiteKey CalcUninstallAndSiteKey(string licenseKey, string hwKey)
    {
        return new UninstallAndSiteKey(CryptoServices.CalcHash(licenseKey, Salt.UninstallKeySalt), CalcSiteKey(hwKey));
    }

    public string CombineUninstallAndSiteKey(UninstallAndSiteKey key)
    {
        return key.ToString();
    }

    /// <summary>
    /// Returns null when the key cannot be opened with the public key or is not a composite.
    /// </summary>
    public InstallationKeyComposite DecryptInstallationKey(string installationKey)
    {
        try
        {
            // Trim drops whitespace around a pasted key. Any exception from opening or parsing
            // becomes null, so callers test for null instead of catching.
            return InstallationKeyComposite.FromCompositeString(CryptoServices.OpenWithPublicKey(installationKey.Trim()));
        }
        catch (Exception e)
        {
            Kernel32.DebugLog("Installation key could not be decrypted: " + e.Message);
            return null;
        }
    }

    public InstallValidation ValidateInstallationKey(string installationKey, string licenseKey, List<string> siteKeys,
        string email, string version, DateTime now, bool validateForInstallation, out InstallationKeyComposite key)
    {
        // key is cleared first so that every early return leaves it null. It is assigned only
        // after all checks pass.
        key = null;
        if (string.IsNullOrWhiteSpace(installationKey))
            return InstallValidation.MissingInstallationKey;
        if (string.IsNullOrEmpty(email))
            return InstallValidation.InvalidEmail;
        if (string.IsNullOrEmpty(licenseKey) || ValidateLicenseKey(email, licenseKey) != LicenseKeyValidation.Valid)
            return InstallValidation.InvalidLicenseKey;

        InstallationKeyComposite composite = DecryptInstallationKey(installationKey);
        // A key that cannot be opened is reported as InvalidLicenseKey, the same as a composite
        // issued for a different licence key.
        if (composite == null || composite.LicenseKey != licenseKey)
            return InstallValidation.InvalidLicenseKey;
        // siteKeys must not be null. A match with any one listed site key is enough.
        if (!siteKeys.Contains(composite.SiteKey))
            return InstallValidation.InvalidSiteKey;
        if (composite.Version != version)
            return InstallValidation.InvalidVersion;
        if (now > composite.LicenseExpirationDate)
            return InstallValidation.Expired;
        // The licence date is checked on every call, but the key date only when
        // validateForInstallation is set. For example, with the licence expiring next year and the
        // key date last week, the result is Valid with false and KeyExpired with true.
        if (validateForInstallation && now > composite.KeyExpirationDate)
            return InstallValidation.KeyExpired;

        key = composite;
        return InstallValidation.Valid;
    }
}
