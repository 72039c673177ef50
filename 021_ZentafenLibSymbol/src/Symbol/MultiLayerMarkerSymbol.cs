/*
 * Describes a point marker built from a stack of marker symbols and always reported as a
 * multipoint geometry. Its size is the largest layer size and cannot be set. The preview draws
 * every layer's first icon, in list order, stretched over one square bitmap 4 pixels larger than
 * that size. The three Clone methods share InternalClone, which copies the color, scale and angle
 * and clones each layer.
 */
using Zentafen.Db.Common;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zentafen.LibSymbol.Symbol
{
    public class MultiLayerMarkerSymbol : Symbol, IMultiLayerMarkerSymbol
    {
        public MultiLayerMarkerSymbol()
        {
            Layers = new System.Collections.Generic.List<IMarkerSymbol>();
            // The scale starts at 1; Angle and Color keep their defaults of 0 and null.
            SymbolScale = 1f;
        }

        public override LibSymbolType SymbolType { get { return LibSymbolType.MultiLayerMarkerSymbol; } }

        public override GeoObjectType GeoObjectType
        {
            get { return GeoObjectType.Multipoint; }
            // The setter discards its value, so the geometry type stays Multipoint.
            set { }
        }

        public SymbolColor Color { get; set; }

        public float SymbolScale { get; set; }

        public float Angle { get; set; }

        /// <summary>
        /// A size of 1.5 times the largest layer size.
        /// </summary>
        private float RenderSize { get { return this.Size * 1.5f; } }

        public string RotationExpression { get; set; }

        public float Size
        {
            // Max throws on an empty layer list, so reading Size needs at least one layer. The
            // setter does nothing, because the size follows the layers.
            get { return Layers.Max(lyr => lyr.Size); }
            set { }
        }

        public int LayerCount
        {
            get { return (Layers != null) ? Layers.Count : 0; }
        }

        /// <summary>
        /// The setter is private, so outside code can change the layers only through AddLayer or by
        /// editing the list, and only InternalClone replaces the list.
        /// </summary>
        public System.Collections.Generic.List<IMarkerSymbol> Layers { get; private set; }

        public void AddLayer(IMarkerSymbol markerSymbol)
        {
            Layers.Add(markerSymbol);
        }

        public override ISymbol Clone()
        {
            return InternalClone();
        }

        public override bool Equals(ISymbol symbol)
        {
            return false;
        }

        /// <summary>
        /// Both explicit interface Clone methods return the same copy, typed for callers that hold
        /// the object by those interfaces.
        /// </summary>
        IMarkerSymbol IMarkerSymbol.Clone()
        {
            return InternalClone();
        }

        IMultiLayerMarkerSymbol IMultiLayerMarkerSymbol.Clone()
        {
            return InternalClone();
        }

        public override System.Collections.Generic.List<SymbolInfo> MakeSymbolInfos()
        {
            var list = new System.Collections.Generic.List<SymbolInfo>(1);
            System.Runtime.InteropServices.CollectionsMarshal.SetCount(list, 1);
            // The list is sized to one slot and filled in place, so it holds exactly the preview
            // info.
            System.Runtime.InteropServices.CollectionsMarshal.AsSpan(list)[0] = GetSymbolInfo();
            return list;
        }

        private IMultiLayerMarkerSymbol InternalClone()
        {
            // The object initializer runs after the constructor, so the empty list the constructor
            // makes is replaced by a list of cloned layers.
            var clone = new MultiLayerMarkerSymbol()
            {
                Color = this.Color?.Clone(),
                SymbolScale = this.SymbolScale,
                Angle = this.Angle,
                Layers = Layers.Select(ms => ms.Clone()).ToList()
            };
            return clone;
        }

        public SymbolInfo GetSymbolInfo()
        {
            // The same lookup as Size: at least one layer is needed, or Max throws.
            var maxSize = Layers.Max(lyr => lyr.Size);

            // The bitmap is the largest size plus 4 pixels, truncated to int; e.g. size 10 gives
            // 14×14, and the layers are drawn into a rectangle of the same size.
            var drawTarget =
                new RenderTargetBitmap((int)(maxSize + 4), (int)(maxSize + 4), 96, 96, PixelFormats.Pbgra32);
            var vis = new AliasedVisual();
            var g = vis.RenderOpen();
            var rect = new Rect(new Size(drawTarget.PixelWidth, drawTarget.PixelHeight));

            foreach (var layer in Layers)
            {
                var info = layer.MakeSymbolInfos().First();
                var imageIcon = info.SymbolIcon;
                // Each icon is scaled into the full rectangle, so icons of any size fill the same
                // square, and later layers paint over earlier ones.
                g.DrawImage(imageIcon, rect);
            }
            // The context must be closed before Render, or the drawing is not yet committed to the
            // visual.
            g.Close();

            drawTarget.Render(vis);
            // The info carries an empty description and a reference to this symbol.
            return new SymbolInfo(drawTarget, "", this);
        }
    }
}
