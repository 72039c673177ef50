using System.Collections.Generic;
using Zentafen.Db.Common.Data;
using Zentafen.Translations;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for Definition in a metadata template. Holds the names of every kind of
    /// definition; the kind is found by looking the MetaId up in the other tables through DbCache.
    /// </summary>
    public class Definition : IDefinition
    {
        #region Default properties
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public int? VersionReferenceId { get; set; }	//	yes 	Column Name: VersionReferenceId
        public string Name { get; set; }		//	yes 	Column Name: Name
        public string Description { get; set; }	//	yes 	Column Name: Description
        public string ToolTip { get; set; }		//	yes 	Column Name: ToolTip
        public string Help { get; set; }		//	yes 	Column Name: Help
        public int? ExternalId { get; set; }		//	yes 	Column Name: ExternalId
        public bool IsSystemDefinition { get; set; }	//	no 	Column Name: IsSystemDefinition
        #endregion Default properties

        #region Navigation properties
        private VersionReference _versionReference;
        public VersionReference VersionReference
        {
            get => _versionReference ?? (_versionReference = VersionReferenceId.HasValue ? DbCache.GetVersionReference(VersionReferenceId.Value) : null);
            set => _versionReference = value;
        }
        public AttributeDef AttributeDef => DbCache.GetAttributeDef(MetaId);
        public ObjectDef ObjectDef => DbCache.GetObjectDef(MetaId);
        public RelationDef RelationDef => DbCache.GetRelationDef(MetaId);
        public RelationTypeDef RelationTypeDef => DbCache.GetRelationTypeDef(MetaId);
        public AlternativeDef AlternativeDef => DbCache.GetAlternativeDef(MetaId);
        public GeoObjectDef GeoObjectDef => DbCache.GetGeoObjectDef(MetaId);
        public InfoGroupDef InfoGroupDef => DbCache.GetInfoGroupDef(MetaId);
        #endregion Navigation properties

        public void CopyFrom(IDefinition source)
        {
            Description = source.Description;
            ExternalId = source.ExternalId;
            Help = source.Help;
            IsSystemDefinition = false;
            ToolTip = source.ToolTip;
        }

        public void ChangeVersionReference(IVersionReference versionRef)
        {
            VersionReference = (VersionReference)versionRef;
            VersionReferenceId = versionRef?.VersionReferenceId;
        }

        /// <summary>
        /// The first kind found names the definition.
        /// </summary>
        public string GetTypeName()
        {
            if (AlternativeDef != null)
                return Strings.Alternative;
            if (AttributeDef != null)
                return Strings.Attribute;
            if (GeoObjectDef != null)
                return Strings.GeoObject;
            if (InfoGroupDef != null)
                return Strings.InfoGroup;
            if (ObjectDef != null)
                return ObjectDef.ClassDef != null ? Strings.Class : Strings.Subclass;
            if (RelationDef != null)
                return Strings.Relation;
            if (RelationTypeDef != null)
                return Strings.RelationType;
            return Strings.Definition;
        }

        public bool IsEqual(IDefinition def)
        {
            if (def == null)
                return false;
            return MetaId == def.MetaId && VersionReferenceId == def.VersionReference?.VersionReferenceId && Name == def.Name &&
                   Description == def.Description && ToolTip == def.ToolTip && Help == def.Help &&
                   ExternalId == def.ExternalId && IsSystemDefinition == def.IsSystemDefinition;
        }

        IAttributeDef IDefinition.AttributeDef => AttributeDef;
        IObjectDef IDefinition.ObjectDef => ObjectDef;
        IRelationDef IDefinition.RelationDef => RelationDef;
        IRelationTypeDef IDefinition.RelationTypeDef => RelationTypeDef;
        IAlternativeDef IDefinition.AlternativeDef => AlternativeDef;
        IVersionReference IDefinition.VersionReference => VersionReference;
        IList<IAttributeDef> IDefinition.AttributeDefs => new List<IAttributeDef> { AttributeDef };
        /// <summary>
        /// A metadata template holds no events.
        /// </summary>
        IList<IDefinitionEventRel> IDefinition.DefinitionEventRels => null;
    }
}
