using System.Net;
using System.Net.Http;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Utils
{
    /// <summary>MapUtils members over WMS servers.</summary>
    public static partial class MapUtils
    {
        /// <summary>
        /// Asks a WMS server for its capabilities (with the login when one is given) and parses
        /// them; url becomes the base url the server names for GetMap. Null when it fails.
        /// </summary>
        public static WmsCapabilities LoadWmsCapabilities(ref string url, string username, string password)
        {
            try
            {
                using var handler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate };
                if (!string.IsNullOrWhiteSpace(username) || !string.IsNullOrWhiteSpace(password))
                    handler.Credentials = new NetworkCredential(username, password);
                using var client = new HttpClient(handler);
                var capabilities = WmsCapabilities.Parse(client.GetStringAsync(BruTileHelper.GetRequestUrl(url)).GetAwaiter().GetResult());
                if (!string.IsNullOrEmpty(capabilities?.BaseUrl))
                    url = capabilities.BaseUrl;
                return capabilities;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog($"LoadWmsCapabilities(\"{url}\") failed: {ex}");
                return null;
            }
        }
    }
}
