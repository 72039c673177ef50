using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Map.Map;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace Zentafen.Map.Utils
{
    /// <summary>Flashing geometries in the map: drawn on a drawing layer of their own, then cleared, times over.</summary>
    public static partial class MapUtils
    {
        /// <summary>Flashes the geometries times; with zoomTo the map first shows their extent. Points are drawn
        /// pointSize pixels, lines lineWidth pixels wide, in color (a MapWinGIS BGR colour; red by default).</summary>
        public static void FlashInMap(WpfMapControl mapControl, List<NtsGeometry> geometries, int times = 2, bool zoomTo = false, int delay = 0,
            uint color = 0x0000FF, float lineWidth = 3, float pointSize = 10)
        {
            var map = mapControl?.Map;
            var shapes = geometries?.Where(g => g != null && !g.IsEmpty).ToList();
            if (map == null || shapes == null || shapes.Count == 0) return;
            if (zoomTo)
            {
                var envelope = new NetTopologySuite.Geometries.Envelope();
                shapes.ForEach(g => envelope.ExpandToInclude(g.EnvelopeInternal));
                var extents = new ExtentsClass();
                extents.SetBounds(envelope.MinX, envelope.MinY, 0, envelope.MaxX, envelope.MaxY, 0);
                map.Extents = extents;
            }
            for (int i = 0; i < times; i++)
            {
                var handle = map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);
                foreach (var coordinates in shapes.SelectMany(g => Enumerable.Range(0, g.NumGeometries).Select(n => g.GetGeometryN(n).Coordinates)))
                {
                    if (coordinates.Length == 1)
                        map.DrawPointEx(handle, coordinates[0].X, coordinates[0].Y, (int)pointSize, color);
                    for (int c = 1; c < coordinates.Length; c++)
                        map.DrawLineEx(handle, coordinates[c - 1].X, coordinates[c - 1].Y, coordinates[c].X, coordinates[c].Y, (int)lineWidth, color);
                }
                map.Redraw();
                if (delay > 0) System.Threading.Thread.Sleep(delay);
                map.ClearDrawing(handle);
            }
        }

        /// <summary>Flashes the shapes of the map's layers whose PublicId is the table row's oid.</summary>
        public static void FlashInMap(WpfMapControl mapControl, int tableRowOid)
        {
            var map = mapControl?.Map;
            var geometries = new List<NtsGeometry>();
            for (int pos = 0; map != null && pos < map.NumLayers; pos++)
            {
                var sf = map.get_Shapefile(map.get_LayerHandle(pos));
                int field = sf?.get_FieldIndexByName("PublicId") ?? -1;
                for (int i = 0; field >= 0 && i < sf.NumShapes; i++)
                    if (System.Convert.ToInt32(sf.get_CellValue(field, i) ?? -1) == tableRowOid)
                        geometries.Add(Zentafen.Geometry.MapWinGisGeomExtensions.ToGeometry(sf.get_Shape(i)));
            }
            FlashInMap(mapControl, geometries);
        }

        /// <summary>Flashes the geometries of the objects' geo objects.</summary>
        public static void FlashObjectInMap(WpfMapControl mapControl, IList<IObject> objects) =>
            FlashInMap(mapControl, objects?.Where(o => o?.GeoObject != null).SelectMany(o => o.GeoObject).Select(g => g.Geometry).ToList());
    }
}
