namespace Zentafen.Core.Db
{
    public partial class SessionFactoryCache
    {

    }
}
