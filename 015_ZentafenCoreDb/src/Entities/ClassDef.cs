/*
 * Holds a class definition keyed by MetaId. Its flags and ids are plain properties, while its
 * name, object definition, info group, subclass designator, subclasses, symbols and relation rules
 * are loaded from DbCache on first read and held in backing fields. The ObjectDef and InfoGroupDef
 * setters also copy the new object's MetaId into the matching id, so key and reference stay in
 * step. IsEqual compares the flags, then each related list after sorting both sides by a key.
 * CompareTo orders class definitions by MetaId.
 */
namespace Zentafen.Core.Db.Entities;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Zentafen.Core.Db.Data;

public class ClassDef : IClassDef, IComparable
{
	/// <summary>
	/// Optional id of the attribute definition shown as object info. ShowAsObjectInfo resolves it
	/// through the cache.
	/// </summary>
	public int? ShowAsObjectInfoId;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AttributeDef _showAsObjectInfo;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ObjectDef _objectDef;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private InfoGroupDef _infoGroupDef;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Definition _subClassDesignator;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<SubClassDef> _subClassDefs;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<SymbolDef> _symbolDefs;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<RelationRule> _relationRulesByChild;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<RelationRule> _relationRulesByParent;

	public bool CanSaveBlobs
	{
		get
		{
			// True when any attribute member of this class's object definition has the BLOB data
			// type. Each member's DataType is parsed here, so a value that is not an enum name
			// throws.
			return this.ObjectDef.AttributeMembers.FirstOrDefault((AttributeMember am) => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB) != null;
		}
	}

	public int MetaId { get; set; }

	public bool CanAddSubclass { get; set; }

	public bool SpecialRegIsActive { get; set; }

	public int InfoGroupDefId { get; set; }

	public bool IsUserEditable { get; set; }

	public bool GetHighId { get; set; }

	public AttributeDef ShowAsObjectInfo
	{
		get
		{
			// With no ShowAsObjectInfoId the result is null. A null result is not kept, so each
			// read repeats the check.
			return _showAsObjectInfo ?? (_showAsObjectInfo = ((!ShowAsObjectInfoId.HasValue) ? null : DbCache.GetAttributeDef(ShowAsObjectInfoId.Value)));
		}
	}

	public short ClassOrder { get; set; }

	public int? SubClassDesignatorId { get; set; }

	public string Name
	{
		get
		{
			// The name comes from the cached Definition with the same MetaId and is kept after the
			// first read.
			return _name ?? (_name = DbCache.GetDefinition(MetaId).Name);
		}
	}

	public ObjectDef ObjectDef
	{
		get
		{
			return _objectDef ?? (_objectDef = DbCache.GetObjectDef(MetaId));
		}
		set
		{
			_objectDef = value;
			// Setting null clears the reference but leaves MetaId as it was, so the next read
			// loads from the cache by the old id.
			if (_objectDef != null)
			{
				MetaId = _objectDef.MetaId;
			}
		}
	}

	public InfoGroupDef InfoGroupDef
	{
		get
		{
			return _infoGroupDef ?? (_infoGroupDef = DbCache.GetInfoGroupDef(InfoGroupDefId));
		}
		set
		{
			_infoGroupDef = value;
			if (_infoGroupDef != null)
			{
				InfoGroupDefId = _infoGroupDef.MetaId;
			}
		}
	}

	public Definition SubClassDesignator
	{
		get
		{
			if (_subClassDesignator == null && SubClassDesignatorId.HasValue)
			{
				_subClassDesignator = DbCache.GetDefinition(SubClassDesignatorId.Value);
			}
			return _subClassDesignator;
		}
		set
		{
			_subClassDesignator = value;
		}
	}

	public List<SubClassDef> SubClassDefs
	{
		get
		{
			return _subClassDefs ?? (_subClassDefs = DbCache.ListSubClassDefs(MetaId).Values.ToList());
		}
		set
		{
			_subClassDefs = value;
		}
	}

	public List<object> Objects
	{
		get
		{
			return null;
		}
	}

	public List<SymbolDef> SymbolDefs
	{
		get
		{
			return _symbolDefs ?? (_symbolDefs = DbCache.ListSymbolDefs(MetaId));
		}
		set
		{
			_symbolDefs = value;
		}
	}

	public List<RelationRule> RelationRulesByChild
	{
		get
		{
			// All cached relation rules are scanned, and those where this class is the child are
			// kept. RelationRulesByParent does the same for the parent side.
			return _relationRulesByChild ?? (_relationRulesByChild = DbCache.ListRelationRules().Values.Where((RelationRule r) => r.ChildId == MetaId).ToList());
		}
		set
		{
			_relationRulesByChild = value;
		}
	}

	public List<RelationRule> RelationRulesByParent
	{
		get
		{
			return _relationRulesByParent ?? (_relationRulesByParent = DbCache.ListRelationRules().Values.Where((RelationRule r) => r.ParentId == MetaId).ToList());
		}
		set
		{
			_relationRulesByParent = value;
		}
	}

	public IEnumerable<SymbolDef> DefaultSymbolDefs
	{
		get
		{
			// Default symbols are those with no Code, or whose Code prints as empty or whitespace.
			return SymbolDefs.Where((SymbolDef sd) => !sd.Code.HasValue || string.IsNullOrWhiteSpace(sd.Code.ToString()));
		}
	}

	public virtual bool IsEqual(IClassDef cd)
	{
		if (cd == null)
		{
			return false;
		}
		// Typed as the interface so the lists below come from the IClassDef views, which hold
		// ISubClassDef, ISymbolDef and IRelationRule items.
		IClassDef classDef = this;
		if (MetaId != cd.MetaId)
		{
			return false;
		}
		if (CanAddSubclass != cd.CanAddSubclass)
		{
			return false;
		}
		if (SpecialRegIsActive != cd.SpecialRegIsActive)
		{
			return false;
		}
		// Reading InfoGroupDef loads it from the cache by InfoGroupDefId if it is not yet set.
		if (InfoGroupDef.MetaId != cd.InfoGroupDefId)
		{
			return false;
		}
		if (IsUserEditable != cd.IsUserEditable)
		{
			return false;
		}
		if (GetHighId != cd.GetHighId)
		{
			return false;
		}
		// Counts are compared first so the index lookups into the other sorted list below stay in
		// range.
		if (SubClassDefs.Count != cd.SubClassDefs.Count)
		{
			return false;
		}
		// Both sides are sorted by MetaId and compared pair by pair, so storage order does not
		// matter: ids 5,2 and 2,5 both become 2,5.
		List<ISubClassDef> subClassDefs = classDef.SubClassDefs.OrderBy((ISubClassDef scd) => scd.MetaId).ToList();
		List<ISubClassDef> subClassDefs2 = cd.SubClassDefs.OrderBy((ISubClassDef scd) => scd.MetaId).ToList();
		if (subClassDefs.Where((ISubClassDef t, int idx) => !t.IsEqual(subClassDefs2[idx])).Any())
		{
			return false;
		}
		if (SymbolDefs.Count != cd.SymbolDefs.Count)
		{
			return false;
		}
		List<ISymbolDef> symbolDefs = classDef.SymbolDefs.OrderBy((ISymbolDef sd) => sd.SymbolId).ToList();
		List<ISymbolDef> symbolDefs2 = cd.SymbolDefs.OrderBy((ISymbolDef sd) => sd.SymbolId).ToList();
		if (symbolDefs.Where((ISymbolDef t, int idx) => !t.IsEqual(symbolDefs2[idx])).Any())
		{
			return false;
		}
		if (RelationRulesByChild.Count != cd.RelationRulesByChild.Count)
		{
			return false;
		}
		// Relation rules are sorted by Key before the pairwise comparison.
		List<IRelationRule> rrByChild = classDef.RelationRulesByChild.OrderBy((IRelationRule rr) => rr.Key).ToList();
		List<IRelationRule> relationRulesByChild = cd.RelationRulesByChild.OrderBy((IRelationRule rr) => rr.Key).ToList();
		if (rrByChild.Where((IRelationRule t, int idx) => !t.IsEqual(relationRulesByChild[idx])).Any())
		{
			return false;
		}
		if (RelationRulesByParent.Count != cd.RelationRulesByParent.Count)
		{
			return false;
		}
		List<IRelationRule> rrByParent = classDef.RelationRulesByParent.OrderBy((IRelationRule rr) => rr.Key).ToList();
		List<IRelationRule> relationRulesByParent = cd.RelationRulesByParent.OrderBy((IRelationRule rr) => rr.Key).ToList();
		if (rrByParent.Where((IRelationRule t, int idx) => !t.Equals(relationRulesByParent[idx])).Any())
		{
			return false;
		}
		return true;
	}

	public virtual bool Equals(object inClassDef)
	{
		// A null argument casts to null, and IsEqual returns false for it.
		return IsEqual((IClassDef)inClassDef);
	}

	/* Implementation of IClassDef */
	IInfoGroupDef IClassDef.InfoGroupDef
	{
		get
		{
			return InfoGroupDef;
		}
	}

	IObjectDef IClassDef.ObjectDef
	{
		get
		{
			return ObjectDef;
		}
	}

	IDefinition IClassDef.SubClassDesignator
	{
		get
		{
			return SubClassDesignator;
		}
		set
		{
			SubClassDesignator = value as Definition;
		}
	}

	IList<ISubClassDef> IClassDef.SubClassDefs
	{
		get
		{
			return (from scd in SubClassDefs
					select (ISubClassDef)scd).ToList();
		}
	}

	IList<ISymbolDef> IClassDef.SymbolDefs
	{
		get
		{
			return (from sd in SymbolDefs
					select (ISymbolDef)sd).ToList();
		}
	}

	IEnumerable<ISymbolDef> IClassDef.DefaultSymbolDefs
	{
		get
		{
			return from symDef in DefaultSymbolDefs
				   select (ISymbolDef)symDef;
		}
	}

	IList<IRelationRule> IClassDef.RelationRulesByParent
	{
		get
		{
			return (from rr in RelationRulesByParent
					select (IRelationRule)rr).ToList();
		}
	}

	IList<IRelationRule> IClassDef.RelationRulesByChild
	{
		get
		{
			return (from rr in RelationRulesByChild
					select (IRelationRule)rr).ToList();
		}
	}

	IAttributeDef IClassDef.ShowAsObjectInfo
	{
		get
		{
			return ShowAsObjectInfo;
		}
	}

	public int CompareTo(object obj)
	{
		// Anything that is not a ClassDef, null included, makes this method return -1. Otherwise
		// the order follows MetaId, so 3 sorts before 7.
		if (!(obj is ClassDef classDef))
		{
			return -1;
		}
		return MetaId.CompareTo(classDef.MetaId);
	}
}
