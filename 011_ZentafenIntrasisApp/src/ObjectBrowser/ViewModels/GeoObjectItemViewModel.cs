/*
 * Turns one geo object into a flat row for the object browser list. The constructor copies the
 * identifying fields, takes the date of the earliest related event and stores both units. It then
 * builds Info from the geometry type. The formatting helpers round to three decimals in the
 * current culture and append a unit label.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using MapWinGIS;
using NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    public class GeoObjectItemViewModel
    {
        private readonly tkUnitsOfMeasure _mapUnit;
        private readonly tkUnitsOfMeasure _mapHeightUnit;
        public GeoObjectItemViewModel(IGeoObject geoObject, tkUnitsOfMeasure mapUnit, tkUnitsOfMeasure mapHeightUnit)
        {
            Id = geoObject.Object.PublicId;
            Name = geoObject.Object.Name;
            Class = geoObject.Object.Class.Name;
            Type = geoObject.Meta.Type;
            // A missing symbol gives an empty code instead of null.
            Code = geoObject.Symbol == null ? string.Empty : geoObject.Symbol.CompositeCode;
            // Sorting is ascending by time, so First picks the earliest event. With no related
            // events, Date stays empty.
            List<IEvent> sortedEvents = geoObject.Object.ObjectEventRels.Select(rel => rel.Event).OrderBy(x => x.Time).ToList();
            Date = sortedEvents.Count > 0 ? sortedEvents.First().Time.ToShortDateString() : string.Empty;
            GeoObject = geoObject;
            _mapUnit = mapUnit;
            _mapHeightUnit = mapHeightUnit;
            // This must run after GeoObject and both unit fields are assigned, because
            // GetGeoTypeInfo reads all three.
            Info = GetGeoTypeInfo(geoObject.Meta.GeoObjectType);
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Class { get; set; }
        public string Type  { get; set; }
        public string Code { get; set; }
        public string Date { get; set; }
        public string Info { get; set; }
        public bool IsSelected { get; set; }
        public IGeoObject GeoObject { get; set; }




        private string GetGeoTypeInfo(GeoObjectType geoObjectType)
        {
            // Rasters are handled before the geometry null test and report their header size. For
            // example, a 640 by 480 header gives "640 x 480".
            if (geoObjectType == GeoObjectType.Raster)
            {
                if (GeoObject.Raster == null)
                    return Strings.GeoObjectHasNoRaster;
                return $"{GeoObject.Raster.Header.Width} x {GeoObject.Raster.Header.Height}";
            }
            if (GeoObject.Geometry == null)
                return Strings.GeoObjectHasNoGeometry;
            switch (geoObjectType)
            {
                case GeoObjectType.Altitude:
                    return ValueToHeightString(GeoObject.Geometry.Coordinate.Z, _mapHeightUnit);
                case GeoObjectType.Point:
                    return string.Format(Strings._0_points, GeoObject.Geometry.NumPoints);
                case GeoObjectType.Polyline:
                    return ValueToLengthString(GeoObject.Geometry.Length, _mapUnit);
                case GeoObjectType.Polygon:
                    return ValueToAreaString(GeoObject.Geometry.Area);
                case GeoObjectType.Pattern:
                    // A pattern is shown as the side of a square with the same area, so an area of
                    // 16 gives 4.
                    return ValueToLengthString(Math.Sqrt(GeoObject.Geometry.Area), _mapUnit);
            }
            return string.Empty;
        }

        string ValueToAreaString(double area)
        {
            // For example, 12.34567 becomes 12.346, written "12,346" under a culture with a
            // decimal comma. Unlike the length helper, this passes true to the unit label lookup.
            return Math.Round(area, 3).ToString(CultureInfo.CurrentCulture) + " " + MapUtils.MapUnitToString(_mapUnit, true);
        }
        static string ValueToLengthString(double length, tkUnitsOfMeasure unit)
        {
            return Math.Round(length, 3).ToString(CultureInfo.CurrentCulture) + " " + MapUtils.MapUnitToString(unit, false);
        }
        static string ValueToHeightString(double height, tkUnitsOfMeasure heightUnit)
        {
            return Math.Round(height, 3).ToString(CultureInfo.CurrentCulture) + " " + MapWinGISExtensions.HeightUnitToString(heightUnit);
        }
    }
}
