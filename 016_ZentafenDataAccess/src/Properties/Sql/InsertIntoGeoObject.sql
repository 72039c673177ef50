INSERT INTO "GeoObject" ("ObjectId", "MetaId", "SymbolId", the_geom, the_raster)
VALUES (@p1, @p2, @p3, ST_GeomFromEWKB(@p4), @p5);
