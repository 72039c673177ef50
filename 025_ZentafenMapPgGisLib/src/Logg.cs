/*
 * Formats a message with string.Format and passes it to Kernel32.OutputDebugString only when no
 * debugger is attached; otherwise the message is dropped.
 */
using System.Diagnostics;

using Zentafen.SystemUtils;

namespace Zentafen.Map.PgGis.Lib
{
    public class Logg
    {
        private Logg()
        {
        }

        public static void Log(string format, params object[] args)
        {
            string sMessageLine = string.Format(format, args);

            if (!Debugger.IsAttached)
                Kernel32.OutputDebugString(sMessageLine);
        }
    }
}
