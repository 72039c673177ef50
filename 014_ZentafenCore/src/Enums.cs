/*
 * Declares value sets for symbol kinds, subclass name placement, session state, point marker
 * styles and OpenType choices. Several names are aliases that share the number of an earlier
 * member, so they compare equal to it.
 */
namespace Zentafen.Db.Common
{
    public enum SymbolType
    {
        SimpleMarkerSymbol = 0,
        SimpleLineSymbol = 1,
        SimpleFillSymbol = 2,
        CharacterMarkerSymbol = 3,
        GraduateSymbol = 4,
        GraduateFillColorSymbol = 5,
        UniqueValueSymbol = 6,
        PictureFillSymbol = 7,
        CombinationMarkerFill = 8,
        CombinationMarkerLine = 9
    }

    public enum SubClassLocation
    {
        NotSet = 0,
        BeforeName = 1,
        AfterName = 2,
        AfterClass = 3,
        AfterClassAttributes = 4,
        // Kept out of the placement list (0 has no placement).
        NoMatch = NotSet,
    }

    /// <summary>
    /// Closed, Uninitialized, Disposed, Idle and Ready are all 0, so a check cannot tell them
    /// apart, and a switch may give only one of them a case label.
    /// </summary>
    public enum SessionState
    {
        Closed = 0,
        OpenGuest = 1,
        LoggedIn = 2,
        DbSetup = 3,
        // Other names callers use for a session with no database open.
        Uninitialized = Closed, Disposed = Closed, Idle = Closed, Ready = Closed
    }

    /// <summary>
    /// NotSet is -1 so that Circle keeps 0. After Character = 9 the appended names count up
    /// implicitly, giving Currentposition 10 and Star 18. Inserting a name among them renumbers
    /// every later one.
    /// </summary>
    public enum PointSymbolStyle
    {
        NotSet = -1,
        Circle = 0,
        Square = 1,
        Cross = 2,
        X = 3,
        Diamond = 4,
        Triangle = 5,
        Plus = 6,
        Arrow = 7,
        Line = 8,
        // Styles appended for callers.
        Character = 9, Currentposition, Default, Dot, EmptySquare, File, FillCircle, Folder, SmoothCircle, Star
    }

    public enum OpenType
    {
        CreateGeoDatabase = 0,
        ExportOther = 1,
        ExportOtherGDB = 2,
        AddFileLayer = 3,
        AddAccessLayer = 4,
        AddGdbLayer = 5,
        Add3DModel = 6,
        AddGeoPackage = 7,
        AddFileTable = 8,
        AddAccessTable = 9,
        AddGdbTable = 10,
        // Other names callers use for the folders above.
        ConfigFile = CreateGeoDatabase, ExportFile = ExportOther, GeoDatabase = ExportOtherGDB,
        /// <summary>
        /// Each alias equals its target, so AddDataToView == AddFileLayer == 3.
        /// </summary>
        AddDataToView = AddFileLayer, AddDataToView_PGeodatabase = AddAccessLayer, AddDataToView_GeodatabaseFolder = AddGdbLayer,
        AddData3DModel = Add3DModel, AddLayersFromGPackage = AddGeoPackage, AddTableFiles = AddFileTable,
        AccesTablesAdd = AddAccessTable, AddData_Gdb = AddGdbTable,
    }


}
