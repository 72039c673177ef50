UPDATE "AttributeDef" SET "Label" = @p1, "MultipleAllowed" = @p2, "FreeValueAllowed" = @p3, "NotNull" = @p4, "DataType" = @p5, "Unit" = @p6, "Length" = @p7 WHERE "MetaId" = @p8;
