-- Geo object defs folded onto one another leave equal rules; one of each is kept.
DELETE FROM "GeoObjectRule" a USING "GeoObjectRule" b
WHERE a.ctid < b.ctid AND a."GeoObjDefId" = b."GeoObjDefId" AND a."ObjectDefId" = b."ObjectDefId";
