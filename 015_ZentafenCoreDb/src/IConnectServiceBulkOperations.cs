/*
 * Declares the public IConnectServiceBulkOperations interface, which has no members.
 */
namespace Zentafen.Core.Db
{
    public interface IConnectServiceBulkOperations
    {
    }
}
