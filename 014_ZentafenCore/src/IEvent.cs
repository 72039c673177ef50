/*
 * An event with an id, time and description, tied to one object. It carries its object links,
 * deleted-object records, historic geo objects and definition links. Every member is read-only, so
 * an event cannot be altered through this interface.
 */
using Zentafen.Db.Common.DAO;
using System;
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface IEvent
    {
        int EventId { get; }
        int ObjectId { get; }
        DateTime Time { get; }
        string Description { get; }

        IObject Object { get; }
        IList<IObjectEventRel> ObjectEventRels { get; }
        IList<IDeletedObject> DeletedObjects { get; }
        IList<IHistoricGeoObject> HistoricGeoObjects { get; }
        IList<IDefinitionEventRel> DefinitionEventRels { get; }
    }
}
