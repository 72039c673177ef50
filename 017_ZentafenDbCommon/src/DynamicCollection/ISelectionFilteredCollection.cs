namespace Zentafen.Db.Common.DynamicCollection
{
    public interface ISelectionFilteredCollection
    {
        /// <summary>
        /// This is the count before selection filtering.
        /// </summary>
        int SourceCount { get; }
    }
}
