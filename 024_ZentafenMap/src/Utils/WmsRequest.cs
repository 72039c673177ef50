/*
 * Reads the Request element of a WMS capabilities document into the online resources and formats
 * of its operations. Parse walks the direct children, collecting Format texts for GetMap and
 * GetLegendGraphic. It passes each DCPType of GetCapabilities, GetMap and GetFeatureInfo to
 * ParseOnlineResource, and other operations are ignored.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zentafen.Map.Utils
{
   public class WmsRequest
   {
      /// <summary>
      /// Starts both format lists empty, so after Parse they are never null, even when the document
      /// lists no formats.
      /// </summary>
      private WmsRequest()
      {
         GetMapFormats = [];
         GetLegendGraphicFormats = [];
      }

      public OnlineResource? GetCapabilitiesOnlineResource { get; set; }

      public OnlineResource? GetMapOnlineResource { get; set; }

      public OnlineResource? GetFeatureInfoOnlineResource { get; set; }

      public List<string> GetMapFormats { get; set; }

      public List<string> GetLegendGraphicFormats { get; set; }

      public static WmsRequest Parse(XmlNode requestNode)
      {
         WmsRequest request = new WmsRequest();

         // When an operation has several DCPType entries, the last valid one wins, and an invalid
         // one is skipped.
         foreach (XmlNode childNode in requestNode)
         {
            switch (childNode.Name)
            {
               case "GetCapabilities":
                  foreach (XmlNode childChildNode in childNode.ChildNodes)
                  {
                     if (childChildNode.Name == "DCPType")
                     {
                        request.GetCapabilitiesOnlineResource = ParseOnlineResource(childChildNode) ?? request.GetCapabilitiesOnlineResource;
                     }
                  }
                  break;

               case "GetMap":
                  foreach (XmlNode childChildNode in childNode.ChildNodes)
                  {
                     if (childChildNode.Name == "Format")
                     {
                        // Formats keep document order and duplicates are not removed; GetFormat
                        // later takes the first.
                        request.GetMapFormats.Add(childChildNode.InnerText);
                     }
                     else if (childChildNode.Name == "DCPType")
                     {
                        request.GetMapOnlineResource = ParseOnlineResource(childChildNode) ?? request.GetMapOnlineResource;
                     }
                  }
                  break;

               case "GetFeatureInfo":
                  foreach (XmlNode childChildNode in childNode.ChildNodes)
                  {
                     if (childChildNode.Name == "DCPType")
                     {
                        request.GetFeatureInfoOnlineResource = ParseOnlineResource(childChildNode) ?? request.GetFeatureInfoOnlineResource;
                     }
                  }
                  break;

               case "GetLegendGraphic":
                  foreach (XmlNode childChildNode in childNode.ChildNodes)
                  {
                     if (childChildNode.Name == "Format")
                     {
                        request.GetLegendGraphicFormats.Add(childChildNode.InnerText);
                     }
                  }
                  break;
            }
         }

         return request;
      }

      /// <summary>
      /// Follows DCPType, then HTTP, then Get, then OnlineResource, taking the first matching child
      /// at each level. A missing level or an empty xlink:href gives null, which Parse treats as
      /// keeping the previous value. Only the Get binding is read, and the xlink:type may be null.
      /// </summary>
      private static OnlineResource? ParseOnlineResource(XmlNode dcpTypeNode)
      {
         XmlNode? httpNode = dcpTypeNode.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.Name == "HTTP");
         if (httpNode == null)
         {
            return null;
         }

         XmlNode? getNode = httpNode.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.Name == "Get");
         if (getNode == null)
         {
            return null;
         }

         XmlNode? urlNode = getNode.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.Name == "OnlineResource");
         string? type = urlNode?.Attributes?["xlink:type"]?.Value;
         string? url = urlNode?.Attributes?["xlink:href"]?.Value;

         if (string.IsNullOrEmpty(url))
         {
            return null;
         }

         return new OnlineResource(url, type);
      }

   }
}
