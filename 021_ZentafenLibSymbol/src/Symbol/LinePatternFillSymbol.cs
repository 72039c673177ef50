/*
 * Describes a polygon fill drawn as a line symbol repeated at a set distance. Its color is read
 * from the wrapped line symbol and, through ISingleSymbol, written to it, and it reports no
 * border. The symbol info is the first entry the line symbol produces, and MakeSymbolInfos wraps
 * it in a one-item list. Clone deep-copies the line symbol, and Equals compares the distance and
 * then the line symbols.
 */
using Zentafen.Db.Common;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.LibSymbol.Symbol
{
    public class LinePatternFillSymbol : Symbol, ILinePatternFillSymbol, ISingleSymbol
    {
        public LinePatternFillSymbol() { }

        /// <summary>
        /// The line symbol is stored by reference, so later changes made through that object show
        /// in this fill.
        /// </summary>
        public LinePatternFillSymbol(ILineSymbol lineSymbol, double distance)
        {
            LineSymbol = lineSymbol;
            Distance = distance;
        }

        [DataMember]
        public double Distance { get; set; }

        [DataMember]
        public ILineSymbol LineSymbol { get; set; }

        [XmlIgnore]
        public override LibSymbolType SymbolType
        {
            get { return LibSymbolType.LinePatternFillSymbol; }
        }

        [XmlIgnore]
        public override GeoObjectType GeoObjectType
        {
            get { return GeoObjectType.Polygon; }
            // The setter discards its value, so the geometry type stays Polygon.
            set { }
        }

        public SymbolColor Color { get { return LineSymbol?.Color; } }

        public float BorderWidth { get { return 0f; } }

        public SymbolColor BorderColor { get { return null; } }

        /// <summary>
        /// The explicit interface implementation adds a setter that the public Color lacks. A write
        /// made while LineSymbol is null is dropped.
        /// </summary>
        SymbolColor ISingleSymbol.Color
        {
            get { return LineSymbol?.Color; }
            set { if (LineSymbol != null) LineSymbol.Color = value; }
        }

        public override System.Collections.Generic.List<SymbolInfo> MakeSymbolInfos()
        {
            var list = new System.Collections.Generic.List<SymbolInfo>(1);
            // SetCount grows the list to one slot without an Add call, and the span then writes
            // the entry in place; the result is a list holding exactly GetSymbolInfo's value.
            System.Runtime.InteropServices.CollectionsMarshal.SetCount(list, 1);
            System.Runtime.InteropServices.CollectionsMarshal.AsSpan(list)[0] = GetSymbolInfo();
            return list;
        }

        public override ISymbol Clone()
        {
            // A null LineSymbol stays null in the clone; otherwise the clone gets the line
            // symbol's own copy.
            return new LinePatternFillSymbol(LineSymbol?.Clone(), Distance);
        }

        public override bool Equals(ISymbol other)
        {
            // The match is by interface, so any ILinePatternFillSymbol implementation can equal
            // this one.
            if (!(other is ILinePatternFillSymbol otherLinePatternFillSymbol)) return false;
            // Distances within 0.0001 count as equal; for example, 10 and 10.00005 match.
            if (Math.Abs(Distance - otherLinePatternFillSymbol.Distance) > 0.0001) return false;
            if (LineSymbol == null && otherLinePatternFillSymbol.LineSymbol == null) return true;
            if (LineSymbol == null && otherLinePatternFillSymbol.LineSymbol != null) return false;
            if (LineSymbol != null && otherLinePatternFillSymbol.LineSymbol == null) return false;
            return LineSymbol.Equals(otherLinePatternFillSymbol.LineSymbol);
        }

        public SymbolInfo GetSymbolInfo()
        {
            // LineSymbol must be set. FirstOrDefault yields null when the line symbol returns an
            // empty list.
            var symbolInfos = LineSymbol.MakeSymbolInfos();
            return symbolInfos.FirstOrDefault();
        }
    }
}
