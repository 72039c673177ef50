/*
 * Holds one attribute definition. Its scalar settings are plain properties, while Definition,
 * AttributeMembers and AlternativeDefs are fetched from DbCache by MetaId on first read and kept
 * until a setter replaces them. DataType stores an enum member name as text, which
 * ZentafenDataType and PublicNameDataType convert to and from the enum and its public name.
 * IsEqual compares only the scalar settings.
 */
namespace Zentafen.Core.Db.Entities;

using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zentafen.Core.Db.Data;

public class AttributeDef : IAttributeDef
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Definition _definition;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<AttributeMember> _attributeMember;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<AlternativeDef> _alternativeDefs;

	public int MetaId { get; set; }

	public string Label { get; set; }

	public bool MultipleAllowed { get; set; }

	public bool FreeValueAllowed { get; set; }

	public bool NotNull { get; set; }

	public string DataType { get; set; }

	public string Unit { get; set; }

	public short? Length { get; set; }

	public Definition Definition
	{
		get
		{
			// MetaId is the cache key. A null result is not kept, so the next read asks the cache
			// again.
			return _definition ?? (_definition = DbCache.GetDefinition(MetaId));
		}
		set
		{
			_definition = value;
		}
	}

	public List<System.Attribute> Attributes
	{
		get
		{
			return null;
		}
	}

	public List<AttributeMember> AttributeMembers
	{
		get
		{
			return _attributeMember ?? (_attributeMember = DbCache.AttributeMembers(MetaId).Values.ToList());
		}
		set
		{
			_attributeMember = value;
		}
	}

	public List<AlternativeDef> AlternativeDefs
	{
		get
		{
			// Reads every cached alternative and keeps those whose AttributeDefId equals MetaId.
			// The list is built once, so a later change to MetaId does not refilter it.
			return _alternativeDefs ?? (_alternativeDefs = DbCache.ListAlternativeDefs().Values.Where((AlternativeDef a) => a.AttributeDefId == MetaId).ToList());
		}
		set
		{
			_alternativeDefs = value;
		}
	}

	public virtual ZentafenDataType ZentafenDataType
	{
		get
		{
			// Enum.Parse is case-sensitive here and throws if DataType is null or not a
			// ZentafenDataType name. PublicNameDataType below parses ignoring case.
			return (ZentafenDataType)System.Enum.Parse(typeof(ZentafenDataType), DataType);
		}
		set
		{
			DataType = value.ToString();
		}
	}

	public virtual string PublicNameDataType
	{
		get
		{
			return ((ZentafenDataType)System.Enum.Parse(typeof(ZentafenDataType), DataType, true)).PublicName();
		}
		set
		{
			// The public name is turned back into the enum and stored through the ZentafenDataType
			// setter, so DataType ends up holding the enum member name.
			var idt = (value).ZentafenDataTypeFromPublicName(true);
			ZentafenDataType = idt;
		}
	}

	public bool IsEqual(IAttributeDef aDef)
	{
		if (aDef == null)
		{
			return false;
		}
		if (MetaId != aDef.MetaId)
		{
			return false;
		}
		if (Label != aDef.Label)
		{
			return false;
		}
		if (MultipleAllowed != aDef.MultipleAllowed)
		{
			return false;
		}
		if (FreeValueAllowed != aDef.FreeValueAllowed)
		{
			return false;
		}
		if (NotNull != aDef.NotNull)
		{
			return false;
		}
		if (DataType != aDef.DataType)
		{
			return false;
		}
		if (Unit != aDef.Unit)
		{
			return false;
		}
		// This is a lifted comparison: two null lengths match, and a null against a value does
		// not.
		if (Length != (int?)aDef.Length)
		{
			return false;
		}
		return true;
	}

	/* Implementation of IAttributeDef */

	public bool IsVisible { get; set; }

	public string DefaultValue { get; set; }

	public string DefinitionName { get; set; }

	IDefinition IAttributeDef.Definition
	{
		get
		{
			return Definition;
		}
	}

	IList<IAttributeMember> IAttributeDef.AttributeMembers
	{
		get
		{
			throw new System.NotSupportedException();
		}
	}

	IList<IAlternativeDef> IAttributeDef.AlternativeDefs
	{
		get
		{
			// A new list is built on each read, so adding to it does not change the cached
			// AlternativeDefs.
			return (from altDef in AlternativeDefs
					select (IAlternativeDef)altDef).ToList();
		}
	}

	IList<IAttributeMember> IAttributeDef.ControlAttributeMembers
	{
		get
		{
			throw new System.NotSupportedException();
		}
	}
}
