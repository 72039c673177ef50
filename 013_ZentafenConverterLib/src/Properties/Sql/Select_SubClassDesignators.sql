-- SQL Server (source site): each class and the attribute that designates its sub classes.
SELECT am.ObjectDefId AS ClassDefId, ad.MetaId, ad.Label
FROM AttributeMember am
JOIN AttributeDef ad ON am.AttributeDefId = ad.MetaId
JOIN ClassDef cd ON am.ObjectDefId = cd.MetaId
WHERE ad.DataType = 'SubClassDesignator';
