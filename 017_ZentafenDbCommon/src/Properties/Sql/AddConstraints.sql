-- Foreign keys, one ALTER TABLE / ADD CONSTRAINT pair each (metadata template export filters by name).
ALTER TABLE ONLY "Definition"
    ADD CONSTRAINT fk_definition_versionreference FOREIGN KEY ("VersionReferenceId") REFERENCES "VersionReference"("VersionReferenceId");

ALTER TABLE ONLY "AttributeDef"
    ADD CONSTRAINT fk_attributedef_definition FOREIGN KEY ("MetaId") REFERENCES "Definition"("MetaId");

ALTER TABLE ONLY "InfoGroupDef"
    ADD CONSTRAINT fk_infogroupdef_definition FOREIGN KEY ("MetaId") REFERENCES "Definition"("MetaId");

ALTER TABLE ONLY "ObjectDef"
    ADD CONSTRAINT fk_objectdef_definition FOREIGN KEY ("MetaId") REFERENCES "Definition"("MetaId");

ALTER TABLE ONLY "ClassDef"
    ADD CONSTRAINT fk_classdef_objectdef FOREIGN KEY ("MetaId") REFERENCES "ObjectDef"("MetaId");

ALTER TABLE ONLY "ClassDef"
    ADD CONSTRAINT fk_classdef_infogroupdefid FOREIGN KEY ("InfoGroupDefId") REFERENCES "InfoGroupDef"("MetaId");

ALTER TABLE ONLY "ClassDef"
    ADD CONSTRAINT fk_classdef_showasobjectinfo FOREIGN KEY ("ShowAsObjectInfo") REFERENCES "AttributeDef"("MetaId");

ALTER TABLE ONLY "ClassDef"
    ADD CONSTRAINT fk_classdef_subclassdesignatorid FOREIGN KEY ("SubClassDesignatorId") REFERENCES "Definition"("MetaId");

ALTER TABLE ONLY "SubClassDef"
    ADD CONSTRAINT fk_subclassdef_objectdef FOREIGN KEY ("MetaId") REFERENCES "ObjectDef"("MetaId");

ALTER TABLE ONLY "SubClassDef"
    ADD CONSTRAINT fk_subclassdef_classdef FOREIGN KEY ("ClassId") REFERENCES "ClassDef"("MetaId");

ALTER TABLE ONLY "AttributeMember"
    ADD CONSTRAINT fk_attributemember_objectdef FOREIGN KEY ("ObjectDefId") REFERENCES "ObjectDef"("MetaId");

ALTER TABLE ONLY "AttributeMember"
    ADD CONSTRAINT fk_attributemember_attributedefid FOREIGN KEY ("AttributeDefId") REFERENCES "AttributeDef"("MetaId");

ALTER TABLE ONLY "AttributeMember"
    ADD CONSTRAINT fk_attributemember_controlattributeid FOREIGN KEY ("ControlAttributeId") REFERENCES "AttributeDef"("MetaId");

ALTER TABLE ONLY "AlternativeDef"
    ADD CONSTRAINT fk_alternativedef_definition FOREIGN KEY ("MetaId") REFERENCES "Definition"("MetaId");

ALTER TABLE ONLY "AlternativeDef"
    ADD CONSTRAINT fk_alternativedef_attributedef FOREIGN KEY ("AttributeDefId") REFERENCES "AttributeDef"("MetaId");

ALTER TABLE ONLY "AlternativeMember"
    ADD CONSTRAINT fk_alternativemember_alternativedefid FOREIGN KEY ("AlternativeDefId") REFERENCES "AlternativeDef"("MetaId");

ALTER TABLE ONLY "AlternativeMember"
    ADD CONSTRAINT fk_alternativemember_selectionid FOREIGN KEY ("SelectionId") REFERENCES "AlternativeDef"("MetaId");

ALTER TABLE ONLY "AlternativeMember"
    ADD CONSTRAINT fk_alternativemember_attributemember FOREIGN KEY ("AttributeMemberId") REFERENCES "AttributeMember"("AttributeMemberId");

ALTER TABLE ONLY "GeoObjectDef"
    ADD CONSTRAINT fk_geoobjectdef_definition FOREIGN KEY ("MetaId") REFERENCES "Definition"("MetaId");

ALTER TABLE ONLY "GeoObjectRule"
    ADD CONSTRAINT fk_geoobjectrule_geoobjectdef FOREIGN KEY ("GeoObjDefId") REFERENCES "GeoObjectDef"("MetaId");

ALTER TABLE ONLY "GeoObjectRule"
    ADD CONSTRAINT fk_geoobjectrule_objectdef FOREIGN KEY ("ObjectDefId") REFERENCES "ObjectDef"("MetaId");

ALTER TABLE ONLY "SymbolDef"
    ADD CONSTRAINT fk_symboldef_classdef FOREIGN KEY ("ClassId") REFERENCES "ClassDef"("MetaId");

ALTER TABLE ONLY "SymbolDef"
    ADD CONSTRAINT fk_symboldef_geoobjectdef FOREIGN KEY ("GeoDefId") REFERENCES "GeoObjectDef"("MetaId");

ALTER TABLE ONLY "GraduateSymbolDef"
    ADD CONSTRAINT fk_graduatesymboldef_symboldef FOREIGN KEY ("SymbolDefId") REFERENCES "SymbolDef"("SymbolId");

ALTER TABLE ONLY "RelationTypeDef"
    ADD CONSTRAINT fk_relationtypedef_definition FOREIGN KEY ("MetaId") REFERENCES "Definition"("MetaId");

ALTER TABLE ONLY "RelationDef"
    ADD CONSTRAINT fk_relationdef_definition FOREIGN KEY ("MetaId") REFERENCES "Definition"("MetaId");

ALTER TABLE ONLY "RelationDef"
    ADD CONSTRAINT fk_relationdef_relationtypedef FOREIGN KEY ("RelationTypeDefId") REFERENCES "RelationTypeDef"("MetaId");

ALTER TABLE ONLY "RelationRule"
    ADD CONSTRAINT fk_relationrule_relationdef FOREIGN KEY ("MetaId") REFERENCES "RelationDef"("MetaId");

ALTER TABLE ONLY "RelationRule"
    ADD CONSTRAINT fk_relationrule_parentid FOREIGN KEY ("ParentId") REFERENCES "ClassDef"("MetaId");

ALTER TABLE ONLY "RelationRule"
    ADD CONSTRAINT fk_relationrule_childid FOREIGN KEY ("ChildId") REFERENCES "ClassDef"("MetaId");

ALTER TABLE ONLY "Object"
    ADD CONSTRAINT fk_object_classdef FOREIGN KEY ("ClassId") REFERENCES "ClassDef"("MetaId");

ALTER TABLE ONLY "Object"
    ADD CONSTRAINT fk_object_subclassdef FOREIGN KEY ("SubClassId") REFERENCES "SubClassDef"("MetaId");

ALTER TABLE ONLY "Attribute"
    ADD CONSTRAINT fk_attribute_object FOREIGN KEY ("ObjectId") REFERENCES "Object"("ObjectId") ON DELETE CASCADE;

ALTER TABLE ONLY "Attribute"
    ADD CONSTRAINT fk_attribute_attributedef FOREIGN KEY ("MetaId") REFERENCES "AttributeDef"("MetaId");

ALTER TABLE ONLY "AttributeValue"
    ADD CONSTRAINT fk_attributevalue_attribute FOREIGN KEY ("AttributeId") REFERENCES "Attribute"("AttributeId") ON DELETE CASCADE;

ALTER TABLE ONLY "BinaryAttributeValue"
    ADD CONSTRAINT fk_binaryattributevalue_attribute FOREIGN KEY ("AttributeId") REFERENCES "Attribute"("AttributeId") ON DELETE CASCADE;

ALTER TABLE ONLY "FreeText"
    ADD CONSTRAINT fk_freetext_attribute FOREIGN KEY ("AttributeId") REFERENCES "Attribute"("AttributeId") ON DELETE CASCADE;

ALTER TABLE ONLY "ObjectEventRel"
    ADD CONSTRAINT fk_objecteventrel_event FOREIGN KEY ("EventId") REFERENCES "Event"("EventId");

ALTER TABLE ONLY "ObjectEventRel"
    ADD CONSTRAINT fk_objecteventrel_object FOREIGN KEY ("ObjectId") REFERENCES "Object"("ObjectId") ON DELETE CASCADE;

ALTER TABLE ONLY "DefinitionEventRel"
    ADD CONSTRAINT fk_definitioneventrel_event FOREIGN KEY ("EventId") REFERENCES "Event"("EventId");

ALTER TABLE ONLY "DeletedObject"
    ADD CONSTRAINT fk_deletedobject_event FOREIGN KEY ("EventId") REFERENCES "Event"("EventId");

ALTER TABLE ONLY "DeletedMetaObject"
    ADD CONSTRAINT fk_deletedmetaobject_event FOREIGN KEY ("EventId") REFERENCES "Event"("EventId");

ALTER TABLE ONLY "GeoObject"
    ADD CONSTRAINT fk_geoobject_geoobjectdef FOREIGN KEY ("MetaId") REFERENCES "GeoObjectDef"("MetaId");

ALTER TABLE ONLY "GeoObject"
    ADD CONSTRAINT fk_geoobject_symboldef FOREIGN KEY ("SymbolId") REFERENCES "SymbolDef"("SymbolId");

ALTER TABLE ONLY "GeoRel"
    ADD CONSTRAINT fk_georel_object FOREIGN KEY ("ObjectId") REFERENCES "Object"("ObjectId") ON DELETE CASCADE;

ALTER TABLE ONLY "GeoRel"
    ADD CONSTRAINT fk_georel_geoobject FOREIGN KEY ("GeoObjectId") REFERENCES "GeoObject"("ObjectId") ON DELETE CASCADE;

ALTER TABLE ONLY "ObjectRel"
    ADD CONSTRAINT fk_objectrel_parentid FOREIGN KEY ("ParentId") REFERENCES "Object"("ObjectId") ON DELETE CASCADE;

ALTER TABLE ONLY "ObjectRel"
    ADD CONSTRAINT fk_objectrel_childid FOREIGN KEY ("ChildId") REFERENCES "Object"("ObjectId") ON DELETE CASCADE;

ALTER TABLE ONLY "ObjectRel"
    ADD CONSTRAINT fk_objectrel_relationdef FOREIGN KEY ("MetaId") REFERENCES "RelationDef"("MetaId");

ALTER TABLE ONLY "HistoricGeoObject"
    ADD CONSTRAINT fk_historicgeoobject_event FOREIGN KEY ("EventId") REFERENCES "Event"("EventId");
