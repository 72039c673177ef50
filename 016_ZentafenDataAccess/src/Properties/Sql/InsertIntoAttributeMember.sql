INSERT INTO "AttributeMember" ("AttributeMemberId", "ObjectDefId", "AttributeDefId", "AttributeOrder", "IsVisible", "DefaultValue", "ControlAttributeId")
VALUES (nextval('attributememberid_seq'), @p1, @p2, @p3, @p4, @p5, @p6) RETURNING "AttributeMemberId";
