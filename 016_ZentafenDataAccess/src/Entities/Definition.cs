/*
 * Represents one row of the Definition table as a change-tracked entity. Its scalar setters move
 * the inherited dirty state from Initiated to Changed when a value really differs, and the Base
 * overrides build parameterized insert, update and delete commands from those values. Related
 * records are not columns here: the version reference, the relation, attribute, object and other
 * sub-definitions, symbols, subclass designators and event links. Each is looked up in the DbCache
 * by MetaId or VersionReferenceId on first access and then kept. GetTypeName walks those lookups
 * in a fixed order to label the definition. Because the kept results key on MetaId, MetaId must be
 * final before any of them is read, or they stay tied to the old id.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;
using Zentafen.Translations;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace Zentafen.DataAccess.Entities
{
    public sealed class Definition : Base, IDefinition
    {
            #region Private Members
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _metaId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _versionReferenceId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _description;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _toolTip;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _help;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _externalId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSystemDefinition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VersionReference _versionReference;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ClassDef> _classDefs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _relationDefLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelationDef _relationDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _relationTypeDefLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelationTypeDef _relationTypeDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _attributeDefLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeDef _attributeDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _infoGroupDefLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private InfoGroupDef _infoGroupDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _objectDefLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _objectDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _alternativeDefLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AlternativeDef _alternativeDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _geoObjectDefLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GeoObjectDef _geoObjectDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _symbolDefsLoaded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SymbolDef> _symbolDefs;
            #endregion
        /// <summary>
        /// Leaves every column at its default; MetaId stays 0, so HavePrimaryKey is false until a
        /// key is assigned through PrimaryKey.
        /// </summary>
        public Definition(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }
        public Definition(DbaFacade dbFacade, string name, IVersionReference versionReference)
        {
            DbCache = dbFacade.GetDbCache();
            Name = name;
            // ChangeVersionReference sets both the reference object and VersionReferenceId, so the
            // insert command gets its @p1 value without a later cache lookup.
            ChangeVersionReference(versionReference);
        }
        /// <summary>
        /// Copies only the descriptive columns; Name, MetaId and the version reference are left as
        /// they are, and IsSystemDefinition is forced to false whatever the source holds.
        /// </summary>
        public void CopyFrom(IDefinition source)
        {
            Description = source.Description;
            ExternalId = source.ExternalId;
            Help = source.Help;
            IsSystemDefinition = false;
            ToolTip = source.ToolTip;
        }
        public void ChangeVersionReference(IVersionReference versionRef)
        {
            // Reading VersionReference here may first resolve it from the cache; if the argument
            // already equals it under ==, nothing is set and the dirty state stays untouched.
            if (VersionReference == versionRef)
                return;
            // The argument must be a VersionReference instance for this cast, and its id is read
            // directly, so a null argument is accepted only when the current reference is also
            // null.
            VersionReference = (VersionReference)versionRef;
            VersionReferenceId = versionRef.VersionReferenceId;
        }
        public string GetTypeName()
        {
            // Checks run in this order and the first match wins, e.g. a definition with both an
            // AttributeDef and SymbolDefs reports Attribute; every check reached triggers that
            // property's one-time cache lookup.
            if (AlternativeDef != null)
                return Strings.Alternative;
            if (AttributeDef != null)
                return Strings.Attribute;
            if (GeoObjectDef != null)
                return Strings.GeoObject;
            if (InfoGroupDef != null)
                return Strings.InfoGroup;
            if (ObjectDef != null)
            {
                // An ObjectDef that has a ClassDef is labelled Class; one without is labelled
                // Subclass.
                if (ObjectDef.ClassDef != null)
                    return Strings.Class;
                else
                    return Strings.Subclass;
            }
            if (RelationDef != null)
                return Strings.Relation;
            if (RelationTypeDef != null)
                return Strings.RelationType;
            if (SymbolDefs.Count > 0)
                return Strings.Symbol;
            // ClassDefs holds class definitions whose SubClassDesignatorId is this MetaId, so a
            // definition used as a designator is reported as such.
            if (ClassDefs.Count > 0)
                return Strings.SubclassDesignator;
            // Fallback when no related record of any kind was found.
            return Strings.Definition;
        }
        #region Private Properties
        private DbCache DbCache
        {
            get;
        }
        #endregion
        #region Public Properties
        public int MetaId
        {
            get { return _metaId; }
            set
            {
                // Only the Initiated state moves to Changed, and only when the value differs; any
                // other state is left as it is. Every scalar setter below repeats this rule.
                if (_metaId != value && _dirtyState == DirtyState.Initiated)
                {
                    _dirtyState = DirtyState.Changed;
                }
                _metaId = value;
            }
        }
        public int? VersionReferenceId
        {
            get { return _versionReferenceId; }
            set
            {
                if (_versionReferenceId != value && _dirtyState == DirtyState.Initiated)
                {
                    _dirtyState = DirtyState.Changed;
                }
                _versionReferenceId = value;
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                // Strings compare by value, so assigning an equal string does not mark the entity
                // changed.
                if (_name != value && _dirtyState == DirtyState.Initiated)
                {
                    _dirtyState = DirtyState.Changed;
                }
                _name = value;
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value && _dirtyState == DirtyState.Initiated)
                {
                    _dirtyState = DirtyState.Changed;
                }
                _description = value;
            }
        }
        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                if (_toolTip != value && _dirtyState == DirtyState.Initiated)
                {
                    _dirtyState = DirtyState.Changed;
                }
                _toolTip = value;
            }
        }
        public string Help
        {
            get { return _help; }
            set
            {
                if (_help != value && _dirtyState == DirtyState.Initiated)
                {
                    _dirtyState = DirtyState.Changed;
                }
                _help = value;
            }
        }
        public int? ExternalId
        {
            get { return _externalId; }
            set
            {
                // Nullable comparison: null to 5 or 5 to null counts as a change, null to null
                // does not.
                if (_externalId != value && _dirtyState == DirtyState.Initiated)
                {
                    _dirtyState = DirtyState.Changed;
                }
                _externalId = value;
            }
        }
        public bool IsSystemDefinition
        {
            get { return _isSystemDefinition; }
            set
            {
                if (_isSystemDefinition != value && _dirtyState == DirtyState.Initiated)
                {
                    _dirtyState = DirtyState.Changed;
                }
                _isSystemDefinition = value;
            }
        }
        public VersionReference VersionReference
        {
            get
            {
                // Resolves the object on demand when only the id is known; with a null
                // VersionReferenceId the result stays null, and a null from the cache is retried
                // on the next read because no loaded flag is kept.
                if (_versionReference == null)
                {
                    if (VersionReferenceId != null)
                    {
                        _versionReference = DbCache.GetVersionReference((int)VersionReferenceId);
                    }
                }
                return _versionReference;
            }
            set
            {
                _versionReference = value;
                // Assigning null clears the object but leaves VersionReferenceId unchanged, so the
                // getter will look it up again from that id.
                if (_versionReference != null)
                {
                    VersionReferenceId = _versionReference.VersionReferenceId;
                }
            }
        }
        public List<ClassDef> ClassDefs
        {
            // Filters every cached class definition by SubClassDesignatorId == MetaId; the result
            // is a list, possibly empty but never null, so it is kept after the first read and
            // only a null assignment makes it query again.
            get => _classDefs ?? (_classDefs = DbCache.ListClassDefs().Values.Where(c => c.SubClassDesignatorId == MetaId).ToList());
            set
            {
                _classDefs = value;
            }
        }
        public RelationDef RelationDef
        {
            get
            {
                // A value assigned through the setter is returned as is, but assigning null before
                // the first read still lets this getter query the cache, since the loaded flag is
                // set only here; the same holds for every sub-definition getter below.
                if ((_relationDefLoaded == false) && (_relationDef == null))
                {
                    _relationDef = DbCache.GetRelationDef(MetaId);
                    _relationDefLoaded = true;
                }
                return _relationDef;
            }
            set
            {
                _relationDef = value;
            }
        }
        public RelationTypeDef RelationTypeDef
        {
            get
            {
                if ((_relationTypeDefLoaded == false) && (_relationTypeDef == null))
                {
                    _relationTypeDef = DbCache.GetRelationTypeDef(MetaId);
                    _relationTypeDefLoaded = true;
                }
                return _relationTypeDef;
            }
            set
            {
                _relationTypeDef = value;
            }
        }
        public AttributeDef AttributeDef
        {
            get
            {
                if ((_attributeDefLoaded == false) && (_attributeDef == null))
                {
                    _attributeDef = DbCache.GetAttributeDef(MetaId);
                    _attributeDefLoaded = true;
                }
                return _attributeDef;
            }
            set
            {
                _attributeDef = value;
            }
        }
        public InfoGroupDef InfoGroupDef
        {
            get
            {
                if ((_infoGroupDefLoaded == false) && (_infoGroupDef == null))
                {
                    _infoGroupDef = DbCache.GetInfoGroupDef(MetaId);
                    _infoGroupDefLoaded = true;
                }
                return _infoGroupDef;
            }
            set
            {
                _infoGroupDef = value;
            }
        }
        public ObjectDef ObjectDef
        {
            get
            {
                if ((_objectDefLoaded == false) && (_objectDef == null))
                {
                    _objectDef = DbCache.GetObjectDef(MetaId);
                    _objectDefLoaded = true;
                }
                return _objectDef;
            }
            set
            {
                _objectDef = value;
            }
        }
        public AlternativeDef AlternativeDef
        {
            get
            {
                if ((_alternativeDefLoaded == false) && (_alternativeDef == null))
                {
                    _alternativeDef = DbCache.GetAlternativeDef(MetaId);
                    _alternativeDefLoaded = true;
                }
                return _alternativeDef;
            }
            set
            {
                _alternativeDef = value;
            }
        }
        public GeoObjectDef GeoObjectDef
        {
            get
            {
                if ((_geoObjectDefLoaded == false) && (_geoObjectDef == null))
                {
                    _geoObjectDef = DbCache.GetGeoObjectDef(MetaId);
                    _geoObjectDefLoaded = true;
                }
                return _geoObjectDef;
            }
            set
            {
                _geoObjectDef = value;
            }
        }
        public List<SymbolDef> SymbolDefs
        {
            get
            {
                if ((_symbolDefsLoaded == false) && (_symbolDefs == null))
                {
                    // Collects every cached symbol definition whose MetaId matches this one.
                    _symbolDefs = DbCache.ListSymbolDefs().Values.Where(sd => sd.MetaId == MetaId).ToList();
                    _symbolDefsLoaded = true;
                }
                return _symbolDefs;
            }
            set
            {
                _symbolDefs = value;
            }
        }
        public List<DefinitionEventRel> DefinitionEventRels
        {
            get
            {
                // Not kept: each read asks the cache again, filtered by this MetaId with a null
                // first argument.
                return DbCache.ListDefinitionEventRels(null, MetaId);
            }
        }
        #endregion
        /// <summary>
        /// Compares the stored columns field by field, with strings by value and null equal to
        /// null; related sub-definitions, symbols and class lists are not compared.
        /// </summary>
        public bool IsEqual(IDefinition def)
        {
            if (def == null)
                return false;
            if (MetaId != def.MetaId)
                return false;
            // This compares against the other definition's VersionReference object; a
            // definition with no reference compares as a null id.
            if (VersionReferenceId != def.VersionReference?.VersionReferenceId)
                return false;
            if (Name != def.Name)
                return false;
            if (Description != def.Description)
                return false;
            if (ToolTip != def.ToolTip)
                return false;
            if (Help != def.Help)
                return false;
            if (ExternalId != def.ExternalId)
                return false;
            if (IsSystemDefinition != def.IsSystemDefinition)
                return false;
            return true;
        }
        /// <summary>
        /// Casts and delegates to IsEqual; a null argument gives false.
        /// </summary>
        public bool Equals(object definition)
        {
            return IsEqual((IDefinition)definition);
        }
        IAttributeDef IDefinition.AttributeDef
        {
            get { return AttributeDef; }
        }
        IObjectDef IDefinition.ObjectDef
        {
            get { return ObjectDef; }
        }
        IRelationDef IDefinition.RelationDef
        {
            get { return RelationDef; }
        }
        IRelationTypeDef IDefinition.RelationTypeDef
        {
            get { return RelationTypeDef; }
        }
        IAlternativeDef IDefinition.AlternativeDef
        {
            get { return AlternativeDef; }
        }
        IVersionReference IDefinition.VersionReference
        {
            get { return VersionReference; }
        }
        IList<IAttributeDef> IDefinition.AttributeDefs
        {
            // Always a one-element list; it holds null when no AttributeDef exists, and reading it
            // triggers the AttributeDef lookup.
            get { return new List<IAttributeDef>() { AttributeDef }; }
        }
        IList<IDefinitionEventRel> IDefinition.DefinitionEventRels
        {
            get { return DefinitionEventRels.Select(der => der as IDefinitionEventRel).ToList(); }
        }
        #region Internal Implementation - Base
        internal override object PrimaryKey
        {
            get { return MetaId; }
            // The key arrives as an object and must be a boxed int for this cast; the MetaId
            // setter applies the dirty rule before SignalReceivedKey announces the new key through
            // Base.
            set
            {
                MetaId = (int)value;
                SignalReceivedKey(MetaId, this);
            }
        }
        internal override int SaveOrderNo
        {
            // Definition's save order 0 is below the 3 used by DefinitionEventRel and
            // DeletedObject, and its delete order 5 is above DefinitionEventRel's 1; link rows
            // refer to a definition by DefinitionId.
            get { return 0; }
        }
        internal override int DeleteOrderNo
        {
            get { return 5; }
        }
        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // Parameters @p1 to @p7 follow the order expected by the InsertIntoDefinition resource
            // text; MetaId is not sent, unlike in the update. Null optional values become
            // DBNull.Value, because ADO.NET does not send a parameter whose Value is null as SQL
            // NULL.
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.InsertIntoDefinition);
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, (object)VersionReferenceId ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, Name));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, (object)Description ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.String, (object)ToolTip ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.String, (object)Help ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Int32, (object)ExternalId ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p7", DbType.Boolean, IsSystemDefinition));
            return command;
        }
        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.UpdateDefinition);
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, (object)VersionReferenceId ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, Name));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, (object)Description ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.String, (object)ToolTip ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.String, (object)Help ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Int32, (object)ExternalId ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p7", DbType.Boolean, IsSystemDefinition));
            // @p8 selects the row by MetaId; @p1 to @p7 are the same values, in the same order, as
            // in the insert.
            command.Parameters.Add(DbUtils.CreateParameter("@p8", DbType.Int32, MetaId));
            return command;
        }
        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            // Deletes by MetaId alone.
            ReliableNpgsqlCommand command = connection.CreateDbCommand("DELETE FROM \"Definition\" WHERE \"MetaId\" = @p1;");
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            return command;
        }
        internal override void Hydrate()
        {
            // Does eagerly the same id-to-object lookup the VersionReference getter does on
            // demand; the other related records stay lazy.
            if (_versionReference == null)
            {
                if (VersionReferenceId != null)
                {
                    _versionReference = DbCache.GetVersionReference((int)VersionReferenceId);
                }
            }
        }
        public override void UpdateBaseObject(Base baseObj)
        {
        }
        public override bool HavePrimaryKey
        {
            // Keys are positive; 0, the default after the first constructor, means no key yet.
            get { return (MetaId > 0); }
        }
        #endregion
    }
}
