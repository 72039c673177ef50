CREATE TABLE IF NOT EXISTS "HistoricGeoObject" (
    "Id" integer NOT NULL,
    "ObjectId" integer,
    "EventId" integer NOT NULL,
    "MetaId" integer,
    "SymbolId" integer,
    the_geom geometry,
    the_raster raster,
    CONSTRAINT "HistoricGeoObject_pkey" PRIMARY KEY ("Id")
);
CREATE SEQUENCE IF NOT EXISTS historicgeoobject_id_seq;
