UPDATE "AttributeValue" SET "AttributeId" = @p1, "Value" = @p2, "Unit" = @p3 WHERE "AttributeValueId" = @p4;
