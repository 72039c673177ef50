-- The users (objects) that have made events.
SELECT DISTINCT e."ObjectId" FROM "Event" e WHERE e."ObjectId" IS NOT NULL;
