-- @p0: the lower-cased search text. Objects whose name, public id, class or subclass matches.
SELECT o."ObjectId", o."PublicId", o."Name", cd."Name" AS "Class", sd."Name" AS "SubClass"
FROM "Object" o
JOIN "Definition" cd ON cd."MetaId" = o."ClassId"
LEFT JOIN "Definition" sd ON sd."MetaId" = o."SubClassId"
WHERE lower(o."Name") LIKE '%' || @p0 || '%' OR o."PublicId"::text = @p0
   OR lower(cd."Name") LIKE '%' || @p0 || '%' OR lower(sd."Name") LIKE '%' || @p0 || '%'
ORDER BY o."PublicId";
