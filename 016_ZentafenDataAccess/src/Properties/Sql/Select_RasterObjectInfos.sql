-- {0}: geo-object ids. The raster geo-objects among them, with the object they belong to.
SELECT o."PublicId", gobj."PublicId" AS "GeoPublicId", g."ObjectId" AS "GeoObjectId", cd."Name" AS "Class", sd."Name" AS "SubClass"
FROM "GeoObject" g
JOIN "Object" gobj ON gobj."ObjectId" = g."ObjectId"
JOIN "GeoRel" r ON r."GeoObjectId" = g."ObjectId"
JOIN "Object" o ON o."ObjectId" = r."ObjectId"
JOIN "Definition" cd ON cd."MetaId" = o."ClassId"
LEFT JOIN "Definition" sd ON sd."MetaId" = o."SubClassId"
WHERE g."ObjectId" IN ({0}) AND g.the_raster IS NOT NULL;
