/*
 * Holds a geometry or raster with a symbol, and links to objects through GeoRels. SymbolId is
 * nullable and settable, while SetSymbol takes the symbol definition object instead.
 */
using System.Collections.Generic;
using System;

namespace Zentafen.Db.Common
{
    using NetTopologySuite.Geometries;
    public interface IGeoObject
    {
        int ObjectId { get; set; }
        int MetaId { get; }
        int? SymbolId { get; set; }
        Geometry Geometry { get; set; }
        Raster Raster { get; set; }
        IList<IGeoRel> GeoRels { get; }
        IGeoObjectDef Meta { get; }
        IObject Object { get; }
        int GeoObjectParentPublicId { get; }
        ISymbolDef Symbol { get; set; }

        void SetSymbol(ISymbolDef symbolDef);
    }
}
