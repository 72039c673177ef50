/*
 * Wraps one symbol element used as a source symbol. SetSourceSymbol converts a library symbol into
 * it through the symbol class's set method.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;

namespace Zentafen.Map.QGis;

/// <remarks />
[DesignerCategory("code")]
[Serializable]
[XmlType(AnonymousType = true)]
public class QGisRendererV2SourceSymbol
{
     /// <remarks />
     [XmlElement]
     public QGisProjectLayersMapLayerRendererV2Symbol symbol;

     /// <summary>
     /// A null library symbol leaves the field null, and XmlSerializer then writes no symbol
     /// element. Otherwise the symbol is built with alpha "1" and no symbolId, so its name stays
     /// unset. In both cases any earlier symbol is replaced.
     /// </summary>
     internal void SetSourceSymbol(ISymbol intrasisSymbol, GeoObjectType geoObjectType)
     {
          QGisProjectLayersMapLayerRendererV2Symbol qgisSymbol = null;
          if (intrasisSymbol != null)
          {
               qgisSymbol = new QGisProjectLayersMapLayerRendererV2Symbol();
               qgisSymbol.SetProjectLayersMapLayerRendererV2Symbol(intrasisSymbol);
          }
          this.symbol = qgisSymbol;
     }
     private QGisProjectLayersMapLayerRendererV2Symbol GetDefaultSymbol(GeoObjectType geoObjectType)
     {
          var symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
          if (geoObjectType == GeoObjectType.Polygon || geoObjectType == GeoObjectType.Overlay)
          {
               symbol.Type = "fill";
               symbol.Alpha = "1";
               symbol.Name = "defaultSymbol";
          }
          else if (geoObjectType == GeoObjectType.Polyline)
          {
               symbol.Type = "line";
               symbol.Alpha = "1";
               symbol.Name = "defaultSymbol";
          }
          else if (geoObjectType == GeoObjectType.Point || geoObjectType == GeoObjectType.Character)
          {
               symbol.Type = "marker";
               symbol.Alpha = "1";
               symbol.Name = "defaultSymbol";
          }
          symbol.FirstLayer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
          symbol.FirstLayer.SetDefaultSymbolLayer(geoObjectType);
          return symbol;
     }

}
