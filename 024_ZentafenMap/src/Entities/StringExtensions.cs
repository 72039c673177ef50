using System.Globalization;

namespace Zentafen.Map.Entities;

/// <summary>Text to number as world files write it (a decimal point, invariant culture).</summary>
internal static class StringExtensions
{
    /// <summary>The number in the text, or defaultValue when the text is not one.</summary>
    public static double ToDouble(this string text, double defaultValue) =>
        double.TryParse(text?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
}
