INSERT INTO "FreeText" ("AttributeId", "Text") VALUES (@p1, @p2);
