-- {0}: a GeoObject column, {1}: object ids. The distinct values of the column over the geo-objects of the objects.
SELECT DISTINCT g."{0}" FROM "GeoObject" g
JOIN "GeoRel" r ON r."GeoObjectId" = g."ObjectId"
WHERE r."ObjectId" IN ({1}) AND g."{0}" IS NOT NULL;
