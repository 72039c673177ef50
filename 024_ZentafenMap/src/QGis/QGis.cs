/*
 * Defines XmlSerializer-bound classes that mirror parts of a QGIS-style project file. They are
 * filled from the program's symbol, label, raster and spatial-reference objects, and a few values
 * are read back. QGisOption is the hub for symbol layers: each setter turns a symbol, a geometry
 * default or label frame settings into a flat array of name/value QGisOptionOption entries, and
 * GetSymbol rebuilds a character marker from that array. QGisPipe carries raster renderer and
 * brightness/contrast settings and copies band indexes and opacity onto a MapWinGIS image. QGis is
 * the root element holding CRS, layer tree, canvas, layers, layer order and properties, whose
 * spatial-reference parts are filled by QGisProjectCrs, QGisProjectLayersMapLayerSrs and
 * QGisProperties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.SystemUtils;

namespace Zentafen.Map.QGis;

/// <summary>
/// Serialized with a type attribute and repeated Option child elements. Each Set method builds a
/// fresh list, sets type to "Map" and replaces the whole option array, so calling two setters in a
/// row keeps only the second one's entries.
/// </summary>
[Serializable]
[DesignerCategory("code")]
[XmlType(TypeName = "qgisOption")]
public class QGisOption
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisOptionOption[] _optionField;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _typeField;

    [XmlElement("Option")]
    public QGisOptionOption[] Option
    {
        get => _optionField;
        set => _optionField = value;
    }

    [XmlAttribute(AttributeName = "type")]
    public string Type
    {
        get => _typeField;
        set => _typeField = value;
    }

    /// <summary>
    /// Picks one branch by the symbol's runtime type, tested in the order written, and adds QString
    /// entries for it. For line width, marker size, character size, marker-line interval and
    /// pattern line width, setPixelUnits true writes the stored value with unit "Pixel", and false
    /// converts it through QGisUtils.FromPixelToMmSize and writes "MM". A symbol that matches no
    /// branch ends with an empty option array.
    /// </summary>
    internal void SetProjectLayersMapLayerRendererV2SymbolLayerOption(ISymbol symbol, bool setPixelUnits = false)
    {
        _typeField = "Map";

        var options = new List<QGisOptionOption>();

        // Unique value symbol
        if (symbol is UniqueValueSymbol uniqueValueSymbol)
        {
            // The colour scheme string is written as the colour value unchanged, without passing
            // through QGisUtils.
            options.Add(new QGisOptionOption("QString", "color", uniqueValueSymbol.ColorScheme));
        }

        // Fill symbol
        else if (symbol is SimpleFillSymbol simpleFillSymbol)
        {
            options.Add(new QGisOptionOption("QString", "color", QGisUtils.DrawColorToQGisString(simpleFillSymbol.Color)));
            options.Add(new QGisOptionOption("QString", "style", QGisEnumUtils.ToQGisFillStyle(simpleFillSymbol.FillStyle)));

            // The border width is written as stored in both modes; setPixelUnits only switches the
            // unit label written after it.
            float sw = simpleFillSymbol.BorderWidth;
            options.Add(new QGisOptionOption("QString", "outline_width", sw.ToString(CultureInfo.InvariantCulture)));
            options.Add(new QGisOptionOption("QString", "outline_width_unit", setPixelUnits ? "Pixel" : "MM"));

            // A missing border colour is expressed by outline style "no" and no outline_color
            // entry; a present one always yields a solid outline.
            if (simpleFillSymbol.BorderColor != null)
            {
                options.Add(new QGisOptionOption("QString", "outline_color", QGisUtils.DrawColorToQGisString(simpleFillSymbol.BorderColor)));
                options.Add(new QGisOptionOption("QString", "outline_style", "solid"));
            }
            else
            {
                options.Add(new QGisOptionOption("QString", "outline_style", "no"));
            }
        }

        // Line symbol
        else if (symbol is SimpleLineSymbol lineSymbol)
        {
            options.Add(new QGisOptionOption("QString", "line_color", QGisUtils.DrawColorToQGisString(lineSymbol.Color)));
            options.Add(new QGisOptionOption("QString", "line_style", QGisEnumUtils.GetQGisLineStyle(lineSymbol.LineStyle)));

            // interesting. QGis wants this in mm for some reason.
            double widthmm = setPixelUnits ? lineSymbol.Width : QGisUtils.FromPixelToMmSize(lineSymbol.Width);
            // The invariant culture keeps a dot as the decimal separator whatever the machine
            // locale, so 0.5 is written "0.5" and never "0,5".
            options.Add(new QGisOptionOption("QString", "line_width", widthmm.ToString(CultureInfo.InvariantCulture)));
            options.Add(new QGisOptionOption("QString", "line_width_unit", setPixelUnits ? "Pixel" : "MM"));
            // The offset is written unconverted in both unit modes.
            options.Add(new QGisOptionOption("QString", "offset", lineSymbol.Offset.ToString(CultureInfo.InvariantCulture)));
        }

        // Point symbol
        else if (symbol is SimpleMarkerSymbol simpleMarkerSymbol)
        {
            options.Add(new QGisOptionOption("QString", "color", QGisUtils.DrawColorToQGisString(simpleMarkerSymbol.Color)));
            // The style enum name is lowered, so a value named Square would be written as
            // "square".
            options.Add(new QGisOptionOption("QString", "name", simpleMarkerSymbol.Style.ToString().ToLower()));
            double size = setPixelUnits ? simpleMarkerSymbol.Size : QGisUtils.FromPixelToMmSize(simpleMarkerSymbol.Size);
            options.Add(new QGisOptionOption("QString", "size", size.ToString(CultureInfo.InvariantCulture)));
            options.Add(new QGisOptionOption("QString", "size_unit", setPixelUnits ? "Pixel" : "MM"));
            // BorderWidth is nullable here; when it is null the ?. yields null and the entry is
            // still added, with a null value.
            options.Add(new QGisOptionOption("QString", "outline_width", simpleMarkerSymbol.BorderWidth?.ToString()));

            if (simpleMarkerSymbol.BorderColor != null)
            {
                options.Add(new QGisOptionOption("QString", "outline_color", QGisUtils.DrawColorToQGisString(simpleMarkerSymbol.BorderColor)));
                options.Add(new QGisOptionOption("QString", "outline_style", "solid"));
            }
            else
            {
                options.Add(new QGisOptionOption("QString", "outline_style", "no"));
            }
        }

        // Point symbol
        else if (symbol is CharacterMarkerSymbol characterMarkerSymbol)
        {
            options.Add(new QGisOptionOption("QString", "color", QGisUtils.DrawColorToQGisString(characterMarkerSymbol.Color)));
            // The font name is passed through as is, and font_style is always "Regular".
            options.Add(new QGisOptionOption("QString", "font", characterMarkerSymbol.Font));
            options.Add(new QGisOptionOption("QString", "font_style", "Regular"));
            double size = setPixelUnits ? characterMarkerSymbol.Size : QGisUtils.FromPixelToMmSize(characterMarkerSymbol.Size);
            options.Add(new QGisOptionOption("QString", "size", size.ToString(CultureInfo.InvariantCulture)));
            options.Add(new QGisOptionOption("QString", "size_unit", setPixelUnits ? "Pixel" : "MM"));
            // chr holds the single character whose code is UnicodeValue, so 65 becomes "A";
            // GetSymbol reverses this by taking the first character of chr.
            options.Add(new QGisOptionOption("QString", "chr", Convert.ToChar(characterMarkerSymbol.UnicodeValue).ToString()));
            options.Add(new QGisOptionOption("QString", "angle", characterMarkerSymbol.Angle.ToString(CultureInfo.InvariantCulture)));
        }

        // Multi layer line symbol
        else if (symbol is MultiLayerLineSymbol)
        {
            // Not supported at the moment.
            options.Add(new QGisOptionOption("QString", "font", "MultiLayerLineSymbol"));
        }

        // Marker Line symbol
        else if (symbol is MarkerLineSymbol markerLineSymbol)
        {
            // Formats with the pattern 0.0 under the current culture, then turns a comma into a
            // dot. An interval of 2.56 becomes "2.6" on both dot and comma locales, so this value
            // is rounded to one decimal, unlike the other numeric entries.
            string interval = $"{(setPixelUnits ? markerLineSymbol.Interval : QGisUtils.FromPixelToMmSize(markerLineSymbol.Interval)):0.0}".Replace(',', '.');
            options.Add(new QGisOptionOption("QString", "interval", interval));
            // The map unit scale strings here and in the pattern fill branch are fixed literals,
            // written the same for every symbol.
            options.Add(new QGisOptionOption("QString", "interval_map_unit_scale", "3x:0,0,0,0,0,0"));
            options.Add(new QGisOptionOption("QString", "interval_unit", setPixelUnits ? "Pixel" : "MM"));
            options.Add(new QGisOptionOption("QString", "placements", "Interval"));
            // Placement and rotation are fixed: markers are placed by interval, and rotate is
            // always "1".
            options.Add(new QGisOptionOption("QString", "rotate", "1"));
        }

        // Line pattern fill symbol
        else if (symbol is LinePatternFillSymbol linePatternFillSymbol)
        {
            options.Add(new QGisOptionOption("QString", "color", QGisUtils.DrawColorToQGisString(linePatternFillSymbol.Color)));
            // The distance is written unconverted, while the line width below follows the same
            // pixel-or-millimetre rule as plain lines.
            options.Add(new QGisOptionOption("QString", "distance", linePatternFillSymbol.Distance.ToString(CultureInfo.InvariantCulture)));
            options.Add(new QGisOptionOption("QString", "distance_unit", setPixelUnits ? "Pixel" : "MM"));
            options.Add(new QGisOptionOption("QString", "distance_map_unit_scale", "3x:0,0,0,0,0,0"));
            // The width comes from the nested LineSymbol, so that property has to be set before
            // this call.
            double widthmm = setPixelUnits ? linePatternFillSymbol.LineSymbol.Width : QGisUtils.FromPixelToMmSize(linePatternFillSymbol.LineSymbol.Width);
            options.Add(new QGisOptionOption("QString", "line_width", widthmm.ToString(CultureInfo.InvariantCulture)));
            options.Add(new QGisOptionOption("QString", "line_width_unit", setPixelUnits ? "Pixel" : "MM"));
            options.Add(new QGisOptionOption("QString", "line_width_map_unit_scale", "3x:0,0,0,0,0,0"));
        }

        // Else, not supported.
        else
        {
            Kernel32.DebugLog("Here!");
        }

        // ToArray gives the instance its own array; earlier options are dropped, not merged.
        _optionField = options.ToArray();
    }

    /// <summary>
    /// Writes placeholder options for a layer without a symbol, chosen by geometry type. Polygon
    /// and Square get fill entries, Polyline gets line entries, and Point and Text get marker
    /// entries, all with zero colour components, fixed widths and unit "point". Any other geometry
    /// type leaves an empty option array, although type is still set to "Map".
    /// </summary>
    internal void SetDefaultSymbolLayerOption(GeoObjectType geoObjectType)
    {
        _typeField = "Map";

        var options = new List<QGisOptionOption>();

        if (geoObjectType is GeoObjectType.Polygon or GeoObjectType.Square)
        {
            options.Add(new QGisOptionOption("QString", "color", "0,0,0,0"));
            // The fill style comes from the same enum mapping the symbol path uses, here applied
            // to FillSymbolStyle.NotSet.
            options.Add(new QGisOptionOption("QString", "style", QGisEnumUtils.ToQGisFillStyle(FillSymbolStyle.NotSet)));
            options.Add(new QGisOptionOption("QString", "outline_width", "1"));
            options.Add(new QGisOptionOption("QString", "outline_width_unit", "point"));
            options.Add(new QGisOptionOption("QString", "outline_style", "no"));
        }
        else if (geoObjectType == GeoObjectType.Polyline)
        {
            options.Add(new QGisOptionOption("QString", "line_color", "0,0,0,0"));
            // The line style likewise goes through GetQGisLineStyle, with LineSymbolStyle.NotSet.
            options.Add(new QGisOptionOption("QString", "line_style", QGisEnumUtils.GetQGisLineStyle(LineSymbolStyle.NotSet)));
            options.Add(new QGisOptionOption("QString", "line_width", "0"));
            options.Add(new QGisOptionOption("QString", "line_width_unit", "point"));
            options.Add(new QGisOptionOption("QString", "offset", "0"));
        }
        else if (geoObjectType is GeoObjectType.Point or GeoObjectType.Text)
        {
            // Text is handled like a point, so it gets a zero-size square marker.
            options.Add(new QGisOptionOption("QString", "color", "0,0,0,0"));
            options.Add(new QGisOptionOption("QString", "name", "square"));
            options.Add(new QGisOptionOption("QString", "size", "0"));
            options.Add(new QGisOptionOption("QString", "size_unit", "point"));
            options.Add(new QGisOptionOption("QString", "outline_width", "0"));
            options.Add(new QGisOptionOption("QString", "outline_style", "no"));
        }

        _optionField = options.ToArray();
    }

    /// <summary>
    /// Builds fill-style options for a label's frame from ILabelProperties. Colours go through
    /// UIntColorToQGisString rather than the Color conversion used for symbols, and the outline
    /// width unit is always "point".
    /// </summary>
    internal void SetProjectLayersMapLayerRendererV2SymbolLayerOption(ILabelProperties labelProperties)
    {
        _typeField = "Map";

        var options = new List<QGisOptionOption>();

        options.Add(new QGisOptionOption("QString", "color", QGisUtils.UIntColorToQGisString(labelProperties.FrameBgColor)));
        // Only a transparency of exactly 0 writes style "no"; any other value, such as 0.5, writes
        // "fill".
        options.Add(new QGisOptionOption("QString", "style", labelProperties.FrameTransparency == 0f ? "no" : "fill"));
        options.Add(new QGisOptionOption("QString", "outline_width", labelProperties.FrameOutlineWidth.ToString()));
        options.Add(new QGisOptionOption("QString", "outline_color", QGisUtils.UIntColorToQGisString(labelProperties.FrameOutlineColor)));
        // The frame's dash style is mapped to an outline style string by QGisEnumUtils.
        options.Add(new QGisOptionOption("QString", "outline_style", QGisEnumUtils.QGisStyleFromDashStyle(labelProperties.FrameOutlineStyle)));
        options.Add(new QGisOptionOption("QString", "outline_width_unit", "point"));

        _optionField = options.ToArray();
    }

    /// <summary>
    /// Reads the options back into a symbol. Only LibSymbolType.Character produces one; every other
    /// type returns null. Each value is taken from the first entry with a matching name, so a later
    /// duplicate name is ignored.
    /// </summary>
    internal ISymbol GetSymbol(LibSymbolType symbolType)
    {
        // The colour is converted before the type check, so QGisColorToColor runs on every call,
        // including calls that end up returning null.
        var c = new SymbolColor(QGisUtils.QGisColorToColor(_optionField.FirstOrDefault(x => x.Name == "color")?.Value));

        if (symbolType == LibSymbolType.Character)
        {
            // If size or angle is missing or unparsable, it falls back to 0. A missing or empty chr
            // entry turns into 0.
            return new CharacterMarkerSymbol()
            {
                Color = c,
                Font = _optionField.FirstOrDefault(x => x.Name == "font")?.Value,
                Size = float.TryParse(_optionField.FirstOrDefault(x => x.Name == "size")?.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0,
                UnicodeValue = _optionField.FirstOrDefault(x => x.Name == "chr")?.Value is { Length: > 0 } chr ? chr[0] : 0,
                Angle = float.TryParse(_optionField.FirstOrDefault(x => x.Name == "angle")?.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f2) ? f2 : 0,
            };
        }

        return null;
    }
}
/// <summary>
/// One option entry, with type, name and value attributes and optional nested Option children. The
/// setters in this file fill only the three attributes and leave Option null, so no nested elements
/// are written for them.
/// </summary>
[Serializable]
[DesignerCategory("code")]
[XmlType(TypeName = "qgisOptionOption")]
[DebuggerDisplay("Name: {Name}, Type: {Type}, Value: {Value}")]
public class QGisOptionOption
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _typeField;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _nameField;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _valueField;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisOptionOption[] _optionField;

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create instances while reading.
    /// </summary>
    public QGisOptionOption() { }

    /// <summary>
    /// Argument order is type, name, value; every caller here passes "QString" as the type.
    /// </summary>
    public QGisOptionOption(string fieldType, string fieldName, string fieldValue)
    {
        _typeField = fieldType;
        _nameField = fieldName;
        _valueField = fieldValue;
    }

    [XmlAttribute(AttributeName = "type")]
    public string Type
    {
        get => _typeField;
        set => _typeField = value;
    }

    [XmlAttribute(AttributeName = "name")]
    public string Name
    {
        get => _nameField;
        set => _nameField = value;
    }

    [XmlAttribute(AttributeName = "value")]
    public string Value
    {
        get => _valueField;
        set => _valueField = value;
    }

    [XmlElement("Option")]
    public QGisOptionOption[] Option
    {
        get => _optionField;
        set => _optionField = value;
    }

    /// <summary>
    /// Sets the same three attributes as the three-argument constructor, but on an existing
    /// instance; any nested Option children are left as they were.
    /// </summary>
    internal void SetProjectLayersMapLayerRendererV2SymbolLayerOptionOption(string fieldType, string fieldName, string fieldValue)
    {
        _typeField = fieldType;
        _nameField = fieldName;
        _valueField = fieldValue;
    }
}
/// <summary>
/// Holds a raster renderer, a resampling stage string and brightness/contrast settings. The SetPipe
/// overloads fill it for writing, and the two image methods read it back onto a MapWinGIS image.
/// </summary>
[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class QGisPipe
{
    /// <summary>
    /// With no name given, the element is written under the member name, rasterRenderer.
    /// </summary>
    [XmlElement()]
    public QGisRasterRenderer rasterRenderer { get; set; }

    /// <summary>
    /// A public field, which XmlSerializer serializes like a property; neither SetPipe overload
    /// assigns it.
    /// </summary>
    [XmlElement()]
    public string resamplingStage;

    [XmlElement(ElementName = "brightnesscontrast")]
    public QGisBrightnessContrast brightnesscontrast { get; set; }

    /// <summary>
    /// Only creates the renderer. brightnesscontrast stays null, so XmlSerializer leaves that
    /// element out.
    /// </summary>
    public void SetPipe(RasterLayer rasterLayer)
    {
        rasterRenderer = new QGisRasterRenderer();
        rasterRenderer.SetRasterRenderer(rasterLayer);
    }

    /// <summary>
    /// WMS layers also get contrast, brightness and gamma from WmsSource, which must be non-null.
    /// Each is written with the invariant culture so decimals use a dot.
    /// </summary>
    public void SetPipe(WMSMapLayer wmsLayer)
    {
        rasterRenderer = new QGisRasterRenderer();
        rasterRenderer.SetRasterRenderer(wmsLayer);

        brightnesscontrast = new QGisBrightnessContrast();
        brightnesscontrast.contrast = wmsLayer.WmsSource.Contrast.ToString(CultureInfo.InvariantCulture);
        brightnesscontrast.brightness = wmsLayer.WmsSource.Brightness.ToString(CultureInfo.InvariantCulture);
        brightnesscontrast.gamma = wmsLayer.WmsSource.Gamma.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Creates a new image and applies the renderer's band indexes and opacity to it, each only if
    /// it parses. If rasterRenderer is null, the ?. passes null, TryParse returns false and the
    /// image keeps its defaults. For example, an alphaBand of "4" sets AlphaBandIndex to 4, while
    /// an empty one leaves it untouched.
    /// </summary>
    public MapWinGIS.Image GetImageFromQGIS()
    {
        var image = new MapWinGIS.Image();

        // color composition.
        if (int.TryParse(rasterRenderer?.alphaBand, out int i))
        {
            image.AlphaBandIndex = i;
        }

        if (int.TryParse(rasterRenderer?.blueBand, out i))
        {
            image.BlueBandIndex = i;
        }

        if (int.TryParse(rasterRenderer?.greenBand, out i))
        {
            image.GreenBandIndex = i;
        }

        if (int.TryParse(rasterRenderer?.redBand, out i))
        {
            image.RedBandIndex = i;
        }

        // transparency percentage.
        if (double.TryParse(rasterRenderer?.opacity, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
        {
            image.TransparencyPercent = d;
        }

        return image;
    }

    /// <summary>
    /// Applies the same band and opacity mapping as GetImageFromQGIS to an image the caller already
    /// holds. Values that fail to parse keep the image's current settings rather than a new image's
    /// defaults.
    /// </summary>
    public void FillImageFromQGIS(MapWinGIS.IImage image)
    {
        // color composition.
        if (int.TryParse(rasterRenderer?.alphaBand, out int i))
        {
            image.AlphaBandIndex = i;
        }

        if (int.TryParse(rasterRenderer?.blueBand, out i))
        {
            image.BlueBandIndex = i;
        }

        if (int.TryParse(rasterRenderer?.greenBand, out i))
        {
            image.GreenBandIndex = i;
        }

        if (int.TryParse(rasterRenderer?.redBand, out i))
        {
            image.RedBandIndex = i;
        }

        // transparency percentage.
        if (double.TryParse(rasterRenderer?.opacity, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
        {
            image.TransparencyPercent = d;
        }
    }
}
/// <summary>
/// Root element qgis with an empty namespace. ProjectLayers and LayerOrder use XmlArray, so their
/// items are written inside projectlayers and layerorder wrapper elements rather than directly
/// under the root.
/// </summary>
[Serializable]
[DesignerCategory("code")]
[XmlRoot(Namespace = "", ElementName = "qgis", IsNullable = false)]
public class QGis
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object _title;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisProjectCrs _projectCrs;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisLayerTreeGroup _layerTreeGroup;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisMapCanvas _mapCanvas;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisProjectLayersMapLayer[] _projectLayers;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisLayerOrderLayer[] _layerOrder;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisProperties _properties;

    /// <summary>
    /// Has a fixed default that is written as the version element unless Version is assigned.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _version = "3.28.5-Firenze";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _projectName;

    /// <summary>
    /// DateTime is a value type, so the saveDateTime element is always written, carrying DateTime's
    /// default value if never assigned.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime _saveDateTime;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _saveUser;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _saveUserFull;

    [XmlElement("title")]
    public object Title
    {
        get => _title;
        set => _title = value;
    }

    [XmlElement("projectCrs")]
    public QGisProjectCrs ProjectCrs
    {
        get => _projectCrs;
        set => _projectCrs = value;
    }

    [XmlElement("layer-tree-group")]
    public QGisLayerTreeGroup LayerTreeGroup
    {
        get => _layerTreeGroup;
        set => _layerTreeGroup = value;
    }

    [XmlElement("mapcanvas")]
    public QGisMapCanvas MapCanvas
    {
        get => _mapCanvas;
        set => _mapCanvas = value;
    }

    [XmlArray(ElementName = "projectlayers")]
    public QGisProjectLayersMapLayer[] ProjectLayers
    {
        get => _projectLayers;
        set => _projectLayers = value;
    }

    [XmlArray(ElementName = "layerorder")]
    public QGisLayerOrderLayer[] LayerOrder
    {
        get => _layerOrder;
        set => _layerOrder = value;
    }

    [XmlElement("properties")]
    public QGisProperties Properties
    {
        get => _properties;
        set => _properties = value;
    }

    [XmlElement("version")]
    public string Version
    {
        get => _version;
        set => _version = value;
    }

    [XmlElement("projectname")]
    public string ProjectName
    {
        get => _projectName;
        set => _projectName = value;
    }

    [XmlElement("saveDateTime")]
    public DateTime SaveDateTime
    {
        get => _saveDateTime;
        set => _saveDateTime = value;
    }

    [XmlElement("saveUser")]
    public string SaveUser
    {
        get => _saveUser;
        set => _saveUser = value;
    }

    [XmlElement("saveUserFull")]
    public string SaveUserFull
    {
        get => _saveUserFull;
        set => _saveUserFull = value;
    }
}

/// <summary>
/// Has no XML attributes, so the lowercase member name spatialrefsys is used as the element name.
/// </summary>
public class QGisProjectCrs
{
    public QGisSrsSpatialRefSys spatialrefsys { get; set; }

    /// <summary>
    /// Builds the project CRS from an EPSG code. A SpatialReference is loaded from the code and
    /// exported to both Proj4 and WKT, and nativeFormat names WKT as the stored form. Unlike the
    /// layer SRS setter, it sets neither authid nor description. The code is stored as a ushort, so
    /// 4326 is kept as 4326.
    /// </summary>
    public void SetProjectCrs(int srid)
    {
        var qgisSrsSpatialRefSys = new QGisSrsSpatialRefSys();
        var spRef = new SpatialReference();
        spRef.ImportFromEpsg(srid);
        qgisSrsSpatialRefSys.srid = (ushort)srid;
        qgisSrsSpatialRefSys.nativeFormat = "Wkt";
        qgisSrsSpatialRefSys.proj4 = spRef.ExportToProj4();
        qgisSrsSpatialRefSys.wkt = spRef.ExportToWkt();
        spatialrefsys = qgisSrsSpatialRefSys;
    }
}
/// <summary>
/// Serialized with symbol, label and filter attributes, all plain strings; a null one is left out
/// of the element.
/// </summary>
[Serializable]
[DesignerCategory("code")]
[XmlType(TypeName = "rule")]
[DebuggerDisplay("Symbol: {Symbol}, Label: {Label}, Filter: {Filter}")]
public class QGisProjectLayersMapLayerRendererV2Rule
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _symbolField;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _labelField;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _filterField;

    [XmlAttribute(AttributeName = "symbol")]
    public string Symbol
    {
        get => _symbolField;
        set => _symbolField = value;
    }

    [XmlAttribute(AttributeName = "label")]
    public string Label
    {
        get => _labelField;
        set => _labelField = value;
    }

    [XmlAttribute(AttributeName = "filter")]
    public string Filter
    {
        get => _filterField;
        set => _filterField = value;
    }
}
[Serializable]
[DesignerCategory("code")]
[XmlType(TypeName = "qgisProjectlayersMaplayerSrs")]
public class QGisProjectLayersMapLayerSrs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisSrsSpatialRefSys _spatialRefSys;

    public QGisSrsSpatialRefSys spatialrefsys
    {
        get => _spatialRefSys;
        set => _spatialRefSys = value;
    }

    /// <summary>
    /// Copies an existing spatial reference into the layer SRS. The EPSG code becomes srid and,
    /// with a prefix, authid, so 4326 gives authid "EPSG:4326". WKT and Proj4 are both exported,
    /// and description takes ProjectionName.
    /// </summary>
    public void SetProjectLayersMapLayerSrs(ISpatialReference spatialReference)
    {
        QGisSrsSpatialRefSys spatialRefSys = new QGisSrsSpatialRefSys();
        spatialRefSys.srid = (ushort)spatialReference.GetEpsgCode();
        spatialRefSys.wkt = spatialReference.ExportToWkt();
        spatialRefSys.nativeFormat = "Wkt";
        spatialRefSys.proj4 = spatialReference.ExportToProj4();
        spatialRefSys.authid = "EPSG:" + spatialReference.GetEpsgCode().ToString();
        spatialRefSys.description = spatialReference.ProjectionName;

        _spatialRefSys = spatialRefSys;
    }
}
[Serializable]
[DesignerCategory("code")]
[XmlType(TypeName = "qgisProperties")]
public class QGisProperties
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisPropertiesSpatialRefSys _spatialRefSysField;

    public QGisPropertiesSpatialRefSys SpatialRefSys
    {
        get => _spatialRefSysField;
        set => _spatialRefSysField = value;
    }

    /// <summary>
    /// Wraps the flag in a new QGisPropertiesSpatialRefSys, replacing any previous one.
    /// </summary>
    public void SetProperties(bool projectionsEnabled)
    {
        var qgisPropertiesSpatialRefSys = new QGisPropertiesSpatialRefSys();
        qgisPropertiesSpatialRefSys.SetProjectionsEnabled(projectionsEnabled);

        _spatialRefSysField = qgisPropertiesSpatialRefSys;
    }
}
/// <summary>
/// Serialized as an element with a type attribute and the value as its text content, for example
/// type "int" and text "1".
/// </summary>
[Serializable]
[DesignerCategory("code")]
[XmlType(TypeName = "qgisPropertiesSpatialRefSysProjectionsEnabled")]
public class QGisPropertiesSpatialRefSysProjectionsEnabled
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _type;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _value;

    [XmlAttribute()]
    public string type
    {
        get => _type;
        set => _type = value;
    }

    [XmlText()]
    public string Value
    {
        get => _value;
        set => _value = value;
    }
}
[Serializable]
[DesignerCategory("code")]
[XmlType(TypeName = "qgisPropertiesSpatialRefSys")]
public class QGisPropertiesSpatialRefSys
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private QGisPropertiesSpatialRefSysProjectionsEnabled _projectionsEnabled;

    public QGisPropertiesSpatialRefSysProjectionsEnabled ProjectionsEnabled
    {
        get => _projectionsEnabled;
        set => _projectionsEnabled = value;
    }

    /// <summary>
    /// Convert.ToInt16 turns true into 1 and false into 0, so the element text is "1" or "0", typed
    /// "int".
    /// </summary>
    public void SetProjectionsEnabled(bool projectionsEnabled)
    {
        var qgisPropertiesSpatialRefSysProjectionsEnabled = new QGisPropertiesSpatialRefSysProjectionsEnabled();
        qgisPropertiesSpatialRefSysProjectionsEnabled.type = "int";
        qgisPropertiesSpatialRefSysProjectionsEnabled.Value = Convert.ToInt16(projectionsEnabled).ToString();

        _projectionsEnabled = qgisPropertiesSpatialRefSysProjectionsEnabled;
    }
}
