-- _0_: an optional class condition. Objects with a free text that is not empty.
SELECT DISTINCT o."PublicId" FROM "Object" o
JOIN "Attribute" a ON a."ObjectId" = o."ObjectId"
JOIN "FreeText" ft ON ft."AttributeId" = a."AttributeId"
WHERE ft."Text" <> '' _0_;
