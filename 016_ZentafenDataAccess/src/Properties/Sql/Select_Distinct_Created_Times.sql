-- The times at which events were made.
SELECT DISTINCT e."Time" FROM "Event" e ORDER BY e."Time";
