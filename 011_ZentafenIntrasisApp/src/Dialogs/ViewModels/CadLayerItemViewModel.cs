/*
 * Wraps one CAD layer as a list item that can be checked and selected, holding its name, its OGC
 * geometry type and a 16-pixel icon chosen from that type. It is built either from an OGR layer,
 * whose buffered shapefile type is converted to an OGC type, or directly from a name and a type.
 * IsChecked and IsSelected raise change notifications only when the value really changes, so a
 * listener gets one event per actual toggle.
 */
using System.Diagnostics;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Imaging;
using Zentafen.UIBase;
using NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    [DebuggerDisplay("Name = {Name}, GeometryType = {GeometryType}, FeatureType = {FeatureType}")]
    public class CadLayerItemViewModel : BaseViewModel
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isChecked;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSelected;

        /// <summary>
        /// These names are what the setters pass to OnPropertyChanged, so listeners such as the
        /// layers dialog compare PropertyName against them rather than literal strings.
        /// </summary>
        public static string IsCheckedProperty => "IsChecked";

        public static string IsSelectedProperty => "IsSelected";

        public static string IconProperty => "Icon";

        public CadLayerItemViewModel(MapWinGIS.IOgrLayer ogrLayer)
        {
            // The layer's shapefile buffer is read only to learn its shape type, which drives both
            // GeometryType and the icon.
            var sf = ogrLayer.GetBuffer();
            GeometryType = sf.ShapefileType.ToOgcGeometryType();
            // SetIcon throws for any type that is not a point, line, polygon or polyhedral
            // surface, so a layer of another type fails construction before Name is assigned.
            SetIcon(GeometryType);
            Name = ogrLayer.Name;
        }

        public CadLayerItemViewModel(string name, OgcGeometryType geometryType)
        {
            SetIcon(geometryType);
            Name = name;
            GeometryType = geometryType;
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked == value)
                    return;

                _isChecked = value;
                OnPropertyChanged(IsCheckedProperty);
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }

        public string Name { get; }

        public BitmapImage Icon { get; internal set; }

        public OgcGeometryType GeometryType { get; }

        /// <summary>
        /// Single and multi variants share one icon, for example MultiLineString gets the same line
        /// icon as LineString, and PolyhedralSurface gets the multipatch icon.
        /// </summary>
        private void SetIcon(OgcGeometryType geometryType)
        {
            switch (geometryType)
            {
                case OgcGeometryType.Point:
                case OgcGeometryType.MultiPoint:
                    Icon = ImageCacheMgr.GetImage("CADFeatureClassPoint16");
                    break;

                case OgcGeometryType.LineString:
                case OgcGeometryType.MultiLineString:
                    Icon = ImageCacheMgr.GetImage("CADFeatureClassLine16");
                    break;

                case OgcGeometryType.Polygon:
                case OgcGeometryType.MultiPolygon:
                    Icon = ImageCacheMgr.GetImage("CADFeatureClassPolygon16");
                    break;

                case OgcGeometryType.PolyhedralSurface:
                    Icon = ImageCacheMgr.GetImage("CADFeatureClassMultiPatch16");
                    break;

                default:
                    throw new ApplicationException("Unsupported GeometryType: " + geometryType);
            }
        }
    }
}
