/*
 * Plain holder for a deleted meta object: EventId, MetaId, Name and the type string are set
 * directly, while Event and Definition are resolved from the DbCache by EventId and MetaId on
 * first read and then kept. It does not derive from Base, so it has no save or delete commands of
 * its own.
 */
using System.Diagnostics;

namespace Zentafen.DataAccess.Entities
{
    public class DeletedMetaObject
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Event _event;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;
        public DeletedMetaObject(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }
        private DbCache DbCache
        {
            get;
        }
        public int EventId
        {
            get;
            set;
        }
        public int MetaId
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string MetaObjectType
        {
            get;
            set;
        }
        public Event Event
        {
            get
            {
                return _event ?? (_event = DbCache.GetEvent(EventId));
            }
            set
            {
                _event = value;
            }
        }
        public Definition Definition
        {
            get
            {
                return _definition ?? (_definition = DbCache.GetDefinition(MetaId));
            }
            set
            {
                _definition = value;
            }
        }
    }
}
