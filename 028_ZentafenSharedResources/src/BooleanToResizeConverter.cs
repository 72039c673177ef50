/*
 * Maps a boolean to a window resize mode and back. True becomes CanResize and false becomes
 * NoResize. ConvertBack also counts CanResizeWithGrip as true, so that mode round-trips to
 * CanResize.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zentafen.SharedResources
{
	#region CLASS: BooleanToResizeConverter

	/// <summary>
	/// A universal boolean to <see cref="ResizeMode.CanResize">CanResize</see> converter
	/// for <see cref="Window">Window</see> instances.
	/// </summary>
	public class BooleanToResizeConverter : IValueConverter
	{
		#region METHODS: System.Windows.Data.IValueConverter Members

		/// <inheritdoc cref="IValueConverter.Convert"/>
		public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				return (bool)value ? ResizeMode.CanResize : ResizeMode.NoResize;
			}
			catch (Exception)
			{ }

			// A null or non-bool value fails the cast above and ends here as null.
			return null;
		}

		/// <inheritdoc cref="IValueConverter.ConvertBack"/>
		public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				if (value is not ResizeMode)
				{
					// Unlike Convert, an unexpected value here, including null, yields false
					// rather than null.
					return false;
				}

				ResizeMode resizeMode = (ResizeMode)value;
				// NoResize and CanMinimize both fall through to false.
				if (resizeMode == ResizeMode.CanResize
					|| resizeMode == ResizeMode.CanResizeWithGrip)
				{
					return true;
				}

				return false;
			}
			catch (Exception)
			{ }

			return null;
		}

		#endregion METHODS: System.Windows.Data.IValueConverter Members
	}

	#endregion CLASS: BooleanToResizeConverter
}
