namespace Zentafen.LicenseEngine;

/// <summary>
/// Respresents a string composed by two others: request key and site key.
/// </summary>
public class RequestAndSiteKey
{
    /// <summary>
    /// Fetches the request key
    /// </summary>
    /// <value></value>
    public string RequestKey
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
    /// Constructor that accepts a request key and a site key.
    /// </summary>
    /// <param name="requestKey"></param>
    /// <param name="siteKey"></param>
    public RequestAndSiteKey(string requestKey, string siteKey)
    {
        RequestKey = requestKey;
        SiteKey = siteKey;
    }

    /// <summary>
    /// Overrides ToString method to join sites key and request key with nothing in between.
    /// </summary>
    /// <returns>a string composed by the request key + site key.</returns>
    public override string ToString()
    {
        // With no separator the two parts cannot be split again from the result; "AB" + "CD" gives
        // "ABCD", the same as "A" + "BCD".
        return RequestKey + SiteKey;
    }
}
