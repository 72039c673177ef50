/*
 * Represents one row of the Object table as an entity that loads its class, attributes, geo data,
 * events and parent/child relations lazily from DbCache, keeping each result in a private field
 * after the first read. The setters for Name, SubClassId and Origin feed dirty tracking: the first
 * real change moves the entity from Unchanged to Changed and reports it to DbFacade. GetAttribute
 * finds attributes by meta id and can build a missing one from the class or subclass definition,
 * and removed GeoRels are recorded through a collection-change handler. For persistence, the
 * command builders fill parameterised insert, update and delete commands. After an insert, the
 * PrimaryKey setter stores the new ObjectId and pushes it into the attributes, and Hydrate and
 * UpdateBaseObject refresh the cached related data.
 */
using Zentafen.Db.Common;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Zentafen.DataAccess.Properties;
using Zentafen.SystemUtils;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// Holds scalar columns in plain fields and related rows in lazily filled collections. A null
    /// field means not loaded yet, so the next read goes back to DbCache.
    /// </summary>
    public class Object : Base, IObject
    {
        /// <summary>
        /// Backing field for SubClassId. Code in the assembly that writes it directly skips the
        /// dirty-state check the property setter performs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Int32? InternalSubClassId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        /// <summary>
        /// Kept only while Origin is null or 0. CreateInsertCommand copies this object's ObjectId
        /// into _origin at insert time.
        /// </summary>
        IObject _originObject;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? _origin;

        /// <summary>
        /// Null means the attributes have not been loaded. The Attributes getter and
        /// AttributesIsNull both rely on that meaning, and AddAttribute creates the list on first
        /// use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal List<Attribute> InternalAttributes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassDef _class;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SubClassDef _subClass;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GeoObject> _geoObject;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ObjectEventRel> _objectEventRels;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<HistoricGeoObject> _historicGeoObjects;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ObjectRel> _parent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ObjectRel> _children;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<GeoRel> _geoRels;

        /// <summary>
        /// Filled by GeoRels_CollectionChanged with GeoRels removed from the GeoRels collection. It
        /// stays null until the first removal.
        /// </summary>
        internal List<GeoRel> DeletedGeoRels;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _className;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _subClassName;

        /// <summary>
        /// Takes the cache from the facade once. It binds each typed attribute-value view to this
        /// object, so all six views read the same attribute data.
        /// </summary>
        public Object(DbaFacade dbFacade)
        {
            DbFacade = dbFacade;
            DbCache = dbFacade.GetDbCache();

            StringAttributeValues = new StringAttributeValues(this);
            IntAttributeValues = new IntAttributeValues(this);
            BooleanAttributeValues = new BooleanAttributeValues(this);
            DecimalAttributeValues = new DecimalAttributeValues(this);
            DateTimeAttributeValues = new DateTimeAttributeValues(this);
            TextAttributeValues = new TextAttributeValues(this);
        }

        private DbaFacade DbFacade { get; }

        private DbCache DbCache { get; }

        public Int32 ObjectId { get; set; }

        public Int32 ClassId { get; set; }

        /// <summary>
        /// Returns the backing field directly, so reading it never loads anything.
        /// </summary>
        public Int32? SubClassId
        {
            get
            {
                return InternalSubClassId;
            }
            set
            {
                // Only the first change while Unchanged marks the entity Changed and notifies the
                // facade. Later changes while already Changed are stored without a second
                // notification. Assigning an equal value changes nothing.
                if (InternalSubClassId != value && _dirtyState == DirtyState.Unchanged)
                {
                    _dirtyState = DirtyState.Changed;
                    DbFacade.EntityObjectUpdated(this);
                }
                InternalSubClassId = value;
            }
        }

        public Int32 PublicId { get; set; }

        /// <summary>
        /// Same dirty rule as SubClassId. Example: with the entity Unchanged, renaming "A" to "B"
        /// notifies the facade once, and a further rename to "C" only stores the value.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value && _dirtyState == DirtyState.Unchanged)
                {
                    _dirtyState = DirtyState.Changed;
                    DbFacade.EntityObjectUpdated(this);
                }
                _name = value;
            }

        }

        public Int32? SiteId { get; set; }

        /// <summary>
        /// Same dirty rule as SubClassId. SetOriginObject and CreateInsertCommand treat a value of
        /// 0 like null.
        /// </summary>
        public Int32? Origin
        {
            get
            {
                return _origin;
            }
            set
            {
                if (_origin != value && _dirtyState == DirtyState.Unchanged)
                {
                    _dirtyState = DirtyState.Changed;
                    DbFacade.EntityObjectUpdated(this);
                }
                _origin = value;
            }

        }

        /// <summary>
        /// The getter calls DbCache.LoadObjectAttributes only while the list is null and then
        /// returns whatever InternalAttributes holds. If that call leaves it unset, the result is
        /// null. The setter replaces the list without touching dirty state.
        /// </summary>
        public List<Attribute> Attributes
        {
            get
            {
                if (InternalAttributes == null)
                {
                    DbCache.LoadObjectAttributes(this);
                }
                return InternalAttributes;
            }
            set
            {
                InternalAttributes = value;
            }
        }
        internal bool AttributesIsNull => InternalAttributes == null;
        /// <summary>
        /// Appends without checking for duplicates and never triggers a cache load.
        /// </summary>
        internal void AddAttribute(Attribute attribute)
        {
            if (InternalAttributes == null)
            {
                InternalAttributes = [];
            }
            InternalAttributes.Add(attribute);
        }

        /// <summary>
        /// Unlike Attributes, this never loads from the cache. It returns null when attributes are
        /// not loaded yet or no attribute has that AttributeId.
        /// </summary>
        internal Attribute GetReadAttribute(int attributeId)
        {
            return InternalAttributes?.FirstOrDefault(attr => attr.AttributeId == attributeId);
        }

        /// <summary>
        /// Fetched by ClassId on first read. A later change to ClassId does not refresh the cached
        /// definition; only an explicit set does.
        /// </summary>
        public ClassDef Class
        {
            get => _class ??= DbCache.GetClassDef(ClassId);
            set => _class = value;
        }

        /// <summary>
        /// Loads only when SubClassId has a value. With no SubClassId the getter returns null and
        /// stores nothing.
        /// </summary>
        public SubClassDef SubClass
        {
            get
            {
                if (_subClass == null)
                {
                    if (SubClassId.HasValue)
                        _subClass = DbCache.GetSubClassDef(SubClassId.Value);
                }

                return _subClass;
            }

            set => _subClass = value;
        }

        /// <summary>
        /// Takes the values of the dictionary DbCache returns for this ObjectId and keeps them as a
        /// list.
        /// </summary>
        public List<GeoObject> GeoObject
        {
            get => _geoObject ??= DbCache.ListGeoObjectsByObject(ObjectId).Values.ToList();
            set => _geoObject = value;
        }

        public List<ObjectEventRel> ObjectEventRels { get => _objectEventRels ?? (_objectEventRels = DbCache.ListObjectEventRels(ObjectId, null)); set => _objectEventRels = value; }

        /// <summary>
        /// The getter loads from the cache once per null field.
        /// </summary>
        public IList<HistoricGeoObject> HistoricGeoObjects
        {
            get
            {
                return _historicGeoObjects ?? (_historicGeoObjects = DbCache.ListHistoricGeoObjects(ObjectId));
            }
            // The setter keeps the value only when it is a List<HistoricGeoObject>. Any other
            // IList leaves the field null, so the next read reloads from the cache.
            set { _historicGeoObjects = value as List<HistoricGeoObject>; }
        }

        /// <summary>
        /// An object with ObjectId 0 has no row yet. It gets a new empty list on every read, and
        /// nothing is cached until an id exists.
        /// </summary>
        public List<ObjectRel> Parent
        {
            get
            {
                if (ObjectId == 0)
                {
                    return [];
                }

                return _parent ?? (_parent = DbCache.GetParentObjectRels(ObjectId));
            }
        }

        /// <summary>
        /// Same rule as Parent, using the child relations of this ObjectId.
        /// </summary>
        public List<ObjectRel> Children
        {
            get
            {
                if (ObjectId == 0)
                {
                    return [];
                }

                return _children ?? (_children = DbCache.GetChildObjectRels(ObjectId));
            }
        }

        /// <summary>
        /// The collection is built from the cache on first read. CollectionChanged is subscribed on
        /// each read so that removals reach GeoRels_CollectionChanged.
        /// </summary>
        public IList<GeoRel> GeoRels
        {
            get
            {
                _geoRels ??= DbCache.ListGeoRels(ObjectId).ToObservableCollection(changeCollectionReference: false);

                if (_geoRels != null)
                    _geoRels.CollectionChanged += GeoRels_CollectionChanged;

                return _geoRels;
            }
        }

        /// <summary>
        /// Only Remove actions are recorded; Add, Replace and Reset leave DeletedGeoRels alone. The
        /// Contains check keeps one entry per GeoRel even when the handler runs more than once for
        /// the same removal.
        /// </summary>
        void GeoRels_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Saves all removed GeoRels from Object to later delete them from Database.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (DeletedGeoRels == null)
                {
                    DeletedGeoRels = new List<GeoRel>();
                }
                foreach (GeoRel item in e.OldItems.OfType<GeoRel>())
                {
                    if (!DeletedGeoRels.Contains(item))
                    {
                        DeletedGeoRels.Add(item);
                    }
                }
            }
        }



        /// <summary>
        /// The six typed views created in the constructor all point back at this object. Subclasses
        /// may swap them through the protected setters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public StringAttributeValues StringAttributeValues { get; protected set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IntAttributeValues IntAttributeValues { get; protected set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BooleanAttributeValues BooleanAttributeValues { get; protected set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public DecimalAttributeValues DecimalAttributeValues { get; protected set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public DateTimeAttributeValues DateTimeAttributeValues { get; protected set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public TextAttributeValues TextAttributeValues { get; protected set; }

        /// <summary>
        /// Resolved once from the cached definition for ClassId and then kept.
        /// </summary>
        public string ClassName => _className ?? (_className = DbCache.GetDefinition(ClassId).Name);
        /// <summary>
        /// Returns an empty string when there is no subclass. Otherwise it resolves the name once
        /// and caches it.
        /// </summary>
        public string SubClassName => (SubClassId != null) ? (_subClassName ?? (_subClassName = DbCache.GetDefinition(SubClassId.Value).Name)) : "";

        /// <summary>
        /// Reads the symbol of the first GeoRel's geo object. It gives null when there are no
        /// GeoRels or the symbol or its code is null. Otherwise the code goes through its string
        /// form to an int.
        /// </summary>
        public virtual int? SymbolCode
        {
            get
            {
                if (GeoRels.Count <= 0 || GeoRels[0].GeoObject.Symbol?.Code == null)
                {
                    return null;
                }

                return Convert.ToInt32(GeoRels[0].GeoObject.Symbol.Code.ToString());
            }
        }

        /// <summary>
        /// Time of the earliest event linked through ObjectEventRels, or null when the object has
        /// none.
        /// </summary>
        public virtual DateTime? Created
        {
            get
            {
                IEvent firstEvent = GetFirstEvent();

                return firstEvent == null ? null : firstEvent.Time;
            }
        }

        /// <summary>
        /// Display name of the object attached to the earliest event, or an empty string when there
        /// is no event.
        /// </summary>
        public virtual string CreatedBy
        {
            get
            {
                IEvent firstEvent = GetFirstEvent();

                return firstEvent?.Object.DisplayName() ?? string.Empty;
            }
        }

        /// <summary>
        /// Time of the latest linked event, or null when there are none.
        /// </summary>
        public virtual DateTime? Edited
        {
            get
            {
                Event lastEditEvent = GetLastEditEvent();

                return lastEditEvent == null ? null : lastEditEvent.Time;
            }
        }

        /// <summary>
        /// Display name for the latest event's object, or an empty string when there are no events.
        /// </summary>
        public virtual string LastEditedBy
        {
            get
            {
                Event lastEditEvent = GetLastEditEvent();

                return lastEditEvent?.Object.DisplayName() ?? string.Empty;
            }
        }

        /// <summary>
        /// Ignored once Origin holds a non-zero id, so an explicit origin is never overridden by
        /// this call.
        /// </summary>
        public void SetOriginObject(IObject originObject)
        {
            if (_origin == null || _origin == 0)
            {
                _originObject = originObject;
            }
        }

        /// <summary>
        /// Logs true only when the first attribute has at least two values that all share the first
        /// value's AttributeValueId. Example: ids 7, 7, 7 log true; 7, 8 or a single value log
        /// false.
        /// </summary>
        public void LogDuplicateAttributes()
        {
            Kernel32.DebugLog("DupAttributes {0}", Attributes != null && Attributes.Count > 0 && 
                Attributes[0].InternalAttributeValues.Count > 1 &&
                Attributes[0].InternalAttributeValues.All(av => av.AttributeValueId == Attributes[0].InternalAttributeValues[0].AttributeValueId));
        }

        /// <summary>
        /// Reading Attributes here may load them from the cache before the lookup.
        /// </summary>
        public void LogAttributeInfo(int metaId)
        {
            var attr = Attributes.FirstOrDefault(attr => attr.MetaId == metaId);
            if (attr == null)
            {
                Kernel32.DebugLog("No Attribute with MetaId: {0} found!", metaId);
            }
            else if (attr.InternalAttributeValues == null)
            {
                Kernel32.DebugLog("Attribute#{0} has null InternalAttributeValues", metaId);
            }
            else
            {
                Kernel32.DebugLog("Attribute#{0} InternalAttributeValues.Count: {1}",
                    metaId, attr.InternalAttributeValues.Count);
            }
        }

        /// <summary>
        /// A null Attributes list returns null whatever the handling. The incoming id is first
        /// mapped through SysDefs.GetMetaId, and the lookup compares that mapped id with MetaId.
        /// </summary>
        public virtual Attribute GetAttribute(int attributeMetaId, AttributeHandling handling = AttributeHandling.ReturnNull)
        {
            if (Attributes == null)
            {
                return null;
            }

            // Reassigning the parameter makes the search and any thrown exception use the mapped
            // meta id.
            attributeMetaId = DbFacade.SysDefs.GetMetaId(attributeMetaId);
            Attribute attribute = Attributes.FirstOrDefault(a => a.MetaId == attributeMetaId);

            if (attribute == null)
            {
                if (handling == AttributeHandling.ExceptionIfNotExisting)
                {
                    throw new MissingAttributeException(attributeMetaId, ClassId, ObjectId, false);
                }

                if (handling == AttributeHandling.ReturnNull)
                {
                    return null;
                }

                // Reached only for CreateIfNotExisting; any other unmatched handling value throws.
                if (handling != AttributeHandling.CreateIfNotExisting)
                {
                    throw new ApplicationException("Unknown AttributeHandling!");
                }

                // find attributeDef
                var attributeMember = Class.ObjectDef.AttributeMembers.SingleOrDefault(am => am.AttributeDef.MetaId == attributeMetaId);
                // The class definition is searched first and the subclass only as a fallback.
                // SingleOrDefault throws if a definition lists the same meta id twice.
                if (attributeMember == null && SubClass != null)
                {
                    attributeMember = SubClass.ObjectDef.AttributeMembers.SingleOrDefault(am => am.AttributeDef.MetaId == attributeMetaId);
                }
                if (attributeMember == null)
                {
                    throw new MissingAttributeException(attributeMetaId, ClassId, ObjectId, true);
                }

                // create attribute and empty attribute value
                attribute = new(DbFacade)
                {
                    Object = this,
                    AttributeDef = attributeMember.AttributeDef,
                    MetaId = attributeMember.AttributeDef.MetaId,
                    Label = attributeMember.AttributeDef.Label
                };

                // Each new attribute gets exactly one empty value of the kind its data type needs:
                // BLOB uses BinaryAttributeValues, Text uses FreeTexts, and every other type uses
                // AttributeValues.
                switch (attributeMember.AttributeDef.ZentafenDataType)
                {
                    case ZentafenDataType.BLOB:
                        BinaryAttributeValue binaryAttributeValue = new(DbFacade)
                        {
                            Attribute = attribute
                        };
                        // Slot 0 is replaced instead of appended, so the new attribute ends up
                        // with a single value even if the collection was already filled.
                        if (attribute.BinaryAttributeValues.Count == 0)
                        {
                            attribute.BinaryAttributeValues.Add(binaryAttributeValue);
                        }
                        else
                        {
                            attribute.BinaryAttributeValues[0] = binaryAttributeValue;
                        }

                        break;
                    case ZentafenDataType.Text:
                        FreeText freeTextValue = new(DbFacade)
                        {
                            Attribute = attribute
                        };
                        if (attribute.FreeTexts.Count == 0)
                        {
                            attribute.FreeTexts.Add(freeTextValue);
                        }
                        else
                        {
                            attribute.FreeTexts[0] = freeTextValue;
                        }

                        break;
                    default:
                        AttributeValue attributeValue = new(DbFacade)
                        {
                            Attribute = attribute
                        };
                        if (attribute.AttributeValues.Count == 0)
                        {
                            attribute.AttributeValues.Add(attributeValue);
                        }
                        else
                        {
                            attribute.AttributeValues[0] = attributeValue;
                        }

                        break;
                }

                // Adding through Attributes puts the new attribute into the same list later
                // lookups search, so a second call with the same meta id finds it.
                Attributes.Add(attribute);
            }

            return attribute;
        }

        /// <summary>
        /// Removes by reference after casting to Attribute. It only affects the in-memory list.
        /// </summary>
        public void RemoveAttribute(IAttribute attribute)
        {
            InternalAttributes.Remove(attribute as Attribute);
        }


        /// <summary>
        /// Example: with Code "AB", PublicId 42 and info "Main pump" the result is "AB42 (Main
        /// pump)". Blank info gives "AB42".
        /// </summary>
        public virtual string DisplayName()
        {
            string objectInfo = ObjectInfo();

            if (!string.IsNullOrWhiteSpace(objectInfo))
            {
                return $"{Class.ObjectDef.Code}{PublicId} ({objectInfo})";
            }

            return $"{Class.ObjectDef.Code}{PublicId}";
        }

        /// <summary>
        /// Only the first entry of AttributeValues is read, and a blank value falls through to
        /// Name.
        /// </summary>
        public virtual string ObjectInfo()
        {
            // Try to use the ShowAsObjectInfo attribute to retrieve an informative label. Fall back to the Name attribute.

            if (Class.ShowAsObjectInfoId != null)
            {
                Attribute infoAttribute = GetAttribute(Class.ShowAsObjectInfoId.Value, AttributeHandling.ReturnNull);

                if (infoAttribute != null && infoAttribute.AttributeValues.Count != 0)
                {
                    string stringInfo = infoAttribute.AttributeValues[0].Value;

                    if (!string.IsNullOrWhiteSpace(stringInfo))
                    {
                        return stringInfo;
                    }
                }
            }

            return Name;
        }

        /// <summary>
        /// The subclass part appears only when fullInfo is true and a SubClass resolves.
        /// </summary>
        public virtual string ToString(bool fullInfo)
        {
            if (fullInfo)
            {
                return SubClass == null
                       ? string.Format("{0} #{1}", ClassName, PublicId)
                       : string.Format("{0} / {1} #{2}", ClassName, SubClassName, PublicId);
            }

            return string.Format("{0} #{1}", ClassName, PublicId);
        }

        /// <summary>
        /// Picks the relation whose event has the smallest Time. The early return on an empty list
        /// avoids calling MinBy on no elements.
        /// </summary>
        public virtual IEvent GetFirstEvent()
        {
            if (ObjectEventRels.Count == 0)
            {
                return null;
            }

            ObjectEventRel oer = ObjectEventRels.MinBy(oer => oer.Event.Time);
            return oer?.Event;
        }

        /// <summary>
        /// Same as GetFirstEvent but takes the largest Time. The result can therefore be the
        /// creation event when only one exists.
        /// </summary>
        public virtual Event GetLastEditEvent()
        {
            if (ObjectEventRels.Count == 0)
            {
                return null;
            }

            ObjectEventRel oer = ObjectEventRels.MaxBy(oer => oer.Event.Time);
            return oer?.Event;
        }

        /// <summary>
        /// Compares scalar columns first, then attributes paired by ascending AttributeId through
        /// Attribute.IsEqual. Parent and child relations are paired by Key and compared on MetaId,
        /// ParentId and ChildId, while GeoRels are compared by count only. Both sides may load lazy
        /// collections during the comparison.
        /// </summary>
        public virtual bool IsEqual(IObject obj)
        {
            if (obj == null)
            {
                return false;
            }

            var o = this;

            if (ObjectId != obj.ObjectId)
            {
                return false;
            }
            if (ClassId != obj.ClassId)
            {
                return false;
            }
            if (SubClassId != obj.SubClassId)
            {
                return false;
            }
            if (PublicId != obj.PublicId)
            {
                return false;
            }
            if (Name != obj.Name)
            {
                return false;
            }
            if (SiteId != obj.SiteId)
            {
                return false;
            }
            if (Origin != obj.Origin)
            {
                return false;
            }

            // Counts are checked first so the index-based pairing below never runs past the other
            // list.
            if (Attributes.Count != obj.Attributes.Count)
            {
                return false;
            }
            var attrInner = o.Attributes.OrderBy(a => a.AttributeId).ToList();
            var attrOuter = obj.Attributes.OrderBy(a => a.AttributeId).ToList();

            if (attrInner.Where((t, idx) => !t.IsEqual(attrOuter[idx])).Any())
            {
                return false;
            }

            if (Parent.Count != obj.Parent.Count)
            {
                return false;
            }
            var ops = o.Parent.OrderBy(or => or.Key).ToList();
            var objs = obj.Parent.OrderBy(or => or.Key).ToList();
            for (int i = 0; i < ops.Count; i++)
            {
                if (ops[i].MetaId != objs[i].MetaId)
                {
                    return false;
                }
                if (ops[i].ParentId != objs[i].ParentId)
                {
                    return false;
                }
                if (ops[i].ChildId != objs[i].ChildId)
                {
                    return false;
                }
            }

            if (Children.Count != obj.Children.Count)
            {
                return false;
            }
            ops = o.Children.OrderBy(or => or.Key).ToList();
            objs = obj.Children.OrderBy(or => or.Key).ToList();
            for (int i = 0; i < ops.Count; i++)
            {
                if (ops[i].MetaId != objs[i].MetaId)
                {
                    return false;
                }
                if (ops[i].ParentId != objs[i].ParentId)
                {
                    return false;
                }
                if (ops[i].ChildId != objs[i].ChildId)
                {
                    return false;
                }
            }

            return GeoRels.Count == obj.GeoRels.Count;
        }

        /// <summary>
        /// Casts the argument to IObject and delegates to IsEqual; a null argument gives false.
        /// </summary>
        public virtual bool Equals(object inObj)
        {
            return IsEqual((IObject)inObj);
        }

        /// <summary>
        /// Each explicit interface member builds a new list on every access. Adding to or removing
        /// from the result does not change the entity's own collections.
        /// </summary>
        IList<IAttribute> IObject.Attributes => Attributes.Select(attr => (IAttribute)attr).ToList();

        IClassDef IObject.Class => Class;

        ISubClassDef IObject.SubClass { get => SubClass; set => SubClass = value as SubClassDef; }

        IList<IObjectRel> IObject.Children => Children.Select(or => (IObjectRel)or).ToList();

        IList<IObjectRel> IObject.Parent => Parent.Select(or => (IObjectRel)or).ToList();

        IList<IGeoRel> IObject.GeoRels => GeoRels.Select(gr => (IGeoRel)gr).ToList();

        IList<IGeoObject> IObject.GeoObject => GeoObject.Select(go => (IGeoObject)go).ToList();

        /// <summary>
        /// Filters every cached event by this ObjectId instead of going through ObjectEventRels.
        /// </summary>
        IList<IEvent> IObject.Events => DbCache.ListEvents().Values.Where(e => e.ObjectId == ObjectId).Select(e => (IEvent)e).ToList();

        IList<IObjectEventRel> IObject.ObjectEventRels => ObjectEventRels.Select(oer => (IObjectEventRel)oer).ToList();

        IList<IHistoricGeoObject> IObject.HistoricGeoObjects => HistoricGeoObjects.Select(hgo => (IHistoricGeoObject)hgo).ToList();

        IAttribute IObject.GetAttribute(int attributeMetaId, AttributeHandling handling)
        {
            return GetAttribute(attributeMetaId, handling);
        }

        /// <summary>
        /// Set once the row has a key. ObjectId is assigned before SignalReceivedKey and before the
        /// id is pushed into the attributes, so both see the new value.
        /// </summary>
        internal override object PrimaryKey
        {
            get => ObjectId;
            set
            {
                ObjectId = (Int32)value;
                SignalReceivedKey(ObjectId, this);
                UpdateObjectIdOnSubObjects();
            }
        }

        /// <summary>
        /// Goes through the Attributes getter, so it may load attributes from the cache before
        /// copying the id into each one.
        /// </summary>
        private void UpdateObjectIdOnSubObjects()
        {
            foreach (var attr in Attributes)
            {
                attr.ObjectId = ObjectId;
            }
        }

        internal override int SaveOrderNo => 0;
        internal override int DeleteOrderNo => 4;

        /// <summary>
        /// Parameters p1 to p6 follow the column values, and null optional columns become DBNull. A
        /// pending origin object is resolved here by writing _origin directly, so no dirty
        /// notification fires. It uses whatever ObjectId that object holds at this moment.
        /// </summary>
        internal override Zentafen.Db.Common.Data.ReliableNpgsqlCommand CreateInsertCommand(Zentafen.Db.Common.Data.ReliableNpgsqlConnection connection)
        {
            var command = connection.CreateDbCommand(Resources.InsertIntoObject);
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ClassId));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, SubClassId ?? (object)DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, PublicId));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.String, Name ?? (object)DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Int32, SiteId ?? (object)DBNull.Value));
            // if Origin exists(set in SetOriginObject), we use it.
            if ((Origin == null || Origin == 0) && _originObject != null)
            {
                _origin = _originObject.ObjectId;
            }
            command.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Int32, Origin ?? (object)DBNull.Value));

            return command;
        }

        /// <summary>
        /// Same values as the insert, plus p7 carrying ObjectId as the row key. A pending origin
        /// object is not resolved here.
        /// </summary>
        internal override Zentafen.Db.Common.Data.ReliableNpgsqlCommand CreateUpdateCommand(Zentafen.Db.Common.Data.ReliableNpgsqlConnection connection)
        {
            var command = connection.CreateDbCommand(Resources.UpdateObject);
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ClassId));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, SubClassId ?? (object)DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, PublicId));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.String, Name ?? (object)DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Int32, SiteId ?? (object)DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Int32, Origin ?? (object)DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p7", DbType.Int32, ObjectId));
            return command;
        }

        /// <summary>
        /// Deletes only the Object row for this ObjectId.
        /// </summary>
        internal override Zentafen.Db.Common.Data.ReliableNpgsqlCommand CreateDeleteCommand(Zentafen.Db.Common.Data.ReliableNpgsqlConnection connection)
        {
            var command = connection.CreateDbCommand("DELETE FROM \"Object\" WHERE \"ObjectId\" = @p1;");
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ObjectId));

            return command;
        }

        /// <summary>
        /// Reloads related data from the cache while keeping an existing class definition.
        /// </summary>
        internal override void Hydrate()
        {
            _class ??= DbCache.GetClassDef(ClassId);
            // A subclass is reloaded only when SubClassId is set and the cached one has a
            // different MetaId. Every other case leaves _subClass null for the SubClass getter to
            // fetch again.
            if (SubClassId != null && (_subClass == null || _subClass.MetaId != SubClassId))
            {
                _subClass = DbCache.GetSubClassDef(SubClassId.Value);
            }
            else
            {
                _subClass = null;
            }
            _geoObject = DbCache.ListGeoObjectsByObject(ObjectId).Values.ToList();
            // The handler is detached from the old collection before it is replaced, so later
            // removals from that collection are not recorded. The new collection gets the handler
            // on the next GeoRels read.
            if (_geoRels != null)
            {
                _geoRels.CollectionChanged -= GeoRels_CollectionChanged;
            }
            _geoRels = DbCache.ListGeoRels(ObjectId).ToObservableCollection(changeCollectionReference: false);
            _children = DbCache.GetChildObjectRels(ObjectId);
            _parent = DbCache.GetParentObjectRels(ObjectId);
        }

        /// <summary>
        /// Copies related collections from another Object, not scalar columns. Lists are assigned
        /// by reference. Reading the source's properties may trigger its own cache loads, except
        /// for attributes that are already loaded.
        /// </summary>
        public override void UpdateBaseObject(Base baseObj)
        {
            var obj = (Object)baseObj;
            HistoricGeoObjects = obj.HistoricGeoObjects;
            // Takes the source's loaded attribute list when it exists and only otherwise lets the
            // source load them.
            Attributes = obj.InternalAttributes ?? obj.Attributes;
            ObjectEventRels = obj.ObjectEventRels;
            GeoObject = obj.GeoObject;
            _parent = obj.Parent;
            _children = obj.Children;
            // Assigned to the field without attaching the removal handler. The next GeoRels read
            // subscribes it.
            _geoRels = obj.GeoRels.ToObservableCollection(changeCollectionReference: false);
        }

        /// <summary>
        /// Zero and negative ids count as having no key yet.
        /// </summary>
        public override bool HavePrimaryKey => ObjectId > 0;
    }
}
