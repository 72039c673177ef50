/*
 * Exposes a single read-only SessionBase through the DbSession property.
 */
namespace Zentafen.Db.Common
{
	public interface IDbSessionHolder
	{
		SessionBase DbSession { get; }
	}
}
