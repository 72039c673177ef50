using Zentafen.Core.Enums;
using NHibernate;
using NHibernate.Linq;


namespace Zentafen.Core.Db
{
    /// <summary>
    /// Standard service layer. Defines SQL query methods. Subclasses must provide an implementation upon SESSION.
    /// </summary>
    public partial class ConnectService : IConnectService
	{

	}
}
