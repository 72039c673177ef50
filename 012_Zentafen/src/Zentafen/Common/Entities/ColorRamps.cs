using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ColorMine.ColorSpaces;
using Zentafen.Common.Interfaces;

namespace Zentafen.Common.Entities
{
    /// <summary>ArithmeticAsc steps R, G and B evenly from the first colour to the last; Hsv steps H, S and V.</summary>
    public enum ColorRampAlgorithm { ArithmeticAsc, Hsv }

    /// <summary>
    /// A ramp through colour stops. Stored as "name|r,g,b|r,g,b|..." (after the "MultiPart@" prefix).
    /// </summary>
    public class MultiPartColorRamp : IColorRamp
    {
        protected readonly List<IRgb> Stops = new();
        private int _next;

        public MultiPartColorRamp(string store)
        {
            var parts = store.Split('|');
            Name = parts[0];
            Stops.AddRange(parts.Skip(1).Select(ParseRgb));
            Size = Stops.Count;
        }

        protected MultiPartColorRamp() { }

        public string Name { get; protected set; }
        public virtual ColorRampType Type => ColorRampType.Gallery;
        public int Size { get; set; }

        public void Reset() => _next = 0;

        /// <summary>The colour at position i of Size, i.e. at fraction i/(Size-1) along the stops.</summary>
        public IRgb NextColor() => ColorAt(Size <= 1 ? 0 : (double)_next++ / (Size - 1));

        public IRgb FirstColor() => Stops[0];
        public IRgb LastColor() => Stops[^1];

        protected virtual IRgb Mix(IRgb a, IRgb b, double t) =>
            new Rgb { R = Lerp(a.R, b.R, t), G = Lerp(a.G, b.G, t), B = Lerp(a.B, b.B, t) };

        public virtual string Store() => "MultiPart@" + Name + "|" + string.Join("|", Stops.Select(FormatRgb));

        private IRgb ColorAt(double f)
        {
            f = Math.Clamp(f, 0, 1);
            if (Stops.Count == 1) return Stops[0];
            var pos = f * (Stops.Count - 1);
            var i = Math.Min((int)pos, Stops.Count - 2);
            return Mix(Stops[i], Stops[i + 1], pos - i);
        }

        protected static double Lerp(double a, double b, double t) => Math.Round(a + (b - a) * t);

        /// <summary>Reads "r,g,b" (a fourth alpha part, as QGIS writes, is ignored).</summary>
        protected static IRgb ParseRgb(string s)
        {
            var v = s.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Rgb { R = v[0], G = v[1], B = v[2] };
        }

        protected static string FormatRgb(IRgb c) => FormattableString.Invariant($"{c.R},{c.G},{c.B}");
    }

    /// <summary>
    /// A two-colour ramp computed by an algorithm. Stored as "Alg|r,g,b|r,g,b|algorithm|size|name"
    /// (size and name may be missing).
    /// </summary>
    public class AlgorithmicColorRamp : MultiPartColorRamp
    {
        public AlgorithmicColorRamp(IRgb first, IRgb last, int size, ColorRampAlgorithm algorithm)
        {
            Stops.Add(first);
            Stops.Add(last);
            Size = size;
            Algorithm = algorithm;
        }

        public AlgorithmicColorRamp(string store)
        {
            var parts = store.Split('|');
            Stops.Add(ParseRgb(parts[1]));
            Stops.Add(ParseRgb(parts[2]));
            Algorithm = parts.Length > 3 && Enum.TryParse(parts[3], true, out ColorRampAlgorithm a) ? a : ColorRampAlgorithm.ArithmeticAsc;
            Size = parts.Length > 4 ? int.Parse(parts[4], CultureInfo.InvariantCulture) : 2;
            Name = parts.Length > 5 ? parts[5] : "";
        }

        public ColorRampAlgorithm Algorithm { get; }
        public override ColorRampType Type => ColorRampType.Algorithmic;

        protected override IRgb Mix(IRgb a, IRgb b, double t)
        {
            if (Algorithm != ColorRampAlgorithm.Hsv) return base.Mix(a, b, t);
            var ha = a.To<Hsv>();
            var hb = b.To<Hsv>();
            return new Hsv { H = ha.H + (hb.H - ha.H) * t, S = ha.S + (hb.S - ha.S) * t, V = ha.V + (hb.V - ha.V) * t }.ToRgb();
        }

        public override string Store() =>
            string.Join("|", "Alg", FormatRgb(FirstColor()), FormatRgb(LastColor()), Algorithm, Size.ToString(CultureInfo.InvariantCulture), Name);
    }
}
