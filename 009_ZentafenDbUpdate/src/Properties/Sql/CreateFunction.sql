BEGIN;

DROP FUNCTION IF EXISTS unc_to_local_path(text);
-- Stand-in for the C function of unc_decoder.dll (Windows only), which turns a UNC path into the
-- server's local path: here the path is returned as given.
CREATE FUNCTION unc_to_local_path(IN uncpath text, OUT path text)
  RETURNS TEXT
  AS $$ SELECT uncpath $$
  LANGUAGE sql SECURITY DEFINER STABLE COST 100;

DROP FUNCTION IF EXISTS reservepublicid(text,integer);
DROP FUNCTION IF EXISTS reservepublicid(text,integer,text);
-- reservepublicid(database, count): reserves count consecutive ids for the database on this
-- server and returns the first of them.
CREATE TABLE IF NOT EXISTS reserved_public_id (db_name text PRIMARY KEY, last_id bigint NOT NULL);
CREATE FUNCTION reservepublicid(
	dbName text,
	batchSize INTEGER DEFAULT 1
	) RETURNS BIGINT
AS $$
DECLARE
	o BIGINT;
BEGIN
	INSERT INTO reserved_public_id AS r (db_name, last_id) VALUES (dbName, batchSize)
	  ON CONFLICT (db_name) DO UPDATE SET last_id = r.last_id + batchSize
	  RETURNING r.last_id - batchSize + 1 INTO o;
	RETURN o;
END;
$$ LANGUAGE plpgsql;

COMMIT;
