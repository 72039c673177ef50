/*
 * Builds the software list for the map library: MapWinGIS always, with the version of its loaded
 * assembly, and GDAL, with the version kept in MapSettings, only while the map engine is in use.
 */
using System.Collections.Generic;
using Zentafen.Map.Map;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Utils
{
    /// <summary>
    /// Lists the map engine and the GDAL build it uses.
    /// </summary>
    public class MapSoftwareInfoSource : ISoftwareInfoSource
    {
        public List<SoftwareInfo> BuildSoftwareInfo()
        {
            List<SoftwareInfo> sil = new List<SoftwareInfo>();
            // The version comes from the assembly that defines GlobalSettings, so it matches the
            // MapWinGIS build actually loaded.
            string asmVersion = SoftwareInfo.GetAssemblyVersion(typeof(MapWinGIS.GlobalSettings));
            sil.Add(new SoftwareInfo("MapWinGIS", asmVersion, "https://github.com/MapWindow/MapWinGIS"));
            if (MapEngine.UseMap)
                sil.Add(new SoftwareInfo("GDAL", MapSettings.GdalVersion, "https://gdal.org/"));
            return sil;
        }
    }
}
