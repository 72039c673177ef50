UPDATE "Attribute" SET "MetaId" = @p1, "ObjectId" = @p2, "Label" = @p3 WHERE "AttributeId" = @p4;
