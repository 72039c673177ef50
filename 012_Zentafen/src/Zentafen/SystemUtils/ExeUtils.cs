using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Zentafen.SystemUtils
{
    /// <summary>Opens documents with the program the system associates with them.</summary>
    public static class ExeUtils
    {
        /// <summary>Opens the file with its associated program (the shell's "open").</summary>
        public static void OpenFile(string fileName)
        {
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        /// <summary>
        /// Reads the "open" command registered for the file's extension
        /// (HKCR\.ext → ProgId\shell\open\command) and splits it into the program and its
        /// arguments, with %1 (or %L) replaced by the quoted file name; the working directory is
        /// the program's folder. False where no command is registered.
        /// </summary>
        public static bool GetCommandTemplate(string fileName, out string exePath, out string parameters, out string workingDir)
        {
            exePath = parameters = workingDir = null;
            if (!OperatingSystem.IsWindows()) return false;
            var progId = Registry.ClassesRoot.OpenSubKey(Path.GetExtension(fileName))?.GetValue(null) as string;
            var command = progId == null ? null
                : Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command")?.GetValue(null) as string;
            if (string.IsNullOrWhiteSpace(command)) return false;
            command = Environment.ExpandEnvironmentVariables(command.Trim());
            int end = command.StartsWith("\"") ? command.IndexOf('"', 1) : command.IndexOf(' ');
            if (end < 0) end = command.Length;
            exePath = command.Substring(command.StartsWith("\"") ? 1 : 0, end - (command.StartsWith("\"") ? 1 : 0));
            var args = end + 1 < command.Length ? command.Substring(end + 1).Trim() : "";
            var quoted = "\"" + fileName + "\"";
            args = args.Replace("\"%1\"", quoted).Replace("\"%L\"", quoted).Replace("%1", quoted).Replace("%L", quoted);
            parameters = args.Contains(quoted) ? args : (args + " " + quoted).Trim();
            workingDir = Path.GetDirectoryName(exePath);
            return true;
        }
    }
}
