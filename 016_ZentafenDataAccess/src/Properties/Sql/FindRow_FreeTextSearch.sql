-- @p0: the lower-cased search text. Objects with a free text that matches; AttributeValue holds the whole text.
SELECT o."ObjectId", o."PublicId", o."Name", cd."Name" AS "Class", sd."Name" AS "SubClass",
       COALESCE(a."Label", ad."Name") AS "AttributeName", ft."Text" AS "AttributeValue"
FROM "FreeText" ft
JOIN "Attribute" a ON a."AttributeId" = ft."AttributeId"
JOIN "Object" o ON o."ObjectId" = a."ObjectId"
JOIN "Definition" cd ON cd."MetaId" = o."ClassId"
LEFT JOIN "Definition" sd ON sd."MetaId" = o."SubClassId"
LEFT JOIN "Definition" ad ON ad."MetaId" = a."MetaId"
WHERE lower(ft."Text") LIKE '%' || @p0 || '%'
ORDER BY o."PublicId";
