-- make_raster(wkb): the PostGIS raster of a raster well-known binary.
CREATE OR REPLACE FUNCTION make_raster(wkb bytea) RETURNS raster AS $$
    SELECT CASE WHEN wkb IS NULL THEN NULL ELSE ST_RastFromWKB(wkb) END;
$$ LANGUAGE sql IMMUTABLE;
