using System.Collections.Generic;

namespace Zentafen.SystemUtils
{
    /// <summary>Keeps the messages instead of showing them, for callers that show them later.</summary>
    public class BasicMessageService : IMessageService
    {
        public List<string> Messages { get; } = new List<string>();

        public void ShowMessage(string message, string title)
        {
            Messages.Add(message);
        }
    }
}
