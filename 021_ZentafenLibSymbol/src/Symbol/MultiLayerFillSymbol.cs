/*
 * Describes a polygon fill made from a stack of fill symbols kept in Layers. The geometry type is
 * chosen at construction and can be changed later. Fill color, border width and border color are
 * each taken from the first layer, in list order, that defines them, so different layers can
 * supply different values. A clone gets a new list that holds the same layer objects.
 */
using Zentafen.Db.Common;
using System.Linq;
using System.Xml.Serialization;

namespace Zentafen.LibSymbol.Symbol
{
    public class MultiLayerFillSymbol : Symbol, IMultiLayerFillSymbol
    {
        /// <summary>
        /// The geometry type defaults to Polygon, and the layer list starts empty.
        /// </summary>
        public MultiLayerFillSymbol(
            GeoObjectType geoObjectType = GeoObjectType.Polygon)
        {
            GeoObjectType = geoObjectType;
            Layers = new System.Collections.Generic.List<IFillSymbol>();
        }

        /// <summary>
        /// The layers are copied into a new layer list; a null argument gives an empty list.
        /// </summary>
        public MultiLayerFillSymbol(GeoObjectType geoObjectType,
            System.Collections.Generic.List<IFillSymbol> layers)
        {
            GeoObjectType = geoObjectType;
            Layers = (layers != null)
                ? new System.Collections.Generic.List<IFillSymbol>(layers)
                : new System.Collections.Generic.List<IFillSymbol>();
        }

        /// <summary>
        /// The public setter can replace the list, even with null. LayerCount then reports 0, but
        /// AddLayer and the default color and border getters need a list to be present.
        /// </summary>
        public System.Collections.Generic.List<IFillSymbol> Layers { get; set; }

        public int LayerCount
        {
            get { return (Layers != null) ? Layers.Count : 0; }
        }

        public void AddLayer(IFillSymbol fillSymbol)
        {
            // The order of adding sets the priority used by the default color and border lookups
            // below.
            Layers.Add(fillSymbol);
        }

        [XmlIgnore]
        public override LibSymbolType SymbolType
        {
            get { return LibSymbolType.MultiLayerLineSymbol; }
        }

        /// <summary>
        /// Sealing keeps derived classes from overriding the property, so the assignments in the
        /// constructors always reach this auto-property.
        /// </summary>
        public sealed override GeoObjectType GeoObjectType { get; set; }

        public override System.Collections.Generic.List<SymbolInfo> MakeSymbolInfos()
        {
            return new System.Collections.Generic.List<SymbolInfo> { GetSymbolInfo() };
        }

        public override ISymbol Clone()
        {
            // The clone carries the geometry type and its own list holding the same layers.
            return new MultiLayerFillSymbol(GeoObjectType,
                Layers);
        }

        public override bool Equals(ISymbol symbol)
        {
            return false;
        }

        public SymbolColor Color { get { return GetDefaultFillColor(); } }

        public float BorderWidth { get { return GetDefaultBorderWidth(); } }

        public SymbolColor BorderColor { get { return GetDefaultBorderColor(); } }

        public SymbolInfo GetSymbolInfo()
        {
            return null;
        }

        private SymbolColor GetDefaultFillColor()
        {
            // For example, layers [A with a null color, B red, C blue] give red; when every
            // layer's color is null, the result is null.
            var lyr = Layers.FirstOrDefault(n => n.Color != null);
            if (lyr != null) return lyr.Color;
            return null;
        }

        private float GetDefaultBorderWidth()
        {
            // For example, border widths 0, 0 and 1.5 give 1.5; when no width is above zero,
            // including negative widths, the result is 0.
            var lyr = Layers.FirstOrDefault(n => n.BorderWidth > 0);
            if (lyr != null) return lyr.BorderWidth;
            return 0;
        }

        private SymbolColor GetDefaultBorderColor()
        {
            // The border color comes from the first layer that has one, which need not be the
            // layer that supplied the width.
            var lyr = Layers.FirstOrDefault(n => n.BorderColor != null);
            if (lyr != null) return lyr.BorderColor;
            return null;
        }
    }
}
