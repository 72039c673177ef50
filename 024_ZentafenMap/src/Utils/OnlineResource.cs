namespace Zentafen.Map.Utils;

/// <summary>
/// Holds one endpoint from the capabilities document. Url is never empty when it comes from
/// ParseOnlineResource.
/// </summary>
public class OnlineResource
{
   public OnlineResource(string url, string? type)
   {
      Type = type;
      Url = url;
   }

   /// <summary>
   /// Type of the resource, e.g. 'simple'
   /// </summary>
   public string? Type { get; set; }

   /// <summary>
   /// Location of the resource, e.g. http://www.digitalearth.gov.au/wmsconnector/com.esri.wms.Esrimap/PSMA_Administrative_Boundaries
   /// </summary>
   public string Url { get; set; }
}
