/*
 * Pairs a class definition with the relation rules that apply to it and exposes the class name for
 * display. The constructor copies the incoming list, so later changes to the caller's list do not
 * affect this one.
 */
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    [DebuggerDisplay("ClassDef: {Name} RelationRules: {RelationRules.Count}")]
    public class RelationClassDefViewModel
    {
        public RelationClassDefViewModel(IClassDef classDef, IList<Db.Common.IRelationRule> relationRules)
        {
            RelationRules = relationRules.ToList();
            ClassDef = classDef;
        }

        public string Name => ClassDef.Name;

        public List<Db.Common.IRelationRule> RelationRules { get; set; }

        internal IClassDef ClassDef { get; }
    }
}
