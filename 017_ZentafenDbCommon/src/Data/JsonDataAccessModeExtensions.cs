namespace Zentafen.Db.Common.Data
{
    public static class JsonDataAccessModeExtensions
    {
        /// <summary>
        /// The mode a mesh store saved as text (its name); NotSet for any other text.
        /// </summary>
        public static JsonDataAccessMode ToJsonDataAccessMode(this string value)
        {
            return Enum.TryParse(value, true, out JsonDataAccessMode mode) ? mode : JsonDataAccessMode.NotSet;
        }
    }
}
