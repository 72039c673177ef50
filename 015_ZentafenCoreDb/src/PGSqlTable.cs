using NHibernate;
using NHibernate.Linq;

namespace Zentafen.Core.Db
{
}
