namespace Zentafen.Core.Db
{
	/// <summary>
	/// Lets data-access code report to the user without depending on a UI framework.
	/// </summary>
	public interface IMessageService
	{
		void ShowMessage(string message, string title);
	}
}
