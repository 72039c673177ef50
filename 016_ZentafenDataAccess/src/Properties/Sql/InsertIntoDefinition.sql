INSERT INTO "Definition" ("MetaId", "VersionReferenceId", "Name", "Description", "ToolTip", "Help", "ExternalId", "IsSystemDefinition")
VALUES (nextval('definition_metaid_seq'), @p1, @p2, @p3, @p4, @p5, @p6, @p7) RETURNING "MetaId";
