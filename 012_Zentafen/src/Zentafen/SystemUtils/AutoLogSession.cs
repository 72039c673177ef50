using System;
using System.Diagnostics;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// Logs "&gt;&gt; text" when made and "&lt;&lt; text (n ms)" when disposed, to time a block:
    /// <c>using (new AutoLogSession("Load({0})", id)) { ... }</c>.
    /// </summary>
    public sealed class AutoLogSession : IDisposable
    {
        private readonly string _text;
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        public AutoLogSession(string format, params object[] args)
        {
            _text = args == null || args.Length == 0 ? format : string.Format(format, args);
            Kernel32.DebugLog(">> " + _text);
        }

        public void Dispose()
        {
            Kernel32.DebugLog($"<< {_text} ({_watch.ElapsedMilliseconds} ms)");
        }
    }
}
