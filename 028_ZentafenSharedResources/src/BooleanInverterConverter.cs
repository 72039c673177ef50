/*
 * Flips a boolean in both binding directions, so a bound true displays as false and an edited
 * false is written back as true.
 */
using System.Globalization;
using System.Windows.Data;

namespace Zentafen.SharedResources
{
	#region CLASS: BooleanInverterConverter

	/// <summary>
	/// A general boolean value inverting converter.
	/// </summary>
	public class BooleanInverterConverter : IValueConverter
	{
		#region METHODS: System.Windows.Data.IValueConverter Members

		/// <inheritdoc cref="IValueConverter.Convert"/>
		public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				return !(bool)value;
			}
			catch (Exception)
			{ }

			// A null or non-bool value makes the cast throw; the exception is swallowed and null
			// is returned instead.
			return null;
		}

		/// <inheritdoc cref="IValueConverter.ConvertBack"/>
		public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				return !(bool)value;
			}
			catch (Exception)
			{ }

			return null;
		}

		#endregion METHODS: System.Windows.Data.IValueConverter Members
	}

	#endregion CLASS: BooleanInverterConverter
}
