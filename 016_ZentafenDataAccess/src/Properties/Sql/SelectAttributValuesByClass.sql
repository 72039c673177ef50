-- {0}: the class id. The columns of SelectAttributValues, for every object of the class.
SELECT a."AttributeId", a."MetaId", a."ObjectId", a."Label", av."AttributeValueId", av."Value", av."Unit",
       ft."AttributeId" AS "AttributeTextId", ft."Text", bv."AttributeId" AS "AttributeBinId", bv."Value" AS binary_value, bv."Reference", bv."MimeType"
FROM "Attribute" a
JOIN "Object" o ON o."ObjectId" = a."ObjectId"
LEFT JOIN "AttributeValue" av ON av."AttributeId" = a."AttributeId"
LEFT JOIN "FreeText" ft ON ft."AttributeId" = a."AttributeId"
LEFT JOIN "BinaryAttributeValue" bv ON bv."AttributeId" = a."AttributeId"
WHERE o."ClassId" = {0}
ORDER BY a."ObjectId", a."AttributeId", av."AttributeValueId";
