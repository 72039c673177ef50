namespace Zentafen.Converter.Lib
{
    /// <summary>
    /// A row of the old site's Definition table as SqlDbManger reads it; IsVisible keeps the old
    /// flag value (-1 is true).
    /// </summary>
    public class Definition
    {
        public int MetaId { get; set; }
        public int VersionReferenceId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ToolTip { get; set; }
        public string Help { get; set; }
        public short IsVisible { get; set; }
        public int? ExternalId { get; set; }
    }
}
