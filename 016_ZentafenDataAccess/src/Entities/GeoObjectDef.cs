/*
 * Holds one geo-object definition (MetaId, Code, a Type string and visibility) and reads its
 * related data lazily from the DbCache taken from the facade at construction. Definition,
 * GeoObjectRules and SymbolDefs each load on first read, keyed by MetaId, and keep the result in a
 * backing field; a setter replaces that value and skips the lookup. The explicit IGeoObjectDef
 * members return the same data as interface types, building a new list on every read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common;

namespace Zentafen.DataAccess.Entities
{
    public class GeoObjectDef : IGeoObjectDef
    {
        public GeoObjectDef(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        /// <summary>
        /// Only this constructor sets IsVisible to true; the single-argument one leaves it at
        /// false.
        /// </summary>
        public GeoObjectDef(DbaFacade dbFacade, string code, string type)
        {
            DbCache = dbFacade.GetDbCache();
            Code = code;
            Type = type;
            IsVisible = true;
        }

        private DbCache DbCache { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GeoObjectRule> _geoObjectRules;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SymbolDef> _symbolDefs;

        public int MetaId { get; set; }

        public string Code { get; set; }

        public string Type { get; set; }

        public bool IsVisible { get; set; }

        public Definition Definition
        {
            // The lookup uses MetaId as it is at first read, so MetaId should be set before then;
            // a null result is not remembered and is looked up again on the next read.
            get { return _definition ?? (_definition = DbCache.GetDefinition(MetaId)); }
            set { _definition = value; }
        }

        public List<GeoObjectRule> GeoObjectRules
        {
            get { return _geoObjectRules ?? (_geoObjectRules = DbCache.ListGeoObjectRules(MetaId).Values.ToList()); }
            set { _geoObjectRules = value; }
        }

        public List<SymbolDef> SymbolDefs
        {
            get
            {
                // Scans every cached symbol definition and keeps those whose GeoDefId equals
                // MetaId.
                return _symbolDefs ??
                       (_symbolDefs = DbCache.ListSymbolDefs().Values.Where(sd => sd.GeoDefId == MetaId).ToList());
            }
            set { _symbolDefs = value; }
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and throws if Type is null or names no GeoObjectType
        /// member.
        /// </summary>
        public virtual GeoObjectType GeoObjectType => (GeoObjectType) Enum.Parse(typeof (GeoObjectType), Type);

        #region IGeoObjectDef

        IDefinition IGeoObjectDef.Definition => Definition;

        /// <summary>
        /// The cast list is a new copy, so adding to or removing from it leaves SymbolDefs
        /// unchanged.
        /// </summary>
        IList<ISymbolDef> IGeoObjectDef.SymbolDefs => SymbolDefs.Cast<ISymbolDef>().ToList();

        IList<IObjectDef> IGeoObjectDef.ObjectDefs => GeoObjectRules.Select(gor => (IObjectDef)gor.ObjectDef).ToList();

        /// <summary>
        /// Not cached: each read filters all cached geo objects by MetaId again.
        /// </summary>
        IList<IGeoObject> IGeoObjectDef.GeoObjects => DbCache.ListGeoObjects().Values.Where(go => go.MetaId == MetaId).Select(go => (IGeoObject)go).ToList();

        /// <summary>
        /// Equality covers only the four scalar fields; related definitions, rules and symbols are
        /// not compared.
        /// </summary>
        public virtual bool IsEqual(IGeoObjectDef geoObjectDef)
        {
            if (geoObjectDef == null)
                return false;
            if (MetaId != geoObjectDef.MetaId)
                return false;
            if (Code != geoObjectDef.Code)
                return false;
            if (Type != geoObjectDef.Type)
                return false;
            if (IsVisible != geoObjectDef.IsVisible)
                return false;
            return true;
        }

        #endregion
    }
}
