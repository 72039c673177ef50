-- _0_: an optional class condition. Per object and relation type: how many relations the object has as parent.
SELECT o."PublicId", COALESCE(rd."RelationTypeDefId", 0), count(*)
FROM "Object" o
JOIN "ObjectRel" r ON r."ParentId" = o."ObjectId"
JOIN "RelationDef" rd ON rd."MetaId" = r."MetaId"
WHERE true _0_
GROUP BY o."PublicId", rd."RelationTypeDefId";
