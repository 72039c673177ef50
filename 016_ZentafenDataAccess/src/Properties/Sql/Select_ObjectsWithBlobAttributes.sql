-- _0_: the thumbnail attribute meta id and an optional class condition. Objects with a stored file other than a thumbnail.
SELECT DISTINCT o."PublicId" FROM "Object" o
JOIN "Attribute" a ON a."ObjectId" = o."ObjectId"
JOIN "BinaryAttributeValue" bv ON bv."AttributeId" = a."AttributeId"
WHERE (bv."HasValue" OR bv."Reference" IS NOT NULL) AND a."MetaId" <> _0_;
