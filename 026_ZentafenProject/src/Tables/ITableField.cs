/*
 * Declares a cloneable table field whose alias, dirty flag and maximum length are read-only.
 */
namespace Zentafen.Project.Tables;

public interface ITableField : ICloneable
{
    string Name { get; set; }
    string Alias { get; }
    bool IsVisible { get; set; }
    bool IsDirty { get; }
    TableFieldDataType DataType { get; set; }
    int? MaxLength { get; }
    void Reset(bool fullReset = false);
}
