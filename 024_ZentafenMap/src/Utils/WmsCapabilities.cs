/*
 * Parses a WMS GetCapabilities XML response into service metadata, the Request section and the
 * root layer tree, and turns one layer of that tree into a GDAL_WMS XML service description. Parse
 * is the only way to get an instance. It fills Version and the Service fields, fills Request and
 * Layer through WmsRequest.Parse and WmsCapLayer.Parse, and then derives BaseUrl from the GetMap
 * resource. GetAllLayers and the name-based BuildServiceDescription read the parsed Layer tree,
 * and GetFormat reads Request. SetUrlWidthHeight is a standalone helper that rewrites the width
 * and height parameters of a request URL.
 */
using System.Globalization;
using System.Xml;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Utils;

public class WmsCapabilities
{
   /// <summary>
   /// Private, so instances only come from Parse.
   /// </summary>
   private WmsCapabilities() {}

   public string? Title { get; set; }
   public string? Abstract { get; set; }
   public string? Version { get; set; }

   /// <summary>
   /// Holds the value to use as base url for WMS requests, e.g. "http://localhost/geoserver/wms".
   /// </summary>
   public string? ServerUrl { get; set; }

   public string? ServiceUrl { get; set; }

   /// <summary>
   /// Set by Parse to the GetMap resource URL with its query string removed.
   /// </summary>
   public string? BaseUrl { get; set; }

   public WmsRequest? Request { get; set; }

   public WmsCapLayer? Layer { get; set; }

   /// <summary>
   /// Returns null when the text is not well-formed XML or any step throws. Unknown children of the
   /// root are ignored, and a repeated Service or Capability element is parsed again over earlier
   /// values.
   /// </summary>
   public static WmsCapabilities? Parse(string capabilitiesResponse)
   {
      try
      {
         var doc = new XmlDocument();
         doc.LoadXml(capabilitiesResponse);

         var capabilities = new WmsCapabilities();

         if (doc.DocumentElement == null)
         {
            return capabilities;
         }

         // Parse root element for version
         capabilities.Version = doc.DocumentElement.GetAttribute("version");

         // Parse child elements
         foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
         {
            switch (childNode.Name)
            {
               case "Service":
                  capabilities.ParseService(childNode);
                  break;

               case "Capability":
                  capabilities.ParseCapability(childNode);
                  break;
            }
         }

         // Request is only set when a Capability/Request element was seen; without one this
         // dereference throws and Parse returns null via the catch.
         if (capabilities.Request!.GetMapOnlineResource != null)
         {
            capabilities.BaseUrl = ToBaseUrl(capabilities.Request.GetMapOnlineResource.Url);
         }

         return capabilities;
      }
      catch (Exception ex)
      {
         Kernel32.DebugLog(ex.ToString());
         return null;
      }
   }

   /// <param name="imageFormat">One of the supported image formats, see "Request.GetMapFormats"</param>
   public string BuildServiceDescription(WmsCapLayer layer, string? user, string? password, string? srs, string imageFormat)
   {
      // Builds a GDAL_WMS document from a Service block, a DataWindow block and fixed raster
      // settings, and returns it as one XML string.
      XmlDocument doc = new XmlDocument();

      // Create XML declaration
      XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
      // The new document has no root yet, so root is null and InsertBefore appends the
      // declaration, leaving it as the first node before GDAL_WMS is added.
      XmlElement root = doc.DocumentElement!;
      doc.InsertBefore(xmldecl, root);

      // Create root node
      XmlElement gdal_wms = doc.CreateElement("", "GDAL_WMS", "");
      doc.AppendChild(gdal_wms);

      #region Service - Section
      XmlElement service = doc.CreateElement("", "Service", "");
      service.SetAttribute("name", "WMS");
      doc.AppendChildElement(service, "Version", Version);
      doc.AppendChildElement(service, "ServerUrl", ServerUrl);
      doc.AppendChildElement(service, "SRS", srs);
      doc.AppendChildElement(service, "ImageFormat", imageFormat);
      doc.AppendChildElement(service, "Transparent", "FALSE");
      // The layer name is percent-escaped for the Layers value, while TiledGroupName keeps it raw.
      doc.AppendChildElement(service, "Layers", Uri.EscapeDataString(layer.Name));
      doc.AppendChildElement(service, "TiledGroupName", layer.Name);
      service.AppendChild(doc.CreateElement("", "Style", ""));
      doc.AppendChildElement(service, "BBoxOrder", "xyXY");
      gdal_wms.AppendChild(service);
      #endregion

      #region DataWindow - Section
      XmlElement dataWindow = doc.CreateElement("", "DataWindow", "");
      // srs must be a key of the layer's BoundingBoxes; that box becomes the data window.
      var bb = layer.BoundingBoxes[srs];
      // The numbers are formatted with InvariantCulture, so the decimal separator is always a dot.
      doc.AppendChildElement(dataWindow, "UpperLeftX", bb.MinX.ToString(CultureInfo.InvariantCulture));
      // With YOrigin top, upper-left pairs MinX with MaxY and lower-right pairs MaxX with MinY. A
      // box of X 5..15 and Y 45..55 gives UpperLeft (5, 55) and LowerRight (15, 45).
      doc.AppendChildElement(dataWindow, "UpperLeftY", bb.MaxY.ToString(CultureInfo.InvariantCulture));
      doc.AppendChildElement(dataWindow, "LowerRightX", bb.MaxX.ToString(CultureInfo.InvariantCulture));
      doc.AppendChildElement(dataWindow, "LowerRightY", bb.MinY.ToString(CultureInfo.InvariantCulture));
      doc.AppendChildElement(dataWindow, "SizeX", "1024");
      doc.AppendChildElement(dataWindow, "SizeY", "1024");
      doc.AppendChildElement(dataWindow, "TileX", "0");
      doc.AppendChildElement(dataWindow, "TileY", "0");
      doc.AppendChildElement(dataWindow, "TileLevel", "0");
      doc.AppendChildElement(dataWindow, "TileCountX", "0");
      doc.AppendChildElement(dataWindow, "YOrigin", "top");
      gdal_wms.AppendChild(dataWindow);
      #endregion

      #region Base - Section
      doc.AppendChildElement(gdal_wms, "Projection", srs);
      doc.AppendChildElement(gdal_wms, "IdentificationTolerance", "2");
      doc.AppendChildElement(gdal_wms, "BandsCount", "3");
      doc.AppendChildElement(gdal_wms, "DataType", "Byte");
      doc.AppendChildElement(gdal_wms, "BlockSizeX", "1024");
      doc.AppendChildElement(gdal_wms, "BlockSizeY", "1024");
      doc.AppendChildElement(gdal_wms, "OverviewCount", "10");
      // Credentials are added only when a user is given; a null password yields "user:" because
      // interpolation writes null as empty.
      if (!string.IsNullOrEmpty(user))
      {
         doc.AppendChildElement(gdal_wms, "UserPwd", $"{user}:{password}");
      }
      #endregion

      return doc.InnerXml;
   }

   /// <summary>
   /// Looks only among the direct children of the root Layer, taking the first whose Name equals
   /// layerName. No match, or no parsed Layer, returns null.
   /// </summary>
   public string? BuildServiceDescription(string? layerName, string? user, string? password, string? srs, string imageFormat)
   {
      WmsCapLayer? layer = Layer?.Layers?.FirstOrDefault(lyr=> lyr.Name == layerName);
      return layer != null ? BuildServiceDescription(layer, user, password, srs, imageFormat) : null;
   }

   /// <summary>
   /// Request getMapFormats, use the first of all the implementations supported "preferred", if "Request" is empty return "image/png", which should be the standard "preferred" format.
   /// </summary>
   public string GetFormat()
   {
      return Request!.GetMapFormats.DefaultIfEmpty("image/png").FirstOrDefault()!;
   }

   /// <summary>
   /// If a Capability holds several Request or Layer elements, the last one replaces earlier ones.
   /// </summary>
   private void ParseCapability(XmlNode parentNode)
   {
      foreach (XmlNode childNode in parentNode.ChildNodes)
      {
         switch (childNode.Name)
         {
            case "Request":
               Request = WmsRequest.Parse(childNode);
               break;
            case "Layer":
               Layer = WmsCapLayer.Parse(childNode);
               break;
         }
      }
   }

   private void ParseService(XmlNode serviceNode)
   {
      foreach (XmlNode childNode in serviceNode.ChildNodes)
      {
         switch (childNode.Name)
         {
            case "Title":
               Title = childNode.InnerText;
               break;
            case "Abstract":
               Abstract = childNode.InnerText;
               break;
            case "OnlineResource":
               // An OnlineResource without xlink:href sets ServerUrl to an empty string rather
               // than null.
               ServerUrl = childNode.Attributes?["xlink:href"]?.Value ?? string.Empty;
               break;
         }
      }
   }

   /// <summary>
   /// Drops everything from the first '?' onward, so "a/wms?SERVICE=WMS" becomes "a/wms"; a URL
   /// without '?' is returned as is.
   /// </summary>
   public static string ToBaseUrl(string wmsUrl)
   {
      if (!wmsUrl.Contains('?'))
      {
         return wmsUrl;
      }
      return wmsUrl[..wmsUrl.IndexOf('?')];
   }

   /// <summary>
   /// If any listed layer declares a queryable value, only layers with Queryable true are kept; if
   /// none declares it, every listed layer is kept.
   /// </summary>
   public List<string> GetAllLayers()
   {
      bool queryable = ListAllWmsCapLayers([Layer!]).Any(lyr => lyr.Queryable != null);

      var result = new List<string>();
      foreach (WmsCapLayer layer in ListAllWmsCapLayers([Layer!]))
      {
         if (queryable && !(layer.Queryable ?? false))
         {
            continue;
         }
         result.Add(layer.Name);
      }
      return result;
   }

   /// <summary>
   /// Depth-first, parent before children. A layer is listed when it has a non-blank name and
   /// Cascaded is not false. Its children are searched either way, so an unnamed group still
   /// contributes its sublayers.
   /// </summary>
   private List<WmsCapLayer> ListAllWmsCapLayers(List<WmsCapLayer> layers)
   {
      var result = new List<WmsCapLayer>();

      foreach (WmsCapLayer layer in layers)
      {
         if (!string.IsNullOrWhiteSpace(layer.Name) && layer.Cascaded != false)
         {
            result.Add(layer);
         }

         if (layer.Layers.Count > 0)
         {
            result.AddRange(ListAllWmsCapLayers(layer.Layers));
         }
      }

      return result;
   }
   
   /// <summary>
   /// Blank URLs, non-positive sizes and strings that are not absolute URIs come back unchanged.
   /// Anything that throws while rebuilding falls back to the plain string routine below.
   /// </summary>
   public static string? SetUrlWidthHeight(string url, int width, int height)
   {
      if (string.IsNullOrWhiteSpace(url) || width <= 0 || height <= 0)
      {
         return url;
      }

      try
      {
         if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
         {
            return url;
         }

         // Split query and preserve existing parameters
         var query = uri.Query;
         if (query.StartsWith('?'))
         {
            query = query[1..];
         }

         var parts = query.Length == 0
             ? []
             : query.Split('&', StringSplitOptions.RemoveEmptyEntries).ToList();

         bool hasWidth = false, hasHeight = false;

         // Update existing width/height entries
         for (int i = 0; i < parts.Count; i++)
         {
            // Splitting into at most two parts keeps a value containing '=' intact. The key is
            // unescaped before comparing, so matching ignores case and percent-encoding.
            var kv = parts[i].Split('=', 2);
            if (kv.Length == 0)
            {
               continue;
            }

            var key = Uri.UnescapeDataString(kv[0]);
            if (key.Equals("width", StringComparison.OrdinalIgnoreCase))
            {
               // The key is rewritten in lower case. With "LAYERS=a&WIDTH=256" and 512 by 512, the
               // parts become "LAYERS=a" and "width=512", and then "height=512" is appended.
               parts[i] = $"width={width}";
               hasWidth = true;
            }
            else if (key.Equals("height", StringComparison.OrdinalIgnoreCase))
            {
               parts[i] = $"height={height}";
               hasHeight = true;
            }
         }

         // Append missing entries
         if (!hasWidth)
         {
            parts.Add($"width={width}");
         }

         if (!hasHeight)
         {
            parts.Add($"height={height}");
         }

         // Rebuild Uri
         var builder = new UriBuilder(uri)
         {
            Query = string.Join("&", parts)
         };

         // Preserve relative URLs if they were relative
         if (Uri.TryCreate(url, UriKind.Absolute, out _))
         {
            return builder.Uri.ToString();
         }
         else
         {
            return builder.Path + (string.IsNullOrEmpty(builder.Query) ? "" : builder.Query);
         }
      }
      catch
      {
         // Fallback to a simple approach for non-URI-format data (e.g. is a path + query string)
         return AppendQueryStringWidthHeight(url, width, height);
      }

      static string AppendQueryStringWidthHeight(string rawUrl, int w, int n)
      {
         if (string.IsNullOrWhiteSpace(rawUrl))
         {
            return rawUrl;
         }

         // find existing parameters in the string
         rawUrl = ReplaceOrAppend(rawUrl, "width", w);
         rawUrl = ReplaceOrAppend(rawUrl, "height", n);

         return rawUrl;
      }

      // Replaces the value after the first case-insensitive "key=" up to the next '&' or the end,
      // so "map?width=10&x=1" with 300 gives "map?width=300&x=1". Otherwise it appends, using '?'
      // if none exists yet and '&' if one does. Nothing is inserted when the string already ends
      // in '?' or '&', and "map" becomes "map?width=300".
      static string ReplaceOrAppend(string input, string key, int value)
      {
         var idx = input.IndexOf(key + "=", StringComparison.OrdinalIgnoreCase);
         if (idx >= 0)
         {
            // find where the value ends
            var start = idx + key.Length + 1;
            var end = input.IndexOf('&', start);
            if (end < 0)
            {
               end = input.Length;
            }

            return input[..start] + value + input[end..];
         }

         // otherwise append with ? or &
         var sep = input.Contains('?', StringComparison.Ordinal) ? "&" : "?";
         if (input.EndsWith("?", StringComparison.Ordinal) || input.EndsWith('&'))
         {
            sep = string.Empty;
         }

         return input + sep + key + "=" + value;
      }
   }
}
