/*
 * Reads one layer of a WMS capabilities XML document into a tree of plain objects.
 * WmsCapLayer.Parse walks a Layer element's attributes and children and calls itself for nested
 * Layer elements, so a single call on the top layer builds the whole hierarchy. Child elements are
 * handed to WmsStyle, WmsLegendURL and WmsBoundingBox, each of which reads only the element names
 * it knows and ignores the rest. Once parsed, the tree can be searched by name or title, tested
 * against a map scale, and turned into MapWinGIS extents.
 */
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using static System.Net.WebUtility;

namespace Zentafen.Map.Utils;

/// <summary>
/// One node of the layer tree; Layers holds the nested child layers.
/// </summary>
[DebuggerDisplay("Title: {Title} Name: {Name} Layers.Count: {Layers.Count} Queryable: {Queryable} Cascaded: {Cascaded}")]
public class WmsCapLayer
{
    /// <summary>
    /// Private so that instances come only from Parse. Src, BoundingBoxes and Layers start empty
    /// rather than null, which Parse depends on when it adds to them. Zero scale hints mean "no
    /// limit" to MatchMapScale.
    /// </summary>
    private WmsCapLayer()
    {
        Name = "";
        Title = "";
        Abstract = "";
        Src = new();
        BoundingBoxes = new();
        Layers = new();
        ScaleHintMin = 0.0;
        ScaleHintMax = 0.0;
    }

    public string? Name { get; set; }

    /// <summary>
    /// Trims, then URL-encodes for use in a request string, e.g. " roads main " becomes
    /// "roads+main". Null stays null.
    /// </summary>
    public string? UrlEncodedName => Name == null ? null : UrlEncode(Name.Trim());

    public string? Title { get; set; }

    public string? Abstract { get; set; }

    public List<string> Src { get; set; }

    /// <summary>
    /// Keyed by the box's SRS/CRS text, with a box that has no SRS stored under "".
    /// </summary>
    public SortedList<string, WmsBoundingBox>? BoundingBoxes { get; set; }

    public WmsBoundingBox? LatLonBoundingBox { get; set; }

    public double ScaleHintMin { get; set; }
    public double ScaleHintMax { get; set; }

    public List<WmsCapLayer>? Layers { get; set; }

    public WmsStyle? Style { get; set; }


    public bool? Queryable { get; set; }
    public bool? Cascaded { get; set; }

    /// <summary>
    /// Builds the layer in one pass over the XML and recurses on each child Layer element, so the
    /// whole subtree is built before the call returns.
    /// </summary>
    public static WmsCapLayer Parse(XmlNode layerNode)
    {
        WmsCapLayer capLayer = new();
        
        // The null-conditional Count makes the comparison false when there are no attributes, so
        // the loop is skipped.
        for (int iAttrib = 0; iAttrib < layerNode.Attributes?.Count; iAttrib++)
        {
            XmlAttribute attrib = layerNode.Attributes[iAttrib];
            string attribName = attrib.Name;
            switch (attribName)
            {
                // Only the text "1" gives true; any other value gives false, and an absent
                // attribute leaves the property null.
                case "queryable": capLayer.Queryable = attrib.InnerText == "1"; break;
                case "cascaded": capLayer.Cascaded = attrib.InnerText == "1"; break;
            }
        }

        // Element names are matched exactly, including case and prefix, and unknown elements are
        // ignored. A repeated Name, Title, Abstract or Style keeps the last one read.
        foreach (XmlNode node in layerNode)
        {
            var nodeName = node.Name;
            switch (nodeName)
            {
                case "Name": capLayer.Name = node.InnerText; break;
                case "Title": capLayer.Title = node.InnerText; break;
                case "Abstract": capLayer.Abstract = node.InnerText; break;
                case "SRS":
                // Both the older SRS and the newer CRS element names go into the same Src list.
                case "CRS":
                    {
                        capLayer.Src.Add(node.InnerText);
                        break;
                    }

                case "BoundingBox":
                    {
                        WmsBoundingBox bbox = WmsBoundingBox.Parse(node);
                        // SortedList.Add throws ArgumentException if two BoundingBox elements
                        // carry the same SRS.
                        capLayer.BoundingBoxes!.Add(bbox.Srs ?? "", bbox);
                        break;
                    }

                case "LatLonBoundingBox":
                    {
                        WmsBoundingBox bbox = WmsBoundingBox.Parse(node);
                        // LatLonBoundingBox and EX_GeographicBoundingBox write the same property,
                        // so whichever comes later in the XML wins.
                        capLayer.LatLonBoundingBox = bbox;
                        break;
                    }

                case "EX_GeographicBoundingBox":
                    {
                        WmsBoundingBox bbox = WmsBoundingBox.ParseGeographicBoundingBox(node);
                        capLayer.LatLonBoundingBox = bbox;
                        break;
                    }

                // Parsed with the invariant culture so that "2500.5" reads the same on every
                // machine; text that is not a number throws FormatException.
                case "MinScaleDenominator": capLayer.ScaleHintMin = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture); break;
                case "MaxScaleDenominator": capLayer.ScaleHintMax = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture); break;
                case "Style": capLayer.Style = new WmsStyle(node); break;
                case "Layer": capLayer.Layers!.Add(Parse(node)); break;
            }
        }
        return capLayer;
    }

    /// <summary>
    /// Returns null when ChooseBoundingBox finds no box. Otherwise the box is copied into a
    /// MapWinGIS Extents with Z set to 0.
    /// </summary>
    public MapWinGIS.Extents? GetExtents(ISpatialReference spatialReference, bool flipIfNeeded = false)
    {
        var box = BruTileHelper.ChooseBoundingBox(this, spatialReference, true, flipIfNeeded);
        if (box == null) return null;
        MapWinGIS.Extents extents = new MapWinGIS.ExtentsClass();
        extents.SetBounds(box.MinX, box.MinY, 0, box.MaxX, box.MaxY, 0);
        return extents;
    }

    /// <summary>
    /// Both zero means no scale limits. A zero maximum means no upper bound. Example: with min 1000
    /// and max 50000, a scale of 25000 gives true and a scale of 500 gives false.
    /// </summary>
    public bool MatchMapScale(double mapScale)
    {
        if (ScaleHintMin == 0 && ScaleHintMax == 0)
            return true;

        return (ScaleHintMax == 0 || mapScale <= ScaleHintMax) && (mapScale >= ScaleHintMin);
    }

    /// <summary>
    /// Depth-first search of the descendants only, not of this layer itself. It checks a child,
    /// then that child's subtree, before moving to the next child, and returns the first match or
    /// null.
    /// </summary>
    public WmsCapLayer? GetLayerByTitle(string layerTitle)
    {
        foreach (var layer in Layers!)
        {
            if (layer.Title == layerTitle)
                return layer;
            else
            {
                WmsCapLayer? layerFound = layer.GetLayerByTitle(layerTitle);
                if (layerFound != null)
                    return layerFound;
            }
        }
        return null;
    }

    /// <summary>
    /// Same depth-first search as GetLayerByTitle, but it compares Name with exact, case-sensitive
    /// equality.
    /// </summary>
    public WmsCapLayer? GetLayerByName(string layerName)
    {
        foreach (var layer in Layers!)
        {
            if (layer.Name == layerName)
                return layer;
            else
            {
                WmsCapLayer? layerFound = layer.GetLayerByName(layerName);
                if (layerFound != null)
                    return layerFound;
            }
        }
        return null;
    }
}

public class WmsStyle
{
    public string? Name { get; set; }

    public string? Title { get; set; }

    public string? Abstract { get; set; }

    public WmsLegendURL? LegendURL { get; set; }


    /// <summary>
    /// Fills only the Name, Title, Abstract and LegendURL child elements; any other element leaves
    /// the property null.
    /// </summary>
    public WmsStyle(XmlNode styleNode)
    {
        foreach (XmlNode node in styleNode)
        {
            switch (node.Name)
            {
                case "Name": Name = node.InnerText; break;
                case "Title": Title = node.InnerText; break;
                case "Abstract": Abstract = node.InnerText; break;
                case "LegendURL": LegendURL = WmsLegendURL.Parse(node); break;
            }
        }
    }
}

public class WmsLegendURL
{
    private WmsLegendURL()
    {
    }

    public string? Format { get; set; }

    public string? URL { get; set; }

    /// <summary>
    /// Reads the Format text and the href of the OnlineResource element. A missing href gives "",
    /// while a missing OnlineResource element leaves URL null.
    /// </summary>
    public static WmsLegendURL Parse(XmlNode legendUrlNode)
    {
        WmsLegendURL legendUrl = new WmsLegendURL();
        foreach (XmlNode node in legendUrlNode)
        {
            switch (node.Name)
            {
                case "Format": legendUrl.Format = node.InnerText; break;
                // The attribute is looked up by its qualified name "xlink:href", so a different
                // namespace prefix is not matched.
                case "OnlineResource": legendUrl.URL = node.Attributes?["xlink:href"]?.Value ?? ""; break;
            }
        }

        return legendUrl;
    }
}



public class WmsBoundingBox
{
    /// <summary>
    /// Fixed four-decimal format used by ToWkt, e.g. 1.5 becomes "1.5000".
    /// </summary>
    const string ToStringConvert = "0.0000";

    /// <summary>
    /// Reads the extent from the element's attributes. Any coordinate that is missing stays 0, and
    /// a missing SRS/CRS stays null.
    /// </summary>
    private WmsBoundingBox(XmlNode node)
    {
        for (int iAttrib = 0; iAttrib < node.Attributes?.Count; iAttrib++)
        {
            XmlAttribute attrib = node.Attributes[iAttrib];
            switch (attrib.Name)
            {
                case "SRS":
                case "CRS":
                    {
                        Srs = attrib.InnerText;
                        break;
                    }

                case "minx":
                    {
                        MinX = Convert.ToDouble(attrib.InnerText, CultureInfo.InvariantCulture);
                        break;
                    }

                case "miny":
                    {
                        MinY = Convert.ToDouble(attrib.InnerText, CultureInfo.InvariantCulture);
                        break;
                    }

                case "maxx":
                    {
                        MaxX = Convert.ToDouble(attrib.InnerText, CultureInfo.InvariantCulture);
                        break;
                    }

                case "maxy":
                    {
                        MaxY = Convert.ToDouble(attrib.InnerText, CultureInfo.InvariantCulture);
                        break;
                    }
            }
        }
    }

    public WmsBoundingBox(double minX, double minY, double maxX, double maxY, string? srs = null)
    {
        MinX = minX; MinY = minY;
        MaxX = maxX; MaxY = maxY;
        Srs = srs;
    }


    public string? Srs { get; set; }

    public double MinX { get; set; }

    public double MinY { get; set; }

    public double MaxX { get; set; }

    public double MaxY { get; set; }

    public static WmsBoundingBox Parse(XmlNode node)
    {
        return new WmsBoundingBox(node);
    }

    /// <summary>
    /// Reads the four child elements of an EX_GeographicBoundingBox. West/east become X and
    /// south/north become Y, a missing element stays 0, and the SRS is always set to EPSG:4326.
    /// </summary>
    public static WmsBoundingBox ParseGeographicBoundingBox(XmlNode node)
    {
        double minY = 0, minX = 0, maxY = 0, maxX = 0;
        foreach (var element in node.ChildNodes.OfType<XmlElement>())
        {
            switch (element.Name)
            {
                case "westBoundLongitude":
                    minX = Convert.ToDouble(element.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "eastBoundLongitude":
                    maxX = Convert.ToDouble(element.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "southBoundLatitude":
                    minY = Convert.ToDouble(element.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "northBoundLatitude":
                    maxY = Convert.ToDouble(element.InnerText, CultureInfo.InvariantCulture);
                    break;
            }
        }
        return new WmsBoundingBox(minX, minY, maxX, maxY, "EPSG:4326");
    }

    public string ToString(bool includeSrs)
    {
        if (includeSrs)
        {
            return $"XMin: {MinX}, XMax: {MaxX}, YMin: {MinY}, YMax: {MaxY}, SRS: {Srs}";
        }
        return $"XMin: {MinX}, XMax: {MaxX}, YMin: {MinY}, YMax: {MaxY}";
    }

    /// <summary>
    /// Smallest box that covers both boxes, keeping this box's Srs without reprojecting. Example:
    /// (0,0,10,10) with (5,-2,12,8) gives (0,-2,12,10). A null argument returns this same instance.
    /// </summary>
    public WmsBoundingBox Union(WmsBoundingBox bBox)
    {
        if (bBox == null) return this;
        return new WmsBoundingBox(
            Math.Min(bBox.MinX, MinX),
            Math.Min(bBox.MinY, MinY),
            Math.Max(bBox.MaxX, MaxX),
            Math.Max(bBox.MaxY, MaxY),
            Srs);
    }

    /// <summary>
    /// Needs at least one box. A single box is returned as is, and otherwise the boxes are folded
    /// pairwise from the first one onward.
    /// </summary>
    public static WmsBoundingBox? Union(List<WmsBoundingBox> bBoxes)
    {
        if (bBoxes.Count == 1) return bBoxes[0];

        WmsBoundingBox result = bBoxes[0].Union(bBoxes[1]);
        for (int i = 2; i < bBoxes.Count; i++)
        {
            result = result.Union(bBoxes[i]);
        }
        return result;
    }

    /// <summary>True when the two boxes share at least one point (touching edges count).</summary>
    public bool Intersects(WmsBoundingBox other) =>
        other != null && MinX <= other.MaxX && other.MinX <= MaxX && MinY <= other.MaxY && other.MinY <= MaxY;

    /// <summary>
    /// The Envelope3D constructor takes its arguments as X range then Y range, not min corner then
    /// max corner.
    /// </summary>
    public Envelope3D ToEnvelope3D()
    {
        return new Envelope3D(MinX, MaxX, MinY, MaxY);
    }

    /// <summary>
    /// Writes a closed ring: (MinX MinY), (MinX MaxY), (MaxX MaxY), (MaxX MinY), and back to (MinX
    /// MinY).
    /// </summary>
    public string ToWkt()
    {
        const string format =
            "POLYGON(({0} {1}, {2} {3}, {4} {5}, {6} {7}, {8} {9}))";

        var s0 = MinX.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s1 = MinY.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s2 = MinX.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s3 = MaxY.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s4 = MaxX.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s5 = MaxY.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s6 = MaxX.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s7 = MinY.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s8 = MinX.ToString(ToStringConvert, CultureInfo.InvariantCulture);
        var s9 = MinY.ToString(ToStringConvert, CultureInfo.InvariantCulture);

        return string.Format(
            format,
            s0, s1, s2, s3, s4, s5, s6, s7, s8, s9);
    }

    /// <summary>
    /// Swaps the X and Y axes in place, e.g. MinX=1, MinY=2, MaxX=3, MaxY=4 becomes MinX=2, MinY=1,
    /// MaxX=4, MaxY=3.
    /// </summary>
    public void SwitchXY()
    {
        double minY = MinX;
        double minX = MinY;
        double maxY = MaxX;
        double maxX = MaxY;

        MinX = minX; MinY = minY;
        MaxX = maxX; MaxY = maxY;
    }
}
