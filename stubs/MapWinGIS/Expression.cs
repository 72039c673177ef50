// Stand-in for the MapWinGIS engine's expression (an ActiveX control no registry serves): an
// expression over a table's fields as the code builds them (ProcessFilter, where clauses): [Field]
// or a bare field name, "text" or 'text', numbers, + (adds numbers, joins text otherwise), -, *, /,
// unary minus, parentheses, the comparisons = <> != < > <= >= and AND, OR, NOT.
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
                compiled = Or();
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
            catch (Exception e) when (e is FormatException or InvalidCastException or NullReferenceException) { LastErrorMessage = e.Message; return false; }
        }

        private void Skip() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }

        private bool Take(char c)
        {
            Skip();
            if (pos >= text.Length || text[pos] != c) return false;
            pos++;
            return true;
        }

        private bool TakeWord(string word)
        {
            Skip();
            if (string.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            int end = pos + word.Length;
            if (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_')) return false;
            pos = end;
            return true;
        }

        private Func<int, object> Or()
        {
            var left = And();
            while (TakeWord("OR")) { var l = left; var r = And(); left = row => (bool)l(row) || (bool)r(row); }
            return left;
        }

        private Func<int, object> And()
        {
            var left = Not();
            while (TakeWord("AND")) { var l = left; var r = Not(); left = row => (bool)l(row) && (bool)r(row); }
            return left;
        }

        private Func<int, object> Not()
        {
            if (!TakeWord("NOT")) return Comparison();
            var operand = Not();
            return row => !(bool)operand(row);
        }

        private Func<int, object> Comparison()
        {
            var left = Sum();
            Skip();
            foreach (var op in new[] { "<=", ">=", "<>", "!=", "=", "<", ">" })
            {
                if (string.CompareOrdinal(text, pos, op, 0, op.Length) != 0) continue;
                pos += op.Length;
                var l = left;
                var r = Sum();
                return row =>
                {
                    int c = Compare(l(row), r(row));
                    return op switch { "<=" => c <= 0, ">=" => c >= 0, "<>" or "!=" => c != 0, "=" => c == 0, "<" => c < 0, _ => c > 0 };
                };
            }
            return left;
        }

        private static int Compare(object a, object b) =>
            a is double x && b is double y ? x.CompareTo(y)
            : string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);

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
                var inner = Or();
                if (!Take(')')) throw new FormatException($"')' expected at {pos}");
                return inner;
            }
            if (Take('[') || Take('"') || Take('\''))
            {
                var close = text[pos - 1] == '[' ? ']' : text[pos - 1];
                var end = text.IndexOf(close, pos);
                if (end < 0) throw new FormatException($"'{close}' expected after {pos}");
                var word = text.Substring(pos, end - pos);
                pos = end + 1;
                if (close != ']') return _ => word;
                return Field(word);
            }
            var start = pos;
            if (start < text.Length && (char.IsLetter(text[start]) || text[start] == '_'))
            {
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_')) pos++;
                return Field(text.Substring(start, pos - start));
            }
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
            if (!double.TryParse(text.AsSpan(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                throw new FormatException($"Value expected at {start}");
            return _ => number;
        }

        private Func<int, object> Field(string name)
        {
            var field = table?.get_FieldIndexByName(name) ?? -1;
            if (field < 0) throw new FormatException($"Unknown field [{name}]");
            return row => Cell(table.get_CellValue(field, row));
        }

        private static object Cell(object value) => value is null or string or DBNull ? value as string ?? "" : Convert.ToDouble(value, CultureInfo.InvariantCulture);

        private static object Add(object a, object b) =>
            a is double x && b is double y ? x + y : Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);

        private static double Num(object value) => value as double? ?? double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public class ExpressionClass : IExpression { }
}
