using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zentafen.Map.Utils;

/// <summary>
/// Field names as dBase files take them: letters, digits and '_' only, of limited length and
/// unique within a table.
/// </summary>
public static class FieldNameUtils
{
    /// <summary>
    /// Letters lose their accents (å becomes a); any other character that is not a letter, digit
    /// or '_' becomes '_'.
    /// </summary>
    public static string ReplaceSpecialChars(this string name)
    {
        var chars = name.Normalize(NormalizationForm.FormD)
            .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
            .Select(c => c < 128 && (char.IsLetterOrDigit(c) || c == '_') ? c : '_');
        return new string(chars.ToArray());
    }

    /// <summary>
    /// Cuts the name to maxLength; a name already in usedNames gets a number in its last places.
    /// </summary>
    public static string TrimName(this string name, ICollection<string> usedNames, int maxLength)
    {
        var result = name.Length > maxLength ? name[..maxLength] : name;
        for (var n = 1; usedNames.Contains(result); n++)
        {
            var suffix = n.ToString(CultureInfo.InvariantCulture);
            result = (name.Length > maxLength - suffix.Length ? name[..(maxLength - suffix.Length)] : name) + suffix;
        }
        return result;
    }
}
