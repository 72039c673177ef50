/*
 * Keeps a process-wide, lazily filled cache of metadata definitions read through a MetaDbFacade.
 * Init creates the single instance and binds it to a facade and a connection string. Calling Init
 * again with a different string drops every cached list and closes the previous facade. Each full
 * list is loaded from the facade on first use and stored in a SortedList field. It is then served
 * from memory until Clear or a connection change resets it. Lookups by id read these cached lists,
 * while most filtered queries go to the facade on every call and are not cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common.Entities;

namespace Zentafen.Db.Common.Data
{
    /// <summary>
    /// All public access goes through static members that forward to the private _instance. Until
    /// Init has run, _instance is null, and those calls throw NullReferenceException.
    /// </summary>
    internal class DbCache
    {
        /// <summary>
        /// The single shared instance is created by the first Init and is never set back to null.
        /// Clear empties its lists but keeps the instance itself.
        /// </summary>
        private static DbCache _instance;

        /// <summary>
        /// Every load reads from this facade, and Init replaces it when the connection changes. The
        /// Get methods and the filtered methods throw ApplicationException while it is null.
        /// </summary>
        private MetaDbFacade _facade;

        /// <summary>
        /// Each _sl field caches one full list keyed by id. Null means the list is not loaded yet,
        /// so the next access triggers a facade call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, Definition> _slDefinitions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, VersionReference> _slVersionReferences;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, ClassDef> _slClassDefs;

        /// <summary>
        /// This list is filled only by GetSubClassDef. ListSubClassDefs(int) queries the facade and
        /// neither reads nor fills it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, SubClassDef> _slSubClassDefs;

        /// <summary>
        /// This list is filled only through GetObjectDef, and no List accessor returns it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, ObjectDef> _slObjectDefs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, AttributeDef> _slAttributeDefs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, AttributeMember> _slAttributeMembers;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, AlternativeMember> _slAlternativeMembers;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, SymbolDef> _slSymbolDefs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, InfoGroupDef> _slInfoGroupDefs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, GeoObjectDef> _slGeoObjectDefs;

        /// <summary>
        /// This list is keyed by string rather than by id, as is _slRelationRules. No Get method
        /// looks into either one; they are only returned whole.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<string, GeoObjectRule> _slGeoObjectRules;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, AlternativeDef> _slAlternativeDefs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, RelationDef> _slRelationDefs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<string, RelationRule> _slRelationRules;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, RelationTypeDef> _slRelationTypeDefs;

        /// <summary>
        /// Holds the connection the cache belongs to. Init compares against it to detect a switch,
        /// and Clear sets it back to null.
        /// </summary>
        public static string ConnectionString { get; private set; }

        /// <summary>
        /// This is false after Clear even though the instance and its facade remain, because Clear
        /// nulls ConnectionString.
        /// </summary>
        public static bool InitDone => _instance != null && ConnectionString != null;

        /// <summary>
        /// Example: Init("A", f1) creates the instance. A later Init("A", f2) changes nothing, and
        /// f2 is ignored. Init("B", f3) then clears all lists, closes f1 and switches to f3.
        /// </summary>
        public static void Init(string connectionString, MetaDbFacade dbFacade)
        {
            if (_instance == null)
            {
                _instance = new DbCache();
                _instance._facade = dbFacade;
                ConnectionString = connectionString;
            }
            else
            {
                // Clear Cache on change of connection
                if (ConnectionString != connectionString)
                {
                    // Clearing first keeps lists loaded through the old facade from being served
                    // for the new connection. Clear also nulls ConnectionString, which is
                    // reassigned below.
                    Clear();
                    // The null-conditional covers an instance that was given a null facade.
                    _instance._facade?.Close();
                    _instance._facade = dbFacade;
                    ConnectionString = connectionString;
                }
            }
        }
        
        /// <summary>
        /// Clear keeps the instance and its facade. Because ConnectionString becomes null, the next
        /// Init with a non-null string counts as a connection change, which closes the held facade
        /// and installs the new one.
        /// </summary>
        public static void Clear()
        {
            // The null-conditional makes Clear harmless before the first Init.
            _instance?.Clear_Internal();
            ConnectionString = null;
        }

        /// <summary>
        /// The parameterless List methods return the cached SortedList itself, not a copy, so a
        /// caller that edits it edits the cache for every other caller.
        /// </summary>
        public static SortedList<int, AttributeDef> ListAttributeDefs()
        {
            return _instance.ListAttributeDefs_Internal();
        }

        public static SortedList<int, AttributeMember> ListAttributeMembers()
        {
            return _instance.ListAttributeMembers_Internal();
        }

        public static SortedList<int, Definition> ListDefinitions()
        {
            return _instance.ListDefinitions_Internal();
        }

        public static SortedList<int, InfoGroupDef> ListInfoGroupDefs()
        {
            return _instance.ListInfoGroupDefs_Internal();
        }

        public static SortedList<int, SymbolDef> ListSymbolDefs()
        {
            return _instance.ListSymbolDefs_Internal();
        }

        public static SortedList<int, GeoObjectDef> ListGeoObjectDefs()
        {
            return _instance.ListGeoObjectDefs_Internal();
        }

        public static SortedList<string, GeoObjectRule> ListGeoObjectRules()
        {
            return _instance.ListGeoObjectRules_Internal();
        }

        public static SortedList<int, AlternativeDef> ListAlternativeDefs()
        {
            return _instance.ListAlternativeDefs_Internal();
        }

        public static SortedList<int, AlternativeMember> ListAlternativeMembers()
        {
            return _instance.ListAlternativeMembers_Internal();
        }

        public static SortedList<string, RelationRule> ListRelationRules()
        {
            return _instance.ListRelationRules_Internal();
        }

        public static SortedList<int, ClassDef> ListClassDefs()
        {
            return _instance.ListClassDefs_Internal();
        }

        public static SortedList<int, RelationDef> ListRelationDefs()
        {
            return _instance.ListRelationDefs_Internal();
        }

        public static SortedList<int, RelationTypeDef> ListRelationTypeDefs()
        {
            return _instance.ListRelationTypeDefs_Internal();
        }

        public static SortedList<int, VersionReference> ListVersionReferences()
        {
            return _instance.ListVersionReferences_Internal();
        }

        /// <summary>
        /// The List overloads that take an id query the facade on each call and neither read nor
        /// fill the cached lists; the one exception is ListClassDefs(int).
        /// </summary>
        public static List<SymbolDef> ListSymbolDefs(int classDefId)
        {
            return _instance.ListSymbolDefs_Internal(classDefId);
        }

        public static SortedList<int, SymbolDef> ListSymbolDefsFromGeoObjectDef(int geoDefId)
        {
            return _instance.ListSymbolDefsFromGeoObjectDef_Internal(geoDefId);
        }

        public static SortedList<string, GeoObjectRule> ListGeoObjectRules(int geoObjectDefId)
        {
            return _instance.ListGeoObjectRules_Internal(geoObjectDefId);
        }

        public static SortedList<string, GeoObjectRule> ListGeoObjectRulesFromObjectDef(int objectDefId)
        {
            return _instance.ListGeoObjectRulesFromObjectDef_Internal(objectDefId);
        }

        /// <summary>
        /// This passes attributeDefId to the facade on every call instead of filtering the cached
        /// _slAttributeMembers.
        /// </summary>
        public static SortedList<int, AttributeMember> AttributeMembers(int attributeDefId)
        {
            return _instance.ListAttributeMembers_Internal(attributeDefId);
        }

        public static SortedList<int, AlternativeMember> ListAlternativeMembers(int attributeMemberId)
        {
            return _instance.ListAlternativeMembers_Internal(attributeMemberId);
        }

        /// <summary>
        /// The argument reaches the facade as its class id. The result is not taken from
        /// _slSubClassDefs.
        /// </summary>
        public static SortedList<int, SubClassDef> ListSubClassDefs(int metaId)
        {
            return _instance.ListSubClassDefs_Internal(metaId);
        }

        public static List<ClassDef> ListClassDefs(int infoGroupDefId)
        {
            return _instance.ListClassDefs_Internal(infoGroupDefId);
        }

        public static List<RelationDef> ListRelationDefs(int relationTypeDefId)
        {
            return _instance.ListRelationDefs_Internal(relationTypeDefId);
        }

        /// <summary>
        /// The Get methods share one pattern. They throw ApplicationException if no facade is
        /// bound, load the whole list on first use, then return the entry for the id, or null when
        /// the id is absent.
        /// </summary>
        public static AttributeMember GetAttributeMember(int attributeMemberId)
        {
            return _instance.GetAttributeMember_Internal(attributeMemberId);
        }

        public static Definition GetDefinition(int metaId)
        {
            return _instance.GetDefinition_Internal(metaId);
        }

        public static VersionReference GetVersionReference(int versionReferenceId)
        {
            return _instance.GetVersionReference_Internal(versionReferenceId);
        }

        public static ClassDef GetClassDef(int metaId)
        {
            return _instance.GetClassDef_Internal(metaId);
        }

        public static SubClassDef GetSubClassDef(int metaId)
        {
            return _instance.GetSubClassDef_Internal(metaId);
        }

        public static ObjectDef GetObjectDef(int metaId)
        {
            return _instance.GetObjectDef_Internal(metaId);
        }

        public static AttributeDef GetAttributeDef(int metaId)
        {
            return _instance.GetAttributeDef_Internal(metaId);
        }

        public static AlternativeDef GetAlternativeDef(int metaId)
        {
            return _instance.GetAlternativeDef_Internal(metaId);
        }

        public static SymbolDef GetSymbolDef(int metaId)
        {
            return _instance.GetSymbolDef_Internal(metaId);
        }

        public static GeoObjectDef GetGeoObjectDef(int metaId)
        {
            return _instance.GetGeoObjectDef_Internal(metaId);
        }

        public static InfoGroupDef GetInfoGroupDef(int metaId)
        {
            return _instance.GetInfoGroupDef_Internal(metaId);
        }

        public static RelationDef GetRelationDef(int metaId)
        {
            return _instance.GetRelationDef_Internal(metaId);
        }

        public static RelationTypeDef GetRelationTypeDef(int metaId)
        {
            return _instance.GetRelationTypeDef_Internal(metaId);
        }

        /// <summary>
        /// This only drops references. The next access to any list reloads it from whichever facade
        /// is bound at that time.
        /// </summary>
        private void Clear_Internal()
        {
            _slDefinitions = null;
            _slVersionReferences = null;
            _slClassDefs = null;
            _slSubClassDefs = null;
            _slObjectDefs = null;
            _slAttributeDefs = null;
            _slAttributeMembers = null;
            _slAlternativeMembers = null;
            _slSymbolDefs = null;
            _slInfoGroupDefs = null;
            _slGeoObjectDefs = null;
            _slGeoObjectRules = null;
            _slAlternativeDefs = null;
            _slRelationDefs = null;
            _slRelationRules = null;
            _slRelationTypeDefs = null;
        }

        /// <summary>
        /// Example: the first GetAttributeDef(7) loads every AttributeDef in one facade call. Later
        /// calls for 7 or any other id are answered from memory, and an unknown id returns null
        /// rather than throwing.
        /// </summary>
        private AttributeDef GetAttributeDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            // The ??= operator loads only while the field is null. A loaded list, even an empty
            // one, is not fetched again until Clear runs.
            _slAttributeDefs ??=_facade.ListAttributeDefs();
            
            // ContainsKey guards the indexer, which would throw KeyNotFoundException for a missing
            // id. SortedList finds keys by binary search.
            if (!_slAttributeDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slAttributeDefs[metaId];
        }

        private AlternativeDef GetAlternativeDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slAlternativeDefs ??= _facade.ListAlternativeDefs();

            if (!_slAlternativeDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slAlternativeDefs[metaId];
        }

        /// <summary>
        /// This looks up a member by its own id in the full cached list. AttributeMembers(int), by
        /// contrast, passes an attribute definition id to the facade.
        /// </summary>
        private AttributeMember GetAttributeMember_Internal(int attributeMemberId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slAttributeMembers ??= _facade.ListAttributeMembers();

            if (!_slAttributeMembers.ContainsKey(attributeMemberId))
            {
                return null;
            }

            return _slAttributeMembers[attributeMemberId];
        }

        /// <summary>
        /// Definitions are cached apart from the typed lists, so loading them neither fills nor
        /// clears ClassDefs or any other list.
        /// </summary>
        private Definition GetDefinition_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slDefinitions ??= _facade.ListDefinitions();

            if (!_slDefinitions.ContainsKey(metaId))
            {
                return null;
            }

            return _slDefinitions[metaId];
        }

        private SymbolDef GetSymbolDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slSymbolDefs ??= _facade.ListSymbolDefs();

            if (!_slSymbolDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slSymbolDefs[metaId];
        }
        private GeoObjectDef GetGeoObjectDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slGeoObjectDefs ??= _facade.ListGeoObjectDefs();

            if (!_slGeoObjectDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slGeoObjectDefs[metaId];
        }

        private InfoGroupDef GetInfoGroupDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slInfoGroupDefs ??= _facade.ListInfoGroupDefs();

            if (!_slInfoGroupDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slInfoGroupDefs[metaId];
        }

        /// <summary>
        /// Relations and relation types each have their own field, so a relation lookup never
        /// triggers a load of relation types.
        /// </summary>
        private RelationDef GetRelationDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slRelationDefs ??= _facade.ListRelationDefs();

            if (!_slRelationDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slRelationDefs[metaId];
        }

        private RelationTypeDef GetRelationTypeDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slRelationTypeDefs ??= _facade.ListRelationTypeDefs();

            if (!_slRelationTypeDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slRelationTypeDefs[metaId];
        }

        private VersionReference GetVersionReference_Internal(int versionReferenceId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slVersionReferences ??= _facade.ListVersionReferences();

            if (!_slVersionReferences.ContainsKey(versionReferenceId))
            {
                return null;
            }

            return _slVersionReferences[versionReferenceId];
        }

        private ClassDef GetClassDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slClassDefs ??= _facade.ListClassDefs();

            if (!_slClassDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slClassDefs[metaId];
        }

        /// <summary>
        /// This is the only method that reads or fills _slSubClassDefs.
        /// </summary>
        private SubClassDef GetSubClassDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slSubClassDefs ??= _facade.ListSubClassDefs();

            if (!_slSubClassDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slSubClassDefs[metaId];
        }

        /// <summary>
        /// Likewise, this is the only method that touches _slObjectDefs.
        /// </summary>
        private ObjectDef GetObjectDef_Internal(int metaId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            _slObjectDefs ??= _facade.ListObjectDefs();

            if (!_slObjectDefs.ContainsKey(metaId))
            {
                return null;
            }

            return _slObjectDefs[metaId];
        }

        /// <summary>
        /// This uses the same lazy load as the Get methods but skips the facade check. Before a
        /// facade is bound, it fails with NullReferenceException instead of ApplicationException.
        /// </summary>
        private SortedList<int, AttributeDef> ListAttributeDefs_Internal()
        {
            // The freshly loaded list is returned in the same expression that caches it, so the
            // first call and all later calls hand back the same instance.
            return _slAttributeDefs ?? (_slAttributeDefs = _facade.ListAttributeDefs());
        }

        private SortedList<int, AttributeMember> ListAttributeMembers_Internal()
        {
            return _slAttributeMembers ?? (_slAttributeMembers = _facade.ListAttributeMembers());
        }

        private SortedList<int, Definition> ListDefinitions_Internal()
        {
            // This shares _slDefinitions with GetDefinition, so whichever of the two runs first
            // performs the only load.
            return _slDefinitions ?? (_slDefinitions = _facade.ListDefinitions());
        }

        private SortedList<int, SymbolDef> ListSymbolDefs_Internal()
        {
            return _slSymbolDefs ?? (_slSymbolDefs = _facade.ListSymbolDefs());
        }

        private SortedList<int, InfoGroupDef> ListInfoGroupDefs_Internal()
        {
            return _slInfoGroupDefs ?? (_slInfoGroupDefs = _facade.ListInfoGroupDefs());
        }

        private SortedList<int, GeoObjectDef> ListGeoObjectDefs_Internal()
        {
            return _slGeoObjectDefs ?? (_slGeoObjectDefs = _facade.ListGeoObjectDefs());
        }

        private SortedList<string, GeoObjectRule> ListGeoObjectRules_Internal()
        {
            return _slGeoObjectRules ?? (_slGeoObjectRules = _facade.ListGeoObjectRules());
        }

        private SortedList<int, AlternativeDef> ListAlternativeDefs_Internal()
        {
            return _slAlternativeDefs ?? (_slAlternativeDefs = _facade.ListAlternativeDefs());
        }

        private SortedList<int, AlternativeMember> ListAlternativeMembers_Internal()
        {
            return _slAlternativeMembers ?? (_slAlternativeMembers = _facade.ListAlternativeMembers());
        }

        private SortedList<string, RelationRule> ListRelationRules_Internal()
        {
            return _slRelationRules ?? (_slRelationRules = _facade.ListRelationRules());
        }

        private SortedList<int, ClassDef> ListClassDefs_Internal()
        {
            return _slClassDefs ?? (_slClassDefs = _facade.ListClassDefs());
        }

        private SortedList<int, RelationDef> ListRelationDefs_Internal()
        {
            return _slRelationDefs ?? (_slRelationDefs = _facade.ListRelationDefs());
        }

        private SortedList<int, RelationTypeDef> ListRelationTypeDefs_Internal()
        {
            return _slRelationTypeDefs ?? (_slRelationTypeDefs = _facade.ListRelationTypeDefs());
        }

        private SortedList<int, VersionReference> ListVersionReferences_Internal()
        {
            return _slVersionReferences ?? (_slVersionReferences = _facade.ListVersionReferences());
        }

        /// <summary>
        /// Each call goes to the facade; the cached _slAttributeMembers is neither used nor
        /// updated.
        /// </summary>
        private SortedList<int, AttributeMember> ListAttributeMembers_Internal(int attributeDefId)
        {
        if (_facade == null)
        {
            throw new ApplicationException("DbCache is not initialized!");
        }

        return _facade.ListAttributeMembers(attributeDefId);
        }

        private SortedList<int, AlternativeMember> ListAlternativeMembers_Internal(int attributeMemberId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            return _facade.ListAlternativeMembers(attributeMemberId);
        }

        private SortedList<int, SubClassDef> ListSubClassDefs_Internal(int classId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }
            
            return _facade.ListSubClassDefs(classId);
        }

        /// <summary>
        /// This is the only filtered query served from the cache. It loads all ClassDefs through
        /// ListClassDefs on first use, then filters by InfoGroupDefId. It builds a new List on each
        /// call, which is empty when nothing matches. It also skips the facade check, so an unbound
        /// facade fails inside the load.
        /// </summary>
        private List<ClassDef> ListClassDefs_Internal(int infoGroupDefId)
        {
            return ListClassDefs().Values.Where(c => c.InfoGroupDefId == infoGroupDefId).ToList();
        }

        /// <summary>
        /// This returns a List, not a SortedList, so no id ordering is imposed here.
        /// </summary>
        private List<SymbolDef> ListSymbolDefs_Internal(int classDefId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            return _facade.ListSymbolDefs(classDefId);
        }

        /// <summary>
        /// The result is fetched from the facade for geoDefId on every call; the cached
        /// _slSymbolDefs is not consulted.
        /// </summary>
        private SortedList<int, SymbolDef> ListSymbolDefsFromGeoObjectDef_Internal(int geoDefId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            return _facade.ListSymbolDefsFromGeoObjectDef(geoDefId);
        }

        private SortedList<string, GeoObjectRule> ListGeoObjectRules_Internal(int geoObjectDefId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            return _facade.ListGeoObjectRules(geoObjectDefId);
        }

        /// <summary>
        /// This returns the facade's list directly. ListClassDefs_Internal(int), in contrast,
        /// filters the cached list.
        /// </summary>
        private List<RelationDef> ListRelationDefs_Internal(int relationTypeDefId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            return _facade.ListRelationDefs(relationTypeDefId);
        }

        /// <summary>
        /// Like the other pass-through queries, this checks the facade, then returns the facade's
        /// result unchanged.
        /// </summary>
        private SortedList<string, GeoObjectRule> ListGeoObjectRulesFromObjectDef_Internal(int objectDefId)
        {
            if (_facade == null)
            {
                throw new ApplicationException("DbCache is not initialized!");
            }

            return _facade.ListGeoObjectRulesFromObjectDef(objectDefId);
        }
    }
}
