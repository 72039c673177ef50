/*
 * Represents the link between an attribute definition and an object definition, together with how
 * that attribute is presented for the object type. Scalar setters record edits in the shared dirty
 * state. Relation properties load lazily from the DbCache taken from the facade given to the
 * constructor, and keep what they load. Before an insert, missing foreign keys are copied from
 * linked entities, so those entities must already hold their keys, which SaveOrderNo 4 arranges.
 * Updates and deletes find the row by the ObjectDefId and AttributeDefId pair. The explicit
 * interface members connect and disconnect alternative definitions and keep both sides of those
 * links in step.
 */
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;
using Zentafen.Db.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.DataAccess.Entities
{
    /// <summary> Binds an attribute def to an object def, and also holds information about where the attribute should
    /// be positioned in a presentation context </summary>
    public class AttributeMember : Base, IAttributeMember
    {
        /// <summary>
        /// The backing fields are hidden from the debugger because each one is shown through its
        /// public property; the id, order, flag and value fields also drive the dirty tracking in
        /// the setters.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _attributeMemberId;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _objectDefId;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _attributeDefId;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private short _attributeOrder;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isVisible;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _defaultValue;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? _controlAttributeId;

        /// <summary>
        /// Cached related entities. Null means not loaded or not linked yet, and the matching
        /// property then fills the field from the cache on its next read.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObjectDef _objectDef;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private AttributeDef _attributeDef;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private AttributeDef _controlAttributeDef;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<AlternativeMember> _alternativeMembers;

        public AttributeMember(DbaFacade dbFacade)
        {
            // Only the cache is captured; every id starts at 0, so HavePrimaryKey is false until a
            // key is assigned.
            _DbCache = dbFacade.GetDbCache();
        }

        DbCache _DbCache;

        private DbCache DbCache {
            get { return _DbCache; }
        }

        // Public properties ----------------  
        /// <summary> Identifier. Is the primary key in the database.</summary>
        public int AttributeMemberId
        {
            get { return _attributeMemberId; }
            set
            {
                // A change moves the state from Unmodified to Changed and nothing else; any other
                // dirty state is kept, and assigning the current value leaves the state alone.
                // Every scalar setter below follows this rule.
                if (_attributeMemberId != value && _dirtyState == DirtyState.Unmodified)
                    _dirtyState = DirtyState.Changed;
                _attributeMemberId = value;
            }
        }
        ///<summary>  Identifier for the objectdef </summary>
        public int ObjectDefId
        {
            get { return _objectDefId; }
            set
            {
                if (_objectDefId != value && _dirtyState == DirtyState.Unmodified)
                    _dirtyState = DirtyState.Changed;
                _objectDefId = value;
            }
        }
        ///<summary>  Identifier for the attributedef </summary>
        public int AttributeDefId
        {
            get { return _attributeDefId; }
            set
            {
                if (_attributeDefId != value && _dirtyState == DirtyState.Unmodified)
                    _dirtyState = DirtyState.Changed;
                _attributeDefId = value;
            }
        }
        ///<summary>  The order in which the attribute is presented in an application in the context of an object type </summary>
        public short AttributeOrder
        {
            get { return _attributeOrder; }
            set
            {
                if (_attributeOrder != value && _dirtyState == DirtyState.Unmodified)
                    _dirtyState = DirtyState.Changed;
                _attributeOrder = value;
            }
        }
        ///<summary>  Should an attribute of this type be presented in an application in the context of an object type </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value && _dirtyState == DirtyState.Unmodified)
                    _dirtyState = DirtyState.Changed;
                _isVisible = value;
            }
        }
        ///<summary>  A default value for the attribute in the context of an object type. Can be used in an application to set a default value of an attribute when an object is created.</summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                // String inequality is by value, so null and an empty string count as different
                // and mark the member Changed.
                if (_defaultValue != value && _dirtyState == DirtyState.Unmodified)
                    _dirtyState = DirtyState.Changed;
                _defaultValue = value;
            }
        }
        ///<summary>  Identifier for attributedef that controls if the attribute in this context should be enabled for setting value.  Used by presentation layer clients: if the attributemember's control attribute has no value, then the presentation layer will not allow the user to set a value for the attribute member's attribute in its context.                                                                               </summary>
        public int? ControlAttributeId
        {
            get { return _controlAttributeId; }
            set
            {
                // Nullable comparison: going from null to 5, or from 5 to null, counts as a
                // change, while null to null does not.
                if (_controlAttributeId != value && _dirtyState == DirtyState.Unmodified)
                    _dirtyState = DirtyState.Changed;
                _controlAttributeId = value;
            }
        }


        #region Entity relations

        /// <summary> One-to-one: The objectdef belonging to objectoffering </summary>
        public ObjectDef ObjectDef
        {
            get
            {
                // Loaded once, by ObjectDefId. Changing ObjectDefId later does not refresh an
                // ObjectDef that was already loaded.
                if (_objectDef == null)
                    _objectDef = DbCache.GetObjectDef(ObjectDefId);

                return _objectDef;
            }
            set
            {
                _objectDef = value;
            }
        }

        /// <summary> One-to-one: The attributeDef belonging to attributeMember</summary>
        public AttributeDef AttributeDef
        {
            get
            {
                // Like ObjectDef, this is read once by AttributeDefId and is not refreshed if the
                // id changes afterwards.
                if (_attributeDef == null)
                    _attributeDef = DbCache.GetAttributeDef(AttributeDefId);

                return _attributeDef;
            }
            set
            {
                _attributeDef = value;
            }
        }

        /// <summary> One-to-one: The controlling attributeDef for this attributeMember (instance that can disable this attributeMember have no value)</summary>
        public AttributeDef ControlAttributeDef
        {
            get
            {
                if (_controlAttributeDef == null)
                {
                    // With no ControlAttributeId nothing is loaded and the field stays null, so
                    // the check runs again on every read. Assigning this property does not change
                    // ControlAttributeId; the id is only copied from it in CreateInsertCommand.
                    if (ControlAttributeId != null)
                        _controlAttributeDef = DbCache.GetAttributeDef((int)ControlAttributeId);
                }

                return _controlAttributeDef;
            }
            set
            {
                _controlAttributeDef = value;
            }
        }

        /// <summary> One-to-many: List alternativeMembers corresponding to attributeMember</summary>
        public List<AlternativeMember> AlternativeMembers
        {
            get
            {
                // Loaded by AttributeMemberId, so a member without a key looks up id 0. The
                // returned list is the cached field itself, which ConnectAlternativeDef and
                // DisconnectAlternativeDef change in place.
                if (_alternativeMembers == null)
                    _alternativeMembers = DbCache.ListAlternativeMembers(AttributeMemberId).Values.ToList();

                return _alternativeMembers;
            }
            set
            {
                _alternativeMembers = value;
            }
        }
        #endregion

        /// <summary>
        /// Example: a visible alternative whose Selection is alternative def S of attribute def 7
        /// is returned only when obj has an attribute for MetaId 7 whose value is set to S. Hidden
        /// alternatives are never returned, and the result keeps the order of AlternativeMembers.
        /// </summary>
        public virtual IList<AlternativeMember> GetAvailableAlternatives(Object obj)
        {
            // Alternatives without a selection are always available; the others are dependent on the value of the alternative control def attribute.

            List<AlternativeMember> availableAlternatives = new List<AlternativeMember>();

            var alternatives = from altMember in AlternativeMembers
                               where altMember.IsVisible
                               select altMember;

            foreach (AlternativeMember alternativeMember in alternatives)
            {
                if (alternativeMember.Selection == null)
                {
                    availableAlternatives.Add(alternativeMember);
                }
                else
                {
                    // A null obj gives a null attribute, so every alternative with a Selection is
                    // left out and only those without one remain.
                    Attribute a = obj?.GetAttribute(alternativeMember.Selection.AttributeDef.MetaId);
                    if (a != null && a.IsValueSetToAlternative(alternativeMember.Selection))
                        availableAlternatives.Add(alternativeMember);
                }
            }

            return availableAlternatives;
        }
        #region Internal

        internal override object PrimaryKey
        {
            get
            {
                return AttributeMemberId;
            }
            set
            {
                // The cast needs a boxed int. SignalReceivedKey runs after the store, so it sees
                // the new id.
                AttributeMemberId = (int)value;
                SignalReceivedKey(AttributeMemberId, this);
            }
        }

        internal override int SaveOrderNo
        {
            get
            {
                // Save ControlAttributeDef (and thus AttributeDef) before AttributeMember
                // Save AttributeDef before AttributeMember
                // Save ObjectDef before AttributeMember
                return 4;
            }
        }

        internal override int DeleteOrderNo
        {
            get
            {
                return 2;
            }
        }

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // Reading ObjectDef here triggers its lazy lookup when nothing was linked. A linked
            // ObjectDef has to be saved first so its MetaId is set, which the save order provides.
            if (ObjectDefId == 0 && ObjectDef != null)
                ObjectDefId = ObjectDef.MetaId;

            if (AttributeDefId == 0 && AttributeDef != null)
                AttributeDefId = AttributeDef.MetaId;

            // This runs when the id is null or 0; the id is then filled from
            // ControlAttributeDef.
            if ((ControlAttributeId ?? 0) == 0 && ControlAttributeDef != null)
                ControlAttributeId = ControlAttributeDef.MetaId;

            // No AttributeMemberId is sent. A null DefaultValue or ControlAttributeId is passed as
            // DBNull, so the column stores SQL NULL.
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.InsertIntoAttributeMember);

            command.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, ObjectDefId));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.Int32, AttributeDefId));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", System.Data.DbType.Int16, AttributeOrder));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", System.Data.DbType.Boolean, IsVisible));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", System.Data.DbType.String, (object)DefaultValue ?? System.DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", System.Data.DbType.Int32, (object)ControlAttributeId ?? System.DBNull.Value));

            return command;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            // Rows are matched on the ObjectDefId and AttributeDefId pair, not on
            // AttributeMemberId, so only the four presentation columns change and an update cannot
            // move the member to a different pair.
            ReliableNpgsqlCommand command = connection.CreateDbCommand(
                  "UPDATE \"AttributeMember\" SET " +
                  "\"AttributeOrder\" = @p1, " +
                  "\"IsVisible\" = @p2, " +
                  "\"DefaultValue\" = @p3, " +
                  "\"ControlAttributeId\" = @p4 " +
                  "WHERE \"ObjectDefId\" = @p5 " +
                  "AND \"AttributeDefId\" = @p6;"
                  );

            command.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int16, AttributeOrder));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.Boolean, IsVisible));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", System.Data.DbType.String, (object)DefaultValue ?? System.DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", System.Data.DbType.Int32, (object)ControlAttributeId ?? System.DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", System.Data.DbType.Int32, ObjectDefId));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", System.Data.DbType.Int32, AttributeDefId));
            return command;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            // Deletion also uses the ObjectDefId and AttributeDefId pair, so both ids must hold
            // the stored values when this command is built.
            ReliableNpgsqlCommand command = connection.CreateDbCommand(
                  "DELETE FROM \"AttributeMember\" WHERE \"ObjectDefId\" = @p1 AND \"AttributeDefId\" = @p2"
                  );
            command.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, ObjectDefId));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.Int32, AttributeDefId));
            return command;
        }

        internal override void Hydrate()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Transformation

        public override void UpdateBaseObject(Base baseObj)
        {
            // Not needed
        }


        /// <summary> Checks whether the object has a primary key. A part of a graph that has no primary key corresponds to an object that does not exist in the database.
        /// The os is what determines in a graph save operation if the DTO's that are passed in should be inserted or deleted.
        /// </summary>

        public override bool HavePrimaryKey
        {
            get
            {
                // Ids are positive once assigned; the 0 set at construction marks a member that is
                // not yet in the database.
                return AttributeMemberId > 0;
            }
        }
        #endregion

        #region Implementation of IAttributeMember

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
                // A null value is stored as null; any implementation other than AttributeDef
                // throws InvalidCastException.
                ControlAttributeDef = (AttributeDef)value; 
            }
        }

        IList<IAlternativeMember> IAttributeMember.AlternativeMembers
        {
            get
            {
                return AlternativeMembers.Select(am => (IAlternativeMember)am).ToList();
            }
        }

        IAlternativeMember IAttributeMember.ConnectAlternativeDef(IAlternativeDef alternativeDef)
        {
            // Only alternatives of this member's own AttributeDef may be connected. The cast below
            // depends on this check passing for an AlternativeDef instance.
            if (!AttributeDef.AlternativeDefs.Contains(alternativeDef))
            {
                throw new InvalidOperationException("Cannot connect an AlternativeDef not associated with selected AttributeDef");
            }

            AlternativeMember alternativeMember = new AlternativeMember(DbCache.GetDbaFacade());
            alternativeMember.AlternativeDef = (AlternativeDef)alternativeDef;
            // Both directions are linked: the new member goes into the definition's list and into
            // AlternativeMembers, which is loaded from the cache first if it was not yet read.
            alternativeDef.AlternativeMembersByAlternativeDef.Add(alternativeMember);

            alternativeMember.AttributeMember = this;
            AlternativeMembers.Add(alternativeMember);
            return alternativeMember;
        }

        void IAttributeMember.DisconnectAlternativeDef(IAlternativeDef alternativeDef)
        {
            if (!AttributeDef.AlternativeDefs.Contains(alternativeDef))
            {
                throw new InvalidOperationException("Cannot disconnect an AlternativeDef not associated with selected AttributeDef");
            }

            // Single throws when no alternative member, or more than one, uses this definition, so
            // disconnecting a definition that was never connected fails here.
            AlternativeMember alternativeMember = AlternativeMembers.Single(p => p.AlternativeDef == alternativeDef);

            alternativeMember.AlternativeDef.AlternativeMembersByAlternativeDef.Remove(alternativeMember);
            // The Selection link is cleared on both sides so the removed member is not left in the
            // selected definition's list.
            if (alternativeMember.Selection != null)
            {
                alternativeMember.Selection.AlternativeMembersBySelection.Remove(alternativeMember);
                alternativeMember.Selection = null;
            }

            AlternativeMembers.Remove(alternativeMember);
        }

        IList<IAlternativeMember> IAttributeMember.GetAvailableAlternatives(IObject obj)
        {
            // An IObject that is not an Object becomes null, and only alternatives with no
            // Selection are then returned.
            return GetAvailableAlternatives(obj as Object).Select(am => (IAlternativeMember)am).ToList();
        }

        bool IAttributeMember.IsDisabledByControlAttribute(IObject obj)
        {
            // No control definition means the member is never disabled. A missing control
            // attribute disables it, and so does one that is present but has no value.
            if (ControlAttributeDef == null)
                return false;

            IAttribute attr = obj.GetAttribute(ControlAttributeDef.MetaId, AttributeHandling.ReturnNull);

            if (attr == null)
                return true;

            return !attr.HasValue;
        }
        #endregion

        /// <summary>
        /// Compares only the stored column values, not the loaded related entities.
        /// </summary>
        public virtual bool IsEqual(IAttributeMember am)
        {
            if (am == null)
                return false;

            if (AttributeMemberId != am.AttributeMemberId)
                return false;

            if (ObjectDefId != am.ObjectDefId)
                return false;

            if (AttributeDefId != am.AttributeDefId)
                return false;

            if (AttributeOrder != am.AttributeOrder)
                return false;

            if (IsVisible != am.IsVisible)
                return false;

            if (DefaultValue != am.DefaultValue)
                return false;

            // ControlAttributeId makes the result false only when both sides have an id and the
            // ids differ; if either side is null the ids count as matching, so null compared with
            // 5 returns true.
            if (ControlAttributeId != null)
            {
                if (am.ControlAttributeId != null)
                {
                    if (((int)ControlAttributeId) != ((int)am.ControlAttributeId))
                        return false;
                }
            }

            return true;
        }
    }
}
