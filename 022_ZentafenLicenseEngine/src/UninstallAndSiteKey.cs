namespace Zentafen.LicenseEngine;

/// <summary>
/// Respresents a string composed by two others: uninstall key and site key.
/// </summary>
public class UninstallAndSiteKey
{
    /// <summary>
    /// Fetches the uninstall key
    /// </summary>
    /// <value></value>
    public string UninstallKey
    {
        get; protected set;
    }

    /// <summary>
    /// Fetches the site key
    /// </summary>
    /// <value></value>
    public string SiteKey
    {
        get; protected set;
    }

    /// <summary>
    /// Constructor that accepts both keys
    /// </summary>
    public UninstallAndSiteKey(string uninstallKey, string siteKey)
    {
        UninstallKey = uninstallKey;
        SiteKey = siteKey;
    }

    /// <summary>
    /// Overrides ToString to join uninstall key and site key with nothing in between.
    /// </summary>
    /// <returns>a string composed by the uninstall key + site key.</returns>
    public override string ToString()
    {
        // As with RequestAndSiteKey, the joined string cannot be split back without knowing the
        // length of one of the keys.
        return UninstallKey + SiteKey;
    }
}
