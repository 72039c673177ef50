/*
 * Places one attribute definition in an object definition, with an order, visibility, default
 * value and an optional controlling attribute. The related ObjectDef, AttributeDef, control
 * definition and alternative members are loaded from DbCache by their ids on first read and held
 * until a setter replaces them. ConnectAlternativeDef and DisconnectAlternativeDef keep both sides
 * of the member-to-alternative link in step. IsDisabledByControlAttribute decides, for a given
 * object, whether the control attribute switches this member off.
 */
namespace Zentafen.Core.Db.Entities;

using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zentafen.Core.Db.Data;

public class AttributeMember : IAttributeMember
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ObjectDef _objectDef;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AttributeDef _attributeDef;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AttributeDef _controlAttributeDef;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<AlternativeMember> _alternativeMembers;

	public int AttributeMemberId { get; set; }

	public int ObjectDefId { get; set; }

	public int AttributeDefId { get; set; }

	public short AttributeOrder { get; set; }

	public bool IsVisible { get; set; }

	public string DefaultValue { get; set; }

	public int? ControlAttributeId { get; set; }

	public ObjectDef ObjectDef
	{
		get
		{
			return _objectDef ?? (_objectDef = DbCache.GetObjectDef(ObjectDefId));
		}
		set
		{
			_objectDef = value;
		}
	}

	public AttributeDef AttributeDef
	{
		get
		{
			return _attributeDef ?? (_attributeDef = DbCache.GetAttributeDef(AttributeDefId));
		}
		set
		{
			_attributeDef = value;
		}
	}

	public AttributeDef ControlAttributeDef
	{
		get
		{
			// With no ControlAttributeId there is nothing to load, and the getter returns the
			// stored field, which stays null unless it was set.
			if (_controlAttributeDef == null && ControlAttributeId.HasValue)
			{
				_controlAttributeDef = DbCache.GetAttributeDef(ControlAttributeId.Value);
			}
			return _controlAttributeDef;
		}
		set
		{
			_controlAttributeDef = value;
		}
	}

	public List<AlternativeMember> AlternativeMembers
	{
		get
		{
			return _alternativeMembers ?? (_alternativeMembers = DbCache.ListAlternativeMembers(AttributeMemberId).Values.ToList());
		}
		set
		{
			_alternativeMembers = value;
		}
	}

	IObjectDef IAttributeMember.ObjectDef
	{
		get
		{
			return ObjectDef;
		}
	}

	IAttributeDef IAttributeMember.AttributeDef
	{
		get
		{
			return AttributeDef;
		}
	}

	IAttributeDef IAttributeMember.ControlAttributeDef
	{
		get
		{
			return ControlAttributeDef;
		}
		set
		{
			ControlAttributeDef = (AttributeDef)value;
		}
	}

	IList<IAlternativeMember> IAttributeMember.AlternativeMembers
	{
		get
		{
			return (from am in AlternativeMembers
					select (IAlternativeMember)am).ToList();
		}
	}

	IAlternativeMember IAttributeMember.ConnectAlternativeDef(IAlternativeDef alternativeDef)
	{
		// Only alternatives that belong to this member's attribute definition may be linked. The
		// check loads AttributeDef and its AlternativeDefs from the cache if needed.
		if (!AttributeDef.AlternativeDefs.Contains(alternativeDef))
		{
			throw new System.InvalidOperationException("Cannot connect an AlternativeDef not associated with selected AttributeDef");
		}
		// The new member is linked both ways, to the definition's member list and to this member's
		// list. No duplicate check is made here, and Disconnect expects exactly one member per
		// definition.
		var am = new AlternativeMember();
		am.AlternativeDef = (AlternativeDef)alternativeDef;
		alternativeDef.AlternativeMembersByAlternativeDef.Add(am);
		am.AttributeMember = this;
		AlternativeMembers.Add(am);
		return am;
	}

	void IAttributeMember.DisconnectAlternativeDef(IAlternativeDef alternativeDef)
	{
		if (!AttributeDef.AlternativeDefs.Contains(alternativeDef))
		{
			throw new System.InvalidOperationException("Cannot disconnect an AlternativeDef not associated with selected AttributeDef");
		}
		// Matches by reference. Single throws when no member, or more than one, points at this
		// definition.
		var alternativeMember = AlternativeMembers.Single((AlternativeMember p) => (object)p.AlternativeDef == (object)alternativeDef);
		alternativeMember.AlternativeDef.AlternativeMembersByAlternativeDef.Remove(alternativeMember);
		// The member is also detached from any selection that lists it, so no collection still
		// holds it after removal.
		if (alternativeMember.Selection != null)
		{
			alternativeMember.Selection.AlternativeMembersBySelection.Remove(alternativeMember);
			alternativeMember.Selection = null;
		}
		AlternativeMembers.Remove(alternativeMember);
	}

	IList<IAlternativeMember> IAttributeMember.GetAvailableAlternatives(IObject obj)
	{
		return null;
	}

	bool IAttributeMember.IsDisabledByControlAttribute(IObject obj)
	{
		// Without a control definition the member is never disabled.
		if (ControlAttributeDef == null)
		{
			return false;
		}
		IAttribute controlAttribute = obj.GetAttribute(ControlAttributeDef.MetaId, AttributeHandling.DoNotCreate);
		if (controlAttribute == null)
		{
			// A missing control attribute counts as disabled. A present one disables when it has no
			// value.
			return true;
		}
		return !controlAttribute.HasValue;
	}

	public virtual bool IsEqual(IAttributeMember am)
	{
		if (am == null)
		{
			return false;
		}
		if (AttributeMemberId != am.AttributeMemberId)
		{
			return false;
		}
		if (ObjectDefId != am.ObjectDefId)
		{
			return false;
		}
		if (AttributeDefId != am.AttributeDefId)
		{
			return false;
		}
		if (AttributeOrder != am.AttributeOrder)
		{
			return false;
		}
		if (IsVisible != am.IsVisible)
		{
			return false;
		}
		if (DefaultValue != am.DefaultValue)
		{
			return false;
		}
		// ControlAttributeId is compared only when both sides have a value, so a null on either
		// side does not make the members differ.
		if (ControlAttributeId.HasValue && am.ControlAttributeId.HasValue && ControlAttributeId.Value != am.ControlAttributeId.Value)
		{
			return false;
		}
		return true;
	}
}
