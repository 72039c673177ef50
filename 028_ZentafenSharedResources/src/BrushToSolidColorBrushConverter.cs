using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Zentafen.SharedResources
{
	#region CLASS: BrushToSolidColorBrushConverter

	/// <summary>
	/// Limits a <see cref="Brush">Brush</see> to a <see cref="SolidColorBrush">SolidColorBrush</see>.
	/// </summary>
	public class BrushToSolidColorBrushConverter : IValueConverter
	{
		#region METHODS: System.Windows.Data.IValueConverter Members

		/// <inheritdoc cref="IValueConverter.Convert"/>
		public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A solid brush is returned as the same instance, with no round trip through text.
			if (value is SolidColorBrush brushSolid
				&& brushSolid is not null)
			{
				return brushSolid;
			}
			if (value is not Brush brushGeneric
				|| brushGeneric is null)
			{
				// DoNothing leaves the target unchanged for null or non-brush input, unlike the
				// other converters, which return null.
				return Binding.DoNothing;
			}

			// Other brush kinds are written to text and parsed back; a gradient, image or other
			// brush is written as its type name, which is no colour, so the target is left unchanged.
			TypeConverter converter = new BrushConverter();
			string strConverterConvert = converter.ConvertToString(brushGeneric);

			return converter.IsValid(strConverterConvert)
				? (SolidColorBrush?)converter.ConvertFromString(strConverterConvert)
				: Binding.DoNothing;
		}

		/// <inheritdoc cref="IValueConverter.ConvertBack"/>
		public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only solid brushes convert back; anything else gives null.
			return value is SolidColorBrush
				? (SolidColorBrush?)value
				: null;
		}

		#endregion METHODS: System.Windows.Data.IValueConverter Members
	}

	#endregion CLASS: BrushToSolidColorBrushConverter
}
