/*
 * Pairs a field of a child table with the parent relation it points to, its index and further
 * relation settings.
 */
using System.Xml.Serialization;
using static Zentafen.Db.Common.TableFieldKeys;
using Zentafen.ProjectConversion.Project;

namespace Zentafen.Project.Tables;

/// <summary>
/// Field in child table, related to parent table
/// </summary>
internal class ParentRelationField
{
    public ParentRelationField(ParentRelation parentRelation, TableField tableField, int index)
    {
        ParentRelation = parentRelation;
        Field = tableField;
        Index = index;
        // Guid is copied from the relation's Id once and is not updated if ParentRelation is
        // replaced later.
        Guid = parentRelation.Id;
    }
    public ParentRelation ParentRelation { get; set; }

    public TableField Field { get; set; }

    /// <summary>
    /// This and the following settings are not set by the constructor and keep their default values
    /// until a caller assigns them.
    /// </summary>
    public int AttributeMetaId { get; set; }

    public RelationFieldType RelationFieldType { get; set; }

    public int Index { get; set; }

    public bool IdField { get; set; }

    public string Guid { get; set; }
}
