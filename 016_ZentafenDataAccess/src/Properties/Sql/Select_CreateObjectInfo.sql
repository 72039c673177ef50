-- _0_: an optional class condition. Per object: the time of its first event and the user who made it.
SELECT o."PublicId", min(e."Time") AS min, COALESCE((array_agg(e."ObjectId" ORDER BY e."Time"))[1], 0) AS "ObjectId"
FROM "Object" o
JOIN "ObjectEventRel" r ON r."ObjectId" = o."ObjectId"
JOIN "Event" e ON e."EventId" = r."EventId"
WHERE true _0_
GROUP BY o."PublicId";
