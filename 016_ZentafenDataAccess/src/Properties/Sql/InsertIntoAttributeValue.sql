INSERT INTO "AttributeValue" ("AttributeValueId", "AttributeId", "Value", "Unit")
VALUES (nextval('attributevalue_attributevalueid_seq'), @p1, @p2, @p3) RETURNING "AttributeValueId";
