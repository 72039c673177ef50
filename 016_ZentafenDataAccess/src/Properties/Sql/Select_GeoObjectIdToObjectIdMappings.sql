-- {0}: object ids. Each geo-object of the objects with its object.
SELECT r."GeoObjectId", r."ObjectId" FROM "GeoRel" r WHERE r."ObjectId" IN ({0});
