-- The attribute definitions connected to one object definition (class or subclass) of a metadata template (SQLite).
SELECT a.* FROM "AttributeDef" a JOIN "AttributeMember" m ON m."AttributeDefId" = a."MetaId" WHERE m."ObjectDefId" = @MetaId;
