using System;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using MapWinGIS;
using Zentafen.SystemUtils;

namespace Zentafen.Map.QGis;

/// <summary>The extent element (xmin, ymin, xmax, ymax) of a map canvas or map layer.</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisExtent
{
    public double xmin;
    public double ymin;
    public double xmax;
    public double ymax;

    public void SetExtent(Extents extents)
    {
        xmin = extents.xMin;
        ymin = extents.yMin;
        xmax = extents.xMax;
        ymax = extents.yMax;
    }

    public Extents GetMapWinGIsExtents()
    {
        var extents = new Extents();
        extents.SetBounds(xmin, ymin, 0, xmax, ymax, 0);
        return extents;
    }
}

/// <summary>
/// The mapcanvas element: map units, the extent shown and the destination coordinate system.
/// </summary>
[Serializable]
[DesignerCategory("code")]
public class QGisMapCanvas
{
    [XmlAttribute]
    public string name { get; set; } = "theMapCanvas";

    [XmlAttribute]
    public string annotationsVisible { get; set; } = "1";

    public string units { get; set; }

    public QGisExtent extent { get; set; }

    public string rotation { get; set; } = "0";

    public QGisProjectCrs destinationsrs { get; set; }

    /// <param name="mapUnit">A tkUnitsOfMeasure value.</param>
    public void SetMapCanvas(int srid, Extents extents, int mapUnit)
    {
        units = (tkUnitsOfMeasure)mapUnit switch
        {
            tkUnitsOfMeasure.umDecimalDegrees => "degrees",
            tkUnitsOfMeasure.umFeets => "feet",
            tkUnitsOfMeasure.umMiles => "mi",
            tkUnitsOfMeasure.umKilometers => "km",
            _ => "meters",
        };
        extent = new QGisExtent();
        if (extents != null)
            extent.SetExtent(extents);
        destinationsrs = new QGisProjectCrs();
        destinationsrs.SetProjectCrs(srid);
    }
}

/// <summary>The brightnesscontrast element of a raster pipe.</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisBrightnessContrast
{
    [XmlAttribute]
    public string brightness { get; set; }

    [XmlAttribute]
    public string contrast { get; set; }

    [XmlAttribute]
    public string gamma { get; set; }
}

/// <summary>An alias element: the display name of a field.</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisFieldAlias
{
    [XmlAttribute]
    public string index { get; set; }

    [XmlAttribute]
    public string field { get; set; }

    [XmlAttribute]
    public string name { get; set; }
}

/// <summary>A default element: the default value expression of a field.</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisFieldDefault
{
    [XmlAttribute]
    public string field { get; set; }

    [XmlAttribute]
    public string expression { get; set; }

    [XmlAttribute]
    public string applyOnUpdate { get; set; }
}

/// <summary>A constraint element: the constraints (not null, unique, expression) of a field.</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisFieldConstraint
{
    [XmlAttribute]
    public string field { get; set; }

    [XmlAttribute]
    public string constraints { get; set; }

    [XmlAttribute]
    public string notnull_strength { get; set; }

    [XmlAttribute]
    public string unique_strength { get; set; }

    [XmlAttribute]
    public string exp_strength { get; set; }
}

/// <summary>The colorramp element of a graduated renderer.</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisColorRamp
{
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("type")]
    public string Type { get; set; }

    [XmlElement("Option")]
    public QGisOption Option { get; set; }
}

/// <summary>The classificationMethod element of a graduated renderer (id: the method).</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisClassificationMethod
{
    [XmlAttribute]
    public string id { get; set; }
}

/// <summary>Writes a QGIS project (.qgs).</summary>
public static class QGisExport
{
    public static void Export(QGis qgis, string fileName)
    {
        if (qgis.SaveDateTime == default)
            qgis.SaveDateTime = DateTime.Now;
        qgis.SaveUser ??= Environment.UserName;
        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add(string.Empty, string.Empty);
        using var writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) });
        new XmlSerializer(typeof(QGis)).Serialize(writer, qgis, namespaces);
    }
}

/// <summary>Reads QGIS projects (.qgs) and layer definition files (.qlr); null when unreadable.</summary>
public static class QGisImport
{
    public static QGis LoadQGisProject(string fileName) => Load<QGis>(fileName);

    public static Qlr LoadQlrFile(string fileName) => Load<Qlr>(fileName);

    private static T Load<T>(string fileName) where T : class
    {
        try
        {
            using var reader = XmlReader.Create(fileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog($"Loading \"{fileName}\" failed: {ex}");
            return null;
        }
    }
}
