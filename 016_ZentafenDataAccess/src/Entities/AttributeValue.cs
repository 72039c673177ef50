/*
 * Holds one text value with its unit for an attribute, tracks whether it has changed since it was
 * loaded, and builds the parameterized insert, update and delete commands that persist it. Setting
 * Value or Unit moves an Unchanged entity to Changed. The owning Attribute is loaded lazily from
 * the cache that the facade supplies at construction. After an insert, the PrimaryKey setter
 * stores the generated id and raises ReceivedKey so subscribers see the new key.
 */
using System;
using Zentafen.Db.Common;
using Zentafen.DataAccess.Properties;
namespace Zentafen.DataAccess.Entities
{
    public class AttributeValue : Base, IAttributeValue
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _value = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _unit = null;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Attribute _attribute = null;

        /// <summary>
        /// The cache is taken once here; both the lazy Attribute getter and Hydrate read from it
        /// later.
        /// </summary>
        public AttributeValue(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        /// <summary>
        /// Compares the two ids, then Value and Unit, using ordinal string equality. A null
        /// argument gives false. Dirty state is ignored, so a Changed copy and an Unchanged copy
        /// with the same fields count as equal.
        /// </summary>
        public virtual bool IsEqual(IAttributeValue av)
        {
            if (av == null) return false;
            if (AttributeValueId != av.AttributeValueId) return false;
            if (AttributeId != av.AttributeId) return false;
            if (this.Value != av.Value) return false;
            if (this.Unit != av.Unit) return false;

            return true;
        }

        public virtual bool Equals(object inAttrValue)
        {
            // A null argument passes through the cast and reaches IsEqual, which returns false.
            return IsEqual((IAttributeValue)inAttrValue);
        }

        private DbCache DbCache {get;}

        public int AttributeValueId {get; set;}
        public int AttributeId {get; set;}
        public string Value
        {
            get => _value;
            set
            {
                // Only Unchanged becomes Changed. New, Deleted and DontSave are kept, so a new row
                // is still inserted and a deleted one still deleted. Assigning an equal string
                // leaves the state as it is.
                if(_value != value && _dirtyState == DirtyState.Unchanged) _dirtyState = DirtyState.Changed;
                _value = value;
            }
        }
        public string Unit
        {
            get => _unit;
            set
            {
                if(_unit != value && _dirtyState == DirtyState.Unchanged) _dirtyState = DirtyState.Changed;
                _unit = value;
            }
        }

        public Attribute Attribute
        {
            // The first read caches the looked-up attribute. Changing AttributeId afterwards does
            // not refresh an attribute that is already loaded.
            get => _attribute ?? (_attribute = DbCache.GetAttribute(AttributeId));
            internal set => _attribute = value;
        }

        /// <summary>
        /// Example: Value "12" and Unit "kg" give "12 kg". A null Unit gives "12 " with a trailing
        /// space, because null concatenates as empty.
        /// </summary>
        public string ValueWithUnit => Value + " " + Unit;
        /// <summary>
        /// Assigning an IAttribute that is not this library's Attribute stores null, because the as
        /// cast yields null.
        /// </summary>
        IAttribute IAttributeValue.Attribute { get => Attribute; set => Attribute = value as Attribute; }

        internal override object PrimaryKey 
        { 
            get => AttributeValueId; 
            set
            {
                AttributeValueId = (int)value; // Only used when is inserted in the database
                // Raised after the field is set, so handlers that read the entity already see the
                // new id.
                SignalReceivedKey(AttributeValueId, this);
            }
        }

        internal override int SaveOrderNo => 2;
        internal override int DeleteOrderNo => 0;

        internal override Db.Common.Data.ReliableNpgsqlCommand CreateInsertCommand(
            Db.Common.Data.ReliableNpgsqlConnection connection)
        {
            // When no id was set directly, the id is copied from the linked Attribute. With no
            // attribute loaded yet, reading Attribute first asks the cache for id 0.
            if(AttributeId == 0)
            {
                if(Attribute != null) AttributeId = Attribute.AttributeId;
            }

            var npgsqlCommand = connection.CreateDbCommand(Resources.InsertIntoAttributeValue);
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, AttributeId));
            // Null strings are bound as DBNull so the column receives SQL NULL instead of failing
            // to bind.
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.String, Value ?? (object) DBNull.Value));
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p3", System.Data.DbType.String, Unit ?? (object) DBNull.Value));
            return npgsqlCommand;
        }

        internal override Db.Common.Data.ReliableNpgsqlCommand CreateUpdateCommand(Db.Common.Data.ReliableNpgsqlConnection connection)
        {
            var npgsqlCommand = connection.CreateDbCommand(Resources.UpdateAttributeValue);
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, AttributeId));
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.String, Value ?? (object) DBNull.Value));
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p3", System.Data.DbType.String, Unit ?? (object) DBNull.Value));
            // The row id is bound last, as @p4, after the three data parameters.
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p4", System.Data.DbType.Int32, AttributeValueId));
            return npgsqlCommand;
        }

        internal override Db.Common.Data.ReliableNpgsqlCommand CreateDeleteCommand(Db.Common.Data.ReliableNpgsqlConnection connection)
        {
            // Deletes the single row identified by this entity's own AttributeValueId.
            var npgsqlCommand = connection.CreateDbCommand("DELETE FROM \"AttributeValue\" WHERE \"AttributeValueId\" = @p1;");
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, AttributeValueId));
            return npgsqlCommand;
        }

        internal override void Hydrate()
        {
            // Loads the attribute eagerly, using the same lookup as the getter but without
            // returning it.
            if (_attribute == null) _attribute = DbCache.GetAttribute(AttributeId);
        }

        public override void UpdateBaseObject(Base baseObj)
        {
            
        }

        public override bool HavePrimaryKey => AttributeId > 0;
    }
}
