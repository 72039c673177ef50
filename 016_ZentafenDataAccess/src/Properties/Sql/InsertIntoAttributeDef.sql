INSERT INTO "AttributeDef" ("MetaId", "Label", "MultipleAllowed", "FreeValueAllowed", "NotNull", "DataType", "Unit", "Length")
VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8);
