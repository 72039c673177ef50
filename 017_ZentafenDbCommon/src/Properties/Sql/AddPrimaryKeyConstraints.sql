-- Primary keys, one ALTER TABLE / ADD CONSTRAINT pair each (metadata template export filters by name).
ALTER TABLE ONLY "VersionReference"
    ADD CONSTRAINT "VersionReference_pkey" PRIMARY KEY ("VersionReferenceId");

ALTER TABLE ONLY "Definition"
    ADD CONSTRAINT "Definition_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "AttributeDef"
    ADD CONSTRAINT "AttributeDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "InfoGroupDef"
    ADD CONSTRAINT "InfoGroupDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "ClassDef"
    ADD CONSTRAINT "ClassDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "SubClassDef"
    ADD CONSTRAINT "SubClassDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "ObjectDef"
    ADD CONSTRAINT "ObjectDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "AttributeMember"
    ADD CONSTRAINT "AttributeMember_pkey" PRIMARY KEY ("AttributeMemberId");

ALTER TABLE ONLY "AlternativeDef"
    ADD CONSTRAINT "AlternativeDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "AlternativeMember"
    ADD CONSTRAINT "AlternativeMember_pkey" PRIMARY KEY ("AlternativeMemberId");

ALTER TABLE ONLY "GeoObjectDef"
    ADD CONSTRAINT "GeoObjectDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "GeoObjectRule"
    ADD CONSTRAINT "GeoObjectRule_pkey" PRIMARY KEY ("GeoObjDefId", "ObjectDefId");

ALTER TABLE ONLY "SymbolDef"
    ADD CONSTRAINT "SymbolDef_pkey" PRIMARY KEY ("SymbolId");

ALTER TABLE ONLY "GraduateSymbolDef"
    ADD CONSTRAINT "GraduateSymbolDef_pkey" PRIMARY KEY ("Id");

ALTER TABLE ONLY "RelationTypeDef"
    ADD CONSTRAINT "RelationTypeDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "RelationDef"
    ADD CONSTRAINT "RelationDef_pkey" PRIMARY KEY ("MetaId");

ALTER TABLE ONLY "RelationRule"
    ADD CONSTRAINT "RelationRule_pkey" PRIMARY KEY ("MetaId", "ParentId", "ChildId");

ALTER TABLE ONLY "SysDefs"
    ADD CONSTRAINT "SysDefs_pkey" PRIMARY KEY ("SystemId");

ALTER TABLE ONLY "Object"
    ADD CONSTRAINT "Object_pkey" PRIMARY KEY ("ObjectId");

ALTER TABLE ONLY "Attribute"
    ADD CONSTRAINT "Attribute_pkey" PRIMARY KEY ("AttributeId");

ALTER TABLE ONLY "AttributeValue"
    ADD CONSTRAINT "AttributeValue_pkey" PRIMARY KEY ("AttributeValueId");

ALTER TABLE ONLY "BinaryAttributeValue"
    ADD CONSTRAINT "BinaryAttributeValue_pkey" PRIMARY KEY ("AttributeId");

ALTER TABLE ONLY "FreeText"
    ADD CONSTRAINT "FreeText_pkey" PRIMARY KEY ("AttributeId");

ALTER TABLE ONLY "Event"
    ADD CONSTRAINT "Event_pkey" PRIMARY KEY ("EventId");

ALTER TABLE ONLY "ObjectEventRel"
    ADD CONSTRAINT "ObjectEventRel_pkey" PRIMARY KEY ("EventId", "ObjectId");

ALTER TABLE ONLY "DefinitionEventRel"
    ADD CONSTRAINT "DefinitionEventRel_pkey" PRIMARY KEY ("EventId", "DefinitionId");

ALTER TABLE ONLY "DeletedObject"
    ADD CONSTRAINT "DeletedObject_pkey" PRIMARY KEY ("EventId");

ALTER TABLE ONLY "DeletedMetaObject"
    ADD CONSTRAINT "DeletedMetaObject_pkey" PRIMARY KEY ("EventId");

ALTER TABLE ONLY "GeoObject"
    ADD CONSTRAINT "GeoObject_pkey" PRIMARY KEY ("ObjectId");

ALTER TABLE ONLY "GeoRel"
    ADD CONSTRAINT "GeoRel_pkey" PRIMARY KEY ("ObjectId", "GeoObjectId");

ALTER TABLE ONLY "ObjectRel"
    ADD CONSTRAINT "ObjectRel_pkey" PRIMARY KEY ("ParentId", "ChildId", "MetaId");

ALTER TABLE ONLY "HistoricGeoObject"
    ADD CONSTRAINT "HistoricGeoObject_pkey" PRIMARY KEY ("Id");

ALTER TABLE ONLY "ReservedIds"
    ADD CONSTRAINT "ReservedIds_pkey" PRIMARY KEY ("PublicId");

ALTER TABLE ONLY "Counter"
    ADD CONSTRAINT "Counter_pkey" PRIMARY KEY ("MetaId");
