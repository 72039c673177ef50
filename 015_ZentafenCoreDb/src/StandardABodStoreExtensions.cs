namespace Zentafen.Core.Db
{
    public static partial class StandardABodStoreExtensions
    {


    }
}
