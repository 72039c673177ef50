using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;

namespace Zentafen.Map.Utils
{
    public static partial class MapUtils
    {
        /// <summary>
        /// The class's default symbol for a geometry kind: the first default symbol def whose
        /// geo-object definition has that kind; null when there is none.
        /// </summary>
        public static ISymbolDef GetSymbolDefForClassDef(IClassDef classDef, GeometryType geometryType) =>
            classDef.DefaultSymbolDefs.FirstOrDefault(s => s.GeoDef?.GeoObjectType == geometryType.ToGeoObjectType());
    }
}
