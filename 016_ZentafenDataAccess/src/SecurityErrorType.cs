/*
 * Lists security error kinds; Unknown is zero, the enum's default value.
 */
namespace Zentafen.DataAccess
{
	public enum SecurityErrorType
	{
		Unknown = 0, GuestAccount = 1, NotAdmin = 2
	}
}
