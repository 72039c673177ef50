/*
 * Builds a fresh list of third-party library entries for the import component, each holding a
 * display name, a version looked up from one of that library's types, and a project link.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.OleDb;
using MaxRev.Gdal.Core;
using Zentafen.SystemUtils;
using System.Data.SQLite;
using NetTopologySuite;


namespace Zentafen.Import.Utils
{
    public class ImportSoftwareInfoSource : ISoftwareInfoSource
    {

        public List<SoftwareInfo> BuildSoftwareInfo()
        {
            List<SoftwareInfo> sil = new List<SoftwareInfo>();

            // The version for each entry is looked up from a type in that library, passed to
            // GetAssemblyVersion.
            string asmVersion = SoftwareInfo.GetAssemblyVersion(typeof(AssemblyValidator));
            sil.Add(new SoftwareInfo("MaxRev.Gdal.Core", asmVersion, "https://github.com/MaxRev-Dev/gdal.netcore"));
 
            asmVersion = SoftwareInfo.GetAssemblyVersion(typeof(OdbcConnection));
            sil.Add(new SoftwareInfo("System.Data.Odbc", asmVersion, "https://dot.net/"));
            
            asmVersion = SoftwareInfo.GetAssemblyVersion(typeof(OleDbConnection));
            sil.Add(new SoftwareInfo("System.Data.OleDb", asmVersion, "https://dot.net/"));
            
            // The list holds entries in the order GDAL core, ODBC, OLE DB.
            return sil;
        }
    }
}
