/*
 * One colour and one line width for every line of a scene layer, stored by data contract
 * serialization, with a change notice on each set. Every other constructor ends in the
 * width-and-StyleColor one. GetSceneSymbolInfo draws a diagonal stroke in this style as its single
 * legend entry.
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
    /// <summary>One colour and width for every line of a scene layer.</summary>
    [Serializable]
    [DataContract(Name = "PolylineStyle", Namespace = GlobalConsts.INTRASISNAMESPACE)]
    public class SinglePolylineStyle : Style, IPolylineStyle, ISingleStyle, ISinglePolylineStyle
    {
        public SinglePolylineStyle(float width, Color color) : this(width, new StyleColor(color)) { }

        public SinglePolylineStyle(float width, StyleColor color)
        {
            Width = width;
            Color = color;
        }

        /// <summary>
        /// The symbol's size becomes the line width.
        /// </summary>
        public SinglePolylineStyle(ISymbolDef symbolDef) : this((float)symbolDef.SymbolSize, new StyleColor(symbolDef.Color)) { }

        public static string WidthProperty => nameof(Width);
        public static string ColorProperty => nameof(Color);

        [XmlIgnore]
        public override StyleType StyleType => StyleType.Polyline;

        public override GeoObjectType GeoObjectType => GeoObjectType.Polyline;

        private float _width;

        [DataMember]
        public float Width
        {
            get => _width;
            set
            {
                _width = value;
                OnPropertyChanged(WidthProperty);
            }
        }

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
        /// A single style reads no attribute, so it names no value field and returns itself for
        /// every value.
        /// </summary>
        [XmlIgnore]
        public string ValueField => null;

        public SinglePolylineStyle GetPolylineStyle(string value) => this;

        public override List<SceneSymbolInfo> MakeSceneSymbolInfos() => new List<SceneSymbolInfo> { GetSceneSymbolInfo() };

        /// <summary>
        /// The colour is cloned, so the copy and this style can change colour independently.
        /// </summary>
        public override Style Clone() => new SinglePolylineStyle(Width, Color.Clone());

        IPolylineStyle IPolylineStyle.Clone() => new SinglePolylineStyle(Width, Color.Clone());

        ISingleStyle ISingleStyle.Clone() => new SinglePolylineStyle(Width, Color.Clone());

        public SceneSymbolInfo GetSceneSymbolInfo()
        {
            const int s = 16;
            var bitmap = new RenderTargetBitmap(s, s, 96, 96, PixelFormats.Pbgra32);
            // The line is a diagonal from (2, 14) to (14, 2). The thickness is at least 1, so a
            // width of 0 or 0.5 still shows as a 1 pixel line.
            var line = new Line { X1 = 2, Y1 = s - 2, X2 = s - 2, Y2 = 2, Stroke = new SolidColorBrush(Color.Color), StrokeThickness = Math.Max(1, Width), SnapsToDevicePixels = true };
            // The line is laid out over the whole 16 by 16 bitmap before rendering, since an
            // element outside a window has no layout of its own.
            line.Measure(new Size(s, s));
            line.Arrange(new Rect(0, 0, s, s));
            bitmap.Render(line);
            return new SceneSymbolInfo(bitmap, "", this);
        }
    }
}
