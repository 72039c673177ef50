using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// Host, path, text and angle helpers shared by the programs.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Whether each database gets its own tablespace in the site's System\Database folder.
        /// Set by the DWORD "UseUserTablespaces" under HKLM\Software\Zentafen (0 = off); without
        /// the value it is on under Windows. Off where there is no registry.
        /// </summary>
        public static bool UseUserTablespaces()
        {
            if (!OperatingSystem.IsWindows()) return false;
            var value = Registry.LocalMachine.OpenSubKey(@"Software\Zentafen")?.GetValue("UseUserTablespaces");
            return value is not int i || i != 0;
        }

        public static double DegreesToRadians(double degrees) => degrees * Math.PI / 180.0;

        public static double RadiansToDegrees(double radians) => radians * 180.0 / Math.PI;

        public static string GetLocalComputerName() => Environment.MachineName;

        /// <summary>
        /// True for "localhost", ".", a loopback address, this computer's name (also with a domain
        /// suffix) and the addresses of its network interfaces.
        /// </summary>
        public static bool IsLocalComputer(string host)
        {
            if (string.IsNullOrWhiteSpace(host)) return false;
            host = host.Trim();
            if (host == "." || host.Equals("localhost", StringComparison.OrdinalIgnoreCase)) return true;
            if (host.Split('.')[0].Equals(GetLocalComputerName(), StringComparison.OrdinalIgnoreCase)
                && !IPAddress.TryParse(host, out _)) return true;
            if (!IPAddress.TryParse(host, out var address)) return false;
            return IPAddress.IsLoopback(address) || NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses).Any(a => a.Address.Equals(address));
        }

        /// <summary>A name of this computer becomes "localhost"; other hosts are kept.</summary>
        public static string GetServerNameForConnection(string host)
        {
            return IsLocalComputer(host) ? "localhost" : host;
        }

        /// <summary>
        /// The name kept in a database file: a name of this computer becomes its machine name, so
        /// the file also works from other computers; other hosts are kept.
        /// </summary>
        public static string GetServerNameForStorage(string host)
        {
            return IsLocalComputer(host) ? GetLocalComputerName() : host;
        }

        /// <summary>
        /// Both names are on this computer, or both name the same host (the part before the first
        /// dot of a name compared without case; addresses compared whole).
        /// </summary>
        public static bool IsSameHost(string host1, string host2)
        {
            if (string.IsNullOrWhiteSpace(host1) || string.IsNullOrWhiteSpace(host2)) return false;
            if (IsLocalComputer(host1) && IsLocalComputer(host2)) return true;
            static string Short(string h) => IPAddress.TryParse(h.Trim(), out _) ? h.Trim() : h.Trim().Split('.')[0];
            return Short(host1).Equals(Short(host2), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Replaces every character that a file name cannot hold with '_'; <paramref name="keep"/>
        /// (a path separator) is left in place.
        /// </summary>
        public static string CleanFileName(string fileName, char keep)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' });
            var sb = new StringBuilder(fileName);
            for (int i = 0; i < sb.Length; i++)
            {
                if (sb[i] != keep && (invalid.Contains(sb[i]) || sb[i] < 32)) sb[i] = '_';
            }
            return sb.ToString();
        }

        public static bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            if (a1 == null || a2 == null) return a1 == a2;
            return a1.AsSpan().SequenceEqual(a2);
        }

        /// <summary>Each character of oldChars is replaced by the one at the same index in newChars.</summary>
        public static string ReplaceCharWithChar(string text, char[] oldChars, char[] newChars)
        {
            if (text == null) return null;
            var sb = new StringBuilder(text);
            for (int i = 0; i < oldChars.Length; i++) sb.Replace(oldChars[i], newChars[i]);
            return sb.ToString();
        }

        /// <summary>
        /// "north_arrow" with separator '_' gives "North Arrow": words split at the separators
        /// (and spaces) each start with a capital and are joined by single spaces.
        /// </summary>
        public static string ToInitialUppercase(this string text, char[] separators)
        {
            if (string.IsNullOrEmpty(text)) return text;
            var words = text.Split(separators.Append(' ').ToArray(), StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", words.Select(w => char.ToUpper(w[0]) + w.Substring(1)));
        }

        /// <summary>A password shown in a table: one '*' per character.</summary>
        public static string MaskAsPassword(string password)
        {
            return string.IsNullOrEmpty(password) ? password : new string('*', password.Length);
        }

        /// <summary>Reads a line from the console without echoing it; '*' is shown per character.</summary>
        public static string ReadPassword()
        {
            var sb = new StringBuilder();
            while (true)
            {
                var key = Console.ReadKey(true);
                if (key.Key == ConsoleKey.Enter) break;
                if (key.Key == ConsoleKey.Backspace)
                {
                    if (sb.Length == 0) continue;
                    sb.Length--;
                    Console.Write("\b \b");
                }
                else if (!char.IsControl(key.KeyChar))
                {
                    sb.Append(key.KeyChar);
                    Console.Write('*');
                }
            }
            Console.WriteLine();
            return sb.ToString();
        }

        /// <summary>
        /// Creates the folder that holds a database's tablespace. Under Windows, when
        /// <paramref name="restrictAccess"/> is set, inherited rights are dropped and only
        /// administrators, SYSTEM and the database service account (NETWORK SERVICE) get full control.
        /// </summary>
        public static DirectoryInfo CreateSecureDatabaseFolder(DirectoryInfo folder, bool restrictAccess)
        {
            folder.Create();
            if (restrictAccess && OperatingSystem.IsWindows())
            {
                var security = new DirectorySecurity();
                security.SetAccessRuleProtection(true, false);
                foreach (var sid in new[] { WellKnownSidType.BuiltinAdministratorsSid, WellKnownSidType.LocalSystemSid, WellKnownSidType.NetworkServiceSid })
                {
                    security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(sid, null), FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                }
                folder.SetAccessControl(security);
            }
            return folder;
        }
    }
}
