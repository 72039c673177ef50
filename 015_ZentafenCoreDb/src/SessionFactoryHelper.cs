/*
 * Extension on SessionFactoryService that returns a new NHibernate SchemaValidator for the given
 * configuration and makes no use of the service instance.
 */
using Microsoft.Extensions.Hosting;
using NHibernate.Cfg;
using NHibernate.Tool.hbm2ddl;

namespace Zentafen.Core.Db
{
        public static class SessionFactoryHelper
        {

                public static SchemaValidator CreateValidator(this SessionFactoryService sf, Configuration config)
                {
                        return new SchemaValidator(config);
                }
        }
}
