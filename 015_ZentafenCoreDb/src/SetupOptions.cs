/*
 * Declares the public SetupOptions class, which has no members.
 */
using NHibernate.Mapping;
using NHibernate.Mapping.ByCode;
using NHibernate.Tool.hbm2ddl;

namespace Zentafen.Core.Db
{
    public class SetupOptions
    {

    }
}
