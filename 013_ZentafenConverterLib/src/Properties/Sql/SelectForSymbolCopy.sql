-- SQL Server (source site): the symbols the classes have, one row per class and geo object def
-- of the same geometry kind.
SELECT od.MetaId AS ClassId, od.Color, s.SymbolSize, s.SymbolIndex, god.MetaId, god.Code, god.Type
FROM Symbol s
JOIN ObjectDef od ON s.MetaId = od.MetaId
JOIN GeoObjectRule gor ON gor.ObjectDefId = od.MetaId
JOIN GeoObjectDef god ON gor.GeoObjDefId = god.MetaId
    AND god.Type = CASE s.Type WHEN 'MapPoint' THEN 'Point' WHEN 'MapLine' THEN 'Line' ELSE 'Boundary' END
WHERE s.SymbolSize IS NOT NULL AND s.SymbolIndex IS NOT NULL
ORDER BY od.MetaId, god.MetaId;
