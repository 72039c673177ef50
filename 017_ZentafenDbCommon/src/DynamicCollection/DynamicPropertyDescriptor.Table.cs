namespace Zentafen.Db.Common.DynamicCollection
{
    public partial class DynamicPropertyDescriptor
    {
        /// <summary>
        /// The longest text the column takes; 0 sets no limit.
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// What the table that made the column keeps with it (the field index).
        /// </summary>
        public object Tag { get; set; }
    }
}
