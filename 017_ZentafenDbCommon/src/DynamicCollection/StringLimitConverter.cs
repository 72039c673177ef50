using System.Globalization;
using System.Windows.Data;
using Zentafen.SystemUtils;

namespace Zentafen.Db.Common.DynamicCollection
{
    /// <summary>
    /// Cuts a cell's text to the length given as the parameter (see StringLimiter); other values
    /// show as their text.
    /// </summary>
    public class StringLimitConverter : IValueConverter
    {
        public static StringLimitConverter Instance { get; } = new();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.Format(new StringLimiter(), "{0:" + parameter + "}", value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
