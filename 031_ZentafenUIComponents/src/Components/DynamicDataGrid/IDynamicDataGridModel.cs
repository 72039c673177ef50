/*
 * When IsReadOnly is true, text-attribute cells keep their display element during editing.
 */
namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    public interface IDynamicDataGridModel
    {
        bool IsReadOnly { get; }
    }
}
