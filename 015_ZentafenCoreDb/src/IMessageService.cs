/*
 * Declares one operation that shows a message under a title.
 */
namespace Zentafen.SystemUtils
{
	public interface IMessageService
	{
		void ShowMessage(string message, string title);
	}
}
