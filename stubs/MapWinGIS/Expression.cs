// Stand-in for the MapWinGIS engine's expression (an ActiveX control no registry serves): an
// expression over a table's fields as the code builds them (ProcessFilter): [Field], "text",
// numbers, + (adds numbers, joins text otherwise), -, *, /, unary minus and parentheses.
using System;
using System.Globalization;

namespace MapWinGIS
{
    public class IExpression
    {
        private Func<int, object> compiled;
        private string text;
        private int pos;
        private Table table;

        public string LastErrorMessage { get; private set; } = "";

        /// <summary>Parses the expression against the table's fields; false (with LastErrorMessage) on a syntax error or an unknown field.</summary>
        public bool ParseForTable(string expression, Table table)
        {
            this.table = table;
            text = expression ?? "";
            pos = 0;
            try
            {
                compiled = Sum();
                Skip();
                if (pos < text.Length) throw new FormatException($"Unexpected '{text[pos]}' at {pos}");
                LastErrorMessage = "";
                return true;
            }
            catch (FormatException e) { compiled = null; LastErrorMessage = e.Message; return false; }
        }

        /// <summary>The value for the table row: a double for numbers, a string for text; false when it cannot be computed.</summary>
        public bool CalculateForTableRow2(int rowIndex, out object result)
        {
            result = null;
            if (compiled == null) return false;
            try { result = compiled(rowIndex); return true; }
            catch (Exception e) when (e is FormatException or InvalidCastException) { LastErrorMessage = e.Message; return false; }
        }

        private void Skip() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }

        private bool Take(char c)
        {
            Skip();
            if (pos >= text.Length || text[pos] != c) return false;
            pos++;
            return true;
        }

        private Func<int, object> Sum()
        {
            var left = Product();
            while (true)
            {
                var l = left;
                if (Take('+')) { var r = Product(); left = row => Add(l(row), r(row)); }
                else if (Take('-')) { var r = Product(); left = row => Num(l(row)) - Num(r(row)); }
                else return left;
            }
        }

        private Func<int, object> Product()
        {
            var left = Unary();
            while (true)
            {
                var l = left;
                if (Take('*')) { var r = Unary(); left = row => Num(l(row)) * Num(r(row)); }
                else if (Take('/')) { var r = Unary(); left = row => Num(l(row)) / Num(r(row)); }
                else return left;
            }
        }

        private Func<int, object> Unary()
        {
            if (!Take('-')) return Primary();
            var operand = Unary();
            return row => -Num(operand(row));
        }

        private Func<int, object> Primary()
        {
            if (Take('('))
            {
                var inner = Sum();
                if (!Take(')')) throw new FormatException($"')' expected at {pos}");
                return inner;
            }
            if (Take('[') || Take('"'))
            {
                var close = text[pos - 1] == '[' ? ']' : '"';
                var end = text.IndexOf(close, pos);
                if (end < 0) throw new FormatException($"'{close}' expected after {pos}");
                var word = text.Substring(pos, end - pos);
                pos = end + 1;
                if (close == '"') return _ => word;
                var field = table?.get_FieldIndexByName(word) ?? -1;
                if (field < 0) throw new FormatException($"Unknown field [{word}]");
                return row => Cell(table.get_CellValue(field, row));
            }
            var start = pos;
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
            if (!double.TryParse(text.AsSpan(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                throw new FormatException($"Value expected at {start}");
            return _ => number;
        }

        private static object Cell(object value) => value is null or string or DBNull ? value as string ?? "" : (object)Convert.ToDouble(value, CultureInfo.InvariantCulture);

        private static object Add(object a, object b) =>
            a is double x && b is double y ? (object)(x + y) : Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);

        private static double Num(object value) => value as double? ?? double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public class ExpressionClass : IExpression { }
}
