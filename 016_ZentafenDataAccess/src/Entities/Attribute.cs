/*
 * An Attribute entity links a label and an optional metadata id to an owning object. It resolves
 * its definition and its owner on demand from the shared DbCache. On first read it loads three
 * value lists (plain values, binary values and free texts) through the DbaFacade. Each list getter
 * creates its empty list before asking VerifyLoadValue to load; the Add methods and the internal
 * constructor mark values as loaded, so they suppress that fetch. As a Base entity it builds
 * parameterized insert, update and delete commands, and when it receives its primary key it copies
 * the new id onto its child values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;
using IAttribute = Zentafen.Db.Common.IAttribute;

namespace Zentafen.DataAccess.Entities
{
    [DebuggerDisplay("[Intrasis.DataAccess.Entities.Attribute]  MetaId={MetaId}, Label={Label}")]
    public class Attribute : Base, IAttribute
    {
        /// <summary>
        /// Taken from the facade in both constructors and used to resolve Object and AttributeDef
        /// the first time they are read.
        /// </summary>
        private DbCache DbCache { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _label;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object _object;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeDef _attributeDef;

        /// <summary>
        /// Once true, VerifyLoadValue does nothing. The Add methods, the internal constructor and
        /// SetValuesLoaded set it; only UnloadAttributeValues clears it again.
        /// </summary>
        internal Boolean ValuesLoaded;

        /// <summary>
        /// VerifyLoadValue falls back to DbCache.GetDbaFacade() when this is null.
        /// </summary>
        private DbaFacade _dbFacade;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal List<AttributeValue> InternalAttributeValues;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal List<BinaryAttributeValue> InternalBinaryAttributeValues;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal List<FreeText> InternalFreeTexts;

        public Int32 AttributeId { get; set; }

        public Int32? MetaId { get; set; }

        public String Label
        {
            get => _label;
            set
            {
                // Only Unchanged moves to Changed, and any other state, such as New, is kept.
                // Assigning the same label leaves the entity Unchanged.
                if ((_label != value) && (_dirtyState == DirtyState.Unchanged)) _dirtyState = DirtyState.Changed;
                _label = value;
            }
        }

        public Int32 ObjectId { get; set; }

        public Object Object
        {
            // The cached object is kept after the first successful lookup; if the cache returns
            // null, the next read looks it up again.
            get => _object ?? (_object = DbCache.GetObject(ObjectId));
            set
            {
                _object = value;
                // An owner that is not yet saved has no key, so the attribute subscribes to
                // ReceivedKey to pick up the ObjectId once the owner is inserted.
                if (_object.DirtyState == DirtyState.New) _object.ReceivedKey += Object_ReceivedKey;
            }
        }

        public AttributeDef AttributeDef
        {
            get
            {
                // Resolved only when MetaId is set. Without a MetaId this stays null, and HasValue
                // and the typed getters then throw on AttributeDef.ZentafenDataType.
                if (_attributeDef == null)
                    if (MetaId.HasValue)
                        _attributeDef = DbCache.GetAttributeDef(MetaId.Value);
                return _attributeDef;
            }
            set => _attributeDef = value;
        }

        /// <summary>
        ///     Creates a new instance of "Attribute".
        /// </summary>
        /// <param name="dbFacade">The 'DbaFacade' object which contains a 'DbCache' object with the current database.</param>
        public Attribute(DbaFacade dbFacade)
        {
            _dbFacade = dbFacade;
            DbCache = dbFacade.GetDbCache();
        }

        /// <summary>
        ///     Creates a new instance of "Attribute".
        /// </summary>
        internal Attribute(Int32 attributeId, DbaFacade dbFacade)
        {
            AttributeId = attributeId;
            // The lists start empty and are filled only through the Add methods, so reading them
            // never fetches from the database.
            ValuesLoaded = true;
            _dbFacade = dbFacade;
            DbCache = dbFacade.GetDbCache();
        }

        /// <summary>
        ///     Returns True if the AttributeDef is set and any AttributeValues, freetexts or BinaryAttributeValues are set?
        /// </summary>
        public bool HasValue
        {
            get
            {
                // Reading the lists here may trigger a load. Example: a Text attribute whose only
                // free text is "" reports false, and an Integer attribute with values "" and "5"
                // reports true.
                switch (AttributeDef.ZentafenDataType)
                {
                    case ZentafenDataType.BLOB:
                        if (BinaryAttributeValues.Count == 0 || BinaryAttributeValues.All(b => b.Value == null))
                            return false;
                        break;
                    case ZentafenDataType.Text:
                        if (FreeTexts.Count == 0 || FreeTexts.All(f => string.IsNullOrEmpty(f.Text)))
                            return false;
                        break;
                    case ZentafenDataType.Path:
                    case ZentafenDataType.Enum:
                    case ZentafenDataType.EnumMultiple:
                    case ZentafenDataType.Boolean:
                    case ZentafenDataType.Date:
                    case ZentafenDataType.Integer:
                    case ZentafenDataType.Decimal:
                    case ZentafenDataType.Link:
                        // The check passes as soon as one stored string is non-empty.
                        if (AttributeValues.Count == 0 || !AttributeValues.Any(v => !string.IsNullOrEmpty(v.Value)))
                            return false;
                        break;
                    default:
                        // Data types not listed above always report no value.
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Runs at most one load. An object with ObjectId 0 has never been saved, so there is
        /// nothing to fetch and the attribute is marked loaded. Reading Object here may hit the
        /// cache, and if no object can be resolved the attribute is loaded on its own.
        /// </summary>
        private void VerifyLoadValue()
        {
            // Testing ValuesLoaded first keeps an already loaded attribute from resolving Object
            // through the cache.
            if (!ValuesLoaded && Object != null && Object.ObjectId == 0)
                // Unsaved
                ValuesLoaded = true;
            if (ValuesLoaded)
                return;

            if (_dbFacade == null && DbCache != null) _dbFacade = DbCache.GetDbaFacade();
            if (_dbFacade != null)
            {
                // With an owner, the load goes through all of the owner's attributes; otherwise
                // only this attribute's values are fetched.
                if (Object != null)
                    _dbFacade.LoadObjectAttributes(Object);
                else
                    _dbFacade.LoadAttributeValues(this);
                // Set only after a load call. If no facade can be found, the flag stays false, and
                // the first read of another list that is still null tries again.
                ValuesLoaded = true;
            }
        }

        public List<AttributeValue> AttributeValues
        {
            get
            {
                if (InternalAttributeValues == null)
                {
                    // Created before the load is attempted, so this getter calls VerifyLoadValue
                    // only once for this list, even when no load happens.
                    InternalAttributeValues = new List<AttributeValue>();
                    VerifyLoadValue();
                }

                return InternalAttributeValues;
            }
        }

        public void AddAttributeValue(AttributeValue av)
        {
            if (InternalAttributeValues == null) InternalAttributeValues = new List<AttributeValue>();
            InternalAttributeValues.Add(av);
            av.Attribute = this;
            // Adding a value counts as loaded, so a later first read of any list does not fetch
            // from the database.
            ValuesLoaded = true;
        }

        public List<BinaryAttributeValue> BinaryAttributeValues
        {
            get
            {
                if (InternalBinaryAttributeValues == null)
                {
                    InternalBinaryAttributeValues = new List<BinaryAttributeValue>();
                    VerifyLoadValue();
                }

                return InternalBinaryAttributeValues;
            }
        }

        public void AddBinaryAttributeValue(BinaryAttributeValue bav)
        {
            if (InternalBinaryAttributeValues == null) InternalBinaryAttributeValues = new List<BinaryAttributeValue>();
            InternalBinaryAttributeValues.Add(bav);
            bav.Attribute = this;
            // As with plain values, adding marks the attribute as loaded and sets the back
            // reference.
            ValuesLoaded = true;
        }

        public List<FreeText> FreeTexts
        {
            get
            {
                if (InternalFreeTexts == null)
                {
                    InternalFreeTexts = new List<FreeText>();
                    VerifyLoadValue();
                }

                return InternalFreeTexts;
            }
        }

        public void AddFreeText(FreeText ft)
        {
            if (InternalFreeTexts == null) InternalFreeTexts = new List<FreeText>();
            InternalFreeTexts.Add(ft);
            ft.Attribute = this;
            // As with plain values, adding marks the attribute as loaded and sets the back
            // reference.
            ValuesLoaded = true;
        }

        /// <summary>
        ///     Returns True if Attributes contains any AttributeValues where AttributeValue.Value equals the passed value.
        ///     Should only be used for attributes of type AttributeType.Enum and AttributeType.EnumMultiple
        /// </summary>
        public virtual bool IsValueSetToAlternative(IAlternativeDef alternativeDef)
        {
            // The comparison is ordinal and case-sensitive, so "a" does not match "A".
            return AttributeValues.Any(aVal => string.CompareOrdinal(aVal.Value, alternativeDef.Value) == 0);
        }

        /// <summary>
        ///     Returns true if attribute and all related 'AttributeValues' etc are equals
        /// </summary>
        public virtual bool IsEqual(IAttribute attr)
        {
            if (attr == null)
                return false;
            // Typed as IAttribute, so this side's lists come from the explicit interface members
            // as IAttributeValue lists, like the other side's.
            IAttribute baseObject = this;

            if (AttributeId != attr.AttributeId)
                return false;
            if (MetaId != attr.MetaId)
                return false;
            if (Label != attr.Label)
                return false;
            if (ObjectId != attr.ObjectId)
                return false;

            // Equal counts keep the positional lookup into the second list in range.
            if (AttributeValues.Count != attr.AttributeValues.Count)
                return false;
            // Both sides are sorted by id and compared pair by pair. Example: ids [3, 1] and [1,
            // 3] are paired 1 with 1 and 3 with 3.
            List<IAttributeValue> attributeValues = baseObject.AttributeValues.OrderBy(av => av.AttributeValueId).ToList();
            List<IAttributeValue> attributeValues2 = attr.AttributeValues.OrderBy(av => av.AttributeValueId).ToList();
            if (attributeValues.Where((t, idx) => !t.IsEqual(attributeValues2[idx])).Any())
                return false;

            if (BinaryAttributeValues.Count != attr.BinaryAttributeValues.Count)
                return false;
            List<IBinaryAttributeValue> bValueAttributes = baseObject.BinaryAttributeValues.OrderBy(bv => bv.AttributeId).ToList();
            List<IBinaryAttributeValue> bValueAttributes2 = attr.BinaryAttributeValues.OrderBy(bv => bv.AttributeId).ToList();
            if (bValueAttributes.Where((t, idx) => !t.IsEqual(bValueAttributes2[idx])).Any())
                return false;

            // Free texts are compared only by how many there are.
            if (FreeTexts.Count != attr.FreeTexts.Count)
                return false;

            return true;
        }

        public virtual bool Equals(object inAttr)
        {
            return IsEqual((IAttribute) inAttr);
        }

        IAttributeDef IAttribute.AttributeDef => AttributeDef;

        IObject IAttribute.Object => Object;

        /// <summary>
        /// Each read builds a new list, so adding to or removing from it does not change the
        /// attribute.
        /// </summary>
        IList<IAttributeValue> IAttribute.AttributeValues => AttributeValues.Select(av => (IAttributeValue) av).ToList();

        IList<IFreeText> IAttribute.FreeTexts => FreeTexts.Select(ft => (IFreeText) ft).ToList();

        IList<IBinaryAttributeValue> IAttribute.BinaryAttributeValues => BinaryAttributeValues.Select(bav => (IBinaryAttributeValue) bav).ToList();

        internal void UnloadAttributeValues()
        {
            // The next read of any list creates a fresh list and loads from the database again.
            InternalAttributeValues = null;
            InternalFreeTexts = null;
            InternalBinaryAttributeValues = null;
            ValuesLoaded = false;
        }

        internal void SetValuesLoaded()
        {
            ValuesLoaded = true;
        }

        private void Object_ReceivedKey(EntitySavedEventArgs arg)
        {
            // The handler unsubscribes itself, so the owner's key is copied once.
            ObjectId = arg.EntityIntKey;
            _object.ReceivedKey -= Object_ReceivedKey;
        }

        #region Base

        internal override object PrimaryKey
        {
            get => AttributeId;

            set
            {
                // Listeners are signalled first, and then the children receive the new id so they
                // are written with it.
                AttributeId = (Int32) value;
                SignalReceivedKey(AttributeId, this);
                UpdateAttributeIdOnSubObjects();
            }
        }

        private void UpdateAttributeIdOnSubObjects()
        {
            // Reading the lists here creates any list that is still null and may trigger
            // VerifyLoadValue.
            foreach (AttributeValue av in AttributeValues) av.AttributeId = AttributeId;
            foreach (FreeText ft in FreeTexts) ft.AttributeId = AttributeId;
            foreach (BinaryAttributeValue bav in BinaryAttributeValues) bav.AttributeId = AttributeId;
        }

        internal override int SaveOrderNo => 1;

        internal override int DeleteOrderNo => 1;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // Falls back to the owner's current key when it was not copied earlier, for instance
            // when the owner was not New when assigned and so no ReceivedKey handler was attached.
            if (ObjectId == 0 && Object != null) ObjectId = Object.ObjectId;
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.InsertIntoAttribute);
            // A null MetaId is written as DBNull.
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId.HasValue ? MetaId.Value : DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ObjectId));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, Label));
            return command;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.UpdateAttribute);
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId.HasValue ? MetaId.Value : DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ObjectId));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, Label));
            // @p4 selects the row to update by its AttributeId.
            command.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, AttributeId));
            return command;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            ReliableNpgsqlCommand command = connection.CreateDbCommand("DELETE FROM \"Attribute\" WHERE \"AttributeId\" = @p1;");
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, AttributeId));
            return command;
        }

        internal override void Hydrate()
        {
            // Do nothing
        }

        /// <summary>
        ///     Copies the 'AttributeValues', 'BinaryAttributeValues' and 'FreeTexts' from the other object into this one.
        /// </summary>
        public override void UpdateBaseObject(Base baseObj)
        {
            Attribute att = (Attribute) baseObj;

            // The other attribute's list instances are taken over rather than copied, so both
            // attributes share them afterwards. Reading them through the other's getters may
            // trigger its load, and ValuesLoaded here is left unchanged.
            InternalAttributeValues = att.AttributeValues;
            InternalBinaryAttributeValues = att.BinaryAttributeValues;
            InternalFreeTexts = att.FreeTexts;
        }

        #endregion

        #region Extra properties

        /// <summary>
        /// An AttributeId of 0 marks an attribute that has not yet been inserted.
        /// </summary>
        public override bool HavePrimaryKey => AttributeId > 0;

        #endregion
    }
}
