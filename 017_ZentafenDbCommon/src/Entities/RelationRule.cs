using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for RelationRule in a metadata template: a relation allowed between a
    /// parent and a child class.
    /// </summary>
    public class RelationRule : IRelationRule
    {
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public int ParentId { get; set; }		//	no 	Column Name: ParentId
        public int ChildId { get; set; }		//	no 	Column Name: ChildId
        public bool IsVisible { get; set; }		//	no 	Column Name: IsVisible
        public string RelCode { get; set; }		//	yes 	Column Name: RelCode

        /// <summary>
        /// MetaId 3, ParentId 10 and ChildId 12 give "3_10_12".
        /// </summary>
        public string Key => $"{MetaId}_{ParentId}_{ChildId}";

        public ClassDef Parent => DbCache.GetClassDef(ParentId);
        public ClassDef Child => DbCache.GetClassDef(ChildId);
        public RelationDef RelationDef => DbCache.GetRelationDef(MetaId);

        public bool IsEqual(IRelationRule relationRule)
        {
            if (relationRule == null)
                return false;
            return MetaId == relationRule.MetaId && ParentId == relationRule.ParentId && ChildId == relationRule.ChildId &&
                   IsVisible == relationRule.IsVisible && RelCode == relationRule.RelCode;
        }

        IClassDef IRelationRule.Parent => Parent;
        IClassDef IRelationRule.Child => Child;
        IRelationDef IRelationRule.RelationDef => RelationDef;
    }
}
