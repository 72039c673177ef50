/*
 * Indexer that returns the first free text of an object's attribute, decoded from RTF with double
 * quotes removed; a missing attribute or one without free texts gives an empty string.
 */
using System;
using Zentafen.Db.Common;

namespace Zentafen.Db.Common;

public class TextAttributeValues
{
    private readonly IObject _object;

    public TextAttributeValues(IObject obj)
    {
        _object = obj;
    }

    public string this[int metaId]
    {
        get
        {
            if (_object == null)
            {
                throw new ApplicationException("_object is null!");
            }

            IAttribute attribute = _object.GetAttribute(metaId, AttributeHandling.ReturnNull);
            if ((attribute == null) || (attribute.FreeTexts.Count <= 0))
            {
                return string.Empty;
            }

            return CoreUtils.DecodeRtf(attribute.FreeTexts[0], false, 40).Replace("\"", string.Empty);
        }
    }
}
