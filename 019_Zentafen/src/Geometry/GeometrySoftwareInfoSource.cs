/*
 * Builds the list of geometry and logging libraries reported as software information, one
 * SoftwareInfo per library holding a display name, a version and a project web address. Each
 * version comes from SoftwareInfo.GetAssemblyVersion applied to the assembly that defines a
 * representative type, so the reported number follows whichever assembly that type is loaded from.
 */
using NetTopologySuite.Geometries;
using log4net;
using Zentafen.SystemUtils;
using NetTopologySuite.IO;

namespace Zentafen.Geometry
{
    /// <summary>
    /// Provides software information of geometry classes 
    /// </summary>
    public class GeometrySoftwareInfoSource: ISoftwareInfoSource
    {
        /// <summary>
        /// Build information about 3rd-parts geometry classes
        /// </summary>
        /// <returns>List of software informations</returns>
        public List<SoftwareInfo> BuildSoftwareInfo()
        {
            List<SoftwareInfo> softwareInfoList = [];
            // The GeoAPI entry reads its version from the assembly that defines
            // NtsGeometryServices, so it reports that assembly's version under the GeoAPI name.
            string? ver = SoftwareInfo.GetAssemblyVersion(typeof(NetTopologySuite.NtsGeometryServices), 3);
            softwareInfoList.Add(new SoftwareInfo("GeoAPI", ver, "https://github.com/NetTopologySuite/GeoAPI"));

            ver = SoftwareInfo.GetAssemblyVersion(typeof(LogManager), 3);
            softwareInfoList.Add(new SoftwareInfo("log4net", ver, "https://logging.apache.org/log4net/"));

            ver = SoftwareInfo.GetAssemblyVersion(typeof(GeoPackageGeoReader), 3);
            softwareInfoList.Add(new SoftwareInfo("NetTopologySuite.IO.GeoPackage", ver, "https://github.com/NetTopologySuite/NetTopologySuite.IO.SpatiaLite"));

            ver = SoftwareInfo.GetAssemblyVersion(typeof(PostGisReader), 3);
            softwareInfoList.Add(new SoftwareInfo("NetTopologySuite.IO.PostGis", ver, "https://github.com/NetTopologySuite/NetTopologySuite.IO.PostGis"));

            ver = SoftwareInfo.GetAssemblyVersion(typeof(ShapefileDataReader), 3);
            softwareInfoList.Add(new SoftwareInfo("NetTopologySuite.IO.ShapeFile", ver, "https://github.com/NetTopologySuite/NetTopologySuite.IO.ShapeFile"));

            ver = SoftwareInfo.GetAssemblyVersion(typeof(Terradue.GeoJson.GeoJsonObject), 3);
            softwareInfoList.Add(new SoftwareInfo("Terradue.GeoJson", ver, "https://github.com/Terradue/DotNetGeoJson"));

            // The list always holds these six entries in this fixed order.
            return softwareInfoList;
        }
    }
}
