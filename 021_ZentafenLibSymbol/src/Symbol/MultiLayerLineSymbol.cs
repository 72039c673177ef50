/*
 * Describes a polyline drawn as a stack of line symbols. Its own Color and Width are stored apart
 * from the layers. Building from a layer list, and so every clone, copies each layer through its
 * Clone, while AddLayer stores the given object as it is. The preview draws each layer's first
 * icon, in list order, onto one WPF bitmap sized from the first layer's icon, at least 16 pixels
 * each way, and labels it with the layer count.
 */
using Zentafen.Db.Common;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace Zentafen.LibSymbol.Symbol
{
    public class MultiLayerLineSymbol : Symbol, IMultiLayerLineSymbol
    {
        public MultiLayerLineSymbol(GeoObjectType geoObjectType = GeoObjectType.Polyline)
        {
            GeoObjectType = geoObjectType;
            Layers = new System.Collections.Generic.List<ILineSymbol>();
        }

        public MultiLayerLineSymbol(GeoObjectType geoObjectType,
            System.Collections.Generic.List<ILineSymbol> layers,
            double width)
        {
            GeoObjectType = geoObjectType;
            Layers = new System.Collections.Generic.List<ILineSymbol>();
            // The list must not be null. Each layer is cloned, so the new symbol never shares
            // layer objects with the source list.
            foreach (var lyr in layers) Layers.Add(lyr.Clone());
            Width = width;
        }

        /// <summary>
        /// Color is a plain stored value and is neither read from nor passed on to the layers.
        /// </summary>
        public SymbolColor Color { get; set; }

        public System.Collections.Generic.List<ILineSymbol> Layers { get; set; }

        public int LayerCount { get { return (Layers != null) ? Layers.Count : 0; } }

        public double Width { get; set; }

        public void AddLayer(ILineSymbol lineSymbol)
        {
            Layers.Add(lineSymbol);
        }

        [XmlIgnore]
        public override LibSymbolType SymbolType
        {
            get { return LibSymbolType.MultiLayerLineSymbol; }
        }

        public sealed override GeoObjectType GeoObjectType { get; set; }

        public override System.Collections.Generic.List<SymbolInfo> MakeSymbolInfos()
        {
            return new System.Collections.Generic.List<SymbolInfo> { GetSymbolInfo() };
        }

        public override ISymbol Clone()
        {
            return new MultiLayerLineSymbol(GeoObjectType,
                Layers,
                Width);
        }

        public override bool Equals(ISymbol symbol)
        {
            return false;
        }

        /// <summary>
        /// Line-symbol callers get the same deep copy as the public Clone.
        /// </summary>
        ILineSymbol ILineSymbol.Clone()
        {
            return new MultiLayerLineSymbol(GeoObjectType,
                Layers,
                Width);
        }

        public SymbolInfo GetSymbolInfo()
        {
            BitmapSource bmpSource = null;

            // With no layers, no bitmap is made, and the result carries a null icon with the text
            // "Count: 0".
            if (LayerCount > 0)
            {
                var info = Layers[0].MakeSymbolInfos().First();
                // The target is sized from the first layer only, with a floor of 16; for example,
                // a 12×20 icon gives a 16×20 bitmap.
                int width = Math.Max(info.SymbolIcon.PixelWidth, 16);
                int height = Math.Max(info.SymbolIcon.PixelHeight, 16);
                // At 96 dpi one device-independent unit equals one pixel, so the rectangles below
                // are measured in pixels. Pbgra32 is the pixel format that RenderTargetBitmap
                // supports.
                var drawTarget = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                var vis = new DrawingVisual();

                using (var context = vis.RenderOpen())
                {
                    foreach (var ly in Layers)
                    {
                        var inf = ly.MakeSymbolInfos().First();
                        var bmp = inf.SymbolIcon;
                        int x = (bmp.PixelWidth < 16) ? bmp.PixelWidth / 2 : 0;
                        // For example, a 10×10 icon gives x = 5 and y = 3. Icons 16 pixels or more
                        // in a dimension start at 0 in that dimension.
                        int y = (bmp.PixelHeight < 16) ? (16 - bmp.PixelHeight) / 2 : 0;

                        var rect = new Rect(
                            new Point(x, y),
                            new Size(bmp.PixelWidth, bmp.PixelHeight));
                        // Layers are painted in list order, so later layers cover earlier ones
                        // where they overlap.
                        context.DrawImage(bmp, rect);
                    }
                    context.Close();                  
                    // Render runs after the context is closed, because the visual's drawing
                    // content is only committed on Close.
                    drawTarget.Render(vis);
                    bmpSource = drawTarget;
                }
            }

            // The description text reports the layer count; for example, three layers give "Count:
            // 3".
            return new SymbolInfo(bmpSource,
                $"Count: {LayerCount}");
        }
    }
}
