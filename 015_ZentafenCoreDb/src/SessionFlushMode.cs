using Zentafen.Core.Data;
using Microsoft.Win32;
using NHibernate;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Numeric values match NHibernate's FlushMode values; Unspecified (-1) is outside that set and
    /// marks that no mode was chosen.
    /// </summary>
    public enum SessionFlushMode
    {
        Unspecified = -1,
        Never = 0,
        Commit = 5,
        Auto = 10,
        Always = 20,
    }
}
