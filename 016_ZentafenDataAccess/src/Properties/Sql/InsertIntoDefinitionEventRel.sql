INSERT INTO "DefinitionEventRel" ("EventId", "DefinitionId") VALUES (@p1, @p2);
