using Zentafen.Core.Db;
using Npgsql.Internal;
using NHibernate;
using NHibernate.Linq;

namespace Zentafen.Core.Db
{
}
