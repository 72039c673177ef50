/*
 * Holds the binary content of one attribute, together with an optional reference and MIME type,
 * using AttributeId itself as its key. Setters move an Unchanged entity to Changed only when the
 * value really differs. The byte array is compared through Functions.ByteArrayCompare rather than
 * by reference. The owning Attribute is loaded lazily from the cache obtained at construction. The
 * insert, update and delete commands bind nulls as DBNull, and each one binds AttributeId.
 */
using System;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using Zentafen.DataAccess.Properties;

namespace Zentafen.DataAccess.Entities
{
    public class BinaryAttributeValue : Base, IBinaryAttributeValue
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _value = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _reference = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _mimeType = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Attribute _attribute= null;

        /// <summary>
        /// The cache taken here serves both the lazy Attribute getter and Hydrate.
        /// </summary>
        public BinaryAttributeValue(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        private DbCache DbCache { get; }

        public int AttributeId { get; set; }
        public byte[] Value
        {
            get => _value;
            set
            {
                // When ByteArrayCompare reports a match, neither the field nor the dirty state
                // changes, so the previous array instance is kept.
                if (Functions.ByteArrayCompare(_value, value)) return;

                _value = value;
                if (_dirtyState == DirtyState.Unchanged) _dirtyState = DirtyState.Changed;
            }
        }

        public string Reference
        {
            get => _reference;
            set
            {
                // Assigning an equal string leaves the state alone. New, Deleted and DontSave are
                // never turned into Changed.
                if (_reference != value && _dirtyState == DirtyState.Unchanged)
                    _dirtyState = DirtyState.Changed;
                _reference = value;
            }
        }

        public string MimeType
        {
            get => _mimeType;
            set
            {
                if (_mimeType != value && _dirtyState == DirtyState.Unchanged)
                    _dirtyState = DirtyState.Changed;
                _mimeType = value;
            }
        }

        public Attribute Attribute
        {
            // The first read caches the lookup. A later change to AttributeId does not reload an
            // attribute that is already held.
            get => _attribute ?? (_attribute = DbCache.GetAttribute(AttributeId));
            internal set => _attribute = value;
        }

        /// <summary>
        /// Reports whether an attribute is already held, without the cache lookup that reading
        /// Attribute would trigger.
        /// </summary>
        public bool HaveAttributeItem => _attribute != null;

        /// <summary>
        /// A non-Attribute implementation becomes null through the as cast.
        /// </summary>
        IAttribute IBinaryAttributeValue.Attribute { get => Attribute; set => Attribute = value as Attribute; }
        /// <summary>
        /// Only a null array counts as no value; an empty array still reports true.
        /// </summary>
        bool IBinaryAttributeValue.HasValue => Value != null;

        public virtual bool IsEqual(IBinaryAttributeValue bav)
        {
            if (bav == null) return false;
            if (AttributeId != bav.AttributeId) return false;
            // Requires bav to be a BinaryAttributeValue; any other implementation makes this cast
            // throw InvalidCastException. Content is compared on the concrete Value.
            var binaryAttributeValue = (BinaryAttributeValue)bav;
            if (!Functions.ByteArrayCompare(Value, binaryAttributeValue.Value)) return false;
            if (Reference != bav.Reference) return false;
            if (MimeType != bav.MimeType) return false;

            return true;
        }

        internal override object PrimaryKey
        {
            // The key is the attribute id itself, so update and delete find the row by
            // AttributeId.
            get => AttributeId;
            set
            {
                AttributeId = (int)value; // Only used when is inserted in the database
                // Raised after assignment, so handlers see the new key on the entity.
                SignalReceivedKey(AttributeId, this);
            }
        }

        internal override int SaveOrderNo => 2;

        internal override int DeleteOrderNo => 0;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            var npgsqlCommand = connection.CreateDbCommand(Resources.InsertIntoBinaryAttributeValue);
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, AttributeId));
            // A null array is bound as DBNull, which stores SQL NULL in the binary column.
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.Binary, Value ?? (object) DBNull.Value));
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p3", System.Data.DbType.String, Reference ?? (object) DBNull.Value));
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p4", System.Data.DbType.String, MimeType ?? (object) DBNull.Value));
            return npgsqlCommand;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var npgsqlCommand = connection.CreateDbCommand(Resources.UpdateBinaryAttributeValue);
            // Unlike the insert, the data fields come first here and the key is bound last, as
            // @p4.
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Binary, Value ?? (object) DBNull.Value)); // _value
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p2", System.Data.DbType.String, Reference ?? (object) DBNull.Value)); // _reference
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p3", System.Data.DbType.String, MimeType ?? (object) DBNull.Value)); // _mimeType
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p4", System.Data.DbType.Int32, AttributeId));
            return npgsqlCommand;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var npgsqlCommand = connection.CreateDbCommand("DELETE FROM \"BinaryAttributeValue\" WHERE \"AttributeId\" = @p1;");
            npgsqlCommand.Parameters.Add(DbUtils.CreateParameter("@p1", System.Data.DbType.Int32, AttributeId));
            return npgsqlCommand;
        }

        internal override void Hydrate()
        {
            // Loads the attribute eagerly, using the same cache lookup as the getter.
            if (_attribute == null) _attribute = DbCache.GetAttribute(AttributeId);
        }

        public override void UpdateBaseObject(Base baseObj)
        {
        }

        /// <summary>
        /// Only an id above zero counts as a key, so 0 and negative ids report false.
        /// </summary>
        public override bool HavePrimaryKey => AttributeId > 0;
    }
}
