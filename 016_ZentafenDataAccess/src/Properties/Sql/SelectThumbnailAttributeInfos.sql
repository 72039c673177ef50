-- {0}: the thumbnail attribute meta id. Per object: the attribute holding its thumbnail and whether the image is stored in the database.
SELECT DISTINCT ON (a."ObjectId") a."ObjectId", a."AttributeId", bv."Value" IS NOT NULL
FROM "Attribute" a
JOIN "BinaryAttributeValue" bv ON bv."AttributeId" = a."AttributeId"
WHERE a."MetaId" = {0}
ORDER BY a."ObjectId", a."AttributeId";
