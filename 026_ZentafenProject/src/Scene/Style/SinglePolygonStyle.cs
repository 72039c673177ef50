/*
 * One border width, one border colour and one fill colour for every polygon of a scene layer,
 * stored by data contract serialization, with a change notice on each set. Every other constructor
 * ends in the three-value one, which sets the values through the properties. The clones copy each
 * colour, so a copy never shares a StyleColor with this style. GetSceneSymbolInfo draws the style
 * into a small bitmap, which is the layer's only legend entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Project.Scene.Style
{
    /// <summary>
    /// One fill and border for every polygon of a scene layer; a null colour draws no fill or no
    /// border.
    /// </summary>
    [Serializable]
    [DataContract(Name = "PolygonStyle", Namespace = GlobalConsts.INTRASISNAMESPACE)]
    public class SinglePolygonStyle : Style, IPolygonStyle, ISingleStyle, ISinglePolygonStyle
    {
        /// <summary>Border and fill in the one colour.</summary>
        public SinglePolygonStyle(float borderWidth, StyleColor color) : this(borderWidth, color, color?.Clone()) { }

        public SinglePolygonStyle(float borderWidth, StyleColor borderColor, StyleColor fillColor)
        {
            // The values go through the properties, not the fields, so even construction raises a
            // change notice for each one.
            BorderWidth = borderWidth;
            BorderColor = borderColor;
            FillColor = fillColor;
        }

        public SinglePolygonStyle(float borderWidth, Color? borderColor, Color? fillColor)
            : this(borderWidth, borderColor.HasValue ? new StyleColor(borderColor.Value) : null,
                  fillColor.HasValue ? new StyleColor(fillColor.Value) : null) { }

        /// <summary>
        /// A missing border width becomes 0 and a missing border colour leaves no border, while the
        /// fill always takes the symbol's colour.
        /// </summary>
        public SinglePolygonStyle(ISymbolDef symbolDef)
            : this((float)(symbolDef.BorderWidth ?? 0), symbolDef.BorderColor.HasValue ? new StyleColor(symbolDef.BorderColor.Value) : null,
                  new StyleColor(symbolDef.Color)) { }

        /// <summary>
        /// The property names as strings, for listeners that compare the name carried by a change
        /// notice.
        /// </summary>
        public static string BorderWidthProperty => nameof(BorderWidth);
        public static string BorderColorProperty => nameof(BorderColor);
        public static string FillColorProperty => nameof(FillColor);

        [XmlIgnore]
        public override StyleType StyleType => StyleType.Polygon;

        public override GeoObjectType GeoObjectType => GeoObjectType.Polygon;

        private float _borderWidth;
        private StyleColor _borderColor;
        private StyleColor _fillColor;

        [DataMember]
        public float BorderWidth
        {
            get => _borderWidth;
            set
            {
                _borderWidth = value;
                OnPropertyChanged(BorderWidthProperty);
            }
        }

        [DataMember]
        public StyleColor BorderColor
        {
            get => _borderColor;
            set
            {
                _borderColor = value;
                OnPropertyChanged(BorderColorProperty);
            }
        }

        [DataMember]
        public StyleColor FillColor
        {
            get => _fillColor;
            set
            {
                _fillColor = value;
                OnPropertyChanged(FillColorProperty);
            }
        }

        /// <summary>The colour the polygon shows: its fill, else its border.</summary>
        public StyleColor Color => FillColor ?? BorderColor;

        /// <summary>
        /// A single style has exactly one legend entry.
        /// </summary>
        public override List<SceneSymbolInfo> MakeSceneSymbolInfos() => new List<SceneSymbolInfo> { GetSceneSymbolInfo() };

        /// <summary>
        /// A null colour stays null in the copy; any other colour is cloned.
        /// </summary>
        public override Style Clone() => new SinglePolygonStyle(BorderWidth, BorderColor?.Clone(), FillColor?.Clone());

        IPolygonStyle IPolygonStyle.Clone() => new SinglePolygonStyle(BorderWidth, BorderColor?.Clone(), FillColor?.Clone());

        ISingleStyle ISingleStyle.Clone() => new SinglePolygonStyle(BorderWidth, BorderColor?.Clone(), FillColor?.Clone());

        public SceneSymbolInfo GetSceneSymbolInfo()
        {
            const int s = 16;
            // 16 by 16 pixels at 96 DPI, so one layout unit is one pixel.
            var bitmap = new RenderTargetBitmap(s, s, 96, 96, PixelFormats.Pbgra32);
            var square = new Rectangle
            {
                SnapsToDevicePixels = true,
                Fill = FillColor != null ? new SolidColorBrush(FillColor.Color) : null,
                Stroke = BorderColor != null ? new SolidColorBrush(BorderColor.Color) : null,
                StrokeThickness = BorderWidth
            };
            // Measure and Arrange lay the rectangle out, because an element outside any window
            // gets no layout and would render empty. The 2 pixel margin on each side leaves a 12
            // by 12 square in the middle of the bitmap.
            square.Measure(new Size(s - 4, s - 4));
            square.Arrange(new Rect(2, 2, s - 4, s - 4));
            bitmap.Render(square);
            // The entry carries an empty caption and this style along with the image.
            return new SceneSymbolInfo(bitmap, "", this);
        }
    }
}
