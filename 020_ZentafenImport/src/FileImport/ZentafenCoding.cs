using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

using Zentafen.Db.Common;

namespace Zentafen.Import.FileImport
{
    /// <summary>
    /// Decodes the object code in an import file's name: an optional class code letter, an optional
    /// subclass code letter and the object's public id, e.g. "F12.tif" or "FA12_north.jpg".
    /// </summary>
    public static class ZentafenCoding
    {
        private static readonly Regex FileNameCode = new Regex(@"^(?<class>[A-Za-z])?(?<sub>[A-Za-z])?(?<id>\d+)(?![0-9A-Za-z])");

        /// <summary>
        /// Null when the name does not start with a code. A code with only the id is a simple code,
        /// which must name an existing object.
        /// </summary>
        public static ZentafenCodedObject DecodeFileName(IDbSession dbSession, string fullPath)
        {
            var name = Path.GetFileNameWithoutExtension(fullPath);
            var match = FileNameCode.Match(name);
            if (!match.Success || !int.TryParse(match.Groups["id"].Value, NumberStyles.None, CultureInfo.InvariantCulture, out var publicId))
                return null;

            var classGroup = match.Groups["class"];
            var codedObject = new ZentafenCodedObject(dbSession, publicId, !classGroup.Success) { OriginalCode = match.Value };
            if (classGroup.Success)
            {
                codedObject.ClassCode = classGroup.Value[0];
                if (match.Groups["sub"].Success)
                    codedObject.SubClassCode = match.Groups["sub"].Value[0];
            }
            return codedObject;
        }
    }
}
