-- Historic geo objects carry the MetaId of the old site; they get the geo object def of the
-- current geo object of the same object and geometry kind.
UPDATE "HistoricGeoObject" h SET "MetaId" = g."MetaId"
FROM "GeoRel" gr
JOIN "GeoObject" g ON gr."GeoObjectId" = g."ObjectId"
WHERE gr."ObjectId" = h."ObjectId"
  AND GeometryType(g.the_geom) = GeometryType(h.the_geom);
