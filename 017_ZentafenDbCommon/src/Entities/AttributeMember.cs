/*
 * Links an attribute definition to an object definition, with an order, visibility, a default
 * value and an optional control attribute. Related definitions and alternative members are read
 * lazily from DbCache on first access and cached in private fields. Assigning a navigation
 * property replaces the cached value, and assigning null makes the next read reload it. Connecting
 * and disconnecting alternatives keep the member's AlternativeMembers list and the definition's
 * AlternativeMembersByAlternativeDef collection in step, and a disconnect also clears any
 * selection link. A control attribute, when set, decides for each object whether the member is
 * disabled.
 */
using Zentafen.Db.Common.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for sys_att_member. Attribute definition class holding meta information for a Reladiga object (IObject) attribute. 
    /// </summary>
    public class AttributeMember : IAttributeMember
    {
        #region Default properties
        
        public int AttributeMemberId { get; set; }		//	no 	Column Name: att_member_id
        public int ObjectDefId { get; set; }		//	no 	Column Name: obj_def_id
        public int AttributeDefId { get; set; }		//	no 	Column Name: attr_def_id
        public short AttributeOrder { get; set; }	//	no 	Column Name: att_order
        public bool IsVisible { get; set; }		//	no 	Column Name: visible
        public string DefaultValue { get; set; }		//	yes 	Column Name: default_value
        /// <summary>
        /// Null means no control attribute, so ControlAttributeDef stays null and
        /// IsDisabledByControlAttribute returns false.
        /// </summary>
        public int? ControlAttributeId { get; set; }	//	yes 	Column Name: control_attr_id

        #endregion Default properties


        #region Navigation properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _objectDef;
        /// <summary>
        /// Loaded by ObjectDefId on first read and then cached, so a later change to ObjectDefId
        /// does not refresh it, and assigning an entity does not change ObjectDefId.
        /// </summary>
        public ObjectDef ObjectDef { get => _objectDef ?? (_objectDef = DbCache.GetObjectDef(this.ObjectDefId)); set => _objectDef = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeDef _attributeDef;
        public AttributeDef AttributeDef { get => _attributeDef ?? (_attributeDef = DbCache.GetAttributeDef(this.AttributeDefId)); set => _attributeDef = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeDef _controlAttributeDef;

        public AttributeDef ControlAttributeDef
        {
            get
            {
                if (_controlAttributeDef == null)
                {
                    // Without an id the field stays null, so every read repeats this check instead
                    // of caching the missing value; assigning ControlAttributeDef does not update
                    // ControlAttributeId.
                    if (this.ControlAttributeId.HasValue)
                    {
                        _controlAttributeDef = DbCache.GetAttributeDef(ControlAttributeId.Value);
                    }
                }
                return _controlAttributeDef;
            }
            set => _controlAttributeDef = value;
        }






        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AlternativeMember> _alternativeMembers;
        public List<AlternativeMember> AlternativeMembers
        {
            // This cached list is the one that ConnectAlternativeDef and DisconnectAlternativeDef
            // add to and remove from.
            get => _alternativeMembers ?? (_alternativeMembers = DbCache.ListAlternativeMembers(this.AttributeMemberId).Values.ToList());
            set => _alternativeMembers = value;
        }

        #endregion Navigation properties



        IObjectDef IAttributeMember.ObjectDef => this.ObjectDef;
        IAttributeDef IAttributeMember.AttributeDef => this.AttributeDef;
        IAlternativeMember IAttributeMember.ConnectAlternativeDef(IAlternativeDef alternativeDef)
        {

            // The alternative must belong to this member's AttributeDef; on first use,
            // AttributeDef.AlternativeDefs filters all cached alternative definitions by the
            // definition's MetaId.
            if (!AttributeDef.AlternativeDefs.Contains(alternativeDef))
            {
                throw new InvalidOperationException("Cannot connect an AlternativeDef not associated with selected AttributeDef");
            }
            AlternativeMember newAlternativeMember = new AlternativeMember();
            newAlternativeMember.AlternativeDef = (AlternativeDef)alternativeDef;
            // Both sides are linked: the definition's back-collection here, and this member's list
            // below; reading AlternativeMembers first loads existing members from DbCache, so the
            // new member is appended to them.
            alternativeDef.AlternativeMembersByAlternativeDef.Add(newAlternativeMember);
            newAlternativeMember.AttributeMember = this;
            this.AlternativeMembers.Add(newAlternativeMember);
            return newAlternativeMember;
        }

        void IAttributeMember.DisconnectAlternativeDef(IAlternativeDef alternativeDef)
        {
            if (!AttributeDef.AlternativeDefs.Contains(alternativeDef))
            {
                throw new InvalidOperationException("Cannot disconnect an AlternativeDef not associated with selected AttributeDef");
            }
            // Single needs exactly one existing member that points at the definition, and throws
            // InvalidOperationException if there are none or several.
            var alternativeMemberToDel = this.AlternativeMembers.Single(p => p.AlternativeDef == alternativeDef);
            // The member is unlinked from the definition and from any selection before it leaves
            // this list, so no collection keeps a reference to it.
            alternativeMemberToDel.AlternativeDef.AlternativeMembersByAlternativeDef.Remove(alternativeMemberToDel);
            if (alternativeMemberToDel.Selection != null)
            {
                alternativeMemberToDel.Selection.AlternativeMembersBySelection.Remove(alternativeMemberToDel);
                alternativeMemberToDel.Selection = null;
            }
            AlternativeMembers.Remove(alternativeMemberToDel);
        }

        IList<IAlternativeMember> IAttributeMember.GetAvailableAlternatives(IObject obj)
        {
            return null;
        }

        /// <summary>
        /// ToList builds a new list on each read, so adding to or removing from the returned list
        /// does not change AlternativeMembers.
        /// </summary>
        IList<IAlternativeMember> IAttributeMember.AlternativeMembers => AlternativeMembers.Select(am => (IAlternativeMember)am).ToList();

        IAttributeDef IAttributeMember.ControlAttributeDef
        {
            get => ControlAttributeDef;
            set => ControlAttributeDef = (AttributeDef)value;
        }

        bool IAttributeMember.IsDisabledByControlAttribute(IObject obj)
        {

            // Without a control attribute the member is never disabled, whatever the object holds.
            if (ControlAttributeDef == null)
            {
                return false;
            }

            // A missing control attribute counts as disabled; when present, the member is disabled
            // exactly while the control attribute holds no value.
            var atr = obj.GetAttribute(ControlAttributeDef.MetaId, AttributeHandling.ReturnNull);
            if (atr == null)
            {
                return true;
            }
            return !atr.HasValue;
        }
        public virtual bool IsEqual(IAttributeMember am)
        {
            if (am == null)
            {
                return false;
            }
            if (this.AttributeMemberId != am.AttributeMemberId) { return false; }
            if (this.ObjectDefId != am.ObjectDefId) { return false; }
            if (this.AttributeDefId != am.AttributeDefId) { return false; }
            if (this.AttributeOrder != am.AttributeOrder) { return false; }
            if (this.IsVisible != am.IsVisible) { return false; }
            if (this.DefaultValue != am.DefaultValue) { return false; }
            if (this.ControlAttributeId.HasValue)
            {
                if (am.ControlAttributeId.HasValue)
                {
                    if (this.ControlAttributeId.Value != am.ControlAttributeId.Value)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
