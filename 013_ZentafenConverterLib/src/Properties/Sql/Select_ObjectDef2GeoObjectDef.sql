-- SQL Server (source site): the geo object def of each object def, from its geo object rules.
SELECT ObjectDefId, MIN(GeoObjDefId) FROM GeoObjectRule GROUP BY ObjectDefId;
