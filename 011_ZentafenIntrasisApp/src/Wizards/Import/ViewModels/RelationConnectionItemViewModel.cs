// ReSharper disable ConvertToAutoPropertyWithPrivateSetter

using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    public class RelationField : Field
    {
        public RelationField(IRelationRule relationRule, bool byChild)
            : base(GetRelationName(relationRule, byChild))
        {
            RelationRule = relationRule;
        }

        public IRelationRule RelationRule { get; }

        /// <summary>
        /// Child-side fields show the relation's child text, and parent-side fields its parent
        /// text.
        /// </summary>
        private static string GetRelationName(IRelationRule relationRule, bool byChild)
        {
            if (byChild)
            {
                return relationRule.RelationDef.ChildText;
            }

            return relationRule.RelationDef.ParentText;
        }
    }

    public class RelationConnectionItemViewModel : ConnectionItemViewModel
    {
        public RelationConnectionItemViewModel(IClassDef classDef)
            : base(Strings.Relation, null, false)
        {
            Fields = new List<Field>();
            // The bracketed none entry is added first, so it is always at index 0.
            Fields.Add(new Field(Strings.None_Bracketed, true));

            // Only visible rules are offered, child-side ones before parent-side ones.
            var relationRulesByChild = classDef.RelationRulesByChild.Where(rr => rr.IsVisible);
            foreach (var relationRule in relationRulesByChild)
            {
                var relationField = new RelationField(relationRule, true);
                // Entries are deduplicated by display name against the RelationFields already
                // added, so the none entry is never compared; with two rules sharing the same
                // text, only the first one's rule is kept.
                var add = true;
                foreach (var item in Fields.OfType<RelationField>())
                {
                    if (item.Name == relationField.Name)
                    {
                        add = false;
                    }
                }
                if (add)
                {
                    Fields.Add(relationField);
                }
            }
            // Parent-side names are also checked against child-side entries already in the list,
            // so a parent text equal to an earlier child text is dropped.
            var relationRulesByParent = classDef.RelationRulesByParent.Where(rr => rr.IsVisible);
            foreach (var relationRule in relationRulesByParent)
            {
                var relationField = new RelationField(relationRule, false);
                var add = true;
                foreach (var item in Fields.OfType<RelationField>())
                {
                    if (item.Name == relationField.Name)
                    {
                        add = false;
                    }
                }
                if (add)
                {
                    Fields.Add(relationField);
                }
            }
        }
    }
}
