/*
 * Holds one invalid-measurement record: event, object and shape ids, a measurement code, a geo id
 * and an error string. It resolves its Event and Object lazily from the DbCache obtained at
 * construction. It does not derive from Base, so no dirty tracking or SQL commands are defined
 * here.
 */
using System.Diagnostics;

namespace Zentafen.DataAccess.Entities
{
    public class InvalidMeasureObject
    {
        public InvalidMeasureObject(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        private DbCache DbCache { get; }

        public int InvalidMeasureObjId { get; set; }

        public int EventId { get; set; }

        public int ObjectId { get; set; }

        public string MeasurementCode { get; set; }

        public string GeoId { get; set; }

        public string ErrorString { get; set; }

        public int ShapeId { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Event _event;

        public Event Event
        {
            // A null lookup result is not kept, so the cache is asked again on each read until an
            // event is found or assigned.
            get { return _event ?? (_event = DbCache.GetEvent(EventId)); }
            set { _event = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object _object;

        public Object Object
        {
            // Looked up by ObjectId at first read; setting ObjectId afterwards does not refresh an
            // already cached Object.
            get { return _object ?? (_object = DbCache.GetObject(ObjectId)); }
            set { _object = value; }
        }
    }
}
