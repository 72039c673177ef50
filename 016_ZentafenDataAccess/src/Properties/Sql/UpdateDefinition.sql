UPDATE "Definition" SET "VersionReferenceId" = @p1, "Name" = @p2, "Description" = @p3, "ToolTip" = @p4, "Help" = @p5, "ExternalId" = @p6, "IsSystemDefinition" = @p7 WHERE "MetaId" = @p8;
