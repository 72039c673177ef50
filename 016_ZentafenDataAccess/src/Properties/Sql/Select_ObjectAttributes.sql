-- The attributes of every class: one row per class and attribute definition, the label falling
-- back to the definition's name.
SELECT am."ObjectDefId" AS "ClassId", ad."MetaId" AS "AttributeDefId", COALESCE(ad."Label", d."Name") AS "Label", ad."DataType"
FROM "AttributeMember" am
JOIN "ClassDef" cd ON cd."MetaId" = am."ObjectDefId"
JOIN "AttributeDef" ad ON ad."MetaId" = am."AttributeDefId"
JOIN "Definition" d ON d."MetaId" = ad."MetaId"
ORDER BY 3, 1;
