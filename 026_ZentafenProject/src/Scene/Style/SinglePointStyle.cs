/*
 * Describes how a single point or point-cloud object is drawn, by shape, size and color, and
 * renders a small legend icon for it. The constructors set GeoObjectType once. It comes either
 * from an argument, with Point as the default, or from a symbol definition whose index is mapped
 * onto the point shapes. GetSceneSymbolInfo draws the shape with WPF into a bitmap, which
 * MakeSceneSymbolInfos returns as the only legend entry. PointShapeExtension turns a shape into
 * display text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Media;
using Zentafen.DataAccess.Entities;
using Zentafen.Translations;
using Zentafen.Db.Common;
using Zentafen.Project.Serialization;
using System.Xml.Serialization;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.Project.Scene.Style
{
    public static class PointShapeExtension
    {
        /// <summary>
        /// Sphere, Diamond, Pyramid and Plus come from the translated Strings table, and SquareBox
        /// is returned as fixed text. Any other enum value throws ApplicationException.
        /// </summary>
        public static string ToName(this PointShape pointShape)
        {
            switch (pointShape)
            {
                case PointShape.Sphere: return Strings.Sphere;
                case PointShape.SquareBox: return "SquareBox";
                case PointShape.Diamond: return Strings.Diamond;
                case PointShape.Pyramid: return Strings.Pyramid;
                case PointShape.Plus: return Strings.Plus;
                default: throw new ApplicationException("Unknown PointShape: " + pointShape.ToString());
            }
        }
    }

    [Serializable]
    [DataContract(Name = "PointStyle", Namespace = GlobalConsts.INTRASISNAMESPACE)]
    public class SinglePointStyle : Style, IPointStyle, ISingleStyle, ISinglePointStyle
    {
        /// <summary>
        /// The four overloads without a geometry type always produce a Point style. The Color
        /// overloads wrap the color in a new StyleColor, while the StyleColor overloads keep the
        /// instance passed in.
        /// </summary>
        public SinglePointStyle(float size, Color color)
        {
            Size = size;
            Color = new StyleColor(color);
            PointShape = PointShape.Sphere;
            GeoObjectType = GeoObjectType.Point;
        }

        public SinglePointStyle(float size, Color color, PointShape pointShape)
        {
            Size = size;
            Color = new StyleColor(color);
            PointShape = pointShape;
            GeoObjectType = GeoObjectType.Point;
        }

        public SinglePointStyle(float size, StyleColor color)
        {
            Size = size;
            Color = color;
            PointShape = PointShape.Sphere;
            GeoObjectType = GeoObjectType.Point;
        }

        public SinglePointStyle(float size, StyleColor color, PointShape pointShape)
        {
            Size = size;
            Color = color;
            PointShape = pointShape;
            GeoObjectType = GeoObjectType.Point;
        }

        public SinglePointStyle(float size, StyleColor color, PointShape pointShape, GeoObjectType geoObjectType)
        {
            Size = size;
            Color = color;
            PointShape = pointShape;
            GeoObjectType = geoObjectType;
        }

        /// <summary>
        /// Builds the style from a stored symbol definition. Any geometry other than Point or
        /// PointCloud throws, and point clouds always use SquareBox whatever their symbol index.
        /// </summary>
        public SinglePointStyle(ISymbolDef symbolDef)
        {
            if (symbolDef.GeoDef.GeoObjectType != GeoObjectType.Point && symbolDef.GeoDef.GeoObjectType != GeoObjectType.PointCloud)
            {
                throw new ApplicationException("Invalid SymbolDef to create SinglePointStyle from GeoObjectType: " + symbolDef.GeoDef.GeoObjectType.ToString());
            }
            GeoObjectType = symbolDef.GeoDef.GeoObjectType;
            Size = (float)symbolDef.SymbolSize;
            Color = new StyleColor(symbolDef.Color);
            if (GeoObjectType == GeoObjectType.PointCloud) {
                PointShape = PointShape.SquareBox;
                return;
            }

            // The symbol index is read as a PointSymbolStyle, and several styles collapse onto
            // Sphere. An index with no case leaves PointShape at its default enum value unless the
            // special case below applies.
            PointSymbolStyle symbolType = (PointSymbolStyle)symbolDef.SymbolIndex;
            switch (symbolType)
            {
                case PointSymbolStyle.FillCircle:
                case PointSymbolStyle.Dot:
                case PointSymbolStyle.File:
                case PointSymbolStyle.Folder:
                    PointShape = PointShape.Sphere;
                    break;
                case PointSymbolStyle.Character:
                    PointShape = PointShape.Pyramid;
                    break;
                case PointSymbolStyle.Plus:
                    PointShape = PointShape.Plus;
                    break;
                case PointSymbolStyle.EmptySquare:
                    PointShape = PointShape.SquareBox;
                    break;
                default:
                    // A character-marker definition with this single index is drawn as a Pyramid.
                    // Other unmatched indexes keep the default shape.
                    if (symbolDef.Type == SymbolDef.TypeName_CharacterMarkerSymbol && symbolDef.SymbolIndex == 35)
                    {
                        PointShape = PointShape.Pyramid;
                    }
                    break;
            }
        }

        public static string SizeProperty => nameof(Size);
        public static string ColorProperty => nameof(Color);

        [XmlIgnore]
        public override StyleType StyleType => StyleType.Point;

        /// <summary>
        /// Getter-only, so only a constructor sets it and it cannot change afterwards. It is not a
        /// data member.
        /// </summary>
        public sealed override GeoObjectType GeoObjectType { get; }

        private float _size;

        [DataMember]
        public PointShape PointShape { get; set; }

        [DataMember]
        public float Size
        {
            get => _size;
            set
            {
                _size = value;
                OnPropertyChanged(SizeProperty);
            }
        }
        /// <summary>
        /// Icons are drawn at one and a half times the stored size; for example, Size 8 renders at
        /// 12.
        /// </summary>
        float RenderSize => _size * 1.5f;

        private StyleColor _color;

        [DataMember]
        public StyleColor Color
        {
            get => _color;
            set 
            {
                _color = value;
                OnPropertyChanged(ColorProperty);
            }
        }

        /// <summary>
        /// A single style has no value field, and GetPointStyle returns this same style for any
        /// value.
        /// </summary>
        [XmlIgnore]
        public string ValueField => null;

        public ISingleStyle GetPointStyle(string value)
        {
            return this;
        }

        public override List<SceneSymbolInfo> MakeSceneSymbolInfos()
        {
            return new List<SceneSymbolInfo>() { GetSceneSymbolInfo() };
        }

        public override Style Clone()
        {
            // This overload keeps GeoObjectType, like the interface Clone methods below.
            return new SinglePointStyle(Size, Color.Clone(), PointShape, GeoObjectType);
        }

        /// <summary>
        /// Renders the shape into a square bitmap at 96 dpi, 4 pixels wider than RenderSize, with
        /// the size truncated by the int cast. Example: Size 8 gives s = 12 and a 16 by 16 bitmap,
        /// and the shape is laid out at offset (2, 2) in a 12 by 12 box. That leaves a 2-pixel
        /// margin on every side.
        /// </summary>
        public SceneSymbolInfo GetSceneSymbolInfo()
        {
            float s = RenderSize;
            RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)(s + 4), (int)(s + 4), 96, 96, PixelFormats.Pbgra32);
            SolidColorBrush brush = new SolidColorBrush(Color.Color);
            Shape shape;
            PointCollection points;
            switch (PointShape)
            {
                case PointShape.Sphere:
                    shape = new Ellipse();
                    break;
                case PointShape.Pyramid:
                    shape = new Polygon();
                    points = new PointCollection();
                    // A triangle with its apex at top centre and its base along the bottom edge.
                    // The last point repeats the first to close the outline.
                    points.Add(new Point(s/2, 0));
                    points.Add(new Point(0, s));
                    points.Add(new Point(s, s));
                    points.Add(new Point(s/2, 0));
                    ((Polygon)shape).Points = points;
                    break;
                case PointShape.SquareBox:
                    shape = new Rectangle();
                    break;
                case PointShape.Diamond:
                    shape = new Rectangle();
                    ((Rectangle)shape).LayoutTransform = new RotateTransform(-45);
                    break;
                case PointShape.Plus:
                    // The plus is a 12-point outline whose arms are 2w = s/3 wide and centred at m
                    // + w = s/2. Example: s = 12 gives w = 2 and m = 4. The vertical arm then
                    // spans x 4 to 8 and the horizontal arm y 4 to 8, each running edge to edge.
                    float w = s / 6;
                    float m = s / 3;
                    float x1 = m;
                    float x2 = m + w * 2;
                    float x3 = s;
                    float y3 = s;
                    float y2 = m + w * 2;
                    float y1 = m;
                    shape = new Polygon();
                    points = new PointCollection();
                    points.Add(new Point(x1, y3));
                    points.Add(new Point(x2, y3));
                    points.Add(new Point(x2, y2));
                    points.Add(new Point(x3, y2));
                    points.Add(new Point(x3, y1));
                    points.Add(new Point(x2, y1));
                    points.Add(new Point(x2, 0));
                    points.Add(new Point(x1, 0));
                    points.Add(new Point(x1, y1));
                    points.Add(new Point(0, y1));
                    points.Add(new Point(0, y2));
                    points.Add(new Point(x1, y2));
                    ((Polygon)shape).Points = points;
                    break;
                default:
                    throw new ApplicationException("Unsupported PointShape: " + PointShape.ToString());
            }
            // The shape is not in any visual tree. Measure and Arrange must run before Render, or
            // WPF has no layout size to draw it at.
            shape.SnapsToDevicePixels = true;
            shape.Fill = brush;
            shape.Measure(new Size(s, s));
            shape.Arrange(new Rect(2, 2, s, s));
           
            renderTargetBitmap.Render(shape);

            // The entry text is the translated point-cloud name for point clouds and empty for
            // plain points. The style itself is attached for later lookup.
            return new SceneSymbolInfo(renderTargetBitmap, GeoObjectType == GeoObjectType.PointCloud ? Strings.PointCloud : "", this);
        }

        /// <summary>
        /// These interface Clone methods are typed for IPointStyle and ISingleStyle callers, and
        /// they build the same copy as the Style override.
        /// </summary>
        IPointStyle IPointStyle.Clone()
        {
            return new SinglePointStyle(Size, Color.Clone(), PointShape, GeoObjectType);
        }

        ISingleStyle ISingleStyle.Clone()
        {
            return new SinglePointStyle(Size, Color.Clone(), PointShape, GeoObjectType);
        }
    }
}
