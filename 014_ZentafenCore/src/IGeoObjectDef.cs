/*
 * A geo object type definition: code, visibility, a string Type plus the GeoObjectType enum, and
 * lists of its symbols, object definitions and geo objects.
 */
using System;
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface IGeoObjectDef
    {
        int MetaId { get; }
        string Code { get; }
        bool IsVisible { get; }
        string Type { get; }
        GeoObjectType GeoObjectType { get; }

        IDefinition Definition { get; }
        IList<ISymbolDef> SymbolDefs { get; }
        IList<IObjectDef> ObjectDefs { get; }
        IList<IGeoObject> GeoObjects { get; }

        bool IsEqual(IGeoObjectDef geoObjectDef);
    }
}
