/*
 * Holds the choices gathered by the export wizard, and reads the shapes drawn on the map. The
 * choices are the export, graphics and file types, the target, the directory, the layer or table,
 * and the flags. Every setter is internal, so only code in the same assembly fills these values;
 * the constructor starts with adding to the active view on and exporting only selected items off.
 * GetGraphicElements pairs each graphics type with a map draw layer and turns that layer's shapes,
 * or only its selected ones, into geometries. CountGraphicElements sums those lists.
 */
using System.Collections.Generic;
using System.Linq;
using Zentafen.Geometry;
using Zentafen.Map.Enums;

namespace Zentafen.IntrasisApp.Wizards.Export
{
    public class ExportData
    {
        public ExportData() {
            AddToActiveView = true;
            OnlySelected = false;
        }

        public ExportType ExportType { get; internal set; }

        public GraphicsType GraphicsType { get; internal set; }

        public FileType FileType { get; internal set; }

        public string TargetName { get; internal set; }

        public string TargetFileName { get; internal set; }

        public string Directory { get; internal set; }

        public bool AddToActiveView { get; internal set; }

        public bool GraphicsEnabled { get; internal set; }

        public Zentafen.Map.Interfaces.ILayer ExportLayer { get; internal set; }

        public Zentafen.Project.Tables.GISTable ExportTable { get; internal set; }

        public Dictionary<GraphicsType, List<NetTopologySuite.Geometries.Geometry>> ExportGraphics { get; internal set; }

        public bool OnlySelected { get; internal set; }

        public global::Zentafen.Map.Map.WpfMapControl MapControl { get; internal set; }

        public bool DeleteTargetBeforeExport { get; internal set; }

        /// <summary>
        /// Returns -1 when no map control is set, so a caller can tell "no map" apart from a map
        /// with zero graphics.
        /// </summary>
        public int CountGraphicElements(bool onlySelected) {
            if (MapControl != null) {
                return CountGraphicElements(MapControl, onlySelected);
            }
            return -1;
        }

        /// <summary>
        /// The count of the graphics drawn in the map (only the selected ones when asked).
        /// </summary>
        public static int CountGraphicElements(global::Zentafen.Map.Map.WpfMapControl mapControl, bool onlySelected) {
            // Adds up the list sizes across all three types; for example 2 points, 0 lines and 1
            // boundary give 3.
            return GetGraphicElements(mapControl, onlySelected).Sum(kvp => kvp.Value.Count);
        }

        /// <summary>
        /// The graphics drawn in the map's point, line and polygon draw layers, by graphics type
        /// (only the selected ones when asked).
        /// </summary>
        public static Dictionary<GraphicsType, List<NetTopologySuite.Geometries.Geometry>> GetGraphicElements(global::Zentafen.Map.Map.WpfMapControl mapControl, bool onlySelected) {
            var drawLayerTypes = new Dictionary<GraphicsType, DrawLayerType> {
                { GraphicsType.Point, DrawLayerType.Point },
                { GraphicsType.Line, DrawLayerType.Polyline },
                { GraphicsType.Boundary, DrawLayerType.Polygon }
            };
            // The result always has all three keys, Point, Line and Boundary, even when a layer
            // has nothing to export.
            return drawLayerTypes.ToDictionary(p => p.Key, p => {
                var sf = mapControl.GetDrawLayer(p.Value)?.Shapefile;
                // When the draw layer or its shapefile is null, the range is empty, so the Where
                // and Select lambdas never touch the null shapefile and that type gets an empty
                // list.
                return Enumerable.Range(0, sf?.NumShapes ?? 0)
                    .Where(i => !onlySelected || sf.get_ShapeSelected(i))
                    .Select(i => sf.get_Shape(i).ToGeometry())
                    .ToList();
            });
        }
    }
}
