-- @p0: the lower-cased search text. Objects with an attribute value that matches.
SELECT o."ObjectId", o."PublicId", o."Name", cd."Name" AS "Class", sd."Name" AS "SubClass",
       COALESCE(a."Label", ad."Name") AS "AttributeName", av."Value" AS "AttributeValue"
FROM "AttributeValue" av
JOIN "Attribute" a ON a."AttributeId" = av."AttributeId"
JOIN "Object" o ON o."ObjectId" = a."ObjectId"
JOIN "Definition" cd ON cd."MetaId" = o."ClassId"
LEFT JOIN "Definition" sd ON sd."MetaId" = o."SubClassId"
LEFT JOIN "Definition" ad ON ad."MetaId" = a."MetaId"
WHERE lower(av."Value") LIKE '%' || @p0 || '%'
ORDER BY o."PublicId";
