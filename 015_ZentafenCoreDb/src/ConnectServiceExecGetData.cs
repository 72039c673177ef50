using Zentafen.Core.Enums;
using NHibernate;
using NHibernate.Linq;
using System.Linq.Expressions;

namespace Zentafen.Core.Db
{
    public partial class ConnectService
    {

    }
}
