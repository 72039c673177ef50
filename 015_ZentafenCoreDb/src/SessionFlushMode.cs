/*
 * Lists session flush modes with explicit, non-consecutive values; Unspecified is the only
 * negative one.
 */
using Zentafen.Db.Common.Data;
using NHibernate;

namespace Zentafen.Db.Common
{
    public enum SessionFlushMode
    {
        Unspecified = -1,
        Never = 0,
        Commit = 5,
        Auto = 10,
        Always = 20,
    }
}
