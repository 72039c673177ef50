/*
 * Indexer that reads an object's nullable boolean attribute by meta id through
 * GetBoolAttributeValue; a null object gets past the constructor and only fails, with
 * ApplicationException, when read.
 */
using System;
using Zentafen.Db.Common;

namespace Zentafen.Db.Common;

public class BooleanAttributeValues
{
    private readonly IObject _object;

    public BooleanAttributeValues(IObject obj)
    {
        _object = obj;
    }

    public bool? this[int metaId]
    {
        get
        {
            if (_object == null)
            {
                throw new ApplicationException("_object is null!");
            }

            return _object.GetBoolAttributeValue(metaId, true);
        }
    }
}
