using System.Globalization;

namespace Zentafen.Db.Common
{
    public static partial class UtilFunctions
    {
        /// <summary>The number in a text written with a decimal point (as QGIS files hold them), or defaultValue.</summary>
        public static double ToDouble(string text, double defaultValue) =>
            double.TryParse(text?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static float ToFloat(string text, float defaultValue) => (float)ToDouble(text, defaultValue);
    }
}
