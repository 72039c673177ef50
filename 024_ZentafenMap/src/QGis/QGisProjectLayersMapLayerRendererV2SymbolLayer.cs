/*
 * Holds one symbol layer: a class naming the drawing style, enabled, pass and locked flags, an
 * options element and, for compound styles, a nested symbol. The set methods fill it from a
 * library symbol, from label properties or as a disabled default, each creating a fresh option
 * object and handing the source on to it. GetIntrasisSymbolFromQGis works the other way, turning
 * the stored class and a renderer type back into a new library symbol object. The symbol class
 * calls these methods, and these methods create nested symbols whose layers they fill in turn.
 */
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;
using Zentafen.LibSymbol;

#pragma warning disable 1591

namespace Zentafen.Map.QGis;

/// <remarks />
[DesignerCategory("code")]
[Serializable]
[XmlType(TypeName = "qgisProjectlayersMaplayerRendererv2SymbolLayer")]
public class QGisProjectLayersMapLayerRendererV2SymbolLayer
{
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private QGisOption _option;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private QGisProjectLayersMapLayerRendererV2Symbol _symbol;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _id;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private byte _pass;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private byte _enabled;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private byte _locked;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _class;

     [XmlElement(ElementName = "Option")]
     public QGisOption Option
     {
          get
          {
               return _option;
          }
          set
          {
               _option = value;
          }
     }

     [XmlElement(ElementName = "symbol")]
     public QGisProjectLayersMapLayerRendererV2Symbol Symbol
     {
          get
          {
               return _symbol;
          }
          set
          {
               _symbol = value;
          }
     }
     /// <remarks/>
     [XmlElement(ElementName = "data_defined_properties")]
     public QGisMapLayerDdProperties DdProperties { get; set; }

     /// <remarks />
     [XmlAttribute(AttributeName = "id")]
     public string Id
     {
          get
          {
               return _id;
          }
          set
          {
               _id = value;
          }
     }

     /// <remarks />
     [XmlAttribute(AttributeName = "pass")]
     public byte Pass
     {
          get
          {
               return _pass;
          }
          set
          {
               _pass = value;
          }
     }

     /// <remarks />
     [XmlAttribute(AttributeName = "enabled")]
     public byte Enabled
     {
          get
          {
               return _enabled;
          }
          set
          {
               _enabled = value;
          }
     }
     /// <summary>
     /// Unlike pass and enabled, locked is written as a child element rather than as an attribute.
     /// None of the methods here set locked or pass, so both are written as 0 unless assigned.
     /// </summary>
     [XmlElement(ElementName = "locked")]
     public byte Locked
     {
          get
          {
               return _locked;
          }
          set
          {
               _locked = value;
          }
     }

     /// <remarks />
     [XmlAttribute(AttributeName = "class")]
     public string Class
     {
          get
          {
               return _class;
          }
          set
          {
               _class = value;
          }
     }
     /// <summary>
     /// Sets the class through QGisEnumUtils from the symbol's kind and geometry, marks the layer
     /// enabled, and hands the symbol and the pixel-unit flag to a new option object. Only
     /// MarkerLineSymbol and LinePatternFillSymbol get a nested sub-symbol; for other symbols
     /// Symbol keeps its earlier value.
     /// </summary>
     internal void SetProjectLayersMapLayerRendererV2SymbolLayer(ISymbol mapSymbol, bool setPixelUnits = false)
     {
          this._class = QGisEnumUtils.GetQGisClassType(mapSymbol.SymbolType, mapSymbol.GeoObjectType);

          this._enabled = 1;

          this._option = new QGisOption();

          this._option.SetProjectLayersMapLayerRendererV2SymbolLayerOption( mapSymbol, setPixelUnits);

          if (mapSymbol is MarkerLineSymbol markerLineSymbol)
          {
               // The nested marker symbol gets only its type and one layer. Its name and alpha
               // stay unset, and its layer is built with pixel units off.
               this.Symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
               this.Symbol.Type = "marker";
               this.Symbol.FirstLayer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
               this.Symbol.FirstLayer.SetProjectLayersMapLayerRendererV2SymbolLayer(markerLineSymbol.MarkerSymbol, false );
               // A new random id is assigned on every call, so repeated exports of the same symbol
               // produce different ids.
               this.Symbol.FirstLayer._id = Guid.NewGuid().ToString();
          }
          else if (mapSymbol is LinePatternFillSymbol linePatternFillSymbol)
          {
               // Follows the same pattern as the marker line case, nesting the pattern's line
               // symbol as a single-layer line sub-symbol.
               this.Symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
               this.Symbol.Type = "line";
               this.Symbol.FirstLayer = new QGisProjectLayersMapLayerRendererV2SymbolLayer();
               this.Symbol.FirstLayer.SetProjectLayersMapLayerRendererV2SymbolLayer(linePatternFillSymbol.LineSymbol, false);
               this.Symbol.FirstLayer._id = Guid.NewGuid().ToString();
          }
     }


     /// <summary>
     /// Chooses SimpleMarker, SimpleLine or SimpleFill from the exact layer type text, with any
     /// unmatched text falling to SimpleFill, and enables the layer. Unlike the symbol overload, it
     /// leaves the id and the nested symbol untouched.
     /// </summary>
     internal void SetProjectLayersMapLayerRendererV2SymbolLayer(ILabelProperties labelProperties, string layerType)
     {
          switch (layerType)
          {
               case "PointGeometry":
                    this._class = "SimpleMarker";
                    this._enabled = 1;
                    this._option = new QGisOption();
                    this._option.SetProjectLayersMapLayerRendererV2SymbolLayerOption(labelProperties);
                    break;

               case "LineGeometry":
                    this._class = "SimpleLine";
                    this._enabled = 1;
                    this._option = new QGisOption();
                    this._option.SetProjectLayersMapLayerRendererV2SymbolLayerOption(labelProperties);
                    break;

               default:
                    this._class = "SimpleFill";
                    this._enabled = 1;
                    this._option = new QGisOption();
                    this._option.SetProjectLayersMapLayerRendererV2SymbolLayerOption(labelProperties);
                    break;
          }
     }

     /// <summary>
     /// Polygon and Overlay give SimpleFill and Polyline gives SimpleLine; Point, Character and
     /// every other geometry map to SimpleMarker. The layer is left disabled, and the option object
     /// receives the same geometry type.
     /// </summary>
     internal void SetDefaultSymbolLayer(GeoObjectType geoObjectType)
     {
          this._class = geoObjectType switch
          {
               GeoObjectType.Polygon or GeoObjectType.Overlay => "SimpleFill",
               GeoObjectType.Polyline => "SimpleLine",
               _ => "SimpleMarker",
          };

          this._enabled = 0;

          this._option = new QGisOption();

          this._option.SetDefaultSymbolLayerOption(geoObjectType);
     }

     /// <summary>
     /// Matches the stored class case-insensitively and returns a new, empty library symbol; Class
     /// must be set because it is lowercased directly. A renderer type of "categorizedSymbol" in
     /// any casing produces a ClassBreaksSymbol that uses attributeField for both of its first two
     /// arguments, and any other renderer type gives the plain symbol for that class. An unmatched
     /// class returns null. Example: class "SimpleLine" with renderer "categorizedSymbol" yields a
     /// ClassBreaksSymbol of LibSymbolType.Line, with Polyline passed to NameToGeoObjectType.
     /// </summary>
     internal ISymbol GetIntrasisSymbolFromQGis(string rendererType, string attributeField, string geometry)
     {
          ISymbol intrasisSymbol = null;

          switch (this._class.ToLower())
          {
               case "fontmarker":

                    // rendererType is lowercased directly in each branch, so it must be non-null
                    // once the class matches.
                    if (rendererType.ToLower() == "categorizedsymbol")
                    {
                         intrasisSymbol = new ClassBreaksSymbol(attributeField, attributeField, LibSymbolType.Character, geometry.NameToGeoObjectType(GeoObjectType.Point));
                    }
                    else
                    {
                         intrasisSymbol = new CharacterMarkerSymbol();
                    }

                    break;

               case "simplefill":

                    if (rendererType.ToLower() == "categorizedsymbol")
                    {
                         intrasisSymbol = new ClassBreaksSymbol(attributeField, attributeField, LibSymbolType.Simple, geometry.NameToGeoObjectType(GeoObjectType.Polygon));
                    }
                    else
                    {
                         intrasisSymbol = new SimpleFillSymbol();
                    }

                    break;

               case "simplemarker":

                    if (rendererType.ToLower() == "categorizedsymbol")
                    {
                         intrasisSymbol = new ClassBreaksSymbol(attributeField, attributeField, LibSymbolType.Marker, geometry.NameToGeoObjectType(GeoObjectType.Point));
                    }
                    else
                    {
                         intrasisSymbol = new SimpleMarkerSymbol();
                    }

                    break;

               case "simpleline":

                    if (rendererType.ToLower() == "categorizedsymbol")
                    {
                         intrasisSymbol = new ClassBreaksSymbol(attributeField, attributeField, LibSymbolType.Line, geometry.NameToGeoObjectType(GeoObjectType.Polyline));
                    }
                    else
                    {
                         intrasisSymbol = new SimpleLineSymbol();
                    }

                    break;
          }

          return intrasisSymbol;
     }

}
