-- Brings a database made by an older version to the current tables; each step is a no-op on a
-- current database.
CREATE TABLE IF NOT EXISTS "ReservedIds" (
    "PublicId" integer NOT NULL PRIMARY KEY,
    "UserId" integer NOT NULL,
    "Reserved" timestamp without time zone DEFAULT now() NOT NULL
);
ALTER TABLE "SymbolDef" ADD COLUMN IF NOT EXISTS "BorderWidth" double precision;
ALTER TABLE "SymbolDef" ADD COLUMN IF NOT EXISTS "BorderColor" integer;
ALTER TABLE "SymbolDef" ADD COLUMN IF NOT EXISTS "OffsetX" double precision DEFAULT 0 NOT NULL;
ALTER TABLE "SymbolDef" ADD COLUMN IF NOT EXISTS "OffsetY" double precision DEFAULT 0 NOT NULL;
ALTER TABLE "AttributeMember" ADD COLUMN IF NOT EXISTS "ControlAttributeId" integer;
ALTER TABLE "Object" ADD COLUMN IF NOT EXISTS "Origin" integer;
