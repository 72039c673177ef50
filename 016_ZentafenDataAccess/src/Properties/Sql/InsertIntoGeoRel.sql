INSERT INTO "GeoRel" ("ObjectId", "GeoObjectId") VALUES (@p1, @p2);
