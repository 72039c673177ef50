UPDATE "ObjectDef" SET "Code" = @p1, "PublicId" = @p2, "Color" = @p3, "CanAddAttribute" = @p4, "IsVisible" = @p5 WHERE "MetaId" = @p6;
