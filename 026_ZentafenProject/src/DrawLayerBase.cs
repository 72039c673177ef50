/*
 * Base for the map draw layers; it turns stored features into shapes in a MapWinGIS shapefile.
 * Each Add method builds a NetTopologySuite geometry from the feature's points, converts it with
 * ToShape and adds it with EditAddShape. Point, line and polygon shapes then get a category of
 * their own through AddCategorySymbol. Label extents skip that step and only write the label's
 * category into two attribute columns.
 */
using NetTopologySuite.Geometries;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project;

/// <summary>
/// The KnownType entries let DataContractSerializer read and write the four subclasses wherever a
/// DrawLayerBase is declared.
/// </summary>
[Serializable]
[DataContract(Name = "DrawLayerBase", Namespace = "http://www.heritage.example/Intrasis")]
[KnownType(typeof(PointDrawLayer))]
[KnownType(typeof(LineStringDrawLayer))]
[KnownType(typeof(PolygonDrawLayer))]
[KnownType(typeof(LabelDrawLayer))]
public abstract class DrawLayerBase
{
    [XmlIgnore]
    public abstract Db.Common.Entities.GeometryType GeometryType { get; }

    public void AddLabelExtent(MapWinGIS.ILabel label, LabelFeature labelFeature, MapWinGIS.IShapefile shp)
    {
        // NetTopologySuite's LinearRing needs a closed ring of at least four coordinates, with the
        // first equal to the last, so the label points must already be closed or this throws.
        var geom = new Polygon(new LinearRing([.. labelFeature.Points.Select(pt => pt.ToCoordinate())]));
        var shpIdx = shp.EditAddShape(geom.ToShape() as MapWinGIS.Shape);
        shp.EditCellValue(0, shpIdx, label.Category); // Set CatId to the index.
        shp.EditCellValue(2, shpIdx, label.Category); // Set ClassDefMetaId to the index as well.
    }

    public void AddPoint(PointFeature ft, MapWinGIS.IShapefile shp)
    {
        var feature = ft.Point.ToNtsPoint().ToShape();
        var shpIdx = shp.EditAddShape(feature as MapWinGIS.Shape);
        AddCategorySymbol(shpIdx, shp, ft.Symbol);
    }

    public void AddLineString(LineStringFeature ft, MapWinGIS.IShapefile shp)
    {
        var ls = new LineString([.. ft.Points.Select(pt => pt.ToCoordinate())]);
        var shpIdx = shp.EditAddShape(ls.ToShape() as MapWinGIS.Shape);       
        AddCategorySymbol(shpIdx, shp, ft.Symbol);
    }

    public void AddPolygon(PolygonFeature ft, MapWinGIS.IShapefile shp)
    {
        // The closed-ring rule from AddLabelExtent applies here too.
        var polygon = new Polygon(new LinearRing([.. ft.Points.Select(pt => pt.ToCoordinate())]));
        var shpIdx = shp.EditAddShape(polygon.ToShape() as MapWinGIS.Shape);
        AddCategorySymbol(shpIdx, shp, ft.Symbol);
    }

    public void AddCategorySymbol(int shpIdx, MapWinGIS.IShapefile shp, LibSymbol.Symbol.ISymbol symbol)
    {
        // Read before Add, so catIdx equals the index the new category gets. With three
        // categories, the shape gets CatId 3 and a category named "3" whose expression matches
        // CatId 3, with MinValue and MaxValue both 3.
        var catIdx = shp.Categories.Count;
        shp.EditCellValue(ShapeFileColumnIndex.CatId, shpIdx, catIdx);
        var cat = shp.Categories.Add(shp.Categories.Count.ToString());
        cat.ValueType = MapWinGIS.tkCategoryValue.cvExpression;
        cat.Expression = $"{ShapeFileColumnIndex.CatIdName} = {catIdx}";
        cat.MinValue = catIdx;
        cat.MaxValue = catIdx;
        LibSymbol.Utils.SymbolsUtils.SetSymbol(cat.DrawingOptions, symbol);
        // Assigns the shape to its category directly, on top of the expression match.
        shp.set_ShapeCategory(shpIdx, catIdx);
    }
}
