/*
 * Links a child and a parent coded object through a one-character relation code and resolves the
 * matching relation rule. When both objects have a class, the internal constructor first tries
 * GetRelationRule. It then falls back to scanning the rules of whichever class is present, the
 * child's taking precedence. A rule is accepted only if the data DAO reports it valid and it has a
 * relation code. Codes are compared trimmed and ignoring case, and RelationRule stays null when
 * nothing matches.
 */
using System;
using System.Globalization;
using System.Linq;

using Zentafen.Db.Common;

namespace Zentafen.Import.FileImport
{
    public class IntrasisCodedRelation
    {
        /// <summary>
        /// Leaves Child, Parent and RelationRule null and RelationCode as the null character, since
        /// RelationCode has no setter.
        /// </summary>
        public IntrasisCodedRelation()
        {
        }
        internal IntrasisCodedRelation(IDataDAO dataDao, ZentafenCodedObject child, ZentafenCodedObject parent, char relationCode)
        {
            Child = child;
            Parent = parent;
            RelationCode = relationCode;

            // Both objects have a class
            if (Child.Class != null && Parent.Class != null)
            {
                RelationRule = GetRelationRule(dataDao, Child.Class, Parent.Class, relationCode.ToString());
                // When this lookup fails, control falls through to the single-class scans below,
                // which use the child class whenever it has one.
                if (RelationRule != null) return;
            }
            
            // Find the relationship from the class' relation rules
            if (Child.Class != null)
            {
                // By-parent rules are tried first, and the first valid match ends the constructor.
                foreach (var rr in Child.Class.RelationRulesByParent
                                        .Where(rr => rr.RelCode != null && string.Compare(rr.RelCode.Trim(), relationCode.ToString(CultureInfo.InvariantCulture), true, CultureInfo.CurrentCulture) == 0)
                                        .Where(rr => dataDao.IsRelationValid(Child.Class, rr.Parent, rr)))
                {
                    RelationRule = rr;
                    return;
                }
                // This loop has no return, so when several by-child rules match, the last one is
                // kept.
                foreach (var rr in Child.Class.RelationRulesByChild
                                        .Where(rr => rr.RelCode != null && string.Compare(rr.RelCode.Trim(), relationCode.ToString(CultureInfo.InvariantCulture), true, CultureInfo.CurrentCulture) == 0)
                                        .Where(rr => dataDao.IsRelationValid(Child.Class, rr.Parent, rr)))
                {
                    RelationRule = rr;
                }
            }
            else if (Parent.Class != null)
            {
                // Reached only when the child has no class; the parent's by-child rules are tried
                // first, and the first match wins.
                foreach (var rr in Parent.Class.RelationRulesByChild
                                        .Where(rr => rr.RelCode != null && string.Compare(rr.RelCode.Trim(), relationCode.ToString(CultureInfo.InvariantCulture), true, CultureInfo.CurrentCulture) == 0)
                                        .Where(rr => dataDao.IsRelationValid(rr.Child, Parent.Class, rr)))
                {
                    RelationRule = rr;
                    return;
                }
                // This is reached only when Child.Class is null, so the validity check runs
                // against the parent class.
                foreach (var rr in Parent.Class.RelationRulesByParent
                                        .Where(rr => rr.RelCode != null && string.Compare(rr.RelCode.Trim(), relationCode.ToString(CultureInfo.InvariantCulture), true, CultureInfo.CurrentCulture) == 0)
                                        .Where(rr => dataDao.IsRelationValid(rr.Child, Parent.Class, rr)))
                {
                    // As in the child branch there is no early exit, so the last matching
                    // by-parent rule is kept.
                    RelationRule = rr;
                }
            }

        }

        public ZentafenCodedObject Child { get; set; }
        public ZentafenCodedObject Parent { get; set; }

        public char RelationCode { get; }

        public IRelationRule RelationRule { get; set; }

        /// <summary>
        /// Searches the child class's by-parent rules, then its by-child rules, and returns the
        /// first rule that passes. For example, relCode " a" matches a rule with RelCode "A ",
        /// because both sides are trimmed and compared ignoring case.
        /// </summary>
        public static IRelationRule GetRelationRule(IDataDAO dataDao,
                                                    IClassDef childClass, IClassDef parentClass, string relCode,
                                                    bool strictParentChildRel = false)
        {
            foreach (var rr in childClass.RelationRulesByParent
                                    .Where(rr => dataDao.IsRelationValid(childClass, parentClass, rr) && rr.RelCode != null))
            {
                // With strictParentChildRel false, a rule whose parent is the child class itself
                // is also accepted, so a self-relation can match even when parentClass differs.
                if ((rr.Parent.MetaId == parentClass.MetaId)
                    || (!strictParentChildRel && rr.Parent.MetaId == childClass.MetaId)
                    )
                {
                    if (string.Compare(rr.RelCode.Trim(), relCode.Trim(), true, CultureInfo.CurrentCulture) == 0)
                    {
                        return rr;
                    }
                }
            }
            foreach (var rr in childClass.RelationRulesByChild
                                    .Where(rr => dataDao.IsRelationValid(childClass, parentClass, rr) && rr.RelCode != null))
            {
                // The same parent test is applied to by-child rules, checking rr.Parent rather
                // than rr.Child.
                if ((rr.Parent.MetaId == parentClass.MetaId)
                    || (!strictParentChildRel && rr.Parent.MetaId == childClass.MetaId)
                    )
                {
                    if (string.Compare(rr.RelCode.Trim(), relCode.Trim(), true, CultureInfo.CurrentCulture) == 0)
                    {
                        return rr;
                    }
                }
            }

            return null;
        }
    }
}
