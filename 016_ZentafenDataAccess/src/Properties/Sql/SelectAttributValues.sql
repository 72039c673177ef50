-- {0}: the quoted Attribute column to filter on, {1}: its value. One row per value of each attribute.
SELECT a."AttributeId", a."MetaId", a."ObjectId", a."Label", av."AttributeValueId", av."Value", av."Unit",
       ft."AttributeId" AS "AttributeTextId", ft."Text", bv."AttributeId" AS "AttributeBinId", bv."Value" AS binary_value, bv."Reference", bv."MimeType"
FROM "Attribute" a
LEFT JOIN "AttributeValue" av ON av."AttributeId" = a."AttributeId"
LEFT JOIN "FreeText" ft ON ft."AttributeId" = a."AttributeId"
LEFT JOIN "BinaryAttributeValue" bv ON bv."AttributeId" = a."AttributeId"
WHERE a.{0} = {1}
ORDER BY a."ObjectId", a."AttributeId", av."AttributeValueId";
