/*
 * Event data pairing a saved entity with its key. The key is held as an int or as an object
 * depending on which constructor ran; the other key property keeps its default.
 */
using System;

namespace Zentafen.DataAccess;

internal class EntitySavedEventArgs : EventArgs
{
    internal EntitySavedEventArgs(int key, Entities.Base baseEntity)
    {
        EntityIntKey = key;
        Entity = baseEntity;
    }

    internal EntitySavedEventArgs(object key, Entities.Base baseEntity)
    {
        EntityObjectKey = key;
        Entity = baseEntity;
    }

    internal int EntityIntKey { get; private set; }

    internal object EntityObjectKey { get; private set; }

    internal Entities.Base Entity { get; private set; }
}
