using System.Linq;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Contains the key to resolve SqlConnectService from IoC.
    /// </summary>
    public struct ServiceKeys
    {
        /// <summary>
        /// Service key of SqlConnectService: "Intrasis.Core.Db.IConnectService"
        /// </summary>
        public const string SqlConnectService = "Intrasis.Core.Db.IConnectService";
    }
}
