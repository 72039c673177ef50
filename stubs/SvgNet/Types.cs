// Stand-in for SvgNet's SvgNet.Types: attribute values that write themselves as SVG text.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SvgNet.Types
{
    public enum SvgLengthType
    {
        SVG_LENGTHTYPE_UNKNOWN, SVG_LENGTHTYPE_NUMBER, SVG_LENGTHTYPE_PERCENTAGE, SVG_LENGTHTYPE_EMS,
        SVG_LENGTHTYPE_EXS, SVG_LENGTHTYPE_PX, SVG_LENGTHTYPE_CM, SVG_LENGTHTYPE_MM, SVG_LENGTHTYPE_IN,
        SVG_LENGTHTYPE_PT, SVG_LENGTHTYPE_PC
    }

    internal static class Fmt
    {
        public static string F(float f) => f.ToString(CultureInfo.InvariantCulture);
    }

    public class SvgLength
    {
        private static readonly string[] Units = { "", "", "%", "em", "ex", "px", "cm", "mm", "in", "pt", "pc" };

        public SvgLength(float value) : this(value, SvgLengthType.SVG_LENGTHTYPE_NUMBER) { }

        public SvgLength(float value, SvgLengthType type)
        {
            Value = value;
            Type = type;
        }

        /// <summary>A number with an optional unit, e.g. "12.5mm".</summary>
        public SvgLength(string s)
        {
            var m = Regex.Match(s.Trim(), @"^([-+]?[0-9]*\.?[0-9]+(?:[eE][-+]?[0-9]+)?)\s*([a-zA-Z%]*)$");
            Value = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            var i = Array.IndexOf(Units, m.Groups[2].Value.ToLowerInvariant(), 1);
            Type = i < 0 ? SvgLengthType.SVG_LENGTHTYPE_NUMBER : (SvgLengthType)i;
        }

        public float Value { get; set; }
        public SvgLengthType Type { get; set; }

        public static implicit operator SvgLength(float f) => new SvgLength(f);
        public static implicit operator SvgLength(string s) => new SvgLength(s);

        public override string ToString() => Fmt.F(Value) + Units[(int)Type];
    }

    public class SvgNumList
    {
        private readonly float[] _nums;
        public SvgNumList(float[] nums) { _nums = nums; }
        public override string ToString() => string.Join(" ", _nums.Select(Fmt.F));
    }

    public class SvgPoints
    {
        private readonly PointF[] _points;
        public SvgPoints(PointF[] points) { _points = points; }
        public static implicit operator SvgPoints(PointF[] points) => new SvgPoints(points);
        public override string ToString() => string.Join(" ", _points.Select(p => Fmt.F(p.X) + "," + Fmt.F(p.Y)));
    }

    public class SvgColor
    {
        private readonly Color _color;
        public SvgColor(Color color) { _color = color; }
        public override string ToString() => $"#{_color.R:x2}{_color.G:x2}{_color.B:x2}";
    }

    public class SvgPath
    {
        private readonly string _path;
        public SvgPath(string path) { _path = path; }
        public override string ToString() => _path;
    }

    public class SvgXRef
    {
        public SvgXRef(string href) { Href = href; }
        public string Href { get; }
        public override string ToString() => Href;
    }

    /// <summary>A CSS style: "name:value" pairs in the order first set.</summary>
    public class SvgStyle
    {
        private readonly List<KeyValuePair<string, object>> _props = new();

        public SvgStyle() { }

        public SvgStyle(string s)
        {
            foreach (var part in s.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var i = part.IndexOf(':');
                if (i > 0) Set(part[..i].Trim(), part[(i + 1)..].Trim());
            }
        }

        /// <summary>The stroke a pen draws: colour, opacity, width and dashes; a pen fills nothing.</summary>
        public SvgStyle(Pen pen)
        {
            Set("fill", "none");
            Set("stroke", new SvgColor(pen.Color));
            if (pen.Color.A < 255) Set("stroke-opacity", pen.Color.A / 255f);
            Set("stroke-width", pen.Width);
            if (pen.DashStyle != DashStyle.Solid)
                Set("stroke-dasharray", string.Join(",", pen.DashPattern.Select(d => Fmt.F(d * pen.Width))));
        }

        public void Set(string name, object value)
        {
            _props.RemoveAll(p => p.Key == name);
            _props.Add(new KeyValuePair<string, object>(name, value));
        }

        public static implicit operator SvgStyle(string s) => new SvgStyle(s);

        public override string ToString() =>
            string.Join(";", _props.Select(p => p.Key + ":" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }

    public class SvgTransform
    {
        public Matrix Matrix { get; } = new Matrix();
        public override string ToString() => "matrix(" + string.Join(" ", Matrix.Elements.Select(Fmt.F)) + ")";
    }

    /// <summary>A transform attribute: the given text, then each matrix added, as written when added.</summary>
    public class SvgTransformList
    {
        private readonly List<string> _items = new();

        public SvgTransformList() { }
        public SvgTransformList(string s) { _items.Add(s); }

        public void Add(Matrix m) => _items.Add("matrix(" + string.Join(" ", m.Elements.Select(Fmt.F)) + ")");

        public override string ToString() => string.Join(" ", _items);
    }

    public static class StringExtensions
    {
        /// <summary>Whether s starts with prefix, and the rest of s after it.</summary>
        public static (bool, string) IsPrefixedBy(this string s, string prefix) =>
            s.StartsWith(prefix, StringComparison.Ordinal) ? (true, s[prefix.Length..]) : (false, s);
    }
}
