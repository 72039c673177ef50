/*
 * Indexer that reads an object's nullable int attribute by meta id through GetIntAttributeValue; a
 * null object gets past the constructor and only fails, with ApplicationException, when read.
 */
using System;
using Zentafen.Db.Common;

namespace Zentafen.Db.Common;

public class IntAttributeValues
{
    private readonly IObject _object;

    public IntAttributeValues(IObject obj)
    {
        _object = obj;
    }

    public int? this[int metaId]
    {
        get
        {
            if (_object == null)
            {
                throw new ApplicationException("_object is null!");
            }

            return _object.GetIntAttributeValue(metaId, true);
        }
    }
}
