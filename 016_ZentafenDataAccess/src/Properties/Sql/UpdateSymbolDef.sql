UPDATE "SymbolDef" SET "ClassId" = @p1, "GeoDefId" = @p2, "Code" = @p3, "Font" = @p4, "IconReference" = @p5, "SymbolSize" = @p6, "SymbolIndex" = @p7, "Color" = @p8, "Type" = @p10, "BorderWidth" = @p11, "BorderColor" = @p12, "OffsetX" = @p13, "OffsetY" = @p14
WHERE "MetaId" = @p9;
