using System;
using System.Collections.Generic;
using System.Globalization;

using Zentafen.Db.Common;

namespace Zentafen.Import.FileImport
{
    /// <summary>
    /// An ISD survey file (".isd": "key=value" lines, each record starting at key 5, as
    /// ImportUtils' code filter reads them). Which keys carry the point id, the code and the
    /// coordinates is written nowhere in the code, so the file cannot be read here: Load refuses
    /// it, and the import wizard reports the file as not readable, as it does for any failing Load.
    /// </summary>
    public class IsdImportFile : ImportFile
    {
        private IsdImportFile(IDbSession dbSession, string fullPath)
            : base(dbSession, fullPath, ImportFileType.Survey)
        {
        }

        public static string FileExtension => @".isd";

        public List<Measurement> Measurements { get; } = new List<Measurement>();

        public static bool IsValidExtension(string extension)
        {
            return string.Compare(FileExtension, extension, true, CultureInfo.CurrentCulture) == 0;
        }

        public static IsdImportFile Load(IDbSession dbSession, string fullPath)
        {
            throw new NotSupportedException($"The ISD survey format cannot be read here: {fullPath}");
        }
    }
}
