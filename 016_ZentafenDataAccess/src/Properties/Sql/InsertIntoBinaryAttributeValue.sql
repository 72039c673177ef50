INSERT INTO "BinaryAttributeValue" ("AttributeId", "Value", "Reference", "MimeType", "HasValue")
VALUES (@p1, @p2, @p3, @p4, @p2 IS NOT NULL);
