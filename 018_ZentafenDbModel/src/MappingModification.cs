using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;

namespace Zentafen.DbModel
{
    /// <summary>
    /// Declares no members.
    /// </summary>
    public class MappingModification
    {

    }
}
