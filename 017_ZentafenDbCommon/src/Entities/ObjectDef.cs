/*
 * ObjectDef is a metadata entity whose navigation properties look up related objects in DbCache by
 * MetaId each time they are read. AttributeMembers is the exception: it is filled once and then
 * held in a field. ConnectAttributeDef and DisconnectAttributeDef change both this list and the
 * attribute definition's own AttributeMembers list, so the two sides stay in step. The explicit
 * interface members wrap the typed properties and build new lists on each read.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for ObjectDef in a metadata template: what a class or a subclass (same
    /// MetaId) shares, above all its attribute members.
    /// </summary>
    public class ObjectDef : IObjectDef
    {
        #region Default properties
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public string Code { get; set; }		//	no 	Column Name: Code
        public int PublicId { get; set; }		//	no 	Column Name: PublicId
        public int Color { get; set; }		//	no 	Column Name: Color
        public bool CanAddAttribute { get; set; }	//	no 	Column Name: CanAddAttribute
        public bool IsVisible { get; set; }		//	no 	Column Name: IsVisible
        #endregion Default properties

        #region Navigation properties
        public Definition Definition => DbCache.GetDefinition(MetaId);
        public ClassDef ClassDef => DbCache.GetClassDef(MetaId);
        public SubClassDef SubClassDef => DbCache.GetSubClassDef(MetaId);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AttributeMember> _attributeMembers;
        public List<AttributeMember> AttributeMembers
        {
            // Filled on the first read with every cached member whose ObjectDefId equals MetaId.
            // Later reads return the same list, so a later MetaId change does not refresh it.
            // Setting null makes the next read load it again.
            get => _attributeMembers ?? (_attributeMembers = DbCache.ListAttributeMembers().Values.Where(a => a.ObjectDefId == MetaId).ToList());
            set => _attributeMembers = value;
        }

        /// <summary>
        /// A new list is built on each read.
        /// </summary>
        public List<GeoObjectRule> GeoObjectRules => DbCache.ListGeoObjectRulesFromObjectDef(MetaId).Values.ToList();
        #endregion Navigation properties

        public bool IsEqual(IObjectDef objectDef)
        {
            if (objectDef == null)
                return false;
            // Only the column values are compared, not the navigation lists.
            return MetaId == objectDef.MetaId && CanAddAttribute == objectDef.CanAddAttribute && Code == objectDef.Code &&
                   Color == objectDef.Color && IsVisible == objectDef.IsVisible && PublicId == objectDef.PublicId;
        }

        public IEnumerable<IAttributeDef> GetConnectedAttributeDefs() => AttributeMembers.Select(a => a.AttributeDef);

        /// <summary>
        /// Links the attribute after the last member (in memory only), with its alternatives unless
        /// addAlternatives is false.
        /// </summary>
        public IAttributeMember ConnectAttributeDef(IAttributeDef attributeDef, bool addAlternatives = true)
        {
            var def = (AttributeDef)attributeDef;
            var attributeMember = new AttributeMember
            {
                ObjectDefId = MetaId, ObjectDef = this, AttributeDefId = def.MetaId, AttributeDef = def,
                AttributeOrder = (short)AttributeMembers.Select(a => a.AttributeOrder + 1).DefaultIfEmpty(0).Max(),
                AlternativeMembers = new List<AlternativeMember>()
            };
            // Both lists get the member, so DisconnectAttributeDef can find it and remove it from
            // each.
            def.AttributeMembers.Add(attributeMember);
            AttributeMembers.Add(attributeMember);
            if (addAlternatives)
            {
                foreach (var alternativeDef in def.AlternativeDefs)
                    ((IAttributeMember)attributeMember).ConnectAlternativeDef(alternativeDef);
            }
            return attributeMember;
        }

        public void DisconnectAttributeDef(IAttributeDef attributeDef)
        {
            // Single throws when the definition is not connected, or is connected more than once.
            var attributeMember = AttributeMembers.Single(a => a.AttributeDef == attributeDef);
            // A copy is walked, so removals from AlternativeMembers during the loop cannot break
            // the enumeration.
            foreach (var alternativeMember in attributeMember.AlternativeMembers.ToList())
                ((IAttributeMember)attributeMember).DisconnectAlternativeDef(alternativeMember.AlternativeDef);
            attributeMember.AttributeDef.AttributeMembers.Remove(attributeMember);
            AttributeMembers.Remove(attributeMember);
        }

        IDefinition IObjectDef.Definition => Definition;
        IClassDef IObjectDef.ClassDef => ClassDef;
        ISubClassDef IObjectDef.SubClassDef => SubClassDef;
        /// <summary>
        /// Several rules that share one geo-object definition yield it only once.
        /// </summary>
        IList<IGeoObjectDef> IObjectDef.GeoObjectDefs => GeoObjectRules.Select(r => (IGeoObjectDef)r.GeoObjectDef).Distinct().ToList();
        /// <summary>
        /// A new list; adding to it leaves AttributeMembers unchanged.
        /// </summary>
        IList<IAttributeMember> IObjectDef.AttributeMembers => AttributeMembers.Cast<IAttributeMember>().ToList();
    }
}
