/*
 * Builds and holds one symbol element: a type, alpha, name and a few flags as XML attributes, plus
 * an array of layer elements. SetProjectLayersMapLayerRendererV2Symbol maps a library symbol or
 * label properties into it, creating one layer object per drawn part and letting each layer fill
 * itself. SetTransparentSymbol builds a single disabled layer instead. FirstLayer is a view over
 * the same array as layer, so writing it drops any other layers. Each set method replaces the
 * array rather than adding to it.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;

namespace Zentafen.Map.QGis;

/// <remarks />
[DebuggerDisplay("QGisProjectLayersMapLayerRendererV2Symbol() name: {Name}, type: {Type}, FirstLayer.class: {FirstLayer.Class}")]
[DesignerCategory("code")]
[Serializable]
[XmlType(TypeName = "symbol")]
public class QGisProjectLayersMapLayerRendererV2Symbol
{
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private QGisProjectLayersMapLayerRendererV2SymbolLayer[] _layer;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _type;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _clipToExtent;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _alpha;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _name;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _isAnimated;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _forceRhr;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _frameRate;

     [XmlElement("layer")]
     public QGisProjectLayersMapLayerRendererV2SymbolLayer[] layer
     {
          get
          {
               return _layer;
          }
          set
          {
               _layer = value;
          }
     }
     /// <summary>
     /// Reading returns the first element of the layer array, or null when the array is empty; the
     /// array must be assigned first because FirstOrDefault throws on null. Setting replaces the
     /// whole array with a one-element array, which discards any earlier layers.
     /// </summary>
     [XmlIgnore()]
     public QGisProjectLayersMapLayerRendererV2SymbolLayer FirstLayer
     {
          get => _layer.FirstOrDefault();
          set
          {
               _layer = new QGisProjectLayersMapLayerRendererV2SymbolLayer[1];
               _layer[0] = value;
          }
     }
     [XmlAttribute(AttributeName = "type")]
     public string Type
     {
          get
          {
               return _type;
          }
          set
          {
               _type = value;
          }
     }
     [XmlAttribute(AttributeName = "clip_to_extent")]
     public string ClipToExtent
     {
          get
          {
               return _clipToExtent;
          }
          set
          {
               _clipToExtent = value;
          }
     }
     [XmlAttribute(AttributeName = "alpha")]
     public string Alpha
     {
          get
          {
               return _alpha;
          }
          set
          {
               _alpha = value;
          }
     }
     [XmlAttribute(AttributeName = "name")]
     public string Name
     {
          get
          {
               return _name;
          }
          set
          {
               _name = value;
          }
     }
     [XmlAttribute(AttributeName = "is_animated")]
     public string IsAnimated
     {
          get
          {
               return _isAnimated;
          }
          set
          {
               _isAnimated = value;
          }
     }
     [XmlAttribute(AttributeName = "force_rhr")]
     public string ForceRhr
     {
          get
          {
               return _forceRhr;
          }
          set
          {
               _forceRhr = value;
          }
     }
     [XmlAttribute(AttributeName = "frame_rate")]
     public string FrameRate
     {
          get
          {
               return _frameRate;
          }
          set
          {
               _frameRate = value;
          }
     }
     /// <summary>
     /// Sets the type from the library symbol's kind and geometry, then builds the layer array
     /// according to the concrete symbol class. The name is only overwritten when symbolId is
     /// non-null, so a call without it leaves any earlier name in place. Only the fallback branch
     /// passes true for pixel units; the multi-part branches use the layer's default of false.
     /// </summary>
     internal void SetProjectLayersMapLayerRendererV2Symbol(ISymbol symbol, string symbolId = null, string alpha = "1")
     {
          this._type = QGisEnumUtils.GetQGisSymbolType(symbol.SymbolType, symbol.GeoObjectType);

          this._alpha = alpha;

          if (symbol is MultiLayerLineSymbol multiLayerLineSymbol)
          {
               // One layer is made per line layer, in the same order, so index i of the output
               // matches Layers[i]; a LayerCount of zero leaves an empty array.
               _layer = new QGisProjectLayersMapLayerRendererV2SymbolLayer[multiLayerLineSymbol.LayerCount];
               for (int i = 0; i < multiLayerLineSymbol.LayerCount; i++)
               {
                    ILineSymbol lineSymbol = multiLayerLineSymbol.Layers[i];
                    var layer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
                    layer.SetProjectLayersMapLayerRendererV2SymbolLayer(lineSymbol);
                    _layer[i] = layer;
               }
          }
          else if (symbol is MarkerLineSymbol markerLineSymbol)
          {
               // The marker line itself becomes the first layer, which nests its marker symbol. A
               // second, plain line layer follows only when SimpleLineSymbol is set, giving one or
               // two layers.
               var layers = new List<QGisProjectLayersMapLayerRendererV2SymbolLayer>();

               var layer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
               layer.SetProjectLayersMapLayerRendererV2SymbolLayer( markerLineSymbol );
               layers.Add( layer);
               if( markerLineSymbol.SimpleLineSymbol != null)
               {
                    layer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
                    layer.SetProjectLayersMapLayerRendererV2SymbolLayer( markerLineSymbol.SimpleLineSymbol );
                    layers.Add( layer );

               }
               this._layer = layers.ToArray();
          }
          else if (symbol is LinePatternFillSymbol linePatternFillSymbol)
          {
               // Always two layers: the pattern fill, which nests its line symbol as a sub-symbol,
               // followed by a separate layer built from the same LineSymbol.
               var layers = new List<QGisProjectLayersMapLayerRendererV2SymbolLayer>();

               var layer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
               layer.SetProjectLayersMapLayerRendererV2SymbolLayer(linePatternFillSymbol);
               layers.Add(layer);
               layer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
               layer.SetProjectLayersMapLayerRendererV2SymbolLayer(linePatternFillSymbol.LineSymbol);
               layers.Add(layer);

               this._layer = layers.ToArray();
          }
          else
          {
               // default
               this.FirstLayer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
               this.FirstLayer.SetProjectLayersMapLayerRendererV2SymbolLayer(symbol, true);
          }

          if (symbolId != null)
          {
               this._name = symbolId;
          }

     }

     /// <summary>
     /// Picks the type, name and first layer's class from the layer type text. Only the exact
     /// strings "PointGeometry" and "LineGeometry" match, and any other value, including a
     /// different casing, gives a fill symbol named "fillSymbol". Alpha is always "1", and the
     /// previous layers are replaced by one.
     /// </summary>
     internal void SetProjectLayersMapLayerRendererV2Symbol(ILabelProperties labelProperties, string layerType)
     {
          switch (layerType)
          {
               case "PointGeometry":
                    this._type = "marker";
                    this._alpha = "1";
                    this.FirstLayer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
                    this.FirstLayer.SetProjectLayersMapLayerRendererV2SymbolLayer(labelProperties, layerType);
                    this._name = "markerSymbol";
                    break;

               case "LineGeometry":

                    this._type = "line";
                    this._alpha = "1";
                    this.FirstLayer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
                    this.FirstLayer.SetProjectLayersMapLayerRendererV2SymbolLayer(labelProperties, layerType);
                    this._name = "lineSymbol";
                    break;

               default:

                    this._type = "fill";
                    this._alpha = "1";
                    this.FirstLayer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
                    this.FirstLayer.SetProjectLayersMapLayerRendererV2SymbolLayer(labelProperties, layerType);
                    this._name = "fillSymbol";
                    break;
          }
     }

     /// <summary>
     /// Example: for GeoObjectType.Polyline the result is type "line", alpha "1", the given name
     /// and one SimpleLine layer. For a geometry type not listed in either switch, SetDefaultSymbol
     /// changes nothing and the switch falls back to the current Type, so type and alpha keep their
     /// earlier values.
     /// </summary>
     public void SetTransparentSymbol(string symbolName, GeoObjectType geoObjectType)
     {
          SetDefaultSymbol(geoObjectType);

          this._name = symbolName;
          var type = geoObjectType switch
          {
               GeoObjectType.Point or GeoObjectType.Character => "marker",
               GeoObjectType.Polyline => "line",
               GeoObjectType.Polygon or GeoObjectType.Overlay => "fill",
               _ => Type,
          };
          Type = type;

          // The layer array is replaced with one new layer, so any layers set before are dropped.
          this.layer = [
               new()
          ];

          this.layer[0].SetDefaultSymbolLayer(geoObjectType);

          // Keeps the layer disabled so the feature is not drawn.
          this.layer[0].Enabled = 0;
     }
     /// <summary>
     /// Sets the type, alpha "1" and the name "defaultSymbol" for the listed geometry types; any
     /// other type leaves all three fields unchanged. SetTransparentSymbol overwrites the name set
     /// here right after the call.
     /// </summary>
     private void SetDefaultSymbol(GeoObjectType geoObjectType)
     {
          if (geoObjectType == GeoObjectType.Polygon || geoObjectType == GeoObjectType.Overlay)
          {
               this.Type = "fill";
               this.Alpha = "1";
               this.Name = "defaultSymbol";
          }
          else if (geoObjectType == GeoObjectType.Polyline)
          {
               this.Type = "line";
               this.Alpha = "1";
               this.Name = "defaultSymbol";
          }
          else if (geoObjectType == GeoObjectType.Point || geoObjectType == GeoObjectType.Character)
          {
               this.Type = "marker";
               this.Alpha = "1";
               this.Name = "defaultSymbol";
          }
     }

}
