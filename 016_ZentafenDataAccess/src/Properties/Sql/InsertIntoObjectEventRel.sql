INSERT INTO "ObjectEventRel" ("EventId", "ObjectId") VALUES (@p1, @p2);
