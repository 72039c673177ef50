using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;
using Zentafen.Db.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.DataAccess.Entities
{
    /// <summary> An zentafen attribute definition </summary>
    public class AttributeDef : Base, IAttributeDef
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Definition _definition;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<Attribute> _attributes;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<AttributeMember> _attributeMember;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<AlternativeDef> _alternativeDefs;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<AttributeMember> _controlAttributeMembers;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<Counter> _counters;

        /// <summary>
        /// The facade is only used to fetch the cache. Every lazy relation below reads from that
        /// cache, so an instance built this way loads nothing until a relation is first read.
        /// </summary>
        public AttributeDef(DbaFacade dbFacade)
        {
            _DbCache = dbFacade.GetDbCache();
        }

        /// <summary>
        /// Builds a new definition that is mandatory and text-typed by default. MetaId stays 0, so
        /// HavePrimaryKey is false and a graph save treats it as a new row.
        /// </summary>
        public AttributeDef(DbaFacade dbFacade, string label)
        {
            _DbCache = dbFacade.GetDbCache();
            Label = label; 
            NotNull = true;
            // DataType holds the enum member name, so the ZentafenDataType property can parse it
            // back with Enum.Parse.
            DataType = ZentafenDataType.Text.ToString();
        }

        DbCache _DbCache;

        private DbCache DbCache {
            get { return _DbCache; }
        }

        // Public properties ---------------- 
        /// <summary> Identifier </summary>
        public int MetaId { get; set; }
        /// <summary> Attribute name</summary>
        public string Label { get; set; }
        /// <summary> Can the attribute have multiple values? </summary>
        public bool MultipleAllowed { get; set; }
        /// <summary> Is a value other than on of the attribute's PossibleValues allowed when setting the attribute </summary> 
        public bool FreeValueAllowed { get; set; }
        /// <summary> Is at least one attribute needed? </summary> 
        public bool NotNull { get; set; }
        /// <summary> The attribute's underlying data type, see enum ZentafenDataType</summary> 
        public string DataType { get; set; }
        /// <summary> A unit e.g. cm </summary>
        public string Unit { get; set; }
        /// <summary> Measurement (only relevant for text values) </summary>
        public short? Length { get; set; }



        #region Entity relations

        /// <summary> One-to-one: The definition the attribute belongs to </summary>
        public Definition Definition
        {
            // Loaded on first read and then kept. If the cache returns null, the lookup runs again
            // on every read.
            get
            {
                if (_definition == null)
                    _definition = DbCache.GetDefinition(MetaId);

                return _definition;
            }
            set
            {
                _definition = value;
            }
        }


        /// <summary> One-to-many: A list of attributes corresponding to attributeDef</summary>
        public List<Attribute> Attributes
        {
            // Each lazy list is cached after its first load. Later database changes are not seen
            // until the setter replaces the list or sets it to null.
            get
            {
                if (_attributes == null)
                    _attributes = DbCache.ListAttributes(MetaId);

                return _attributes;
            }
            set
            {
                _attributes = value;
            }
        }

        /// <summary> One-to-many: A list of attribute members corresponding to attributeDef</summary>
        public List<AttributeMember> AttributeMembers
        {
            get
            {
                // Only the values are kept, so the order of the list follows the enumeration order
                // of the dictionary the cache returns.
                if (_attributeMember == null)
                    _attributeMember = DbCache.AttributeMembers(MetaId).Values.ToList();

                return _attributeMember;
            }
            set
            {
                _attributeMember = value;
            }
        }

        /// <summary> One-to-many: The alternativeDefs belonging to the selected Attribute Definition </summary
        public List<AlternativeDef> AlternativeDefs
        {
            get
            {
                // Filters every alternative def in the cache on each first load. The result is
                // empty, not null, when none refer to this MetaId.
                if (_alternativeDefs == null)
                    _alternativeDefs = DbCache.ListAlternativeDefs().Values.Where(a => a.AttributeDefId == MetaId).ToList();

                return _alternativeDefs;
            }
            set
            {
                _alternativeDefs = value;
            }
        }


        /// <summary> One-to-many: The attribute members corresponding to the selected attribute def that points to this attribute def as control attribute </summary
        public List<AttributeMember> ControlAttributeMembers
        {
            get
            {
                // These are members of other object types whose enabling depends on this
                // definition. It is the reverse of AttributeMember.ControlAttributeId.
                if (_controlAttributeMembers == null)
                    _controlAttributeMembers = DbCache.ListAttributeMembers().Values.Where(am => am.ControlAttributeId == MetaId).ToList();

                return _controlAttributeMembers;
            }
            set
            {
                _controlAttributeMembers = value;
            }
        }

        /// <summary>  One-to-many: Counters for the attribute definition </summary>
        public List<Counter> Counters
        {
            get
            {
                // Always a one-element list holding whatever GetCounter returns for MetaId,
                // including null if the cache has no counter.
                _counters ??= new List<Counter> { DbCache.GetCounter(MetaId) };
                return _counters;
            }
            set
            {
                _counters = value;
            }
        }

        #endregion

        #region Convenience properties

        /// <summary> Convenience property for accessing the datatype as an ZentafenDataType enum </summary>
        public virtual ZentafenDataType ZentafenDataType
        {
            get
            {
                // Case-sensitive parse. It throws if DataType is null or not an exact member name,
                // such as a public name or a value in a different case.
                return (ZentafenDataType)Enum.Parse(typeof(ZentafenDataType), DataType);
            }
            set
            {
                DataType = value.ToString();
            }
        }

        /// <summary> Convenience property for accessing the datatype's public name </summary>
        public virtual string PublicNameDataType
        {
            get
            {
                // Unlike the ZentafenDataType property, this parse ignores case, so a value in a
                // different case still resolves here.
                return ((ZentafenDataType)Enum.Parse(typeof(ZentafenDataType), DataType, true)).PublicName();
            }
            set
            {
                // Converts the display name back to the enum and stores it through
                // ZentafenDataType, so DataType always ends up holding the member name.
                ZentafenDataType datatype = IntrasisDataTypeExtensions.IntrasisDataTypeFromPublicName(value, true);
                ZentafenDataType = datatype;
            }
        }
        #endregion


        /// <summary> Checks dependent properties to see if aDef equals the Attribute definition
        /// </summary>
        /// <param name="aDef">If aDef is null, the return value is false.</param>
        public bool IsEqual(IAttributeDef aDef)
        {
            // Compares only scalar columns. Lazy relations are never read here, so a comparison
            // does not trigger any cache loads.
            if (aDef == null)
                return false;

            if (MetaId != aDef.MetaId)
                return false;

            if (Label != aDef.Label)
                return false;

            if (MultipleAllowed != aDef.MultipleAllowed)
                return false;

            if (FreeValueAllowed != aDef.FreeValueAllowed)
                return false;

            if (NotNull != aDef.NotNull)
                return false;

            if (DataType != aDef.DataType)
                return false;

            if (Unit != aDef.Unit)
                return false;

            if (Length != aDef.Length)
                return false;

            return true;
        }

        #region Implementation of IAttributeDef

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
                // Returns a new list on each call. Adding to or removing from it does not change
                // the cached relation.
                return AttributeMembers.Select(am => (IAttributeMember)am).ToList();
            }
        }

        IList<IAlternativeDef> IAttributeDef.AlternativeDefs
        {
            get
            {
                return AlternativeDefs.Select(altDef => (IAlternativeDef)altDef).ToList();
            }
        }

        IList<IAttributeMember> IAttributeDef.ControlAttributeMembers
        {
            get
            {
                return ControlAttributeMembers.Select(am => (IAttributeMember)am).ToList();
            }
        }
        #endregion
        #region Internal

        /// <summary>
        /// Setting the key after an insert also reports the new key through SignalReceivedKey, so
        /// other objects that wait for it can pick it up.
        /// </summary>
        internal override object PrimaryKey
        {
            get
            {
                return MetaId;
            }
            set
            {
                // The value must be a boxed int; any other boxed numeric type makes this cast
                // throw.
                MetaId = (int)value;
                SignalReceivedKey(MetaId, this);
                UpdateAttributeIdOnSubObjects();
            }
        }

        private void UpdateAttributeIdOnSubObjects()
        {
        }

        /// <summary>
        /// 0 places attribute defs first in the save order, ahead of AttributeMember (4), whose
        /// rows refer to this MetaId.
        /// </summary>
        internal override int SaveOrderNo
        {
            get
            {
                return 0;
            }
        }

        internal override int DeleteOrderNo
        {
            get
            {
                return 0;
            }
        }

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The Definition gets its key when it is inserted, after it was linked here.
            if (MetaId == 0 && _definition != null) MetaId = _definition.MetaId;
            // The parameter numbers must match the placeholders in the InsertIntoAttributeDef
            // resource text. MetaId is sent explicitly as @p1.
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.InsertIntoAttributeDef);

            command.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, MetaId));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.String, Label));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", System.Data.DbType.Boolean, MultipleAllowed));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", System.Data.DbType.Boolean, FreeValueAllowed));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", System.Data.DbType.Boolean, NotNull));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", System.Data.DbType.String, DataType));
            // A null Unit or Length is sent as DBNull so the column is stored as SQL NULL.
            command.Parameters.Add(DbUtils.CreateParameter("@p7", System.Data.DbType.String, (object)Unit ?? System.DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p8", System.Data.DbType.Int16, (object)Length ?? System.DBNull.Value));
            
            return command;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            // The parameter numbers are shifted compared with the insert. MetaId is last (@p8) and
            // is used by the statement's filter, so the numbering must follow the
            // UpdateAttributeDef resource text.
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.UpdateAttributeDef);

            command.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.String, Label));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.Boolean, MultipleAllowed));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", System.Data.DbType.Boolean, FreeValueAllowed));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", System.Data.DbType.Boolean, NotNull));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", System.Data.DbType.String, DataType));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", System.Data.DbType.String, (object)Unit ?? System.DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p7", System.Data.DbType.Int16, (object)Length ?? System.DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p8", System.Data.DbType.Int32, MetaId));

            return command;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            ReliableNpgsqlCommand command = connection.CreateDbCommand("DELETE FROM \"AttributeDef\" WHERE \"MetaId\" = @p1;");
            command.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, MetaId));
            return command;
        }

        /// <summary>
        /// Loads only the definition eagerly. The list relations stay lazy.
        /// </summary>
        internal override void Hydrate()
        {
            _definition = DbCache.GetDefinition(MetaId);
        }

        #endregion

        #region Transformation

        public override void UpdateBaseObject(Base baseObj)
        {
        }


        /// <summary> Checks whether the object has a primary key. A part of a graph that has no primary key corresponds to an object that does not exist in the database.
        /// The os is what determines in a graph save operation if the DTO's that are passed in should be inserted or deleted.
        /// </summary>

        public override bool HavePrimaryKey
        {
            get
            {
                // Zero or a negative id means the row has not been stored yet.
                return MetaId > 0;
            }
        }
        #endregion

    }
}
