-- The site schema: metadata tables (copied into metadata templates) and data tables.
-- DbManager and the converter create the counters first (with their start values); code that
-- inserts versions and definitions without ids reads the ids back from these sequences.
CREATE SEQUENCE IF NOT EXISTS versionreference_id_seq;
CREATE SEQUENCE IF NOT EXISTS definition_metaid_seq;

CREATE TABLE "VersionReference" (
    "VersionReferenceId" integer DEFAULT nextval('versionreference_id_seq'::regclass) NOT NULL,
    "Name" character varying(255),
    "Description" text,
    "Type" character varying(50)
);

CREATE TABLE "Definition" (
    "MetaId" integer DEFAULT nextval('definition_metaid_seq'::regclass) NOT NULL,
    "VersionReferenceId" integer,
    "Name" character varying(255) NOT NULL,
    "Description" text,
    "ToolTip" text,
    "Help" text,
    "ExternalId" integer,
    "IsSystemDefinition" boolean DEFAULT false NOT NULL
);

CREATE TABLE "AttributeDef" (
    "MetaId" integer NOT NULL,
    "Label" character varying(255),
    "MultipleAllowed" boolean DEFAULT false NOT NULL,
    "FreeValueAllowed" boolean DEFAULT true NOT NULL,
    "NotNull" boolean DEFAULT false NOT NULL,
    "DataType" character varying(50) NOT NULL,
    "Unit" character varying(50),
    "Length" smallint
);

CREATE TABLE "InfoGroupDef" (
    "MetaId" integer NOT NULL,
    "IsVisible" boolean DEFAULT true NOT NULL,
    "InfoGroupOrder" smallint DEFAULT 0 NOT NULL
);

CREATE TABLE "ClassDef" (
    "MetaId" integer NOT NULL,
    "CanAddSubclass" boolean DEFAULT true NOT NULL,
    "SpecialRegIsActive" boolean DEFAULT false NOT NULL,
    "InfoGroupDefId" integer,
    "IsUserEditable" boolean DEFAULT true NOT NULL,
    "GetHighId" boolean DEFAULT false NOT NULL,
    "ShowAsObjectInfo" integer,
    "SubClassDesignatorId" integer,
    "ClassOrder" smallint DEFAULT 0 NOT NULL
);

CREATE TABLE "SubClassDef" (
    "MetaId" integer NOT NULL,
    "ClassId" integer NOT NULL
);

CREATE TABLE "ObjectDef" (
    "MetaId" integer NOT NULL,
    "Code" character varying(50),
    "PublicId" integer DEFAULT 0 NOT NULL,
    "Color" integer DEFAULT 0 NOT NULL,
    "CanAddAttribute" boolean DEFAULT true NOT NULL,
    "IsVisible" boolean DEFAULT true NOT NULL
);

CREATE TABLE "AttributeMember" (
    "ObjectDefId" integer NOT NULL,
    "AttributeDefId" integer NOT NULL,
    "AttributeOrder" smallint DEFAULT 0 NOT NULL,
    "IsVisible" boolean DEFAULT true NOT NULL,
    "DefaultValue" text,
    "ControlAttributeId" integer,
    "AttributeMemberId" integer NOT NULL
);

CREATE TABLE "AlternativeDef" (
    "MetaId" integer NOT NULL,
    "AttributeDefId" integer NOT NULL,
    "Value" character varying(255)
);

CREATE TABLE "AlternativeMember" (
    "AlternativeDefId" integer NOT NULL,
    "SelectionId" integer,
    "IsVisible" boolean DEFAULT true NOT NULL,
    "AlternativeMemberId" integer NOT NULL,
    "AttributeMemberId" integer NOT NULL
);

CREATE TABLE "GeoObjectDef" (
    "MetaId" integer NOT NULL,
    "Code" character varying(50),
    "Type" character varying(50),
    "IsVisible" boolean DEFAULT true NOT NULL
);

CREATE TABLE "GeoObjectRule" (
    "GeoObjDefId" integer NOT NULL,
    "ObjectDefId" integer NOT NULL
);

CREATE TABLE "SymbolDef" (
    "SymbolId" integer NOT NULL,
    "MetaId" integer,
    "ClassId" integer,
    "GeoDefId" integer,
    "Code" character(1),
    "Font" character varying(255),
    "IconReference" character varying(255),
    "SymbolSize" double precision DEFAULT 0 NOT NULL,
    "SymbolIndex" smallint DEFAULT 0 NOT NULL,
    "Color" integer DEFAULT 0 NOT NULL,
    "Type" character varying(50),
    "BorderWidth" double precision,
    "BorderColor" integer,
    "OffsetX" double precision DEFAULT 0 NOT NULL,
    "OffsetY" double precision DEFAULT 0 NOT NULL
);

CREATE TABLE "GraduateSymbolDef" (
    "Id" integer NOT NULL,
    "SymbolDefId" integer NOT NULL,
    "StartValue" integer,
    "EndValue" integer,
    "RangeStart" double precision,
    "RangeEnd" double precision,
    "Label" character varying(255)
);

CREATE TABLE "RelationTypeDef" (
    "MetaId" integer NOT NULL,
    "Label" character varying(255)
);

CREATE TABLE "RelationDef" (
    "MetaId" integer NOT NULL,
    "ParentText" character varying(255),
    "ChildText" character varying(255),
    "Equal" boolean DEFAULT false NOT NULL,
    "RelationTypeDefId" integer
);

CREATE TABLE "RelationRule" (
    "MetaId" integer NOT NULL,
    "ParentId" integer NOT NULL,
    "ChildId" integer NOT NULL,
    "IsVisible" boolean DEFAULT true NOT NULL,
    "RelCode" character varying(50)
);

-- The last number handed out per Counter attribute definition.
CREATE TABLE "Counter" (
    "MetaId" integer NOT NULL,
    "CurrentObjectId" integer NOT NULL
);

CREATE TABLE "SysDefs" (
    "SystemId" integer NOT NULL,
    "MetaId" integer NOT NULL
);

CREATE TABLE "Object" (
    "ObjectId" integer NOT NULL,
    "ClassId" integer NOT NULL,
    "SubClassId" integer,
    "Name" character varying(255),
    "PublicId" integer NOT NULL,
    "SiteId" integer,
    "Origin" integer
);

CREATE TABLE "Attribute" (
    "AttributeId" integer NOT NULL,
    "ObjectId" integer NOT NULL,
    "MetaId" integer,
    "Label" character varying(255)
);

CREATE TABLE "AttributeValue" (
    "AttributeValueId" integer NOT NULL,
    "AttributeId" integer NOT NULL,
    "Value" text,
    "Unit" character varying(50)
);

CREATE TABLE "BinaryAttributeValue" (
    "AttributeId" integer NOT NULL,
    "MimeType" character varying(255),
    "Reference" text,
    "HasValue" boolean DEFAULT false NOT NULL,
    "Value" bytea
);

CREATE TABLE "FreeText" (
    "AttributeId" integer NOT NULL,
    "Text" text
);

CREATE TABLE "Event" (
    "EventId" integer NOT NULL,
    "ObjectId" integer,
    "Time" timestamp without time zone DEFAULT now() NOT NULL,
    "Description" text
);

CREATE TABLE "ObjectEventRel" (
    "EventId" integer NOT NULL,
    "ObjectId" integer NOT NULL
);

CREATE TABLE "DefinitionEventRel" (
    "EventId" integer NOT NULL,
    "DefinitionId" integer NOT NULL
);

CREATE TABLE "DeletedObject" (
    "EventId" integer NOT NULL,
    "ObjectId" integer NOT NULL,
    "PublicId" integer,
    "Class" character varying(255),
    "SubClass" character varying(255)
);

CREATE TABLE "DeletedMetaObject" (
    "EventId" integer NOT NULL,
    "MetaId" integer NOT NULL,
    "MetaObjectType" character varying(255),
    "Name" character varying(255)
);

CREATE TABLE "GeoObject" (
    "ObjectId" integer NOT NULL,
    "MetaId" integer,
    "SymbolId" integer,
    the_geom geometry,
    the_raster raster
);

CREATE TABLE "GeoRel" (
    "ObjectId" integer NOT NULL,
    "GeoObjectId" integer NOT NULL
);

CREATE TABLE "ObjectRel" (
    "ParentId" integer NOT NULL,
    "ChildId" integer NOT NULL,
    "MetaId" integer NOT NULL
);

CREATE TABLE "HistoricGeoObject" (
    "Id" integer NOT NULL,
    "ObjectId" integer,
    "EventId" integer NOT NULL,
    "MetaId" integer,
    "SymbolId" integer,
    the_geom geometry,
    the_raster raster
);

CREATE TABLE "ReservedIds" (
    "PublicId" integer NOT NULL,
    "UserId" integer NOT NULL,
    "Reserved" timestamp without time zone DEFAULT now() NOT NULL
);
