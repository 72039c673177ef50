using Zentafen.Core.Db;
using NHibernate;

namespace Zentafen.Core.Db
{
}
