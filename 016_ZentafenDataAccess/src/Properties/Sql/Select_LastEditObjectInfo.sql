-- _0_: an optional class condition. Per object: the time of its last event and the user who made it.
SELECT o."PublicId", max(e."Time") AS max, COALESCE((array_agg(e."ObjectId" ORDER BY e."Time" DESC))[1], 0) AS "ObjectId"
FROM "Object" o
JOIN "ObjectEventRel" r ON r."ObjectId" = o."ObjectId"
JOIN "Event" e ON e."EventId" = r."EventId"
WHERE true _0_
GROUP BY o."PublicId";
