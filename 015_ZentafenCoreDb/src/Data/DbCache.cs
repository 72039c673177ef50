/*
 * Keeps one process-wide cache of metadata tables read through a MetaDbFacade. The tables are
 * keyed by int id, except the two rule tables, which are keyed by string. Init must run before any
 * other static member, because the static wrappers forward to private _Internal methods on the
 * single instance. Whole-table lists and single-item getters load their table from the facade on
 * first use and keep it until Clear. The lists filtered by a parent id go to the facade on every
 * call, except ListClassDefs(int), which filters the cached class table. Calling Init with a
 * different connection string drops every cached table and closes the previous facade.
 */
using Zentafen.Core.Db.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.Core.Db.Data;

internal class DbCache
{
	/// <summary>
	/// Set only by Init and reset to null by Clear. Init compares it with the incoming string to
	/// decide whether the cached tables must be thrown away.
	/// </summary>
	public static string? ConnectionString { get; private set; }
	/// <summary>
	/// Created by the first Init and never set back to null, not even by Clear, so after that first
	/// Init every static wrapper finds an instance.
	/// </summary>
	static private DbCache? _instance = null;
	/// <summary>
	/// Source of every table load and filtered query. Clear keeps it, so it is replaced only when
	/// Init sees a new connection string.
	/// </summary>
	private MetaDbFacade? _facade = null;
	/// <summary>
	/// After Clear this is false even though the instance and its facade still exist, because Clear
	/// nulls ConnectionString.
	/// </summary>
	public static bool InitDone => _instance != null && ConnectionString != null;
	
	/// <summary>
	/// The first call creates the instance and stores both arguments. Later calls do nothing when
	/// the string matches, so the dbFacade passed then is ignored and the earlier facade stays in
	/// use.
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
			// Example: Init("A", f1) then Init("B", f2) clears all tables, closes f1 and switches
			// to f2, while Init("A", f3) after Init("A", f1) keeps f1. After Clear,
			// ConnectionString is null, so the next Init always takes this branch and closes the
			// old facade, even for the same string.
			if (ConnectionString != connectionString)
			{
				// Runs before the facade is swapped so that no table loaded from the previous
				// connection survives into the new one.
				Clear();
				_instance._facade?.Close();
				_instance._facade = dbFacade;
				ConnectionString = connectionString;
			}
		}
	}

	/// <summary>
	/// Drops the cached tables but leaves the facade open and assigned. Getters called afterwards
	/// still work and reload their tables from that same facade.
	/// </summary>
	public static void Clear()
	{
		_instance?.Clear_Internal();
		ConnectionString = null;
	}

	/// <summary>
	/// Each static wrapper dereferences _instance with the null-forgiving operator, so calling one
	/// before the first Init throws NullReferenceException. The list returned is the cached
	/// SortedList itself, so a caller that changes it changes what later callers see until Clear.
	/// </summary>
	public static SortedList<int, AttributeDef> ListAttributeDefs() => _instance!.ListAttributeDefs_Internal();
	public static SortedList<int, AttributeMember> ListAttributeMembers() => _instance!.ListAttributeMembers_Internal();
	public static SortedList<int, Definition> ListDefinitions() => _instance!.ListDefinitions_Internal();
	public static SortedList<int, InfoGroupDef> ListInfoGroupDefs() => _instance!.ListInfoGroupDefs_Internal();
	public static SortedList<int, SymbolDef> ListSymbolDefs() => _instance!.ListSymbolDefs_Internal();
	public static SortedList<int, GeoObjectDef> ListGeoObjectDefs() => _instance!.ListGeoObjectDefs_Internal();
	public static SortedList<string, GeoObjectRule> ListGeoObjectRules() => _instance!.ListGeoObjectRules_Internal();
	public static SortedList<int, AlternativeDef> ListAlternativeDefs() => _instance!.ListAlternativeDefs_Internal();
	public static SortedList<int, AlternativeMember> ListAlternativeMembers() => _instance!.ListAlternativeMembers_Internal();
	public static SortedList<string, RelationRule> ListRelationRules() => _instance!.ListRelationRules_Internal();
	public static SortedList<int, ClassDef> ListClassDefs() => _instance!.ListClassDefs_Internal();
	public static SortedList<int, RelationDef> ListRelationDefs() => _instance!.ListRelationDefs_Internal();
	public static SortedList<int, RelationTypeDef> ListRelationTypeDefs() => _instance!.ListRelationTypeDefs_Internal();
	public static SortedList<int, VersionReference> ListVersionReferences() => _instance!.ListVersionReferences_Internal();

	// FK lists
	public static List<SymbolDef> ListSymbolDefs(int classDefId) => _instance!.ListSymbolDefs_Internal(classDefId);
	/// <summary>
	/// These lists are filtered by a parent id and are fetched from the facade on every call;
	/// nothing here stores them, and they neither read nor fill the whole-table caches.
	/// </summary>
	public static SortedList<int, SymbolDef> ListSymbolDefsFromGeoObjectDef(int geoDefId) => _instance!.ListSymbolDefsFromGeoObjectDef_Internal(geoDefId);
	public static SortedList<string, GeoObjectRule> ListGeoObjectRules(int geoObjectDefId) => _instance!.ListGeoObjectRules_Internal(geoObjectDefId);
	public static SortedList<string, GeoObjectRule> ListGeoObjectRulesFromObjectDef(int objectDefId) => _instance!.ListGeoObjectRulesFromObjectDef_Internal(objectDefId);
	public static SortedList<int, AttributeMember> AttributeMembers(int attributeDefId) => _instance!.ListAttributeMembers_Internal(attributeDefId);
	public static SortedList<int, AlternativeMember> ListAlternativeMembers(int attributeMemberId) => _instance!.ListAlternativeMembers_Internal(attributeMemberId);
	public static SortedList<int, SubClassDef> ListSubClassDefs(int metaId) => _instance!.ListSubClassDefs_Internal(metaId);
	/// <summary>
	/// Unlike the other filtered lists, this one is built from the cached class table, which is
	/// loaded in full if it is not loaded yet.
	/// </summary>
	public static List<ClassDef> ListClassDefs(int infoGroupDefId) => _instance!.ListClassDefs_Internal(infoGroupDefId);
	public static List<RelationDef> ListRelationDefs(int relationTypeDefId) => _instance!.ListRelationDefs_Internal(relationTypeDefId);

	// Single item accessors
	public static AttributeMember GetAttributeMember(int attributeMemberId) => _instance!.GetAttributeMember_Internal(attributeMemberId);
	/// <summary>
	/// Each getter looks the id up in its cached table and returns null when the id is absent,
	/// instead of throwing.
	/// </summary>
	public static Definition GetDefinition(int metaId) => _instance!.GetDefinition_Internal(metaId);
	public static VersionReference GetVersionReference(int versionReferenceId) => _instance!.GetVersionReference_Internal(versionReferenceId);
	public static ClassDef GetClassDef(int metaId) => _instance!.GetClassDef_Internal(metaId);
	/// <summary>
	/// The SubClassDef and ObjectDef tables are loaded only through these two getters; no
	/// whole-table list is exposed for them.
	/// </summary>
	public static SubClassDef GetSubClassDef(int metaId) => _instance!.GetSubClassDef_Internal(metaId);
	public static ObjectDef GetObjectDef(int metaId) => _instance!.GetObjectDef_Internal(metaId);
	public static AttributeDef GetAttributeDef(int metaId) => _instance!.GetAttributeDef_Internal(metaId);
	public static AlternativeDef GetAlternativeDef(int metaId) => _instance!.GetAlternativeDef_Internal(metaId);
	public static SymbolDef GetSymbolDef(int metaId) => _instance!.GetSymbolDef_Internal(metaId);
	public static GeoObjectDef GetGeoObjectDef(int metaId) => _instance!.GetGeoObjectDef_Internal(metaId);
	public static InfoGroupDef GetInfoGroupDef(int metaId) => _instance!.GetInfoGroupDef_Internal(metaId);
	public static RelationDef GetRelationDef(int metaId) => _instance!.GetRelationDef_Internal(metaId);
	public static RelationTypeDef GetRelationTypeDef(int metaId) => _instance!.GetRelationTypeDef_Internal(metaId);

	// Instance methods

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, Definition>? _slDefinitions = null;
	/// <summary>
	/// Each _sl field is null until its table is first requested, and again after Clear_Internal.
	/// When non-null it holds the whole table exactly as the facade returned it. The attribute
	/// hides these fields from debugger variable views.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, VersionReference>? _slVersionReferences = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, ClassDef>? _slClassDefs = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, SubClassDef>? _slSubClassDefs = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, ObjectDef>? _slObjectDefs = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, AttributeDef>? _slAttributeDefs = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, AttributeMember>? _slAttributeMembers = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, AlternativeMember>? _slAlternativeMembers = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, SymbolDef>? _slSymbolDefs = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, InfoGroupDef>? _slInfoGroupDefs = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, GeoObjectDef>? _slGeoObjectDefs = null;
	/// <summary>
	/// Filled only by the parameterless ListGeoObjectRules. The two filtered GeoObjectRule queries
	/// neither read nor fill it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<string, GeoObjectRule>? _slGeoObjectRules = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, AlternativeDef>? _slAlternativeDefs = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, RelationDef>? _slRelationDefs = null;
	/// <summary>
	/// Like the GeoObjectRule table, this one is reached only through its whole-table list, since
	/// no single-item getter exists for it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<string, RelationRule>? _slRelationRules = null;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SortedList<int, RelationTypeDef>? _slRelationTypeDefs = null;

	/// <summary>
	/// Resets all sixteen cached tables. A table field added to the class must also be nulled here,
	/// or it would outlive a connection change.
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
	/// Every getter follows the same steps. It throws ApplicationException when no facade is set,
	/// loads the full table on the first call, and then looks the id up. ContainsKey runs before
	/// the indexer because the SortedList indexer throws KeyNotFoundException for a missing key, so
	/// id 7 absent gives null instead.
	/// </summary>
	private AttributeDef? GetAttributeDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slAttributeDefs == null)
		{
			_slAttributeDefs = _facade.ListAttributeDefs();
		}
		if (!_slAttributeDefs.ContainsKey(metaId)) { return null; }
		return _slAttributeDefs[metaId];
	}

	/// <summary>
	/// Shares _slAlternativeDefs with ListAlternativeDefs_Internal, so whichever runs first loads
	/// the table and the other reuses it.
	/// </summary>
	private AlternativeDef? GetAlternativeDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slAlternativeDefs == null)
		{
			_slAlternativeDefs = _facade.ListAlternativeDefs();
		}
		if (!_slAlternativeDefs.ContainsKey(metaId)) { return null; }
		return _slAlternativeDefs[metaId];
	}

	/// <summary>
	/// The key here is the attribute member id. Only the whole-table cache is consulted, never the
	/// per-attribute list from ListAttributeMembers_Internal(int).
	/// </summary>
	private AttributeMember? GetAttributeMember_Internal(int attributeMemberId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slAttributeMembers == null)
		{
			_slAttributeMembers = _facade.ListAttributeMembers();
		}
		if (!_slAttributeMembers.ContainsKey(attributeMemberId)) { return null; }
		return _slAttributeMembers[attributeMemberId];
	}

	private Definition? GetDefinition_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slDefinitions == null)
		{
			_slDefinitions = _facade.ListDefinitions();
		}
		if (!_slDefinitions.ContainsKey(metaId)) { return null; }
		return _slDefinitions[metaId];
	}

	private SymbolDef? GetSymbolDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slSymbolDefs == null)
		{
			_slSymbolDefs = _facade.ListSymbolDefs();
		}
		if (!_slSymbolDefs.ContainsKey(metaId)) { return null; }
		return _slSymbolDefs[metaId];
	}

	private GeoObjectDef? GetGeoObjectDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slGeoObjectDefs == null)
		{
			_slGeoObjectDefs = _facade.ListGeoObjectDefs();
		}
		if (!_slGeoObjectDefs.ContainsKey(metaId)) { return null; }
		return _slGeoObjectDefs[metaId];
	}

	private InfoGroupDef? GetInfoGroupDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slInfoGroupDefs == null)
		{
			_slInfoGroupDefs = _facade.ListInfoGroupDefs();
		}
		if (!_slInfoGroupDefs.ContainsKey(metaId)) { return null; }
		return _slInfoGroupDefs[metaId];
	}

	private RelationDef? GetRelationDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slRelationDefs == null)
		{
			_slRelationDefs = _facade.ListRelationDefs();
		}
		if (!_slRelationDefs.ContainsKey(metaId)) { return null; }
		return _slRelationDefs[metaId];
	}

	private RelationTypeDef? GetRelationTypeDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slRelationTypeDefs == null)
		{
			_slRelationTypeDefs = _facade.ListRelationTypeDefs();
		}
		if (!_slRelationTypeDefs.ContainsKey(metaId)) { return null; }
		return _slRelationTypeDefs[metaId];
	}

	/// <summary>
	/// Loads the full version reference table on first use, like the other getters, even when only
	/// one id is asked for.
	/// </summary>
	private VersionReference? GetVersionReference_Internal(int versionReferenceId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slVersionReferences == null)
		{
			_slVersionReferences = _facade.ListVersionReferences();
		}
		if (!_slVersionReferences.ContainsKey(versionReferenceId)) { return null; }
		return _slVersionReferences[versionReferenceId];
	}

	private ClassDef? GetClassDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slClassDefs == null)
		{
			_slClassDefs = _facade.ListClassDefs();
		}
		if (!_slClassDefs.ContainsKey(metaId)) { return null; }
		return _slClassDefs[metaId];
	}

	private SubClassDef? GetSubClassDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slSubClassDefs == null)
		{
			// Calls the facade's parameterless ListSubClassDefs, unlike
			// ListSubClassDefs_Internal(int), which passes a class id and caches nothing.
			_slSubClassDefs = _facade.ListSubClassDefs();
		}
		if (!_slSubClassDefs.ContainsKey(metaId)) { return null; }
		return _slSubClassDefs[metaId];
	}

	private ObjectDef? GetObjectDef_Internal(int metaId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		if (_slObjectDefs == null)
		{
			// No whole-table list exposes this table, so a GetObjectDef call is the only thing
			// that loads it.
			_slObjectDefs = _facade.ListObjectDefs();
		}
		if (!_slObjectDefs.ContainsKey(metaId)) { return null; }
		return _slObjectDefs[metaId];
	}

	//? ListAttributeDefs

	private SortedList<int, AttributeDef> ListAttributeDefs_Internal()
	{
		// The whole-table lists use the same field as the matching getter through a
		// null-coalescing assignment. They use _facade with the null-forgiving operator rather
		// than the ApplicationException check, so a null facade surfaces here as
		// NullReferenceException.
		return _slAttributeDefs ?? (_slAttributeDefs = _facade!.ListAttributeDefs());
	}

	//? ListAttributeMembers

	private SortedList<int, AttributeMember> ListAttributeMembers_Internal()
	{
		return _slAttributeMembers ?? (_slAttributeMembers = _facade!.ListAttributeMembers());
	}

	//? ListDefinitions

	private SortedList<int, Definition> ListDefinitions_Internal()
	{
		return _slDefinitions ?? (_slDefinitions = _facade!.ListDefinitions());
	}

	//? ListSymbolDefs

	private SortedList<int, SymbolDef> ListSymbolDefs_Internal()
	{
		return _slSymbolDefs ?? (_slSymbolDefs = _facade!.ListSymbolDefs());
	}

	//? ListInfoGroupDefs

	private SortedList<int, InfoGroupDef> ListInfoGroupDefs_Internal()
	{
		return _slInfoGroupDefs ?? (_slInfoGroupDefs = _facade!.ListInfoGroupDefs());
	}

	//? ListGeoObjectDefs

	private SortedList<int, GeoObjectDef> ListGeoObjectDefs_Internal()
	{
		return _slGeoObjectDefs ?? (_slGeoObjectDefs = _facade!.ListGeoObjectDefs());
	}

	//? ListGeoObjectRules

	private SortedList<string, GeoObjectRule> ListGeoObjectRules_Internal()
	{
		// The returned table is keyed by string, so its order follows string comparison of the
		// keys rather than numeric ids.
		return _slGeoObjectRules ?? (_slGeoObjectRules = _facade!.ListGeoObjectRules());
	}

	//? ListAlternativeDefs

	private SortedList<int, AlternativeDef> ListAlternativeDefs_Internal()
	{
		return _slAlternativeDefs ?? (_slAlternativeDefs = _facade!.ListAlternativeDefs());
	}

	//? ListAlternativeMembers

	private SortedList<int, AlternativeMember> ListAlternativeMembers_Internal()
	{
		return _slAlternativeMembers ?? (_slAlternativeMembers = _facade!.ListAlternativeMembers());
	}

	//? ListRelationRules

	private SortedList<string, RelationRule> ListRelationRules_Internal()
	{
		// Loaded once and kept until Clear, like the other whole-table lists.
		return _slRelationRules ?? (_slRelationRules = _facade!.ListRelationRules());
	}

	//? ListClassDefs

	private SortedList<int, ClassDef> ListClassDefs_Internal()
	{
		return _slClassDefs ?? (_slClassDefs = _facade!.ListClassDefs());
	}

	//? ListRelationDefs

	private SortedList<int, RelationDef> ListRelationDefs_Internal()
	{
		return _slRelationDefs ?? (_slRelationDefs = _facade!.ListRelationDefs());
	}

	//? ListRelationTypeDefs

	private SortedList<int, RelationTypeDef> ListRelationTypeDefs_Internal()
	{
		return _slRelationTypeDefs ?? (_slRelationTypeDefs = _facade!.ListRelationTypeDefs());
	}

	//? ListVersionReferences

	private SortedList<int, VersionReference> ListVersionReferences_Internal()
	{
		return _slVersionReferences ?? (_slVersionReferences = _facade!.ListVersionReferences());
	}

	//? ListAttributeMembers

	private SortedList<int, AttributeMember> ListAttributeMembers_Internal(int attributeDefId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		// Goes to the facade on each call. The result is neither taken from nor stored into
		// _slAttributeMembers, so repeated calls repeat the query.
		return _facade.ListAttributeMembers(attributeDefId);
	}

	//? ListAlternativeMembers

	private SortedList<int, AlternativeMember> ListAlternativeMembers_Internal(int attributeMemberId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		// Filters by attribute member id on the facade side. The cached AlternativeMember table is
		// not used.
		return _facade.ListAlternativeMembers(attributeMemberId);
	}

	//? ListSubClassDefs

	private SortedList<int, SubClassDef> ListSubClassDefs_Internal(int classId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		// The classId argument reaches the facade unchanged. The static wrapper names it metaId.
		return _facade.ListSubClassDefs(classId);
	}

	//? ListClassDefs

	private List<ClassDef> ListClassDefs_Internal(int infoGroupDefId)
	{
		// Goes through the static ListClassDefs, which reaches this same single instance. Example:
		// class ids 1, 2 and 3 with InfoGroupDefId 5, 5 and 9 give [1, 2] for 5, in ascending id
		// order because SortedList keeps Values in key order. An id no class uses gives an empty
		// list.
		return ListClassDefs().Values.Where(c => c.InfoGroupDefId == infoGroupDefId).ToList();
	}

	//? ListSymbolDefs

	private List<SymbolDef> ListSymbolDefs_Internal(int classDefId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		// Returns a plain List, not a SortedList, exactly as the facade builds it.
		return _facade.ListSymbolDefs(classDefId);
	}

	//? ListSymbolDefsFromGeoObjectDef

	private SortedList<int, SymbolDef> ListSymbolDefsFromGeoObjectDef_Internal(int geoDefId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		// The geoDefId argument is passed straight to the facade. The cached SymbolDef table is
		// neither consulted nor updated.
		return _facade.ListSymbolDefsFromGeoObjectDef(geoDefId);
	}

	//? ListGeoObjectRules

	private SortedList<string, GeoObjectRule> ListGeoObjectRules_Internal(int geoObjectDefId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		// Uses the same facade check as the other filtered lists and leaves _slGeoObjectRules
		// untouched.
		return _facade.ListGeoObjectRules(geoObjectDefId);
	}

	//? ListRelationDefs

	private List<RelationDef> ListRelationDefs_Internal(int relationTypeDefId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		// Queries by relation type id on every call, unlike ListClassDefs_Internal(int), which
		// filters a cached table in memory.
		return _facade.ListRelationDefs(relationTypeDefId);
	}

	//? ListGeoObjectRulesFromObjectDef

	private SortedList<string, GeoObjectRule> ListGeoObjectRulesFromObjectDef_Internal(int objectDefId)
	{
		if (_facade == null) { throw new ApplicationException("DbCache is not initialized!"); }
		// Filters rules by object def id on the facade side. The result is returned directly and
		// is not cached.
		return _facade.ListGeoObjectRulesFromObjectDef(objectDefId);
	}
}
