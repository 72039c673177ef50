UPDATE "BinaryAttributeValue" SET "Value" = @p1, "Reference" = @p2, "MimeType" = @p3, "HasValue" = @p1 IS NOT NULL WHERE "AttributeId" = @p4;
