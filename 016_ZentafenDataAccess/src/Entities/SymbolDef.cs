/*
 * Holds one symbol definition row (symbol type, code, font, icon, size, index, colour, offsets and
 * border) and turns it into PostgreSQL insert, update and delete commands through Npgsql. Each
 * column setter moves an entity that is in the InDb state to Changed, but only when the new value
 * differs from the stored one. The definition, class and geometry object are held as ids plus
 * cached objects, read from the facade's DbCache on first get or all at once by Hydrate.
 * Constructors that take a geometry object pick a symbol type and default index, size and border
 * values for that geometry kind.
 */
namespace Zentafen.DataAccess.Entities
{
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Linq;

    using Zentafen.Db.Common;
    using Zentafen.Db.Common.Data;
    using Zentafen.DataAccess;
    using Zentafen.DataAccess.Properties;
    using Npgsql;
    using NetTopologySuite.Geometries;

    using Zentafen.Geometry;

    /// <summary>
    /// Equality goes by stored columns, hashing by SymbolId, and the persistence members key on
    /// MetaId.
    /// </summary>
    public class SymbolDef : Base, ISymbolDef
    {
        #region Instance variables

        /// <summary>
        /// Backing fields are hidden from the debugger's variable view so that only the properties
        /// show; the dirty tracking lives in the properties' setters, not here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _symbolId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _metaId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _classId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _geoDefId;

        /// <summary>
        /// A null code is written as SQL NULL and adds nothing to CompositeCode.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char? _code;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _font;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _iconReference;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _symbolSize;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private short _symbolIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _color;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _offsetX;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _offsetY;

        /// <summary>
        /// Null by default for points and fills; persisted as SQL NULL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _borderWidth;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _borderColor;

        /// <summary>
        /// These three hold objects resolved from MetaId, ClassId and GeoDefId; null means not
        /// resolved yet, so the getters and Hydrate look them up.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassDef _classDef;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GeoObjectDef _geoObjectDef;

        /// <summary>
        /// Starts as an empty list so callers can add to it at once; the setter can still replace
        /// it with another list or with null.
        /// </summary>
        private List<GraduateSymbolDef> _graduateSymbolDefs = new List<GraduateSymbolDef>();
        #endregion

        #region Contructors
        public SymbolDef(IDbFacade dbFacade)
        {
            // The facade must be a DbaFacade: the cast throws InvalidCastException for any other
            // IDbFacade implementation. Only its cache is kept.
            PrivateDefinition_DbCache = ((DbaFacade)dbFacade).GetDbCache();
        }
        public SymbolDef(IDbFacade dbFacade, IGeoObjectDef geoObjectDef)
        {
            PrivateDefinition_DbCache = ((DbaFacade)dbFacade).GetDbCache();
            // The geometry kind drives both the type and the defaults; for example a Polyline
            // gives SimpleLineSymbol, index 0, size 0, border width 1 and border colour 0.
            var geoType = geoObjectDef.GeoObjectType;
            Type = GetDefaultSymbolType(geoType);
            SetDefaultSymbolValues(geoType);
        }
        internal SymbolDef(IDbFacade dbFacade, IGeoObjectDef geoObjectDef, SymbolType symbolType)
        {
            PrivateDefinition_DbCache = ((DbaFacade)dbFacade).GetDbCache();
            var geoType = geoObjectDef.GeoObjectType;
            // Allowed pairs are Point with SimpleMarkerSymbol or CharacterMarkerSymbol, Polyline
            // or MultiLine with SimpleLineSymbol or CharacterMarkerSymbol, and any other geometry
            // with SimpleFillSymbol, PictureFillSymbol or CharacterMarkerSymbol. Each matching
            // case falls through to the single break.
            switch (geoType)
            {
                case GeoObjectType.Point
                    when symbolType == SymbolType.SimpleMarkerSymbol || symbolType == SymbolType.CharacterMarkerSymbol:
                case (GeoObjectType.Polyline or GeoObjectType.MultiLine)
                    when symbolType == SymbolType.SimpleLineSymbol || symbolType == SymbolType.CharacterMarkerSymbol:
                case not (GeoObjectType.Point or GeoObjectType.Polyline or GeoObjectType.MultiLine)
                    when symbolType == SymbolType.SimpleFillSymbol || symbolType == SymbolType.PictureFillSymbol || symbolType == SymbolType.CharacterMarkerSymbol:
                    break;
                // Any other pairing, such as Point with SimpleLineSymbol or a polygon-like kind
                // with SimpleMarkerSymbol, throws before Type or any default is set.
                default:
                    throw new ApplicationException("Geometry Type " + geoObjectDef.Type + " can't be combined with SymbolType: " + symbolType);
            }
            // Stored as the enum member's name, the same form that GetDefaultSymbolType returns
            // and that the nameof-based TypeName_ fields hold.
            Type = symbolType.ToString();
            SetDefaultSymbolValues(geoType);
        }
        public SymbolDef(DbaFacade dbFacade, int color, double symbolSize, short symbolIndex)
        {
            // A null facade is accepted here, leaving the cache unset; the lazy reference getters
            // then have no cache to read, so references should be assigned directly before they
            // are read.
            if (dbFacade != null) {
                PrivateDefinition_DbCache = dbFacade.GetDbCache();
            }
            // Only these three columns are set: Type stays null and every other column keeps its
            // type's default value.
            this.Color = color;
            this.SymbolSize = symbolSize;
            this.SymbolIndex = symbolIndex;
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// The lookup source for the Definition, Class and GeoObjectDef getters and for Hydrate.
        /// </summary>
        private Zentafen.DataAccess.DbCache PrivateDefinition_DbCache
        {
            get;
            set;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Rule shared by every column setter: an entity in the InDb state becomes Changed when the
        /// value differs, while an entity in any other state keeps that state. Assigning the same
        /// value changes nothing.
        /// </summary>
        public int SymbolId { //primary key
            get
            {
                return _symbolId;
            }
            set
            {
                if (_symbolId != value)
                {
                    if (_dirtyState == DirtyState.InDb)
                    {
                        _dirtyState = DirtyState.Changed;
                    }
                }
                _symbolId = value;
            }
        }

        /// <summary>
        /// MetaId is what PrimaryKey returns and what the insert, update and delete commands key
        /// on; the Definition setter and its ReceivedKey handler also write it.
        /// </summary>
        public int MetaId //primary key
        {get {
  return _metaId;
}
        set
        {
            if (_metaId != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _metaId = value;
        }
        }

        public int ClassId
        {get {
  return _classId;
}
        set
        {
            if (_classId != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _classId = value;
        }
        }

        public int GeoDefId
        {get {
  return _geoDefId;
}
        set
        {
            if (_geoDefId != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _geoDefId = value;
        }
        }

        public char? Code
        {get {
  return _code;
}
        set
        {
            // Nullable comparison: null against null counts as equal, and null against a character
            // counts as different.
            if (_code != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _code = value;
        }
        }

        public string Font
        {get {
  return _font;
}
        set
        {
            // String comparison is by value, so assigning an equal string from another instance
            // does not mark the entity changed.
            if (_font != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _font = value;
        }
        }

        public string IconReference
        {get {
  return _iconReference;
}
        set
        {
            if (_iconReference != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _iconReference = value;
        }
        }

        public double SymbolSize
        {get {
  return _symbolSize;
}
        set
        {
            // Exact double comparison: any difference in the value, however small, marks the
            // entity changed.
            if (_symbolSize != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _symbolSize = value;
        }
        }

        public short SymbolIndex
        {get {
  return _symbolIndex;
}
        set
        {
            if (_symbolIndex != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _symbolIndex = value;
        }
        }

        public int Color
        {get {
  return _color;
}
        set
        {
            if (_color != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _color = value;
        }
        }

        public string Type
        {get {
  return _type;
}
        set
        {
            if (_type != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _type = value;
        }
        }

        public double OffsetX
        {get {
  return _offsetX;
}
        set
        {
            if (_offsetX != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _offsetX = value;
        }
        }

        public double OffsetY
        {get {
  return _offsetY;
}
        set
        {
            if (_offsetY != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _offsetY = value;
        }
        }

        public double? BorderWidth
        {get {
  return _borderWidth;
}
        set
        {
            if (_borderWidth != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _borderWidth = value;
        }
        }

        public int? BorderColor
        {get {
  return _borderColor;
}
        set
        {
            if (_borderColor != value) {
                if (_dirtyState == DirtyState.InDb) {
                    _dirtyState = DirtyState.Changed;
                }
            }
        _borderColor = value;
        }
        }

        public Definition Definition
        {
            get
            {
                // Looks up and keeps the definition on first read; if the cache returns null, each
                // later read looks it up again.
                return _definition ?? (_definition = PrivateDefinition_DbCache.GetDefinition(this.MetaId));
            }
            set
            {
                // Once MetaId is positive, a replacement is accepted only while the entity is
                // still New.
                if (this.MetaId > 0 && this.DirtyState != DirtyState.New) throw new ApplicationException("Can't change MetaId on a saved SymbolDef");

                _definition = value;
                // A definition with MetaId 0 has no key yet, so MetaId is filled in later when it
                // raises ReceivedKey; otherwise its key, or 0 for a null definition, is copied at
                // once.
                if (_definition != null && _definition.MetaId == 0)
                {
                    _definition.ReceivedKey += new ReceivedKeyEventHandler(_definition_ReceivedKey);
                }
                else
                {
                    this.MetaId = _definition != null ? _definition.MetaId : 0;
                }
            }
        }

        /// <summary>
        /// Copies the newly received key into MetaId and then unsubscribes, so the handler runs for
        /// at most one key event of that definition.
        /// </summary>
        internal void _definition_ReceivedKey(EntitySavedEventArgs arg)
        {
            this.MetaId = arg.EntityIntKey;
            _definition.ReceivedKey -= _definition_ReceivedKey;
        }

        public ClassDef Class
        {
            get
            {
                // Same lazy lookup as Definition, keyed by ClassId.
                return _classDef ?? (_classDef = PrivateDefinition_DbCache.GetClassDef(this.ClassId));
            }
            set
            {
                _classDef = value;
                // A null class clears the cached object but keeps ClassId, so the next get looks
                // up the class for the old id again.
                if (_classDef != null)
                {
                    // The class object's MetaId becomes this symbol's ClassId.
                    this.ClassId = _classDef.MetaId;
                }
            }
        }

        public GeoObjectDef GeoObjectDef
        {
            get
            {
             // Same lazy lookup, keyed by GeoDefId.
             return _geoObjectDef ?? (_geoObjectDef = PrivateDefinition_DbCache.GetGeoObjectDef(this.GeoDefId));
            }
            set
            {
                _geoObjectDef = value;
                // Keeps GeoDefId in step with the assigned object's MetaId.
                this.GeoDefId = _geoObjectDef.MetaId;
            }
        }

        public List<GraduateSymbolDef> GraduateSymbolDefs {
            get {
                return _graduateSymbolDefs;
            }
            set { _graduateSymbolDefs = value; }
        }
        #endregion

        #region Reference Properties

        public string CompositeCode
        {
            get
            {
                // Geometry code first, then this symbol's code: a geometry code "AB" and Code 'x'
                // give "ABx"; a null Code adds an empty string, giving "AB". Reading GeoDef here
                // can trigger its lazy lookup.
                string compositeCode = string.Empty;
                if (this.GeoDef != null)
                {
                    compositeCode = this.GeoDef.Code + compositeCode;
                }
                return compositeCode + Code.ToString();
            }
        }
        #endregion

        #region ISymbolDef implementation
        /// <summary>
        /// GeoDef is an alias for GeoObjectDef, so it shares that property's lazy lookup and id
        /// copying.
        /// </summary>
        public GeoObjectDef GeoDef { get => GeoObjectDef;
            set => GeoObjectDef = value;
        }


        /// <summary>
        /// Explicit interface members expose the same lazily loaded objects through their interface
        /// types.
        /// </summary>
        IGeoObjectDef ISymbolDef.GeoDef => GeoObjectDef;

        IClassDef ISymbolDef.Class => Class;

        IDefinition ISymbolDef.Definition => Definition;

        /// <summary>
        /// Builds a new list on each call, so additions to it do not reach the entity.
        /// </summary>
        IList<IGraduateSymbolDef> ISymbolDef.GraduateSymbolDefs => GraduateSymbolDefs.Select(gsd => (IGraduateSymbolDef)gsd).ToList();
        #endregion


        /// <summary>
        /// Goes through the public setters, so the dirty tracking rule applies. Offsets, code, font
        /// and icon are left untouched.
        /// </summary>
        private void SetDefaultSymbolValues(GeoObjectType geoType)
        {
            this.Color = 0;
            this.SymbolIndex = GetDefaultSymbolIndex(geoType);
            this.SymbolSize = GetDefaultSymbolSize(geoType);
            this.BorderWidth = GetDefaultBorderWidth(geoType);
            this.BorderColor = GetDefaultBorderColor(geoType);
        }

        /// <summary>
        /// Point gives SimpleMarkerSymbol, Polyline and MultiLine give SimpleLineSymbol, and every
        /// other kind gives SimpleFillSymbol.
        /// </summary>
        public static string GetDefaultSymbolType(GeoObjectType geoType)
        {	switch (geoType) {
                case GeoObjectType.Point: {
                    return SymbolType.SimpleMarkerSymbol.ToString();
                }
                case GeoObjectType.Polyline:
                case GeoObjectType.MultiLine: {
                    return SymbolType.SimpleLineSymbol.ToString();
                }
                default: {
                    return SymbolType.SimpleFillSymbol.ToString();
                }
            }
        }
        /// <summary>
        /// Index 0 for points and lines, 1 for every other kind.
        /// </summary>
        public static short GetDefaultSymbolIndex(GeoObjectType geoType)
        {	switch (geoType) {
                case GeoObjectType.Point: {
                    return 0;
                }
                case GeoObjectType.Polyline:
                case GeoObjectType.MultiLine: {
                    return 0;
                }
                default: {
                    return 1;
                }
            }
        }
        /// <summary>
        /// Returns an int that widens into the double SymbolSize: Point and MultiLine give 1,
        /// Polyline gives 0, and every other kind gives 4.
        /// </summary>
        public static int GetDefaultSymbolSize(GeoObjectType geoType)
        {	switch (geoType) {
                case GeoObjectType.Point:
                case GeoObjectType.MultiLine: {
                    return 1;
                }
                case GeoObjectType.Polyline: {
                    return 0;
                }
                default: {
                    return 4;
                }
            }
        }
        /// <summary>
        /// Only line kinds get a border width (1); every other kind gets null, which is later
        /// stored as SQL NULL.
        /// </summary>
        public static int? GetDefaultBorderWidth(GeoObjectType geoType)
        {	switch (geoType) {
                case GeoObjectType.Polyline:
                case GeoObjectType.MultiLine: {
                    return 1;
                }
                default: {
                    return null;
                }
            }
        }
        /// <summary>
        /// Line kinds get border colour 0; every other kind gets null.
        /// </summary>
        public static int? GetDefaultBorderColor(GeoObjectType geoType)
        {	switch (geoType) {
                case GeoObjectType.Polyline:
                case GeoObjectType.MultiLine: {
                    return 0;
                }
                default: {
                    return null;
                }
            }
        }

        /// <summary>
        /// Overrides object.Equals, so collections compare symbols by their stored columns. Equal
        /// symbols share their SymbolId, which gives the hash code.
        /// </summary>
        public override bool Equals(object inSd)
        {
            // The as-cast yields null for any object that is not an ISymbolDef, and IsEqual
            // returns false for null.
            return IsEqual(inSd as ISymbolDef);
        }

        public override int GetHashCode() => SymbolId.GetHashCode();

        /// <summary>
        /// This side reads Definition, Class and GeoDef, which may load them through the cache, and
        /// compares their MetaIds with the other side's raw ids. SymbolId is checked first, which
        /// keeps equal objects consistent with GetHashCode.
        /// </summary>
        public virtual bool IsEqual(ISymbolDef sd)
        {
            if (sd == null) return false;
            if (this.SymbolId != sd.SymbolId) return false;
            if (this.Definition.MetaId != sd.MetaId) return false;
            if (this.Class.MetaId != sd.ClassId) return false;
            if (this.GeoDef.MetaId != sd.GeoDefId) return false;
            if (this.Code != sd.Code) return false;
            if (this.Font != sd.Font) return false;
            if (this.IconReference != sd.IconReference) return false;
            if (this.SymbolSize != sd.SymbolSize) return false;
            if (this.SymbolIndex != sd.SymbolIndex) return false;
            if (this.Color != sd.Color) return false;
            if (this.Type != sd.Type) return false;
            if (this.OffsetX != sd.OffsetX) return false;
            if (this.OffsetY != sd.OffsetY) return false;
            // Nullable comparisons: two nulls match, and null never matches a value.
            if (this.BorderWidth != sd.BorderWidth) return false;
            if (this.BorderColor != sd.BorderColor) return false;
            return true;
        }
        public override string ToString()
        {
            // The output format is chosen by comparing Type with the TypeName_ strings by value;
            // any type not matched here falls through to the generic format.
            if (this.Type == SymbolDef.TypeName_SimpleMarkerSymbol)
            {
                return $"SymbolDef# {this.SymbolId}, Type: {this.Type}, SymbolIndex: {this.SymbolIndex}, Size: {this.SymbolSize}";
            }

            if (this.Type == SymbolDef.TypeName_CharacterMarkerSymbol)
            {
                return $"SymbolDef# {this.SymbolId}, Type: {this.Type}, Font: {this.Font}, SymbolIndex: {this.SymbolIndex}, Size: {this.SymbolSize}";
            }

            if (this.Type == SymbolDef.TypeName_PictureMarkerSymbol)
            {
                return $"SymbolDef# {this.SymbolId}, Type: {this.Type}, Path: {this.Font}";
            }

            return $"SymbolDef# {this.SymbolId}, Type: {this.Type}, SymbolIndex: {this.SymbolIndex}, Size: {this.SymbolSize}";
        }

        #region Persistence
        internal override object PrimaryKey
        {
            get
            {
                return this.MetaId;
            }
            set
            {
                // Writes MetaId, not SymbolId, and then signals the new key along with this
                // entity.
                this.MetaId = (int)value;
                SignalReceivedKey(this.MetaId, this);
            }
        }

        internal override int SaveOrderNo
        {
            get
            {
                return 1;
            }
        }

        internal override int DeleteOrderNo
        {
            get
            {
                return 1;
            }
        }

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.InsertSymbolDef);
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, this.MetaId));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, this.ClassId));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, this.GeoDefId));
            // Nullable and reference columns are passed as DBNull.Value when null, because ADO.NET
            // sends SQL NULL only for DBNull.
            command.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.String, (object)this.Code ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.String, (object)this.Font ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.String, (object)this.IconReference ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p7", DbType.Int32, this.SymbolSize));
            command.Parameters.Add(DbUtils.CreateParameter("@p8", DbType.Int16, this.SymbolIndex));
            command.Parameters.Add(DbUtils.CreateParameter("@p9", DbType.Int32, this.Color));
            command.Parameters.Add(DbUtils.CreateParameter("@p10", DbType.String, this.Type));
            command.Parameters.Add(DbUtils.CreateParameter("@p11", DbType.Double, (object)this.BorderWidth ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p12", DbType.Int32, (object)this.BorderColor ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p13", DbType.Double, this.OffsetX));
            command.Parameters.Add(DbUtils.CreateParameter("@p14", DbType.Double, this.OffsetY));
            return command;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            // The parameter order differs from insert: ClassId is @p1 and MetaId is @p9, so the
            // names must match the UpdateSymbolDef resource SQL and not the insert order.
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.UpdateSymbolDef);
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, this.ClassId));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, this.GeoDefId));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, (object)this.Code ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.String, (object)this.Font ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.String, (object)this.IconReference ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Int32, this.SymbolSize));
            command.Parameters.Add(DbUtils.CreateParameter("@p7", DbType.Int16, this.SymbolIndex));
            command.Parameters.Add(DbUtils.CreateParameter("@p8", DbType.Int32, this.Color));
            command.Parameters.Add(DbUtils.CreateParameter("@p9", DbType.Int32, this.MetaId));
            command.Parameters.Add(DbUtils.CreateParameter("@p10", DbType.String, this.Type));
            command.Parameters.Add(DbUtils.CreateParameter("@p11", DbType.Double, (object)this.BorderWidth ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p12", DbType.Int32, (object)this.BorderColor ?? DBNull.Value));
            command.Parameters.Add(DbUtils.CreateParameter("@p13", DbType.Double, this.OffsetX));
            command.Parameters.Add(DbUtils.CreateParameter("@p14", DbType.Double, this.OffsetY));
            return command;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            // Deletes by MetaId alone, so every SymbolDef row carrying that MetaId is removed.
            ReliableNpgsqlCommand command = connection.CreateDbCommand("DELETE FROM \"SymbolDef\" WHERE \"MetaId\" = @p1;");
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, this.MetaId));
            return command;
        }

        /// <summary>
        /// Fills each reference only when it is still unloaded and its id is positive, so
        /// references assigned by a caller are kept and ids of 0 never reach the cache.
        /// </summary>
        internal override void Hydrate()
        {
            if (_definition == null && this.MetaId > 0)
            {
                _definition = PrivateDefinition_DbCache.GetDefinition(this.MetaId);
            }
            if (_classDef == null && this.ClassId > 0)
            {
                _classDef = PrivateDefinition_DbCache.GetClassDef(this.ClassId);
            }
            if (_geoObjectDef == null && this.GeoDefId > 0)
            {
                _geoObjectDef = PrivateDefinition_DbCache.GetGeoObjectDef(this.GeoDefId);
            }
        }

        public override void UpdateBaseObject(Base baseObj)
        {
        }

        public override bool HavePrimaryKey
        {
            get
            {
                // True only for a positive SymbolId; zero or negative counts as no key.
                return this.SymbolId > 0;
            }
        }
        #endregion


        /// <summary>
        /// The nameof-based names equal the matching SymbolType.ToString() results, so they compare
        /// equal with the Type values set by the constructors; the rest are literal strings.
        /// </summary>
        public static string TypeName_SimpleMarkerSymbol = nameof(SymbolType.SimpleMarkerSymbol);
        public static string TypeName_CharacterMarkerSymbol = nameof(SymbolType.CharacterMarkerSymbol);
        public static string TypeName_GalleryMarkerSymbol = "GalleryMarkerSymbol";
        public static string TypeName_PictureMarkerSymbol = "PictureMarkerSymbol";
        public static string TypeName_SimpleLineSymbol = nameof(SymbolType.SimpleLineSymbol);
        public static string TypeName_GalleryLineSymbol = "GalleryLineSymbol";
        public static string TypeName_SimpleFillSymbol = nameof(SymbolType.SimpleFillSymbol);
        public static string TypeName_GalleryFillSymbol = "GalleryFillSymbol";


    }
}
