namespace MapWinGIS;

/// <summary>
/// Extension helpers for <see cref="IField"/> (COM interface).
/// </summary>
public static class FieldExtensions
{
    /// <summary>
    /// Always returns <c>false</c>; the field carries no nullable flag.
    /// </summary>
    public static bool IsNullable(this IField field)
    {
        // Constant result: callers always treat fields as non-nullable, whatever the source.
        return false;
    }
}
