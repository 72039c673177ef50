/*
 * Security failure kinds; zero, an enum's default value, is Unknown.
 */
namespace Zentafen.DbModel
{
	public enum SecurityErrorType
	{
		Unknown = 0,
		GuestAccount = 1,
		NotAdmin = 2
	}
}
