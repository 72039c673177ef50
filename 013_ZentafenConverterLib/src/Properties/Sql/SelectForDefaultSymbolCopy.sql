-- SQL Server (source site): one row per class and geo object def of its rules, with the class
-- colour and the class's symbol of that geometry kind when it has one.
SELECT od.MetaId AS ClassId, od.Color, god.MetaId, god.Code, god.Type, s.SymbolIndex, s.SymbolSize
FROM GeoObjectRule gor
JOIN ObjectDef od ON gor.ObjectDefId = od.MetaId
JOIN GeoObjectDef god ON gor.GeoObjDefId = god.MetaId
LEFT JOIN Symbol s ON s.MetaId = od.MetaId
    AND s.Type = CASE god.Type WHEN 'Point' THEN 'MapPoint' WHEN 'Line' THEN 'MapLine' ELSE 'MapArea' END
WHERE god.Type IN ('Point', 'Line', 'Boundary')
ORDER BY od.MetaId, god.MetaId;
