/*
 * Covers metadata writes: each kind of definition, from attributes and classes to relations, geo
 * objects and symbols, has create and delete methods, and several also have Clone variants. Most
 * create methods take an IVersionReference, which GetMetadataVersionReference supplies or
 * CreateVersionReference makes. Event creation goes through the CreateMetadataEvent family.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface IMetaDAO
    {
        int CurrentUserId { get; set; }

        /// <summary>
        /// The two overloads differ only in taking one definition or a list, so a batch of
        /// definitions can be passed in one call.
        /// </summary>
        void CreateMetadataEvent(string description, IDefinition eventDef, EventType eventType);
        void CreateMetadataEvent(string description, IList<IDefinition> eventDefs, EventType eventType);
        /// <summary>
        /// The New, Edited and Delete variants take just the definition, with no description or
        /// EventType parameter.
        /// </summary>
        void CreateNewMetadataEvent(IDefinition eventDef);
        void CreateEditedMetadataEvent(IDefinition eventDef);
        void CreateDeleteMetadataEvent(IDefinition deletedDefinition);

        IAlternativeDef CreateAlternativeDef(IAttributeDef attributeDef, string name, string value, IVersionReference versionReference);
        void DeleteAlternativeDef(IAlternativeDef alternativeDef);
        IAttributeDef CreateAttributeDef(string name, string label, IVersionReference versionReference);
        /// <summary>
        /// Clone methods take only the source definition, so the caller does not choose a name or
        /// version reference for the copy here.
        /// </summary>
        IAttributeDef CloneAttributeDef(IAttributeDef source);

        void DeleteAttributeDef(IAttributeDef attributeDef);
        IInfoGroupDef CreateInfoGroupDef(string name, IVersionReference versionReference);
        void DeleteInfoGroupDef(IInfoGroupDef infoGroupDef);

        IClassDef CreateClassDef(string name, string code, IInfoGroupDef infoGroupDef, IVersionReference versionReference);
        IClassDef CloneClassDef(IClassDef source);
        void DeleteClassDef(IClassDef classDef);

        ISubClassDef CreateSubClassDef(string name, string code, IClassDef classDef, IVersionReference versionReference);
        ISubClassDef CloneSubClassDef(ISubClassDef source);
        void DeleteSubClassDef(ISubClassDef subClassDef);
        /// <summary>
        /// Unlike the other creators, this returns a plain IDefinition. Its delete counterpart
        /// takes the class rather than the designator.
        /// </summary>
        IDefinition CreateSubclassDesignator(IClassDef classDef, string name,IVersionReference versionReference);
        void DeleteSubclassDesignator(IClassDef classDef);

        IRelationTypeDef CreateRelationTypeDef(string name, string label, IVersionReference versionReference);
        void DeleteRelationTypeDef(IRelationTypeDef relationTypeDef);
        IRelationDef CreateRelationDef(IRelationTypeDef relationTypeDef, string name, string parentText, string childText, IVersionReference versionReference);
        void DeleteRelationDef(IRelationDef relationDef);
        IRelationRule CreateRelationRule(IRelationDef relationDef, IClassDef parent, IClassDef child);
        void DeleteRelationRule(IRelationRule relationRule);

        IGeoObjectDef CreateGeoObjectDef(string name, string code, GeoObjectType geoType, IVersionReference versionReference);
        void DeleteGeoObjectDef(IGeoObjectDef geoObjectDef);
        void ConnectGeoObjectDef(IObjectDef objectDef, IGeoObjectDef geoObjectDef);
        void DisconnectGeoObjectDef(IObjectDef objectDef, IGeoObjectDef geoObjectDef);
        ISymbolDef CreateSymbolDef(IClassDef classDef, IGeoObjectDef geoObjectDef, string name,IVersionReference versionReference);
        /// <summary>
        /// The default symbol needs only the class and geo object definition. CreateSymbolDef also
        /// takes a name and a version reference.
        /// </summary>
        ISymbolDef CreateDefaultSymbolDef(IClassDef classDef, IGeoObjectDef geoObjectDef);

        void DeleteSymbolDef(ISymbolDef symbolDef);

        IVersionReference GetMetadataVersionReference();
        IVersionReference CreateVersionReference(string name);
        void DeleteVersionReference(IVersionReference versionReference);
    }
}
