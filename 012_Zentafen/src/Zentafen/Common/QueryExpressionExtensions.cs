/*
 * Converts between operator text and QueryExpression values in both directions, using the same
 * seven pairs each way. A value turned into text and parsed back comes out unchanged, and anything
 * outside those pairs throws ApplicationException.
 */
using System;

namespace Zentafen.Common
{
    public static class QueryExpressionExtensions
    {
        public static QueryExpression FromString(string expression)
        {
            // Surrounding whitespace is ignored, but matching is exact and case-sensitive: " >= "
            // parses, while "like" throws. The input must not be null, because Trim is called on
            // it.
            switch (expression.Trim())
            {
                case "=": return QueryExpression.IsSameAs;
                case "<>": return QueryExpression.IsNotSameAs;
                case "LIKE": return QueryExpression.Contains;
                case ">": return QueryExpression.IsGreaterThan;
                case ">=": return QueryExpression.IsGreaterThanOrSameAs;
                case "<=": return QueryExpression.IsLessThanOrSameAs;
                case "<": return QueryExpression.IsLessThan;
                default: throw new ApplicationException("Invalid QueryExpression: " + expression.Trim());
            }
        }

        public static string ToExpression(this QueryExpression qExpression)
        {
            switch (qExpression)
            {
                case QueryExpression.IsSameAs: return "=";
                case QueryExpression.IsNotSameAs: return "<>";
                case QueryExpression.Contains: return "LIKE";
                case QueryExpression.IsGreaterThan: return ">";
                case QueryExpression.IsGreaterThanOrSameAs: return ">=";
                case QueryExpression.IsLessThanOrSameAs: return "<=";
                case QueryExpression.IsLessThan: return "<";
                default: throw new ApplicationException("Invalid QueryExpression: " + qExpression.ToString());
            }
        }
    }
}
