/*
 * Offers one relation rule as a choice seen from one side; ParentSide puts the parent text first,
 * otherwise the child text, with the other side after a slash.
 */
using Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    public class RelationSelectionItem
    {
        public IRelationRule RelationRule { get; }
        public bool ParentSide { get; }

        public string Name =>
            (ParentSide ? RelationRule.RelationDef.ParentText : RelationRule.RelationDef.ChildText) + " / " +
            (ParentSide ? RelationRule.RelationDef.ChildText : RelationRule.RelationDef.ParentText);

        public RelationSelectionItem(IRelationRule relationRule, bool parentSide)
        {
            RelationRule = relationRule;
            ParentSide = parentSide;
        }
    }
}
