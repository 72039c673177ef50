using System.Collections.Concurrent;
using Zentafen.Core.Db;

namespace Zentafen.Core.Db
{
    public partial class CdrConnectService
    {


    }
}
