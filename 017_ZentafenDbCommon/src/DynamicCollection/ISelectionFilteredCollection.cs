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

namespace Zentafen.Db.Common.DynamicCollection
{
    /// <summary>
    /// The rows of a table as its grid shows them: all, or only the selected ones.
    /// </summary>
    public interface ISelectionFilteredCollection<T> : ISelectionFilteredCollection
    {
        bool ShowOnlySelected { get; set; }

        /// <summary>
        /// Set while a selection is being changed, so the filter is applied once afterwards.
        /// </summary>
        bool UpdatingSelection { get; set; }
    }
}
