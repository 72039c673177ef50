/*
 * Indexer that reads an object's string attribute by meta id, passing true for both flags, and
 * returns an empty string instead of null; a null object fails only when read.
 */
using System;
using Zentafen.Db.Common;

namespace Zentafen.Db.Common;

public class StringAttributeValues
{
    private readonly IObject _object;

    public StringAttributeValues(IObject obj)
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

            return _object.GetStringAttributeValue(metaId, true, true) ?? string.Empty;
        }
    }
}
