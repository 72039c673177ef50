/*
 * Reads the metadata tables of a SQLite database into in-memory entity lists. A single connection
 * is opened in the constructor and shared by every query until Close is called. Each public List
 * method builds a SELECT, runs it under an AutoLogSession, and passes the reader to a matching
 * static Read method, which turns rows into entities keyed by their id. Errors raised while
 * converting rows are logged and swallowed, so callers get whatever rows were read before the
 * failure. Two overloads skip the database and filter lists that DbCache returns instead.
 */
using Zentafen.SystemUtils;
using System.Data.SQLite;
using Zentafen.Db.Common.Entities;
using Zentafen.Db.Common.Properties;

namespace Zentafen.Db.Common.Data;

// Hanterar databasanslutningen för meta-data i Intrasis.
public class MetaDbFacade
{
    /// <summary>
    /// The one connection that every command in this class runs on. It is set in the constructor
    /// and cleared by Close. The List methods that build SQLiteCommand objects need it to be open.
    /// </summary>
    SQLiteConnection? _connection;

    /// <summary>
    /// Opens the connection at once, so a bad path or an unreadable file fails here rather than at
    /// the first query. Example: dbFile "meta.db" gives the connection string "Data
    /// Source=meta.db".
    /// </summary>
    public MetaDbFacade( string dbFile )
    {
        var connectionString = string.Format( "Data Source={0}", dbFile );
        _connection = new SQLiteConnection( connectionString );
        _connection.Open();
        // DbCache.Init receives this facade only after Open has succeeded, so the facade is
        // already connected when it is handed over.
        DbCache.Init( connectionString, this );
    }

    /// <summary>
    /// Calling Close more than once is harmless, because the null check skips the second Close.
    /// Afterwards the field is null, so the methods that build commands no longer have a connection
    /// to run on.
    /// </summary>
    public void Close()
    {
        if ( _connection != null )
        {
            _connection.Close();
        }
        _connection = null;
    }

    // LIST()
    //********************************************************************
    public SortedList<int, AttributeDef> ListAttributeDefs()
    {
        // Reads the whole table with no filter. Every row becomes one AttributeDef keyed by
        // MetaId.
        var query = @"SELECT * FROM ""AttributeDef"";";
        var command = new SQLiteCommand( query, _connection );

        // The AutoLogSession is disposed when the using block ends, which is after the reader has
        // been disposed. This still happens when an exception escapes ExecuteReader.
        using ( new AutoLogSession( "ListAttributeDefs()" ) )
        {
            // Errors from ExecuteReader itself, such as a missing table, are not caught here and
            // reach the caller. Only errors raised inside the Read helper are logged and
            // swallowed.
            using ( var reader = command.ExecuteReader() )
            {
                return ReadAttributeDefs( reader );
            }
        }
    }

    /// <summary>
    /// Returns the same AttributeDef shape as ListAttributeDefs, but only for the rows the resource
    /// query selects for one metaId. The result is a plain list instead of a keyed list.
    /// </summary>
    public List<AttributeDef> ListAttributes( int metaId )
    {
        // The SQL text comes from the Resources class, and @MetaId is bound as a parameter instead
        // of being put into the text. The result set must contain the columns that
        // ReadAttributeDefs looks up by name.
        var query = Resources.SelectObjectAttributes;
        var command = new SQLiteCommand( query, _connection );
        command.Parameters.AddWithValue( "@MetaId", metaId );

        using ( new AutoLogSession( "ListAttributes()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                // SortedList.Values are enumerated in key order, so the list comes back in
                // ascending MetaId order, whatever order the query returned the rows in.
                return ReadAttributeDefs( reader ).Values.ToList();
            }
        }
    }

    /// <summary>
    /// Returns every ClassDef keyed by MetaId. The overload further down restricts the rows to one
    /// InfoGroupDefId.
    /// </summary>
    public SortedList<int, ClassDef> ListClassDefs()
    {
        var query = @"SELECT * FROM ""ClassDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListClassDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadClassDefs( reader );
            }
        }
    }

    public SortedList<int, SubClassDef> ListSubClassDefs()
    {
        var query = @"SELECT * FROM ""SubClassDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListSubClassDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadSubClassDefs( reader );
            }
        }
    }

    public SortedList<int, AttributeMember> ListAttributeMembers()
    {
        var query = @"SELECT * FROM ""AttributeMember"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListAttributeMembers()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadAttributeMembers( reader );
            }
        }
    }

    public SortedList<int, Definition> ListDefinitions()
    {
        var query = @"SELECT * FROM ""Definition"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListDefinitions()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadDefinitions( reader );
            }
        }
    }

    public SortedList<int, ObjectDef> ListObjectDefs()
    {
        var query = @"SELECT * FROM ""ObjectDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListObjectDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadObjectDefs( reader );
            }
        }
    }

    /// <summary>
    /// VersionReference rows are keyed by VersionReferenceId instead of MetaId. Two rows with the
    /// same VersionReferenceId would make SortedList.Add throw inside the Read helper.
    /// </summary>
    public SortedList<int, VersionReference> ListVersionReferences()
    {
        var query = @"SELECT * FROM ""VersionReference"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListVersionReferences()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadVersionReferences( reader );
            }
        }
    }

    /// <summary>
    /// Symbols are keyed by SymbolId, so several symbols may share one MetaId or ClassId without a
    /// key clash.
    /// </summary>
    public SortedList<int, SymbolDef> ListSymbolDefs()
    {
        var query = @"SELECT * FROM ""SymbolDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListSymbolDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadSymbolDefs( reader );
            }
        }
    }

    public SortedList<int, InfoGroupDef> ListInfoGroupDefs()
    {
        var query = @"SELECT * FROM ""InfoGroupDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListInfoGroupDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadInfoGroupDefs( reader );
            }
        }
    }

    /// <summary>
    /// Keyed by the entity's string Key property instead of an int id, so the list is sorted by
    /// that string.
    /// </summary>
    public SortedList<string, GeoObjectRule> ListGeoObjectRules()
    {
        var query = @"SELECT * FROM ""GeoObjectRule"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListGeoObjectRules()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadGeoObjectRules( reader );
            }
        }
    }

    public SortedList<int, RelationDef> ListRelationDefs()
    {
        var query = @"SELECT * FROM ""RelationDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListRelationDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadRelationDefs( reader );
            }
        }
    }

    public SortedList<int, RelationTypeDef> ListRelationTypeDefs()
    {
        var query = @"SELECT * FROM ""RelationTypeDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListRelationTypeDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadRelationTypeDefs( reader );
            }
        }
    }

    /// <summary>
    /// Like the geo object rules, relation rules are keyed by the string Key property of
    /// RelationRule.
    /// </summary>
    public SortedList<string, RelationRule> ListRelationRules()
    {
        var query = @"SELECT * FROM ""RelationRule"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListRelationRules()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadRelationRules( reader );
            }
        }
    }

    public SortedList<int, AlternativeDef> ListAlternativeDefs()
    {
        var query = @"SELECT * FROM ""AlternativeDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListAlternativeDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadAlternativeDefs( reader );
            }
        }
    }

    public SortedList<int, AlternativeMember> ListAlternativeMembers()
    {
        var query = @"SELECT * FROM ""AlternativeMember"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListAlternativeMembers()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadAlternativeMembers( reader );
            }
        }
    }

    public SortedList<int, GeoObjectDef> ListGeoObjectDefs()
    {
        var query = @"SELECT * FROM ""GeoObjectDef"";";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListGeoObjectDefs()" ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadGeoObjectDefs( reader );
            }
        }
    }

    // LIST( id )
    // skriver ut allt som har en viss foreign key
    //********************************************************************
    public SortedList<int, AttributeMember> ListAttributeMembers( int attributeDefId )
    {
        // The int is written straight into the SQL text. For example, attributeDefId 7 gives ...
        // WHERE "AttributeDefId" = 7. Being an int, it can only add a number to the query.
        var query = $@"SELECT * FROM ""AttributeMember"" WHERE ""AttributeDefId"" = {attributeDefId}";
        var command = new SQLiteCommand( query, _connection );

        // The id is handed to AutoLogSession along with a {0} format string, so the log session
        // can tell one filtered call apart from another.
        using ( new AutoLogSession( "ListAttributeMembers({0})", attributeDefId ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadAttributeMembers( reader );
            }
        }
    }

    public SortedList<int, AlternativeMember> ListAlternativeMembers( int attributeMemberId )
    {
        // In SQL a NULL AttributeMemberId never equals the given number, so alternative members
        // whose AttributeMemberId is NULL are never returned by this overload.
        var query = $@"SELECT * FROM ""AlternativeMember"" WHERE ""AttributeMemberId"" = {attributeMemberId}";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListAlternativeMembers({0})", attributeMemberId ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadAlternativeMembers( reader );
            }
        }
    }

    public SortedList<int, SubClassDef> ListSubClassDefs( int classId )
    {
        // Returns only the subclasses of one class. The rows are still converted by the same
        // ReadSubClassDefs that the unfiltered list uses.
        var query = $@"SELECT * FROM ""SubClassDef"" WHERE ""ClassId"" = {classId}";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListSubClassDefs({0})", classId ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadSubClassDefs( reader );
            }
        }
    }

    public SortedList<int, ClassDef> ListClassDefs( int infoGroupDefId )
    {
        // Filters classes by info group. Classes of other groups are absent from the result, not
        // merely flagged.
        var query = $@"SELECT * FROM ""ClassDef"" WHERE ""InfoGroupDefId"" = {infoGroupDefId}";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListClassDefs({0})", infoGroupDefId ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadClassDefs( reader );
            }
        }
    }

    public List<SymbolDef> ListSymbolDefs( int classDefId )
    {
        // No query is run here. The filter runs in memory over DbCache.ListSymbolDefs(), so the
        // result reflects the cache and may differ from the current contents of the table.
        return DbCache.ListSymbolDefs().Values.Where( s => s.ClassId == classDefId ).ToList();
    }

    public List<RelationDef> ListRelationDefs( int relationTypeDefId )
    {
        // RelationTypeDefId is nullable. Comparing a null int? with the int argument gives false,
        // so relation definitions without a type never appear in the result.
        return DbCache.ListRelationDefs().Values.Where( r => r.RelationTypeDefId == relationTypeDefId ).ToList();
    }

    public SortedList<int, SymbolDef> ListSymbolDefsFromGeoObjectDef( int geoDefId )
    {
        // Selects symbols by GeoDefId, which is a different column from the ClassId that the
        // cache-based ListSymbolDefs overload filters on.
        var query = $@"SELECT * FROM ""SymbolDef"" WHERE ""GeoDefId"" = {geoDefId}";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListSymbolDefsFromGeoObjectDef({0})", geoDefId ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadSymbolDefs( reader );
            }
        }
    }

    public SortedList<string, GeoObjectRule> ListGeoObjectRules( int geoObjectDefId )
    {
        // This overload and ListGeoObjectRulesFromObjectDef read the same table and go through the
        // same ReadGeoObjectRules. They differ only in which id column the WHERE clause tests.
        var query = $@"SELECT * FROM ""GeoObjectRule"" WHERE ""GeoObjDefId"" = {geoObjectDefId}";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListGeoObjectRules({0})", geoObjectDefId ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadGeoObjectRules( reader );
            }
        }
    }

    public SortedList<string, GeoObjectRule> ListGeoObjectRulesFromObjectDef( int objectDefId )
    {
        // Filters on ObjectDefId. A rule therefore appears here for its object definition, and in
        // the overload above for its geo object definition.
        var query = $@"SELECT * FROM ""GeoObjectRule"" WHERE ""ObjectDefId"" = {objectDefId}";
        var command = new SQLiteCommand( query, _connection );

        using ( new AutoLogSession( "ListGeoObjectRulesFromObjectDef({0})", objectDefId ) )
        {
            using ( var reader = command.ExecuteReader() )
            {
                return ReadGeoObjectRules( reader );
            }
        }
    }

    //******************************************************************
    // (hjälpfunktioner)

    private static short? ReadNullableInt16( SQLiteDataReader reader, int index )
    {
        // Maps a database NULL to null. Otherwise GetInt16 reads the value. ReadAttributeDefs uses
        // it for the optional Length column.
        if ( !reader.IsDBNull( index ) )
        {
            return reader.GetInt16( index );
        }

        return null;
    }
    /// <summary>
    /// Used for the optional foreign-key and id columns. A NULL becomes a null int? instead of an
    /// exception.
    /// </summary>
    private static int? ReadNullableInt32( SQLiteDataReader reader, int index )
    {
        if ( !reader.IsDBNull( index ) )
        {
            return reader.GetInt32( index );
        }

        return null;
    }
    /// <summary>
    /// Used for the optional BorderWidth of a symbol. The required SymbolSize and offsets are read
    /// with GetDouble directly.
    /// </summary>
    private static double? ReadNullableDouble( SQLiteDataReader reader, int index )
    {
        if ( !reader.IsDBNull( index ) )
        {
            return reader.GetDouble( index );
        }

        return null;
    }

    /// <summary>
    /// Returns null for NULL. Any other value is read with GetString, so an empty string in the
    /// table stays an empty string.
    /// </summary>
    private static string? ReadNullableString( SQLiteDataReader reader, int index )
    {
        if ( !reader.IsDBNull( index ) )
        {
            return reader.GetString( index );
        }

        return null;
    }

    /// <summary>
    /// Unlike the other helpers, this one returns null for an empty string as well as for NULL.
    /// </summary>
    private static char? ReadCharString( SQLiteDataReader reader, int index )
    {
        if ( reader.IsDBNull( index ) )
        {
            return null;
        }
        var st = reader.GetString( index );
        if ( string.IsNullOrEmpty( st ) )
        {
            return null;
        }
        // Only the first character is kept, so a stored value of "AB" comes back as 'A' and the
        // rest is dropped.
        return st[ 0 ];
    }

    private static byte[]? ReadNullableBytes( SQLiteDataReader reader, int index )
    {
        if ( !reader.IsDBNull( index ) )
        {
            // GetValue returns the column value as an object, and the cast succeeds only when that
            // value is a byte array. A non-blob value makes the cast throw InvalidCastException.
            return ( byte[] )reader.GetValue( index );
        }

        return null;
    }

    //******************************************************
    // konvertera item i meta databasen till typen ClassDef
    static SortedList<int, ClassDef> ReadClassDefs( SQLiteDataReader reader )
    {
        // This is the pattern that every Read helper follows. It creates the list, looks up the
        // column ordinals once, converts each row, and returns the list, which is empty when there
        // are no rows or the first step fails.
        var list = new SortedList<int, ClassDef>();

        try
        {
            // When the reader has no rows, the ordinal lookups are skipped, so an empty result
            // never fails on a column that does not exist.
            if ( reader.HasRows == true )
            {
                // GetOrdinal throws for a column name that is not in the result set. That
                // exception is caught below, and the list is returned still empty.
                var metaId = reader.GetOrdinal( "MetaId" );
                var canAddSubclass = reader.GetOrdinal( "CanAddSubclass" );
                var specialRegIsActive = reader.GetOrdinal( "SpecialRegIsActive" );
                var infoGroupDefId = reader.GetOrdinal( "InfoGroupDefId" );
                var isUserEditable = reader.GetOrdinal( "IsUserEditable" );
                var getHighId = reader.GetOrdinal( "GetHighId" );
                var showAsObjectInfo = reader.GetOrdinal( "ShowAsObjectInfo" );
                var subClassDesignatorId = reader.GetOrdinal( "SubClassDesignatorId" );
                var classOrder = reader.GetOrdinal( "ClassOrder" );

                // The ordinals found above are reused for every row instead of looking each name
                // up again per row.
                while ( reader.Read() == true )
                {
                    var item = new ClassDef();
                    item.MetaId = reader.GetInt32( metaId );
                    // Columns read with GetBoolean, GetInt32 or GetInt16 are taken to be non-NULL.
                    // Only the columns that go through the Read... helpers may hold NULL.
                    item.CanAddSubclass = reader.GetBoolean( canAddSubclass );
                    item.SpecialRegIsActive = reader.GetBoolean( specialRegIsActive );
                    item.InfoGroupDefId = reader.GetInt32( infoGroupDefId );
                    item.IsUserEditable = reader.GetBoolean( isUserEditable );
                    item.GetHighId = reader.GetBoolean( getHighId );
                    // The column ShowAsObjectInfo fills the property ShowAsObjectInfoId, so the
                    // column name and the property name differ here.
                    item.ShowAsObjectInfoId = ReadNullableInt32( reader, showAsObjectInfo );
                    item.SubClassDesignatorId = ReadNullableInt32( reader, subClassDesignatorId );
                    item.ClassOrder = reader.GetInt16( classOrder );
                    // SortedList.Add throws on a duplicate key. The rows converted before the
                    // duplicate stay in the list, and the rows after it are not read.
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            // Failures while converting rows are only written to the debug log and are never
            // passed on. A caller cannot tell a partial list from a complete one.
            Kernel32.DebugLog( ex.ToString() );
        }

        // Always returns a list, never null: empty when there are no rows or an early failure,
        // partial when a row fails later.
        return list;
    }

    //******************************************************
    // konvertera item i meta databasen till typen SubClassDef
    static SortedList<int, SubClassDef> ReadSubClassDefs( SQLiteDataReader reader )
    {
        // Maps each subclass row to its MetaId and ClassId only. Any other columns in the result
        // set are ignored.
        var list = new SortedList<int, SubClassDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                var metaId = reader.GetOrdinal( "MetaId" );
                var classId = reader.GetOrdinal( "ClassId" );

                while ( reader.Read() == true )
                {
                    var item = new SubClassDef();
                    item.MetaId = reader.GetInt32( metaId );
                    item.ClassId = reader.GetInt32( classId );
                    // The key is the subclass's own MetaId, not ClassId, so many subclasses of one
                    // class can sit in the same list.
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //******************************************************
    // konvertera item i meta databasen till typen ObjectDef
    static SortedList<int, ObjectDef> ReadObjectDefs( SQLiteDataReader reader )
    {
        // ObjectDef rows keep their Code as a full string. This differs from SymbolDef, whose Code
        // is cut down to a single char.
        var list = new SortedList<int, ObjectDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                var metaId = reader.GetOrdinal( "MetaId" );
                var code = reader.GetOrdinal( "Code" );
                var publicId = reader.GetOrdinal( "PublicId" );
                var color = reader.GetOrdinal( "Color" );
                var canAddAttribute = reader.GetOrdinal( "CanAddAttribute" );
                var isVisable = reader.GetOrdinal( "IsVisible" );

                while ( reader.Read() == true )
                {
                    var item = new ObjectDef();
                    item.MetaId = reader.GetInt32( metaId );
                    // Code is read with GetString without a null check, so a NULL Code makes the
                    // row fail and ends the loop.
                    item.Code = reader.GetString( code );
                    item.PublicId = reader.GetInt32( publicId );
                    item.Color = reader.GetInt32( color );
                    item.CanAddAttribute = reader.GetBoolean( canAddAttribute );
                    item.IsVisible = reader.GetBoolean( isVisable );
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //************************************************************
    // konvertera item i meta databasen till typen VersionReference
    static SortedList<int, VersionReference> ReadVersionReferences( SQLiteDataReader reader )
    {
        var list = new SortedList<int, VersionReference>();

        try
        {
            if ( reader.HasRows == true )
            {
                // Name and Description must be non-NULL, while Type is optional, so only Type goes
                // through ReadNullableString.
                var versionReferenceId = reader.GetOrdinal( "VersionReferenceId" );
                var name = reader.GetOrdinal( "Name" );
                var description = reader.GetOrdinal( "Description" );
                var type = reader.GetOrdinal( "Type" );

                while ( reader.Read() == true )
                {
                    var item = new VersionReference();
                    item.VersionReferenceId = reader.GetInt32( versionReferenceId );
                    item.Name = reader.GetString( name );
                    // A NULL Description makes GetString throw. The list then holds only the rows
                    // before it, and the error is logged below.
                    item.Description = reader.GetString( description );
                    item.Type = ReadNullableString( reader, type );
                    list.Add( item.VersionReferenceId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //******************************************************
    // konvertera item i meta databasen till typen SymbolDef
    static SortedList<int, SymbolDef> ReadSymbolDefs( SQLiteDataReader reader )
    {
        var list = new SortedList<int, SymbolDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                // Fifteen columns are looked up here. If any one is missing from the result set,
                // the list comes back empty, because every ordinal is resolved before the first
                // row.
                var symbolId = reader.GetOrdinal( "SymbolId" );
                var metaId = reader.GetOrdinal( "MetaId" );
                var classId = reader.GetOrdinal( "ClassId" );
                var geoDefId = reader.GetOrdinal( "GeoDefId" );
                var code = reader.GetOrdinal( "Code" );
                var font = reader.GetOrdinal( "Font" );
                var icon = reader.GetOrdinal( "IconReference" );
                var symbolSize = reader.GetOrdinal( "SymbolSize" );
                var symbolIndex = reader.GetOrdinal( "SymbolIndex" );
                var color = reader.GetOrdinal( "Color" );
                var type = reader.GetOrdinal( "Type" );
                var offsetX = reader.GetOrdinal( "OffsetX" );
                var offsetY = reader.GetOrdinal( "OffsetY" );
                var borderWidth = reader.GetOrdinal( "BorderWidth" );
                var borderColor = reader.GetOrdinal( "BorderColor" );

                while ( reader.Read() == true )
                {
                    var item = new SymbolDef();
                    item.SymbolId = reader.GetInt32( symbolId );
                    item.MetaId = reader.GetInt32( metaId );
                    item.ClassId = reader.GetInt32( classId );
                    item.GeoDefId = reader.GetInt32( geoDefId );
                    // Code goes through ReadCharString, so a NULL or empty value gives a null
                    // char, and a longer value keeps only its first character.
                    item.Code = ReadCharString( reader, code );
                    item.Font = ReadNullableString( reader, font );
                    item.IconReference = ReadNullableString( reader, icon );
                    item.SymbolSize = reader.GetDouble( symbolSize );
                    item.SymbolIndex = reader.GetInt16( symbolIndex );
                    item.Color = reader.GetInt32( color );
                    item.Type = reader.GetString( type );
                    // BorderWidth and BorderColor may be NULL, but OffsetX, OffsetY and SymbolSize
                    // are read with GetDouble and must hold values.
                    item.BorderWidth = ReadNullableDouble( reader, borderWidth );
                    item.BorderColor = ReadNullableInt32( reader, borderColor );
                    item.OffsetX = reader.GetDouble( offsetX );
                    item.OffsetY = reader.GetDouble( offsetY );
                    // SymbolId is the key, which matches the choice of ordinal made above.
                    list.Add( item.SymbolId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //***********************************************************
    // konvertera item i meta databasen till typen InfoGroupDef
    static SortedList<int, InfoGroupDef> ReadInfoGroupDefs( SQLiteDataReader reader )
    {
        var list = new SortedList<int, InfoGroupDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                // Only MetaId, IsVisible and InfoGroupOrder are mapped. InfoGroupOrder is read as
                // a 16-bit integer.
                var metaId = reader.GetOrdinal( "MetaId" );
                var isVisible = reader.GetOrdinal( "IsVisible" );
                var infoGroupOrder = reader.GetOrdinal( "InfoGroupOrder" );

                while ( reader.Read() == true )
                {
                    var item = new InfoGroupDef();
                    item.MetaId = reader.GetInt32( metaId );
                    item.IsVisible = reader.GetBoolean( isVisible );
                    // The list is sorted by MetaId, not by InfoGroupOrder, so callers that want
                    // display order must sort by InfoGroupOrder themselves.
                    item.InfoGroupOrder = reader.GetInt16( infoGroupOrder );
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //*******************************************************
    // konvertera item i meta databasen till typen GeoObjectDef
    static SortedList<int, GeoObjectDef> ReadGeoObjectDefs( SQLiteDataReader reader )
    {
        var list = new SortedList<int, GeoObjectDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                // Four columns are mapped. Code and Type are both read as required strings.
                var metaId = reader.GetOrdinal( "MetaId" );
                var code = reader.GetOrdinal( "Code" );
                var isVisible = reader.GetOrdinal( "IsVisible" );
                var type = reader.GetOrdinal( "Type" );

                while ( reader.Read() == true )
                {
                    var item = new GeoObjectDef();
                    item.MetaId = reader.GetInt32( metaId );
                    item.Code = reader.GetString( code );
                    // Type is assigned before IsVisible, although the ordinals were looked up in
                    // the other order. Only the ordinals matter to the reader, not the order of
                    // the reads.
                    item.Type = reader.GetString( type );
                    item.IsVisible = reader.GetBoolean( isVisible );
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //*********************************************************
    // konvertera item i meta databasen till typen GeoObjectRule
    static SortedList<string, GeoObjectRule> ReadGeoObjectRules( SQLiteDataReader reader )
    {
        // Rules read here are stored under their string Key, so the same rule found through either
        // filtered overload is stored under the same key.
        var list = new SortedList<string, GeoObjectRule>();

        try
        {
            if ( reader.HasRows == true )
            {
                var geoObjDefId = reader.GetOrdinal( "GeoObjDefId" );
                var objectDefId = reader.GetOrdinal( "ObjectDefId" );

                while ( reader.Read() == true )
                {
                    var item = new GeoObjectRule();
                    item.GeoObjDefId = reader.GetInt32( geoObjDefId );
                    item.ObjectDefId = reader.GetInt32( objectDefId );
                    // Key is read only after GeoObjDefId and ObjectDefId have been assigned. If
                    // two rows give the same Key, Add throws and reading stops at the second row.
                    list.Add( item.Key, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //************************************************************
    // konvertera item i meta databasen till typen RelationDef
    static SortedList<int, RelationDef> ReadRelationDefs( SQLiteDataReader reader )
    {
        // ParentText and ChildText are required strings, and RelationTypeDefId is optional. This
        // is why ListRelationDefs(int) can meet null type ids.
        var list = new SortedList<int, RelationDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                var metaId = reader.GetOrdinal( "MetaId" );
                var parentText = reader.GetOrdinal( "ParentText" );
                var childText = reader.GetOrdinal( "ChildText" );
                var equal = reader.GetOrdinal( "Equal" );
                var relationTypeDefId = reader.GetOrdinal( "RelationTypeDefId" );

                while ( reader.Read() == true )
                {
                    var item = new RelationDef();
                    item.MetaId = reader.GetInt32( metaId );
                    item.ParentText = reader.GetString( parentText );
                    item.ChildText = reader.GetString( childText );
                    item.Equal = reader.GetBoolean( equal );
                    // A NULL RelationTypeDefId is stored as null rather than causing an exception.
                    item.RelationTypeDefId = ReadNullableInt32( reader, relationTypeDefId );
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //************************************************************
    // konvertera item i meta databasen till typen AttributeDef
    static SortedList<int, AttributeDef> ReadAttributeDefs( SQLiteDataReader reader )
    {
        // Eight columns are mapped. Unit and Length are the only optional ones.
        var list = new SortedList<int, AttributeDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                var metaId = reader.GetOrdinal( "MetaId" );
                var label = reader.GetOrdinal( "Label" );
                var multipleAllowed = reader.GetOrdinal( "MultipleAllowed" );
                var freeValueAllowed = reader.GetOrdinal( "FreeValueAllowed" );
                var notNull = reader.GetOrdinal( "NotNull" );
                var dataType = reader.GetOrdinal( "DataType" );
                var unit = reader.GetOrdinal( "Unit" );
                var length = reader.GetOrdinal( "Length" );

                while ( reader.Read() == true )
                {
                    var item = new AttributeDef();
                    item.MetaId = reader.GetInt32( metaId );
                    item.Label = reader.GetString( label );
                    item.MultipleAllowed = reader.GetBoolean( multipleAllowed );
                    item.FreeValueAllowed = reader.GetBoolean( freeValueAllowed );
                    item.NotNull = reader.GetBoolean( notNull );
                    item.DataType = reader.GetString( dataType );
                    item.Unit = ReadNullableString( reader, unit );
                    // Length is read as a 16-bit integer through ReadNullableInt16, so a NULL
                    // length becomes a null short?.
                    item.Length = ReadNullableInt16( reader, length );
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //***********************************************************
    // konvertera item i meta databasen till typen AttributeMember
    static SortedList<int, AttributeMember> ReadAttributeMembers( SQLiteDataReader reader )
    {
        // The list is keyed by AttributeMemberId, so one AttributeDefId can appear in many
        // members. The filtered ListAttributeMembers overload relies on this.
        var list = new SortedList<int, AttributeMember>();

        try
        {
            if ( reader.HasRows == true )
            {
                var attributeMemberId = reader.GetOrdinal( "AttributeMemberId" );
                var objectDefId = reader.GetOrdinal( "ObjectDefId" );
                var attributeDefId = reader.GetOrdinal( "AttributeDefId" );
                var attributeOrder = reader.GetOrdinal( "AttributeOrder" );
                var isVisible = reader.GetOrdinal( "IsVisible" );
                var defaultValue = reader.GetOrdinal( "DefaultValue" );
                var controlAttributeId = reader.GetOrdinal( "ControlAttributeId" );

                while ( reader.Read() == true )
                {
                    var item = new AttributeMember();
                    item.AttributeMemberId = reader.GetInt32( attributeMemberId );
                    item.ObjectDefId = reader.GetInt32( objectDefId );
                    item.AttributeDefId = reader.GetInt32( attributeDefId );
                    item.AttributeOrder = reader.GetInt16( attributeOrder );
                    item.IsVisible = reader.GetBoolean( isVisible );
                    item.DefaultValue = ReadNullableString( reader, defaultValue );
                    item.ControlAttributeId = ReadNullableInt32( reader, controlAttributeId );
                    // DefaultValue and ControlAttributeId may be NULL, while AttributeOrder and
                    // IsVisible must hold values.
                    list.Add( item.AttributeMemberId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //************************************************************
    // konvertera item i meta databasen till typen Definition
    static SortedList<int, Definition> ReadDefinitions( SQLiteDataReader reader )
    {
        // Apart from MetaId and IsSystemDefinition, every column of a definition is optional and
        // can be null in the entity.
        var list = new SortedList<int, Definition>();

        try
        {
            if ( reader.HasRows == true )
            {
                var metaId = reader.GetOrdinal( "MetaId" );
                var versionReferenceId = reader.GetOrdinal( "VersionReferenceId" );
                var name = reader.GetOrdinal( "Name" );
                var description = reader.GetOrdinal( "Description" );
                var toolTip = reader.GetOrdinal( "ToolTip" );
                var help = reader.GetOrdinal( "Help" );
                var externalId = reader.GetOrdinal( "ExternalId" );
                var isSystemDefinition = reader.GetOrdinal( "IsSystemDefinition" );

                while ( reader.Read() == true )
                {
                    var item = new Definition();
                    item.MetaId = reader.GetInt32( metaId );
                    // VersionReferenceId is nullable, so a definition without a version reference
                    // is still read.
                    item.VersionReferenceId = ReadNullableInt32( reader, versionReferenceId );
                    item.Name = ReadNullableString( reader, name );
                    item.Description = ReadNullableString( reader, description );
                    item.ToolTip = ReadNullableString( reader, toolTip );
                    item.Help = ReadNullableString( reader, help );
                    item.ExternalId = ReadNullableInt32( reader, externalId );
                    item.IsSystemDefinition = reader.GetBoolean( isSystemDefinition );
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //********************************************************
    // konvertera item i meta databasen till typen RelationTypeDef
    static SortedList<int, RelationTypeDef> ReadRelationTypeDefs( SQLiteDataReader reader )
    {
        // The smallest mapping in this class: only MetaId and a required Label.
        var list = new SortedList<int, RelationTypeDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                var metaId = reader.GetOrdinal( "MetaId" );
                var label = reader.GetOrdinal( "Label" );

                while ( reader.Read() == true )
                {
                    var item = new RelationTypeDef();
                    item.MetaId = reader.GetInt32( metaId );
                    item.Label = reader.GetString( label );
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //******************************************************
    // konvertera item i meta databasen till typen RelationRule
    static SortedList<string, RelationRule> ReadRelationRules( SQLiteDataReader reader )
    {
        // MetaId, ParentId, ChildId and IsVisible are required, and RelCode is optional. The list
        // is keyed by the string Key property instead of by MetaId.
        var list = new SortedList<string, RelationRule>();

        try
        {
            if ( reader.HasRows == true )
            {
                var metaId = reader.GetOrdinal( "MetaId" );
                var parentId = reader.GetOrdinal( "ParentId" );
                var childId = reader.GetOrdinal( "ChildId" );
                var isVisible = reader.GetOrdinal( "IsVisible" );
                var relCode = reader.GetOrdinal( "RelCode" );

                while ( reader.Read() == true )
                {
                    var item = new RelationRule();
                    item.MetaId = reader.GetInt32( metaId );
                    item.ParentId = reader.GetInt32( parentId );
                    item.ChildId = reader.GetInt32( childId );
                    item.IsVisible = reader.GetBoolean( isVisible );
                    item.RelCode = ReadNullableString( reader, relCode );
                    // Key is read after ParentId and ChildId have been set on the item. Two rows
                    // with the same Key make Add throw and end the read at the second one.
                    list.Add( item.Key, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //******************************************************
    // konvertera item i meta databasen till typen AlternativeDef
    static SortedList<int, AlternativeDef> ReadAlternativeDefs( SQLiteDataReader reader )
    {
        // Value is read with GetString, so an alternative whose Value is NULL ends the read, and
        // the error is logged below.
        var list = new SortedList<int, AlternativeDef>();

        try
        {
            if ( reader.HasRows == true )
            {
                var metaId = reader.GetOrdinal( "MetaId" );
                var attributeDefId = reader.GetOrdinal( "AttributeDefId" );
                var value = reader.GetOrdinal( "Value" );

                while ( reader.Read() == true )
                {
                    var item = new AlternativeDef();
                    item.MetaId = reader.GetInt32( metaId );
                    item.AttributeDefId = reader.GetInt32( attributeDefId );
                    item.Value = reader.GetString( value );
                    list.Add( item.MetaId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        return list;
    }

    //************************************************************
    // konvertera item i meta databasen till typen AlternativeMember
    static SortedList<int, AlternativeMember> ReadAlternativeMembers( SQLiteDataReader reader )
    {
        // Maps alternative members by their own id. SelectionId and AttributeMemberId may be NULL.
        var list = new SortedList<int, AlternativeMember>();

        try
        {
            if ( reader.HasRows == true )
            {
                var alternativeMemberId = reader.GetOrdinal( "AlternativeMemberId" );
                var alternativeDefId = reader.GetOrdinal( "AlternativeDefId" );
                var selectionId = reader.GetOrdinal( "SelectionId" );
                var isVisible = reader.GetOrdinal( "IsVisible" );
                var attributeMemberId = reader.GetOrdinal( "AttributeMemberId" );

                while ( reader.Read() == true )
                {
                    var item = new AlternativeMember();
                    item.AlternativeMemberId = reader.GetInt32( alternativeMemberId );
                    item.AlternativeDefId = reader.GetInt32( alternativeDefId );
                    // A NULL SelectionId becomes null, and a member without a selection is kept in
                    // the list.
                    item.SelectionId = ReadNullableInt32( reader, selectionId );
                    item.IsVisible = reader.GetBoolean( isVisible );
                    item.AttributeMemberId = ReadNullableInt32( reader, attributeMemberId );
                    // Alternative members are keyed by AlternativeMemberId, so several members may
                    // point at the same AlternativeDefId.
                    list.Add( item.AlternativeMemberId, item );
                }
            }
        }
        catch ( Exception ex )
        {
            Kernel32.DebugLog( ex.ToString() );
        }

        // As with every other Read helper, this returns a list that is empty or partial when an
        // error occurred, and never null.
        return list;
    }
}
