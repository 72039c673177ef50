namespace Zentafen.SystemUtils
{
    public static partial class StringExtensions
    {
        /// <summary>The text ending with ending: as it is when it already does, else with ending added.</summary>
        public static string WithEnding(this string str, string ending) =>
            str == null ? ending : str.EndsWith(ending) ? str : str + ending;
    }
}
