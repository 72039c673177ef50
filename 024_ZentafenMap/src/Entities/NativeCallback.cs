/*
 * Adapts an IGlobalListener to the MapWinGIS ICallback and IStopExecution interfaces: progress and
 * error reports are passed on unchanged, and StopFunction returns the listener's CheckAborted
 * answer. Wrap turns null into null where the constructor would throw, and UnWrap recovers the
 * listener only from a NativeCallback, returning null for any other callback or for null.
 */
using System;
using MapWinGIS;
using Zentafen.Map.Interfaces;
namespace Zentafen.Map.Entities
{
    public class NativeCallback : ICallback, IStopExecution
    {
        public NativeCallback(IGlobalListener callback)
        {
            Callback = callback ?? throw new ArgumentNullException("callback");
        }

        public IGlobalListener Callback { get; }

        public void Progress(string keyOfSender, int percent, string message)
        {
            Callback.Progress(keyOfSender, percent, message);
        }

        public void Error(string keyOfSender, string errorMsg)
        {
            Callback.Error(keyOfSender, errorMsg);
        }

        public bool StopFunction()
        {
            return Callback.CheckAborted();
        }

        // Helper to wrap an IGlobalListener so it implements MapWinGIS.ICallback when handed to MapWinGIS.
        public static NativeCallback Wrap(IGlobalListener callback)
        {
            return callback == null ? null : new NativeCallback(callback);
        }

        public static IGlobalListener UnWrap(ICallback callback)
        {
            return (callback as NativeCallback)?.Callback;
        }
    }
}
