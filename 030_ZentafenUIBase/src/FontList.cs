using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

using FontFamily = System.Windows.Media.FontFamily;

namespace Zentafen.UIBase;

/// <summary>
/// The font families installed on the machine, in ordinal order of their names.
/// </summary>
public class FontList : ObservableCollection<FontFamily>
{
	public FontList() : base(Fonts.SystemFontFamilies.OrderBy(f => f.Source, System.StringComparer.Ordinal))
	{
	}
}

/// <summary>
/// The usual font sizes in points, as invariant strings in ascending order.
/// </summary>
public class FontHeight : ObservableCollection<string>
{
	public FontHeight() : base(new[] { "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" })
	{
	}
}
