/*
 * Indexer that reads an object's nullable DateTime attribute by meta id through
 * GetDateTimeAttributeValue; a null object gets past the constructor and only fails, with
 * ApplicationException, when read.
 */
using System;
using Zentafen.Db.Common;

namespace Zentafen.Db.Common;

public class DateTimeAttributeValues
{
    private readonly IObject _object;

    public DateTimeAttributeValues(IObject obj)
    {
        _object = obj;
    }

    public DateTime? this[int metaId]
    {
        get
        {
            if (_object == null)
            {
                throw new ApplicationException("_object is null!");
            }

            return _object.GetDateTimeAttributeValue(metaId, true);
        }
    }
}
