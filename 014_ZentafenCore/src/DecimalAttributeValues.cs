/*
 * Indexer that reads an object's decimal attribute by meta id as a nullable double through
 * GetDecimalAttributeValue; a null object only fails, with ApplicationException, when read.
 */
using System;
using Zentafen.Db.Common;

namespace Zentafen.Db.Common;

public class DecimalAttributeValues
{
    private readonly IObject _object;

    public DecimalAttributeValues(IObject obj)
    {
        _object = obj;
    }

    public double? this[int metaId]
    {
        get
        {
            if (_object == null)
            {
                throw new ApplicationException("_object is null!");
            }

            return _object.GetDecimalAttributeValue(metaId, true);
        }
    }
}
