namespace Zentafen.Map.Interfaces
{
    /// <summary>
    /// Receives progress and errors of long map engine operations and can ask them to stop.
    /// </summary>
    public interface IGlobalListener
    {
        void Progress(string keyOfSender, int percent, string message);
        void Error(string keyOfSender, string errorMsg);
        bool CheckAborted();
    }
}
