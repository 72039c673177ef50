UPDATE "FreeText" SET "Text" = @p1 WHERE "AttributeId" = @p2;
