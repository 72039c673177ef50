using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for GeoObjectDef in a metadata template: a geometry type.
    /// </summary>
    public class GeoObjectDef : IGeoObjectDef
    {
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public string Code { get; set; }		//	no 	Column Name: Code
        public bool IsVisible { get; set; }		//	no 	Column Name: IsVisible
        public string Type { get; set; }		//	no 	Column Name: Type

        public GeoObjectType GeoObjectType => (GeoObjectType)Enum.Parse(typeof(GeoObjectType), Type);

        public Definition Definition => DbCache.GetDefinition(MetaId);
        public List<SymbolDef> SymbolDefs => DbCache.ListSymbolDefsFromGeoObjectDef(MetaId).Values.ToList();
        public List<GeoObjectRule> GeoObjectRules => DbCache.ListGeoObjectRules(MetaId).Values.ToList();

        public bool IsEqual(IGeoObjectDef geoObjectDef)
        {
            if (geoObjectDef == null)
                return false;
            return MetaId == geoObjectDef.MetaId && Code == geoObjectDef.Code && IsVisible == geoObjectDef.IsVisible && Type == geoObjectDef.Type;
        }

        IDefinition IGeoObjectDef.Definition => Definition;
        IList<ISymbolDef> IGeoObjectDef.SymbolDefs => SymbolDefs.Cast<ISymbolDef>().ToList();
        IList<IObjectDef> IGeoObjectDef.ObjectDefs => GeoObjectRules.Select(r => (IObjectDef)r.ObjectDef).ToList();
        /// <summary>
        /// A metadata template holds no geo-objects.
        /// </summary>
        IList<IGeoObject> IGeoObjectDef.GeoObjects => null;
    }
}
