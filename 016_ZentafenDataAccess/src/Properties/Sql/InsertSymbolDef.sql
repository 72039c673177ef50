INSERT INTO "SymbolDef" ("SymbolId", "MetaId", "ClassId", "GeoDefId", "Code", "Font", "IconReference", "SymbolSize", "SymbolIndex", "Color", "Type", "BorderWidth", "BorderColor", "OffsetX", "OffsetY")
VALUES (nextval('symbolid_seq'), @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14) RETURNING "MetaId";
