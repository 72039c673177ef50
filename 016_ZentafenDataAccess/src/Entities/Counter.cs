/*
 * Holds a counter's CounterId, its optional MetaId and CurrentObjectId, and resolves the
 * AttributeDef for MetaId through DbCache on first read.
 */
using System.Diagnostics;

namespace Zentafen.DataAccess.Entities
{
    public class Counter
    {
        private DbCache DbCache { get;  }

        public Counter(DbaFacade dbFacade)
        {
            // The facade must not be null, since GetDbCache is called on it here.
            this.DbCache = dbFacade.GetDbCache();
        }

        // Counter
        public int CounterId { get; set; }

        // AttributeDef
        public int? MetaId { get; set; }

        // CurrentObjectId
        public int? CurrentObjectId { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeDef _attributeDef;

        public AttributeDef AttributeDef
        {
            get
            {
                // Loads only when nothing is cached and MetaId is set; a null from the cache is
                // retried on the next read, and a value assigned through the setter takes
                // precedence over MetaId.
                if (this._attributeDef == null)
                {
                    if (this.MetaId.HasValue)
                    {
                        this._attributeDef = this.DbCache.GetAttributeDef(MetaId.Value);
                    }
                }
                return this._attributeDef;
            }
            set
            {
                this._attributeDef = value;
            }
        }
    }
}
