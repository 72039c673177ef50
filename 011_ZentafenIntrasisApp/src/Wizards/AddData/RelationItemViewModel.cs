/*
 * Wraps a relation definition for display, using the name of its Definition as the shown text.
 */
using Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.Wizards.AddData;

public class RelationItemViewModel
{
    public RelationItemViewModel(IRelationDef relationDef)
    {
        RelationDef = relationDef;
        Value = relationDef.Definition.Name;
    }

    public string Value { get; }

    public IRelationDef RelationDef { get; }

    public override string ToString() => Value;
}
