/*
 * Holds one range entry as five string XML attributes: the upper and lower bounds, a label, a
 * render flag and a symbol reference. The bounds stay text and are never parsed or compared.
 */
using System.Xml.Serialization;

namespace Zentafen.Map.QGis;

#pragma warning disable 1591

public class QGisProjectLayersMapLayerRendererV2Range
{
     [XmlAttribute]
     public string upper { get; set; }

     [XmlAttribute]
     public string lower { get; set; }

     [XmlAttribute]
     public string label { get; set; }

     [XmlAttribute]
     public string render { get; set; }

     [XmlAttribute]
     public string symbol { get; set; }

     /// <summary>
     /// XmlSerializer needs this parameterless constructor; the other constructor sets all five
     /// values in a single call.
     /// </summary>
     public QGisProjectLayersMapLayerRendererV2Range()
     {
     }

     public QGisProjectLayersMapLayerRendererV2Range(string Upper, string Lower, string Label, string Render, string Symbol)
     {
          upper = Upper;
          lower = Lower;
          label = Label;
          render = Render;
          symbol = Symbol;
     }
}
