-- reservepublicid(lower, upper, user): reserves and returns the lowest public id from lower up
-- that no object has and no one has reserved; upper 0 means no upper limit.
CREATE OR REPLACE FUNCTION reservepublicid(luid integer, uuid integer, userid integer) RETURNS integer AS $$
DECLARE
    newid integer;
BEGIN
    -- One reservation at a time, so two sessions never get the same id.
    LOCK TABLE "ReservedIds" IN SHARE ROW EXCLUSIVE MODE;
    SELECT MIN(c.id) INTO newid
      FROM (SELECT luid AS id
            UNION ALL SELECT "PublicId" + 1 FROM "Object" WHERE "PublicId" >= luid
            UNION ALL SELECT "PublicId" + 1 FROM "ReservedIds" WHERE "PublicId" >= luid) c
     WHERE (uuid = 0 OR c.id <= uuid)
       AND NOT EXISTS (SELECT 1 FROM "Object" o WHERE o."PublicId" = c.id)
       AND NOT EXISTS (SELECT 1 FROM "ReservedIds" r WHERE r."PublicId" = c.id);
    IF newid IS NULL THEN
        RAISE EXCEPTION 'No free public id between % and %', luid, uuid;
    END IF;
    INSERT INTO "ReservedIds" ("PublicId", "UserId") VALUES (newid, userid);
    RETURN newid;
END;
$$ LANGUAGE plpgsql;
