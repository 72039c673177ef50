namespace Zentafen.Project.Tables;

/// <summary>
/// Interface for cloning tables
/// </summary>
public interface ICloneableTable
{
    /// <summary>
    /// create clone of this table, (selects all records), name defined by parameter.
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    object Clone(string tableName);
}
