/*
 * Describes a polyline drawn as a simple line, with a marker repeated along it at an interval.
 * Color and width pass through to the simple line. They read as null or 0 when no line is set, and
 * writes are dropped in that case. The icon comes from the marker's first symbol info. Both Clone
 * methods build the same deep copy. Equals checks the interval, then the line, then the marker,
 * and returns as soon as a check decides.
 */
using Zentafen.Db.Common;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Zentafen.LibSymbol.Symbol
{
    public class MarkerLineSymbol : Symbol, IMarkerLineSymbol
    {
        public MarkerLineSymbol() { }

        /// <summary>
        /// Both symbols are kept by reference, so the caller's objects stay linked to this one.
        /// </summary>
        public MarkerLineSymbol(ISimpleLineSymbol simpleLineSymbol, IMarkerSymbol markerSymbol, double interval)
        {
            SimpleLineSymbol = simpleLineSymbol;
            MarkerSymbol = markerSymbol;
            Interval = interval;
        }

        [XmlIgnore]
        public override LibSymbolType SymbolType
        {
            get { return LibSymbolType.MarkerLineSymbol; }
        }

        [XmlIgnore]
        public override GeoObjectType GeoObjectType
        {
            get { return GeoObjectType.Polyline; }
            set { }
        }

        public SymbolColor Color
        {
            get { return SimpleLineSymbol?.Color; }
            set { if (SimpleLineSymbol != null) SimpleLineSymbol.Color = value; }
        }

        public double Width
        {
            get { return (SimpleLineSymbol != null) ? SimpleLineSymbol.Width : 0.0; }
            // The double is narrowed to float on the way in; for example, 1.1 reads back as about
            // 1.10000002.
            set { if (SimpleLineSymbol != null) SimpleLineSymbol.Width = (float)value; }
        }

        public double Interval { get; set; }

        public ISimpleLineSymbol SimpleLineSymbol { get; set; }

        public IMarkerSymbol MarkerSymbol { get; set; }

        public override System.Collections.Generic.List<SymbolInfo> MakeSymbolInfos()
        {
            var list = new System.Collections.Generic.List<SymbolInfo>(1);
            // The list is sized to one slot and filled in place, so it always holds exactly the
            // value from GetSymbolInfo.
            System.Runtime.InteropServices.CollectionsMarshal.SetCount(list, 1);
            System.Runtime.InteropServices.CollectionsMarshal.AsSpan(list)[0] = GetSymbolInfo();
            return list;
        }

        /// <summary>
        /// Callers that hold the object as an ILineSymbol get the same deep copy that the public
        /// Clone builds, typed as a line symbol.
        /// </summary>
        ILineSymbol ILineSymbol.Clone()
        {
            return new MarkerLineSymbol(SimpleLineSymbol?.Clone(), MarkerSymbol?.Clone(), Interval);
        }

        public override ISymbol Clone()
        {
            return new MarkerLineSymbol(SimpleLineSymbol?.Clone(), MarkerSymbol?.Clone(), Interval);
        }

        public override bool Equals(ISymbol symbol)
        {
            if (!(symbol is IMarkerLineSymbol otherMarkerLineSymbol)) return false;
            // This interval tolerance of 0.00001 is tighter than the ones the other symbols use;
            // for example, 5 and 5.00002 do not match.
            if (Math.Abs(Interval - otherMarkerLineSymbol.Interval) > 0.00001) return false;

            if (SimpleLineSymbol != null && otherMarkerLineSymbol.SimpleLineSymbol == null) return false;
            if (SimpleLineSymbol == null && otherMarkerLineSymbol.SimpleLineSymbol != null) return false;
            if (SimpleLineSymbol == null && otherMarkerLineSymbol.SimpleLineSymbol == null) return true;
            if (!SimpleLineSymbol.Equals(otherMarkerLineSymbol.SimpleLineSymbol)) return false;

            if (MarkerSymbol != null && otherMarkerLineSymbol.MarkerSymbol == null) return false;
            if (MarkerSymbol == null && otherMarkerLineSymbol.MarkerSymbol != null) return false;
            // When neither side has a marker, the two symbols are equal, because the interval and
            // the line already matched.
            if (MarkerSymbol == null && otherMarkerLineSymbol.MarkerSymbol == null) return true;
            if (!MarkerSymbol.Equals(otherMarkerLineSymbol.MarkerSymbol)) return false;
            return true;
        }

        public SymbolInfo GetSymbolInfo()
        {
            // MarkerSymbol must be set and must return at least one info; First throws on an empty
            // list.
            return MarkerSymbol.MakeSymbolInfos().First();
        }
    }
}
