INSERT INTO "HistoricGeoObject" ("Id", "ObjectId", "EventId", "MetaId", "SymbolId", the_geom, the_raster)
VALUES (nextval('historicgeoobject_id_seq'), @p1, @p2, @p3, @p4, ST_GeomFromEWKB(@p5), @p6) RETURNING "Id";
