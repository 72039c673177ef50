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

    /// <summary>
    /// A double field without decimals is an integer field (as Visual Basic wrote them to dBase),
    /// so it is made one.
    /// </summary>
    public static void AdjustField(this IField field)
    {
        if (field.Type == FieldType.DOUBLE_FIELD && field.Precision == 0)
            field.Type = FieldType.INTEGER_FIELD;
    }
}
