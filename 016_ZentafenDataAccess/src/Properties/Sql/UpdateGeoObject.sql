UPDATE "GeoObject" SET "MetaId" = @p1, "SymbolId" = @p2, the_geom = ST_GeomFromEWKB(@p3), the_raster = @p4 WHERE "ObjectId" = @p5;
