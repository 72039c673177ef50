using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zentafen.SharedResources
{
	#region CLASS: BooleanToVisibilityConverter

	/// <summary>
	/// A svelte alternative to
	/// Microsoft's <see cref="System.Windows.Controls.BooleanToVisibilityConverter">rendition</see>.
	/// </summary>
	public class BooleanToVisibilityConverter : IValueConverter
	{
		#region PROPERTIES: public

		/// <summary>
		/// Visible when <see cref="bool">true</see>.
		/// (defaults to <see cref="Visibility.Visible">Visible</see>).
		/// </summary>
		public Visibility True { get; set; } = Visibility.Visible;

		/// <summary>
		/// Visible when <see cref="bool">false</see>.
		/// (defaults to <see cref="Visibility.Collapsed">Collapsed</see>).
		/// </summary>
		public Visibility False { get; set; } = Visibility.Collapsed;

		#endregion PROPERTIES: public

		#region CONSTRUCTORS: public

		/// <summary>
		/// <see href="">Class</see> constructor.
		/// </summary>
		public BooleanToVisibilityConverter()
			: this(Visibility.Visible, Visibility.Collapsed)
		{ }

		/// <summary>
		/// <see href="">Class</see> overload constructor.
		/// </summary>
		/// <param name="trueValue">The <see cref="Visibility">state</see>
		/// when <see cref="bool">true</see>.</param>
		/// <param name="falseValue">The <see cref="Visibility">state</see>
		/// when <see cref="bool">false</see>.</param>
		public BooleanToVisibilityConverter(Visibility trueValue, Visibility falseValue)
		{
			// The parameterless constructor passes Visible and Collapsed here, matching the
			// property initialisers, so both routes start from the same pair.
			this.True = trueValue;
			this.False = falseValue;
		}

		#endregion CONSTRUCTORS: public

		#region METHODS: System.Windows.Data.IValueConverter Members

		/// <inheritdoc cref="IValueConverter.Convert"/>
		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Null, non-bool and false values all map to the False visibility; only a boxed
				// true gives True.
				return value is bool && (bool)value ? True : False;
			}
			catch (Exception)
			{ }

			return null;
		}

		/// <inheritdoc cref="IValueConverter.ConvertBack"/>
		public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Only a value equal to True gives true, so with the defaults both Hidden and
				// Collapsed map back to false.
				return value is Visibility && (Visibility)value == True;
			}
			catch (Exception)
			{ }

			return null;
		}

		#endregion METHODS: System.Windows.Data.IValueConverter Members
	}

	#endregion CLASS: BooleanToVisibilityConverter
}
