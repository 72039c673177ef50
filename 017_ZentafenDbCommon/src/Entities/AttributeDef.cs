using Zentafen.Db.Common.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for sys_att_def. Attribute definition class holding meta information for a Reladiga object (IObject) attribute. 
    /// </summary>
    public class AttributeDef : IAttributeDef
    {
        #region Default properties

        public int MetaId { get; set; }		//	no 	Column Name: att_def_id
        /// <summary>
        /// The descriptive name for the attribute in a user interface.
        /// </summary>
        public string Label { get; set; }		//	no 	Column Name: name
        public bool MultipleAllowed { get; set; }	//	no 	Column Name: multi_attr_allowed
        public bool FreeValueAllowed { get; set; }	//	no 	Column Name: free_val_allowed
        public bool NotNull { get; set; }		//	no 	Column Name: not_null
        public string DataType { get; set; }		//	no 	Column Name: data_type
        public string Unit { get; set; }		//	yes 	Column Name: unit
        public short? Length { get; set; }		//	yes 	Column Name: length
        #endregion Default properties

        #region Navigation properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;
        public Definition Definition
        {
            // Loaded once from DbCache on first read and cached; a null result is not cached, so
            // each later read asks the cache again.
            get => _definition ?? (_definition = DbCache.GetDefinition(MetaId));
            set => _definition = value;
        }
        public List<System.Attribute> Attributes => null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AttributeMember> _attributeMember;
        /// <summary>
        /// Snapshot of the cache taken on first read; later cache changes are not seen until the
        /// setter replaces the list.
        /// </summary>
        public List<AttributeMember> AttributeMembers { get => _attributeMember ?? (_attributeMember = DbCache.AttributeMembers(this.MetaId).Values.ToList()); set => _attributeMember = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AlternativeDef> _alternativeDefs;
        public List<AlternativeDef> AlternativeDefs
        {
            // Filters the full alternative definition list from the cache by this MetaId on first
            // access; the list is kept afterwards, so additions made elsewhere only appear if
            // added to this list.
            get => _alternativeDefs ?? (_alternativeDefs = DbCache.ListAlternativeDefs().Values.Where(a => a.AttributeDefId == this.MetaId).ToList());
            set => _alternativeDefs = value;
        }

        #endregion Navigation properties

        public virtual ZentafenDataType ZentafenDataType
        {

            // The getter uses a case-sensitive parse while PublicNameDataType parses ignoring
            // case, so a stored value like "text" in lower case can fail here yet still work
            // there; Enum.Parse throws when DataType is null or names no member.
            get => (ZentafenDataType)Enum.Parse(typeof(ZentafenDataType), DataType);
            set => DataType = value.ToString();
        }

        public virtual string PublicNameDataType
        {

            get => ((ZentafenDataType)Enum.Parse(typeof(ZentafenDataType), DataType, ignoreCase: true)).PublicName();
            set
            {
                // Lookup by public name ignores case, and the result is stored through
                // ZentafenDataType, so DataType ends up holding the enum member name, not the
                // public name.
                var intrasisDataType = IntrasisDataTypeExtensions.IntrasisDataTypeFromPublicName(value, ignoreCase: true);
                ZentafenDataType = intrasisDataType;
            }
        }

        /// <summary>
        /// Compares stored column values only; navigation lists and IsVisible, DefaultValue and
        /// DefinitionName are not part of the check.
        /// </summary>
        public bool IsEqual(IAttributeDef aDef)
        {
            if (aDef == null)
            {
                return false;
            }
            if (this.MetaId != aDef.MetaId) { return false; }
            if (this.Label != aDef.Label) { return false; }
            if (this.MultipleAllowed != aDef.MultipleAllowed) { return false; }
            if (this.FreeValueAllowed != aDef.FreeValueAllowed) { return false; }
            if (this.NotNull != aDef.NotNull) { return false; }
            if (this.DataType != aDef.DataType) { return false; }
            if (this.Unit != aDef.Unit) { return false; }

            // Nullable short comparison: two nulls are equal, null and a value are not, so 5 vs
            // null returns false.
            if ((this.Length ?? null) != (aDef.Length ?? null))
            {
                return false;
            }


            return true;
        }

        public bool IsVisible { get; set; }
        public string DefaultValue { get; set; }

        IDefinition IAttributeDef.Definition => this.Definition;
        /// <summary>
        /// Reading members through the interface throws; use the concrete AttributeMembers list.
        /// </summary>
        IList<IAttributeMember> IAttributeDef.AttributeMembers => throw new NotImplementedException();
        /// <summary>
        /// Builds a new list on every call, so adding to it does not change AlternativeDefs.
        /// </summary>
        IList<IAlternativeDef> IAttributeDef.AlternativeDefs => AlternativeDefs.Select(altDef => (IAlternativeDef)altDef).ToList();
        IList<IAttributeMember> IAttributeDef.ControlAttributeMembers => throw new NotImplementedException();

        public string DefinitionName { get; set; }
    }
}
