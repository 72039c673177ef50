INSERT INTO "Attribute" ("AttributeId", "MetaId", "ObjectId", "Label")
VALUES (nextval('attribute_attributeid_seq'), @p1, @p2, @p3) RETURNING "AttributeId";
