namespace Zentafen.Common
{
    /// <summary>
    /// The comparison of one query row, in the order of FromString/ToExpression; Any asks for no
    /// value and NameContains matches the object name. The callers name = and &lt;&gt; in three ways.
    /// </summary>
    public enum QueryExpression
    {
        IsSameAs,
        IsNotSameAs,
        Contains,
        IsGreaterThan,
        IsGreaterThanOrSameAs,
        IsLessThanOrSameAs,
        IsLessThan,
        Any,
        NameContains,
        Equal = IsSameAs,
        EqualsTo = IsSameAs,
        NotEqual = IsNotSameAs,
        NotEqualsTo = IsNotSameAs
    }
}
