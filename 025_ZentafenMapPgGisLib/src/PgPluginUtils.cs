/*
 * Builds and checks workspace strings made of IntrasisWorkspacePrefix, a fresh GUID, an optional
 * file path and a fixed extension, joined with '|' when a path is given. Validation looks for the
 * prefix anywhere and trims off any text before it. Equality compares only the text before the
 * first '|'.
 */
using System;

using Zentafen.Db.Common;

namespace Zentafen.Map.PgGis.Lib
{
    public static class PgPluginUtils
    {
        public const string VersionStringForAoPlugin = "1_0_001000";
        public const string WorkspaceStringExtension = ".pgPlug_1_0_001000";

        /// <summary>
        /// With no path there are no '|' separators, so IsWorkspacesEqual returns false for such a
        /// string even when it is compared with itself.
        /// </summary>
        public static string MakeUniqueWksString()
        {
            return string.Format("{0}{1}{2}", IntrasisWorkspacePrefix, Guid.NewGuid(), WorkspaceStringExtension);
        }

        public static string MakeUniqueWksString(string ipfFileName)
        {
            if (ipfFileName == null)
                return MakeUniqueWksString();

            // Falls back to the given path when MountedDrivePathToUnc returns null. The result
            // looks like ":<Intrasis>:" + guid + "|" + path + "|.pgPlug_1_0_001000".
            var interpretedIpfFileName = UtilFunctions.MountedDrivePathToUnc(ipfFileName) ?? ipfFileName;

            string wksString = string.Format("{0}{1}|{2}|{3}",
                IntrasisWorkspacePrefix,
                Guid.NewGuid(),
                interpretedIpfFileName,
                WorkspaceStringExtension
            );

            return wksString;
        }

        public static bool IsValidWorkspaceString(string wksStringIn)
        {
            if (wksStringIn == null)
                return false;

            return wksStringIn.IndexOf(IntrasisWorkspacePrefix, StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Returns the text from the first prefix onward, so "x:&lt;Intrasis&gt;:abc" becomes
        /// ":&lt;Intrasis&gt;:abc". Null throws ArgumentNullException, and a string without the
        /// prefix throws ApplicationException.
        /// </summary>
        public static string ValidateWorkspaceString(string wksStringIn)
        {
            if (wksStringIn == null)
                throw new ArgumentNullException("wksStringIn");

            int istIdx = wksStringIn.IndexOf(IntrasisWorkspacePrefix, StringComparison.Ordinal);

            string wksReturn;

            if (istIdx == 0)
            {
                wksReturn = wksStringIn;
            }
            else if (istIdx > 0)
            {
                wksReturn = wksStringIn.Substring(istIdx);
            }
            else
            {
                throw new ApplicationException(string.Format("Workspace String: {0} is invalid", wksStringIn));
            }

            return wksReturn;
        }

        /// <summary>
        /// Both null counts as equal. Otherwise each string needs at least one '|', and only the
        /// first part, prefix plus GUID plus any text before the prefix, is compared,
        /// case-insensitively in the current culture. Path and extension are ignored, and strings
        /// from separate MakeUniqueWksString calls differ because each call makes a new GUID.
        /// </summary>
        public static bool IsWorkspacesEqual(string wksString1, string wksString2)
        {
            if (wksString1 == null && wksString2 == null)
                return true;

            if (wksString1 == null || wksString2 == null)
                return false;

            string[] parts1 = wksString1.Split('|');
            string[] parts2 = wksString2.Split('|');

            if (parts1.Length <= 1)
                return false;

            if (parts2.Length <= 1)
                return false;

            return string.Compare(parts1[0], parts2[0], StringComparison.CurrentCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Public static and neither const nor readonly, so it can be reassigned at run time, which
        /// changes how every method here builds and matches strings.
        /// </summary>
        public static string IntrasisWorkspacePrefix = ":<Intrasis>:";
    }
}
