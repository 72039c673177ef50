INSERT INTO "DeletedObject" ("EventId", "PublicId", "ObjectId", "Class", "SubClass") VALUES (@p1, @p2, @p3, @p4, @p5);
