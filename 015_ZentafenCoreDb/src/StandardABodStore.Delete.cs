using System.Security.Cryptography;

namespace Zentafen.Core.Db
{
    public partial class StandardABodStore
    {


    }
}
