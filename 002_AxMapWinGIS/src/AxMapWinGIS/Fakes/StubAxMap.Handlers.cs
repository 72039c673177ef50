/*
 * Lets a test stand in for the AxMap map control. StubAxMap subclasses AxMap and has one public
 * delegate field for each member it can replace: property accessors, public map methods, protected
 * Control factory and message hooks, and the On* event raisers. Under the Microsoft Fakes stub
 * model, a test assigns a lambda to a field and that lambda runs in place of the member. A field
 * left null falls back to base AxMap when the call-base flag is on, and otherwise to the stub's
 * instance behavior. An attached observer can record the calls. Each field name is the member name
 * followed by Get or Set for accessors and then the parameter type names, so every overload has
 * its own field.
 */
namespace AxMapWinGIS.Fakes
{
    using AxMapWinGIS;
    using MapWinGIS;
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using FakesDelegates = Microsoft.QualityTools.Testing.Fakes.FakesDelegates;
    using AxMapWinGISDelegates = Microsoft.QualityTools.Testing.Fakes.Delegates.AxMapWinGISDelegates;


    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    [DebuggerDisplay("Stub of AxMap")]
    public partial class StubAxMap : AxMap, IStub<AxMap>, IStub, IStubObservable, IPartialStub
    {
        /// <summary>
        /// These are the three AddLayer overloads, told apart by their parameter lists: two strings
        /// and a bool, a filename with an open strategy and a bool, or an object and a bool. Each
        /// returns int, so the lambda chooses what the caller receives. For example, setting
        /// AddLayerObjectBoolean to (o, b) =&gt; 3 makes AddLayer(obj, true) yield 3, and the other
        /// two overloads stay unstubbed.
        /// </summary>
        public FakesDelegates.Func<string, string, bool, int> AddLayerFromDatabaseStringStringBoolean;
        public FakesDelegates.Func<string, tkFileOpenStrategy, bool, int> AddLayerFromFilenameStringtkFileOpenStrategyBoolean;
        public FakesDelegates.Func<object, bool, int> AddLayerObjectBoolean;
        /// <summary>
        /// A read-write property gets two fields: a Func for the getter, ending in Get, and an
        /// Action for the setter, ending in Set plus the value type name. Stubbing only one half
        /// leaves the other on its default path. A test that writes AllowDrop and then reads it
        /// back should supply both halves, usually sharing one captured local variable.
        /// </summary>
        public FakesDelegates.Func<bool> AllowDropGet;
        public FakesDelegates.Action<bool> AllowDropSetBoolean;
        public FakesDelegates.Func<AnchorStyles> AnchorGet;
        public FakesDelegates.Action<AnchorStyles> AnchorSetAnchorStyles;
        public FakesDelegates.Func<tkCustomState> AnimationOnZoomingGet;
        public FakesDelegates.Action<tkCustomState> AnimationOnZoomingSettkCustomState;
        /// <summary>
        /// When a method has no parameters, its field ends in 01 instead of parameter type names.
        /// AttachInterfaces01, Clear01, CreateHandle01 and the other 01 fields are plain Actions or
        /// Funcs that take no arguments.
        /// </summary>
        public FakesDelegates.Action AttachInterfaces01;
        public FakesDelegates.Func<System.Drawing.Point> AutoScrollOffsetGet;
        public FakesDelegates.Action<System.Drawing.Point> AutoScrollOffsetSetPoint;
        public FakesDelegates.Func<bool> AutoSizeGet;
        public FakesDelegates.Action<bool> AutoSizeSetBoolean;
        public FakesDelegates.Func<Color> BackColorGet;
        public FakesDelegates.Action<Color> BackColorSetColor;
        public FakesDelegates.Func<System.Drawing.Image> BackgroundImageGet;
        /// <summary>
        /// Fields are sorted alphabetically by their full name, not grouped by property. The
        /// BackgroundImageLayout pair therefore sits between the BackgroundImage getter and setter,
        /// so search by name rather than by position.
        /// </summary>
        public FakesDelegates.Func<ImageLayout> BackgroundImageLayoutGet;
        public FakesDelegates.Action<ImageLayout> BackgroundImageLayoutSetImageLayout;
        /// <summary>
        /// The value type here is System.Drawing.Image. The map raster type of the same short name
        /// is always written as MapWinGIS.Image in this file, because both namespaces are imported.
        /// </summary>
        public FakesDelegates.Action<System.Drawing.Image> BackgroundImageSetImage;
        public FakesDelegates.Func<BindingContext> BindingContextGet;
        public FakesDelegates.Action<BindingContext> BindingContextSetBindingContext;
        /// <summary>
        /// Get-only members such as CanEnableIme and CanRaiseEvents have only a Func field. No
        /// setter field exists to assign for them.
        /// </summary>
        public FakesDelegates.Func<bool> CanEnableImeGet;
        public FakesDelegates.Func<bool> CanRaiseEventsGet;
        public FakesDelegates.Action Clear01;
        /// <summary>
        /// For methods that take an int argument, the lambda receives that int exactly as the
        /// caller passed it. ClearDrawing and ClearDrawingLabels have separate fields, so stubbing
        /// one does not intercept the other.
        /// </summary>
        public FakesDelegates.Action<int> ClearDrawingInt32;
        public FakesDelegates.Action<int> ClearDrawingLabelsInt32;
        public FakesDelegates.Action ClearDrawings01;
        public FakesDelegates.Action ClearExtentHistory01;
        public FakesDelegates.Func<ContextMenu> ContextMenuGet;
        /// <summary>
        /// This is marked Obsolete, so any test code that assigns it gets an obsolete-member
        /// warning, just like code that uses the member it mirrors.
        /// </summary>
        [Obsolete]
        public FakesDelegates.Action<ContextMenu> ContextMenuSetContextMenu;
        public FakesDelegates.Func<ContextMenuStrip> ContextMenuStripGet;
        public FakesDelegates.Action<ContextMenuStrip> ContextMenuStripSetContextMenuStrip;
        /// <summary>
        /// These are protected Control factory hooks. A lambda assigned here decides which
        /// accessibility object, which child control collection or which COM instance (keyed by
        /// Guid) the control builds for itself.
        /// </summary>
        public FakesDelegates.Func<AccessibleObject> CreateAccessibilityInstance01;
        public FakesDelegates.Func<Control.ControlCollection> CreateControlsInstance01;
        public FakesDelegates.Action CreateHandle01;
        public FakesDelegates.Func<Guid, object> CreateInstanceCoreGuid;
        public FakesDelegates.Func<CreateParams> CreateParamsGet;
        public FakesDelegates.Action CreateSink01;
        public FakesDelegates.Func<Color> CtlbackColorGet;
        public FakesDelegates.Action<Color> CtlbackColorSetColor;
        /// <summary>
        /// CurrentScale is exposed as a double and CurrentZoom as an int. A lambda for one does not
        /// keep the other consistent, so a test that reads both must stub both.
        /// </summary>
        public FakesDelegates.Func<double> CurrentScaleGet;
        public FakesDelegates.Action<double> CurrentScaleSetDouble;
        public FakesDelegates.Func<int> CurrentZoomGet;
        public FakesDelegates.Action<int> CurrentZoomSetInt32;
        public FakesDelegates.Func<Cursor> CursorGet;
        public FakesDelegates.Func<tkCursorMode> CursorModeGet;
        public FakesDelegates.Action<tkCursorMode> CursorModeSettkCursorMode;
        public FakesDelegates.Action<Cursor> CursorSetCursor;
        public FakesDelegates.Func<tkCustomDrawingFlags> CustomDrawingFlagsGet;
        public FakesDelegates.Action<tkCustomDrawingFlags> CustomDrawingFlagsSettkCustomDrawingFlags;
        public FakesDelegates.Func<object> DataContextGet;
        public FakesDelegates.Action<object> DataContextSetObject;
        /// <summary>
        /// The Message travels by reference. A lambda that changes the message, for example its
        /// Result, changes the caller's copy too.
        /// </summary>
        public FakesDelegates.RefAction<Message> DefWndProcMessageRef;
        /// <summary>
        /// These Default* members are get-only. Each one returns the value Windows Forms falls back
        /// on when the matching property is not set.
        /// </summary>
        public FakesDelegates.Func<Cursor> DefaultCursorGet;
        public FakesDelegates.Func<ImeMode> DefaultImeModeGet;
        public FakesDelegates.Func<Padding> DefaultMarginGet;
        public FakesDelegates.Func<Size> DefaultMaximumSizeGet;
        public FakesDelegates.Func<Size> DefaultMinimumSizeGet;
        public FakesDelegates.Func<Padding> DefaultPaddingGet;
        public FakesDelegates.Func<Size> DefaultSizeGet;
        /// <summary>
        /// The RefRefFunc shape means the first two doubles are passed by value, the last two by
        /// reference (the DoubleRefDoubleRef suffix), and a bool is returned. A lambda taking (a,
        /// b, ref x, ref y) that sets x = 10, y = 20 and returns true hands 10 and 20 back to the
        /// caller's variables.
        /// </summary>
        public FakesDelegates.RefRefFunc<double, double, double, double, bool> DegreesToPixelDoubleDoubleDoubleRefDoubleRef;
        public FakesDelegates.RefRefFunc<double, double, double, double, bool> DegreesToProjDoubleDoubleDoubleRefDoubleRef;
        /// <summary>
        /// Both deserializers return bool to report the outcome. The map-state version takes a
        /// string, a bool and a second string.
        /// </summary>
        public FakesDelegates.Func<int, string, bool> DeserializeLayerInt32String;
        public FakesDelegates.Func<string, bool, string, bool> DeserializeMapStateStringBooleanString;
        public FakesDelegates.Action DestroyHandle01;
        public FakesDelegates.Action DetachSink01;
        public FakesDelegates.Func<bool> DisableWaitCursorGet;
        public FakesDelegates.Action<bool> DisableWaitCursorSetBoolean;
        public FakesDelegates.Func<Rectangle> DisplayRectangleGet;
        /// <summary>
        /// This replaces Dispose(bool). The bool argument reaches the lambda unchanged.
        /// </summary>
        public FakesDelegates.Action<bool> DisposeBoolean;
        public FakesDelegates.Func<DockStyle> DockGet;
        public FakesDelegates.Action<DockStyle> DockSetDockStyle;
        public FakesDelegates.Func<bool> DoubleBufferedGet;
        public FakesDelegates.Action<bool> DoubleBufferedSetBoolean;
        public FakesDelegates.Action<int, int, int> DrawBackBufferInt32Int32Int32;
        /// <summary>
        /// Each primitive comes in up to four overloads: the base form, a form with one more
        /// trailing byte, an Ex form with a leading int, and an Ex form with the byte. Colors are
        /// passed as uint. Choose the field that matches the exact overload the code under test
        /// calls; DrawCircleDoubleDoubleDoubleUInt32Boolean does not see calls that pass the
        /// trailing byte.
        /// </summary>
        public FakesDelegates.Action<double, double, double, uint, bool> DrawCircleDoubleDoubleDoubleUInt32Boolean;
        public FakesDelegates.Action<double, double, double, uint, bool, byte> DrawCircleDoubleDoubleDoubleUInt32BooleanByte;
        public FakesDelegates.Action<int, double, double, double, uint, bool> DrawCircleExInt32DoubleDoubleDoubleUInt32Boolean;
        public FakesDelegates.Action<int, double, double, double, uint, bool, byte> DrawCircleExInt32DoubleDoubleDoubleUInt32BooleanByte;
        /// <summary>
        /// The label drawers return an int, so whatever the lambda returns is what the caller gets
        /// back from drawing the label.
        /// </summary>
        public FakesDelegates.Func<int, string, double, double, double, int> DrawLabelExInt32StringDoubleDoubleDouble;
        public FakesDelegates.Func<string, double, double, double, int> DrawLabelStringDoubleDoubleDouble;
        public FakesDelegates.Action<double, double, double, double, int, uint> DrawLineDoubleDoubleDoubleDoubleInt32UInt32;
        public FakesDelegates.Action<double, double, double, double, int, uint, byte> DrawLineDoubleDoubleDoubleDoubleInt32UInt32Byte;
        public FakesDelegates.Action<int, double, double, double, double, int, uint> DrawLineExInt32DoubleDoubleDoubleDoubleInt32UInt32;
        public FakesDelegates.Action<int, double, double, double, double, int, uint, byte> DrawLineExInt32DoubleDoubleDoubleDoubleInt32UInt32Byte;
        public FakesDelegates.Action<double, double, int, uint> DrawPointDoubleDoubleInt32UInt32;
        public FakesDelegates.Action<double, double, int, uint, byte> DrawPointDoubleDoubleInt32UInt32Byte;
        public FakesDelegates.Action<int, double, double, int, uint> DrawPointExInt32DoubleDoubleInt32UInt32;
        public FakesDelegates.Action<int, double, double, int, uint, byte> DrawPointExInt32DoubleDoubleInt32UInt32Byte;

        /// <summary>
        /// The delegate name encodes which parameters are by reference: Ref1Ref2 makes zero-based
        /// positions 1 and 2 ref, and Action6 means six type arguments. For DrawPolygonEx this
        /// means the leading int is by value, both object arrays are ref, and the int, uint and
        /// bool that follow are by value.
        /// </summary>
        public AxMapWinGISDelegates.Ref1Ref2Action6<int, object, object, int, uint, bool> DrawPolygonExInt32ObjectRefObjectRefInt32UInt32Boolean;
        public AxMapWinGISDelegates.Ref1Ref2Action7<int, object, object, int, uint, bool, byte> DrawPolygonExInt32ObjectRefObjectRefInt32UInt32BooleanByte;
        /// <summary>
        /// Without the leading int, the two ref objects move to positions 0 and 1, so the delegate
        /// becomes Ref0Ref1 with five type arguments, or six in the byte overload.
        /// </summary>
        public AxMapWinGISDelegates.Ref0Ref1Action5<object, object, int, uint, bool> DrawPolygonObjectRefObjectRefInt32UInt32Boolean;
        public AxMapWinGISDelegates.Ref0Ref1Action6<object, object, int, uint, bool, byte> DrawPolygonObjectRefObjectRefInt32UInt32BooleanByte;

        /// <summary>
        /// The Wide variants add a short parameter after the bool, and the byte overloads add one
        /// more parameter after that. The argument count grows with each one, for instance from
        /// Action6 to Action7 in the circle fields.
        /// </summary>
        public FakesDelegates.Action<double, double, double, uint, bool, short> DrawWideCircleDoubleDoubleDoubleUInt32BooleanInt16;
        public FakesDelegates.Action<double, double, double, uint, bool, short, byte> DrawWideCircleDoubleDoubleDoubleUInt32BooleanInt16Byte;
        public FakesDelegates.Action<int, double, double, double, uint, bool, short> DrawWideCircleExInt32DoubleDoubleDoubleUInt32BooleanInt16;
        public FakesDelegates.Action<int, double, double, double, uint, bool, short, byte> DrawWideCircleExInt32DoubleDoubleDoubleUInt32BooleanInt16Byte;
        /// <summary>
        /// These wide polygon fields keep the same ref positions as their plain counterparts, 1 and
        /// 2 for Ex and 0 and 1 otherwise. The extra short and byte raise the type argument count
        /// to as many as eight.
        /// </summary>
        public AxMapWinGISDelegates.Ref1Ref2Action7<int, object, object, int, uint, bool, short> DrawWidePolygonExInt32ObjectRefObjectRefInt32UInt32BooleanInt16;
        public AxMapWinGISDelegates.Ref1Ref2Action8<int, object, object, int, uint, bool, short, byte> DrawWidePolygonExInt32ObjectRefObjectRefInt32UInt32BooleanInt16Byte;
        public AxMapWinGISDelegates.Ref0Ref1Action6<object, object, int, uint, bool, short> DrawWidePolygonObjectRefObjectRefInt32UInt32BooleanInt16;
        public AxMapWinGISDelegates.Ref0Ref1Action7<object, object, int, uint, bool, short, byte> DrawWidePolygonObjectRefObjectRefInt32UInt32BooleanInt16Byte;

        /// <summary>
        /// An indexed property becomes a Func that takes the index and an Action that takes the
        /// index first and then the value. DrawingKeySetInt32String therefore receives (index,
        /// key).
        /// </summary>
        public FakesDelegates.Func<int, string> DrawingKeyGetInt32;
        public FakesDelegates.Action<int, string> DrawingKeySetInt32String;
        public FakesDelegates.Func<int, Labels> DrawingLabelsGetInt32;
        public FakesDelegates.Action<int, Labels> DrawingLabelsSetInt32Labels;
        /// <summary>
        /// Only the setter side of DrawingLabelsVisible has a field, so reads of it cannot be
        /// stubbed from here.
        /// </summary>
        public FakesDelegates.Action<int, bool> DrawingLabelsVisibleSetInt32Boolean;
        public FakesDelegates.Func<bool> EnabledGet;
        public FakesDelegates.Action<bool> EnabledSetBoolean;
        public FakesDelegates.Func<int, string> ErrorMsgGetInt32;
        /// <summary>
        /// ExtentHistory can be read and written, while its redo and undo counts are get-only. Each
        /// of these is a separate Func, and a test must keep them consistent with one another
        /// itself.
        /// </summary>
        public FakesDelegates.Func<int> ExtentHistoryGet;
        public FakesDelegates.Func<int> ExtentHistoryRedoCountGet;
        public FakesDelegates.Action<int> ExtentHistorySetInt32;
        public FakesDelegates.Func<int> ExtentHistoryUndoCountGet;
        public FakesDelegates.Func<double> ExtentPadGet;
        public FakesDelegates.Action<double> ExtentPadSetDouble;
        public FakesDelegates.Func<Extents> ExtentsGet;
        public FakesDelegates.Action<Extents> ExtentsSetExtents;
        public FakesDelegates.Func<FileManager> FileManagerGet;
        /// <summary>
        /// There are five doubles: the first three are by value and the last two by reference, and
        /// a bool is returned. The lambda writes the snapped coordinates into the two ref
        /// parameters.
        /// </summary>
        public FakesDelegates.RefRefFunc<double, double, double, double, double, bool> FindSnapPointDoubleDoubleDoubleDoubleRefDoubleRef;
        public FakesDelegates.Func<DrawingRectangle> FocusRectangleGet;
        public FakesDelegates.Func<bool> FocusedGet;
        public FakesDelegates.Func<Font> FontGet;
        public FakesDelegates.Action<Font> FontSetFont;
        public FakesDelegates.Func<Color> ForeColorGet;
        public FakesDelegates.Action<Color> ForeColorSetColor;
        public FakesDelegates.Func<GeoProjection> GeoProjectionGet;
        public FakesDelegates.Action<GeoProjection> GeoProjectionSetGeoProjection;
        /// <summary>
        /// The two geodesic measures take a Shape and return a double. GeodesicDistance takes four
        /// doubles instead and returns a double.
        /// </summary>
        public FakesDelegates.Func<Shape, double> GeodesicAreaShape;
        public FakesDelegates.Func<double, double, double, double, double> GeodesicDistanceDoubleDoubleDoubleDouble;
        public FakesDelegates.Func<Shape, double> GeodesicLengthShape;
        public FakesDelegates.Func<Extents> GeographicExtentsGet;
        public FakesDelegates.Func<int, AccessibleObject> GetAccessibilityObjectByIdInt32;
        public FakesDelegates.Func<int, object> GetColorSchemeInt32;
        /// <summary>
        /// The object parameter is passed by reference and the Extents is the return value. The
        /// lambda can therefore both replace the caller's object and supply the extents.
        /// </summary>
        public FakesDelegates.RefFunc<object, Extents> GetDrawingLabelExtentsObjectRef;
        public FakesDelegates.Func<tkKnownExtents, Extents> GetKnownExtentstkKnownExtents;
        /// <summary>
        /// GetObject is an indexed property. The int is the index and the lambda returns the object
        /// stored at that index.
        /// </summary>
        public FakesDelegates.Func<int, object> GetObjectGetInt32;
        public FakesDelegates.Func<Size, Size> GetPreferredSizeSize;
        public FakesDelegates.Func<Rectangle, SizeF, BoundsSpecified, Rectangle> GetScaledBoundsRectangleSizeFBoundsSpecified;
        public FakesDelegates.Func<Type, object> GetServiceType;
        /// <summary>
        /// The global callback is typed as object in both directions, so any value a test assigns
        /// is passed through without a type check at this level.
        /// </summary>
        public FakesDelegates.Func<object> GlobalCallbackGet;
        public FakesDelegates.Action<object> GlobalCallbackSetObject;
        public FakesDelegates.Func<bool> GrabProjectionFromDataGet;
        public FakesDelegates.Action<bool> GrabProjectionFromDataSetBoolean;
        /// <summary>
        /// HWnd01 returns the window handle as an int, not an IntPtr.
        /// </summary>
        public FakesDelegates.Func<int> HWnd01;
        public FakesDelegates.Func<SelectionList> IdentifiedShapesGet;
        public FakesDelegates.Func<Identifier> IdentifierGet;
        /// <summary>
        /// This indexed map raster property uses MapWinGIS.Image, unlike BackgroundImage, which
        /// uses System.Drawing.Image.
        /// </summary>
        public FakesDelegates.Func<int, MapWinGIS.Image> ImageGetInt32;
        public FakesDelegates.Action<int, MapWinGIS.Image> ImageSetInt32Image;
        public FakesDelegates.Func<ImeMode> ImeModeBaseGet;
        public FakesDelegates.Action<ImeMode> ImeModeBaseSetImeMode;
        public FakesDelegates.Func<tkCustomState> InertiaOnPanningGet;
        public FakesDelegates.Action<tkCustomState> InertiaOnPanningSettkCustomState;
        public FakesDelegates.Action InitLayout01;
        /// <summary>
        /// These protected key filters return bool. The value the lambda returns decides whether
        /// the char or key counts as input.
        /// </summary>
        public FakesDelegates.Func<char, bool> IsInputCharChar;
        public FakesDelegates.Func<Keys, bool> IsInputKeyKeys;
        /// <summary>
        /// The lock state is exposed as a tkLockMode property pair, and the LockWindow method has
        /// its own field further down. Stubbing one does not affect the other.
        /// </summary>
        public FakesDelegates.Func<tkLockMode> IsLockedGet;
        public FakesDelegates.Action<tkLockMode> IsLockedSettkLockMode;
        public FakesDelegates.Func<string> KeyGet;
        public FakesDelegates.Action<string> KeySetString;
        public FakesDelegates.Func<tkKnownExtents> KnownExtentsGet;
        public FakesDelegates.Action<tkKnownExtents> KnownExtentsSettkKnownExtents;
        public FakesDelegates.Func<int> LastErrorCodeGet;
        /// <summary>
        /// Latitude and Longitude are read and written as float here. SetLatitudeLongitude takes
        /// doubles instead.
        /// </summary>
        public FakesDelegates.Func<float> LatitudeGet;
        public FakesDelegates.Action<float> LatitudeSetSingle;
        /// <summary>
        /// The per-layer properties are all indexed by the layer's int argument. Getters take
        /// (index) and setters take (index, value), and each property-direction pair is stubbed
        /// separately.
        /// </summary>
        public FakesDelegates.Func<int, string> LayerDescriptionGetInt32;
        public FakesDelegates.Action<int, string> LayerDescriptionSetInt32String;
        public FakesDelegates.Func<int, bool> LayerDynamicVisibilityGetInt32;
        public FakesDelegates.Action<int, bool> LayerDynamicVisibilitySetInt32Boolean;
        public FakesDelegates.Func<int, Extents> LayerExtentsGetInt32;
        public FakesDelegates.Func<int, string> LayerFilenameGetInt32;
        public FakesDelegates.Func<int, int> LayerHandleGetInt32;
        public FakesDelegates.Func<int, string> LayerKeyGetInt32;
        public FakesDelegates.Action<int, string> LayerKeySetInt32String;
        public FakesDelegates.Func<int, Labels> LayerLabelsGetInt32;
        public FakesDelegates.Action<int, Labels> LayerLabelsSetInt32Labels;
        public FakesDelegates.Func<int, double> LayerMaxVisibleScaleGetInt32;
        public FakesDelegates.Action<int, double> LayerMaxVisibleScaleSetInt32Double;
        public FakesDelegates.Func<int, int> LayerMaxVisibleZoomGetInt32;
        public FakesDelegates.Action<int, int> LayerMaxVisibleZoomSetInt32Int32;
        public FakesDelegates.Func<int, double> LayerMinVisibleScaleGetInt32;
        public FakesDelegates.Action<int, double> LayerMinVisibleScaleSetInt32Double;
        public FakesDelegates.Func<int, int> LayerMinVisibleZoomGetInt32;
        public FakesDelegates.Action<int, int> LayerMinVisibleZoomSetInt32Int32;
        public FakesDelegates.Func<int, string> LayerNameGetInt32;
        public FakesDelegates.Action<int, string> LayerNameSetInt32String;
        public FakesDelegates.Func<int, int> LayerPositionGetInt32;
        public FakesDelegates.Func<int, bool> LayerSkipOnSavingGetInt32;
        public FakesDelegates.Action<int, bool> LayerSkipOnSavingSetInt32Boolean;
        /// <summary>
        /// LayerVisibleAtCurrentScale is read-only and is independent of the LayerVisible pair that
        /// follows. Stubbing LayerVisible does not change what this getter returns.
        /// </summary>
        public FakesDelegates.Func<int, bool> LayerVisibleAtCurrentScaleGetInt32;
        public FakesDelegates.Func<int, bool> LayerVisibleGetInt32;
        public FakesDelegates.Action<int, bool> LayerVisibleSetInt32Boolean;
        public FakesDelegates.Func<System.Windows.Forms.Layout.LayoutEngine> LayoutEngineGet;

        /// <summary>
        /// Per the StringRef suffix, the last string is passed by reference and the lambda can
        /// write it back to the caller. The int and the first string are by value, and the result
        /// is a bool.
        /// </summary>
        public FakesDelegates.RefFunc<int, string, string, bool> LoadLayerOptionsInt32StringStringRef;
        public FakesDelegates.Func<string, object, bool> LoadMapStateStringObject;
        /// <summary>
        /// This receives the requested Extents, an int and a string, and returns bool to report the
        /// outcome of the tile load.
        /// </summary>
        public FakesDelegates.Func<Extents, int, string, bool> LoadTilesForSnapshotExtentsInt32String;
        public FakesDelegates.Action<tkLockMode> LockWindowtkLockMode;
        public FakesDelegates.Func<float> LongitudeGet;
        public FakesDelegates.Action<float> LongitudeSetSingle;
        public FakesDelegates.Func<tkCursor> MapCursorGet;
        public FakesDelegates.Action<tkCursor> MapCursorSettkCursor;
        public FakesDelegates.Func<tkResizeBehavior> MapResizeBehaviorGet;
        public FakesDelegates.Action<tkResizeBehavior> MapResizeBehaviorSettkResizeBehavior;
        public FakesDelegates.Func<tkUnitsOfMeasure> MapUnitsGet;
        public FakesDelegates.Action<tkUnitsOfMeasure> MapUnitsSettkUnitsOfMeasure;
        /// <summary>
        /// MaxExtents is get-only, unlike Extents, which can also be set.
        /// </summary>
        public FakesDelegates.Func<Extents> MaxExtentsGet;
        public FakesDelegates.Func<Size> MaximumSizeGet;
        public FakesDelegates.Action<Size> MaximumSizeSetSize;
        public FakesDelegates.Func<Measuring> MeasuringGet;
        public FakesDelegates.Func<Size> MinimumSizeGet;
        public FakesDelegates.Action<Size> MinimumSizeSetSize;
        public FakesDelegates.Func<double> MouseWheelSpeedGet;
        public FakesDelegates.Action<double> MouseWheelSpeedSetDouble;
        /// <summary>
        /// All five MoveLayer variants return bool. MoveLayer itself takes two ints, and the others
        /// take one.
        /// </summary>
        public FakesDelegates.Func<int, bool> MoveLayerBottomInt32;
        public FakesDelegates.Func<int, bool> MoveLayerDownInt32;
        public FakesDelegates.Func<int, int, bool> MoveLayerInt32Int32;
        public FakesDelegates.Func<int, bool> MoveLayerTopInt32;
        public FakesDelegates.Func<int, bool> MoveLayerUpInt32;
        /// <summary>
        /// NewDrawing takes a tkDrawReferenceList and returns an int, which the caller uses in
        /// later drawing calls.
        /// </summary>
        public FakesDelegates.Func<tkDrawReferenceList, int> NewDrawingtkDrawReferenceList;
        public FakesDelegates.Action<Rectangle> NotifyInvalidateRectangle;
        /// <summary>
        /// NumLayers is read-only. It does not follow AddLayer or RemoveLayer stubs unless the test
        /// wires the lambdas to shared state.
        /// </summary>
        public FakesDelegates.Func<int> NumLayersGet;
        public FakesDelegates.Func<int, OgrLayer> OgrLayerGetInt32;
        /// <summary>
        /// Each On* field replaces a protected Windows Forms event raiser and receives that
        /// raiser's event args. While the field is set, the lambda runs in place of that raiser.
        /// </summary>
        public FakesDelegates.Action<EventArgs> OnAutoSizeChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnBackColorChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnBackgroundImageChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnBackgroundImageLayoutChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnBindingContextChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnCausesValidationChangedEventArgs;
        public FakesDelegates.Action<UICuesEventArgs> OnChangeUICuesUICuesEventArgs;
        public FakesDelegates.Action<EventArgs> OnClickEventArgs;
        public FakesDelegates.Action<EventArgs> OnClientSizeChangedEventArgs;
        /// <summary>
        /// This is marked Obsolete like the ContextMenu setter, so assigning it raises the same
        /// warning.
        /// </summary>
        [Obsolete]
        public FakesDelegates.Action<EventArgs> OnContextMenuChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnContextMenuStripChangedEventArgs;
        public FakesDelegates.Action<ControlEventArgs> OnControlAddedControlEventArgs;
        public FakesDelegates.Action<ControlEventArgs> OnControlRemovedControlEventArgs;
        /// <summary>
        /// OnCreateControl and OnInPlaceActive take no arguments, which is why their fields end in
        /// 01.
        /// </summary>
        public FakesDelegates.Action OnCreateControl01;
        public FakesDelegates.Action<EventArgs> OnCursorChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnDataContextChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnDockChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnDoubleClickEventArgs;
        public FakesDelegates.Action<EventArgs> OnDpiChangedAfterParentEventArgs;
        public FakesDelegates.Action<EventArgs> OnDpiChangedBeforeParentEventArgs;
        public FakesDelegates.Action<DragEventArgs> OnDragDropDragEventArgs;
        public FakesDelegates.Action<DragEventArgs> OnDragEnterDragEventArgs;
        public FakesDelegates.Action<EventArgs> OnDragLeaveEventArgs;
        public FakesDelegates.Action<DragEventArgs> OnDragOverDragEventArgs;
        public FakesDelegates.Action<EventArgs> OnEnabledChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnEnterEventArgs;
        public FakesDelegates.Action<EventArgs> OnFontChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnForeColorChangedEventArgs;
        public FakesDelegates.Action<GiveFeedbackEventArgs> OnGiveFeedbackGiveFeedbackEventArgs;
        public FakesDelegates.Action<EventArgs> OnGotFocusEventArgs;
        public FakesDelegates.Action<EventArgs> OnHandleCreatedEventArgs;
        public FakesDelegates.Action<EventArgs> OnHandleDestroyedEventArgs;
        public FakesDelegates.Action<HelpEventArgs> OnHelpRequestedHelpEventArgs;
        public FakesDelegates.Action<EventArgs> OnImeModeChangedEventArgs;
        public FakesDelegates.Action OnInPlaceActive01;
        public FakesDelegates.Action<InvalidateEventArgs> OnInvalidatedInvalidateEventArgs;
        public FakesDelegates.Action<KeyEventArgs> OnKeyDownKeyEventArgs;
        public FakesDelegates.Action<KeyPressEventArgs> OnKeyPressKeyPressEventArgs;
        public FakesDelegates.Action<KeyEventArgs> OnKeyUpKeyEventArgs;
        public FakesDelegates.Action<LayoutEventArgs> OnLayoutLayoutEventArgs;
        public FakesDelegates.Action<EventArgs> OnLeaveEventArgs;
        public FakesDelegates.Action<EventArgs> OnLocationChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnLostFocusEventArgs;
        public FakesDelegates.Action<EventArgs> OnMarginChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnMouseCaptureChangedEventArgs;
        public FakesDelegates.Action<MouseEventArgs> OnMouseClickMouseEventArgs;
        public FakesDelegates.Action<MouseEventArgs> OnMouseDoubleClickMouseEventArgs;
        public FakesDelegates.Action<MouseEventArgs> OnMouseDownMouseEventArgs;
        public FakesDelegates.Action<EventArgs> OnMouseEnterEventArgs;
        public FakesDelegates.Action<EventArgs> OnMouseHoverEventArgs;
        public FakesDelegates.Action<EventArgs> OnMouseLeaveEventArgs;
        public FakesDelegates.Action<MouseEventArgs> OnMouseMoveMouseEventArgs;
        public FakesDelegates.Action<MouseEventArgs> OnMouseUpMouseEventArgs;
        public FakesDelegates.Action<MouseEventArgs> OnMouseWheelMouseEventArgs;
        public FakesDelegates.Action<EventArgs> OnMoveEventArgs;
        /// <summary>
        /// Unlike WndProc, this Message is passed by value. Changes the lambda makes to it do not
        /// reach the caller.
        /// </summary>
        public FakesDelegates.Action<Message> OnNotifyMessageMessage;
        public FakesDelegates.Action<EventArgs> OnPaddingChangedEventArgs;
        public FakesDelegates.Action<PaintEventArgs> OnPaintBackgroundPaintEventArgs;
        public FakesDelegates.Action<PaintEventArgs> OnPaintPaintEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentBackColorChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentBackgroundImageChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentBindingContextChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentCursorChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentDataContextChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentEnabledChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentFontChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentForeColorChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentRightToLeftChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnParentVisibleChangedEventArgs;
        public FakesDelegates.Action<PreviewKeyDownEventArgs> OnPreviewKeyDownPreviewKeyDownEventArgs;
        public FakesDelegates.Action<PaintEventArgs> OnPrintPaintEventArgs;
        public FakesDelegates.Action<QueryContinueDragEventArgs> OnQueryContinueDragQueryContinueDragEventArgs;
        public FakesDelegates.Action<EventArgs> OnRegionChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnResizeEventArgs;
        public FakesDelegates.Action<EventArgs> OnRightToLeftChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnSizeChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnStyleChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnSystemColorsChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnTabIndexChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnTabStopChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnTextChangedEventArgs;
        public FakesDelegates.Action<EventArgs> OnValidatedEventArgs;
        public FakesDelegates.Action<System.ComponentModel.CancelEventArgs> OnValidatingCancelEventArgs;
        public FakesDelegates.Action<EventArgs> OnVisibleChangedEventArgs;

        /// <summary>
        /// PixelToDegrees returns a bool alongside its two ref outputs. PixelToProj returns
        /// nothing, so its lambda can only write the outputs.
        /// </summary>
        public FakesDelegates.RefRefFunc<double, double, double, double, bool> PixelToDegreesDoubleDoubleDoubleRefDoubleRef;

        public FakesDelegates.RefRefAction<double, double, double, double> PixelToProjDoubleDoubleDoubleRefDoubleRef;

        public FakesDelegates.Func<double> PixelsPerDegreeGet;
        /// <summary>
        /// This returns the PlacedLabels the caller will use for the int it passes in.
        /// </summary>
        public FakesDelegates.Func<int, PlacedLabels> PlaceAllMapLabelsInt32;
        public FakesDelegates.RefFunc<Message, bool> PreProcessMessageMessageRef;
        /// <summary>
        /// Ref0 makes position 0, the Message, a ref parameter. Keys is passed by value and bool is
        /// the result, giving Func3 three type arguments in total.
        /// </summary>
        public AxMapWinGISDelegates.Ref0Func3<Message, Keys, bool> ProcessCmdKeyMessageRefKeys;
        public FakesDelegates.Func<char, bool> ProcessDialogCharChar;
        public FakesDelegates.Func<Keys, bool> ProcessDialogKeyKeys;
        /// <summary>
        /// The three key-processing hooks each take the Message by reference and return bool.
        /// Returning true tells Windows Forms the message was handled.
        /// </summary>
        public FakesDelegates.RefFunc<Message, bool> ProcessKeyEventArgsMessageRef;
        public FakesDelegates.RefFunc<Message, bool> ProcessKeyMessageMessageRef;
        public FakesDelegates.RefFunc<Message, bool> ProcessKeyPreviewMessageRef;
        public FakesDelegates.Func<char, bool> ProcessMnemonicChar;
        /// <summary>
        /// This mirrors the pixel conversions: ProjToDegrees returns a bool with its two ref
        /// outputs, and ProjToPixel is an action.
        /// </summary>
        public FakesDelegates.RefRefFunc<double, double, double, double, bool> ProjToDegreesDoubleDoubleDoubleRefDoubleRef;

        public FakesDelegates.RefRefAction<double, double, double, double> ProjToPixelDoubleDoubleDoubleRefDoubleRef;

        public FakesDelegates.Func<tkMapProjection> ProjectionGet;
        public FakesDelegates.Action<tkMapProjection> ProjectionSettkMapProjection;
        /// <summary>
        /// This receives the layer index and the new source string. It has no return value.
        /// </summary>
        public FakesDelegates.Action<int, string> ReSourceLayerInt32String;
        public FakesDelegates.Func<bool> RecenterMapOnZoomGet;
        public FakesDelegates.Action<bool> RecenterMapOnZoomSetBoolean;
        /// <summary>
        /// There is a separate field for each Redraw signature. Stubbing the parameterless one
        /// leaves the tkRedrawType and the tkRedrawType-plus-bool overloads on their own paths.
        /// </summary>
        public FakesDelegates.Action Redraw01;
        public FakesDelegates.Action<tkRedrawType> Redraw2tkRedrawType;
        public FakesDelegates.Action<tkRedrawType, bool> Redraw3tkRedrawTypeBoolean;
        public FakesDelegates.Action Refresh01;
        public FakesDelegates.Func<int, bool> ReloadOgrLayerFromSourceInt32;
        /// <summary>
        /// RemoveAllLayers, RemoveLayer and RemoveLayerWithoutClosing are three independent fields.
        /// A test tracking layer counts has to update its state in every one it stubs.
        /// </summary>
        public FakesDelegates.Action RemoveAllLayers01;
        public FakesDelegates.Action<int> RemoveLayerInt32;
        public FakesDelegates.Func<int, string, bool> RemoveLayerOptionsInt32String;
        public FakesDelegates.Action<int> RemoveLayerWithoutClosingInt32;
        /// <summary>
        /// This receives the old and new DPI values as two ints.
        /// </summary>
        public FakesDelegates.Action<int, int> RescaleConstantsForDpiInt32Int32;
        /// <summary>
        /// Each Reset* method takes no arguments and restores one ambient property. Stubbing one
        /// does not touch the stored property unless the lambda does so itself.
        /// </summary>
        public FakesDelegates.Action ResetBackColor01;
        public FakesDelegates.Action ResetCursor01;
        public FakesDelegates.Action ResetFont01;
        public FakesDelegates.Action ResetForeColor01;
        public FakesDelegates.Action ResetRightToLeft01;
        public FakesDelegates.Action ResetText01;
        /// <summary>
        /// This receives the width and height ints. It is distinct from Control's OnResize field
        /// above.
        /// </summary>
        public FakesDelegates.Action<int, int> ResizeInt32Int32;
        public FakesDelegates.Action<int> RestartBackgroundLoadingInt32;
        public FakesDelegates.Func<bool> ReuseTileBufferGet;
        public FakesDelegates.Action<bool> ReuseTileBufferSetBoolean;
        public FakesDelegates.Func<bool> RightToLeftGet;
        public FakesDelegates.Action<bool> RightToLeftSetBoolean;

        /// <summary>
        /// Both save methods return bool. SaveLayerOptions takes (int, string, bool, string) and
        /// SaveMapState takes (string, bool, bool).
        /// </summary>
        public FakesDelegates.Func<int, string, bool, string, bool> SaveLayerOptionsInt32StringBooleanString;
        public FakesDelegates.Func<string, bool, bool, bool> SaveMapStateStringBooleanBoolean;
        public FakesDelegates.Func<bool> ScaleChildrenGet;
        /// <summary>
        /// These are protected scaling hooks. ScaleControl takes a SizeF factor and
        /// BoundsSpecified, and ScaleCore takes two floats.
        /// </summary>
        public FakesDelegates.Action<SizeF, BoundsSpecified> ScaleControlSizeFBoundsSpecified;
        public FakesDelegates.Action<float, float> ScaleCoreSingleSingle;
        public FakesDelegates.Func<tkScalebarUnits> ScalebarUnitsGet;
        public FakesDelegates.Action<tkScalebarUnits> ScalebarUnitsSettkScalebarUnits;
        public FakesDelegates.Func<bool> ScalebarVisibleGet;
        public FakesDelegates.Action<bool> ScalebarVisibleSetBoolean;
        public FakesDelegates.Action<bool, bool> SelectBooleanBoolean;
        /// <summary>
        /// Each Send* flag is a bool property with a getter field and a setter field. Stubbing them
        /// changes only what reads and writes return, not which events are raised elsewhere.
        /// </summary>
        public FakesDelegates.Func<bool> SendMouseDownGet;
        public FakesDelegates.Action<bool> SendMouseDownSetBoolean;
        public FakesDelegates.Func<bool> SendMouseMoveGet;
        public FakesDelegates.Action<bool> SendMouseMoveSetBoolean;
        public FakesDelegates.Func<bool> SendMouseUpGet;
        public FakesDelegates.Action<bool> SendMouseUpSetBoolean;
        public FakesDelegates.Func<bool> SendOnDrawBackBufferGet;
        public FakesDelegates.Action<bool> SendOnDrawBackBufferSetBoolean;
        public FakesDelegates.Func<bool> SendSelectBoxDragGet;
        public FakesDelegates.Action<bool> SendSelectBoxDragSetBoolean;
        public FakesDelegates.Func<bool> SendSelectBoxFinalGet;
        public FakesDelegates.Action<bool> SendSelectBoxFinalSetBoolean;
        /// <summary>
        /// SerializeLayer returns a string for an int, and SerializeMapState builds one from a bool
        /// and a string. A test can round-trip through the Deserialize fields with shared state.
        /// </summary>
        public FakesDelegates.Func<int, string> SerializeLayerInt32;
        public FakesDelegates.Func<bool, string, string> SerializeMapStateBooleanString;
        /// <summary>
        /// This receives x, y, width and height as ints plus a BoundsSpecified that marks which of
        /// them apply.
        /// </summary>
        public FakesDelegates.Action<int, int, int, int, BoundsSpecified> SetBoundsCoreInt32Int32Int32Int32BoundsSpecified;
        public FakesDelegates.Action<int, int> SetClientSizeCoreInt32Int32;
        public FakesDelegates.Action<int, bool> SetDrawingLayerVisibleInt32Boolean;
        /// <summary>
        /// The two overloads have different shapes: three doubles or one Extents. Both return bool.
        /// </summary>
        public FakesDelegates.Func<double, double, double, bool> SetGeographicExtents2DoubleDoubleDouble;
        public FakesDelegates.Func<Extents, bool> SetGeographicExtentsExtents;
        public FakesDelegates.Func<int, object, bool> SetImageLayerColorSchemeInt32Object;
        public FakesDelegates.Action<double, double> SetLatitudeLongitudeDoubleDouble;
        public FakesDelegates.Action<bool> SetVisibleCoreBoolean;
        public FakesDelegates.Func<ShapeEditor> ShapeEditorGet;
        /// <summary>
        /// Shape layer styles are indexed by layer. Color getters return System.Drawing.Color while
        /// color setters take a uint, so a test that stores a set value and then reads it back must
        /// convert between the two.
        /// </summary>
        public FakesDelegates.Func<int, bool> ShapeLayerDrawFillGetInt32;
        public FakesDelegates.Action<int, bool> ShapeLayerDrawFillSetInt32Boolean;
        public FakesDelegates.Func<int, bool> ShapeLayerDrawLineGetInt32;
        public FakesDelegates.Action<int, bool> ShapeLayerDrawLineSetInt32Boolean;
        public FakesDelegates.Func<int, bool> ShapeLayerDrawPointGetInt32;
        public FakesDelegates.Action<int, bool> ShapeLayerDrawPointSetInt32Boolean;
        public FakesDelegates.Func<int, Color> ShapeLayerFillColorGetInt32;
        public FakesDelegates.Action<int, uint> ShapeLayerFillColorSetInt32UInt32;
        public FakesDelegates.Func<int, tkFillStipple> ShapeLayerFillStippleGetInt32;
        public FakesDelegates.Action<int, tkFillStipple> ShapeLayerFillStippleSetInt32tkFillStipple;
        public FakesDelegates.Func<int, float> ShapeLayerFillTransparencyGetInt32;
        public FakesDelegates.Action<int, float> ShapeLayerFillTransparencySetInt32Single;
        public FakesDelegates.Func<int, Color> ShapeLayerLineColorGetInt32;
        public FakesDelegates.Action<int, uint> ShapeLayerLineColorSetInt32UInt32;
        public FakesDelegates.Func<int, tkLineStipple> ShapeLayerLineStippleGetInt32;
        public FakesDelegates.Action<int, tkLineStipple> ShapeLayerLineStippleSetInt32tkLineStipple;
        public FakesDelegates.Func<int, float> ShapeLayerLineWidthGetInt32;
        public FakesDelegates.Action<int, float> ShapeLayerLineWidthSetInt32Single;
        public FakesDelegates.Func<int, Color> ShapeLayerPointColorGetInt32;
        public FakesDelegates.Action<int, uint> ShapeLayerPointColorSetInt32UInt32;
        public FakesDelegates.Func<int, float> ShapeLayerPointSizeGetInt32;
        public FakesDelegates.Action<int, float> ShapeLayerPointSizeSetInt32Single;
        public FakesDelegates.Func<int, tkPointType> ShapeLayerPointTypeGetInt32;
        public FakesDelegates.Action<int, tkPointType> ShapeLayerPointTypeSetInt32tkPointType;
        public FakesDelegates.Func<int, Color> ShapeLayerStippleColorGetInt32;
        public FakesDelegates.Action<int, uint> ShapeLayerStippleColorSetInt32UInt32;
        public FakesDelegates.Func<int, bool> ShapeLayerStippleTransparentGetInt32;
        public FakesDelegates.Action<int, bool> ShapeLayerStippleTransparentSetInt32Boolean;
        /// <summary>
        /// Shapefile is an indexed property: the getter takes (index) and the setter takes (index,
        /// Shapefile).
        /// </summary>
        public FakesDelegates.Func<int, Shapefile> ShapefileGetInt32;
        public FakesDelegates.Action<int, Shapefile> ShapefileSetInt32Shapefile;
        /// <summary>
        /// ShowCoordinates has separate fields for the background flag, the tkAngleFormat and the
        /// tkCoordinatesDisplay mode.
        /// </summary>
        public FakesDelegates.Func<bool> ShowCoordinatesBackgroundGet;
        public FakesDelegates.Action<bool> ShowCoordinatesBackgroundSetBoolean;
        public FakesDelegates.Func<tkAngleFormat> ShowCoordinatesFormatGet;
        public FakesDelegates.Action<tkAngleFormat> ShowCoordinatesFormatSettkAngleFormat;
        public FakesDelegates.Func<tkCoordinatesDisplay> ShowCoordinatesGet;
        public FakesDelegates.Action<tkCoordinatesDisplay> ShowCoordinatesSettkCoordinatesDisplay;
        public FakesDelegates.Func<bool> ShowFocusCuesGet;
        public FakesDelegates.Func<bool> ShowKeyboardCuesGet;
        public FakesDelegates.Func<bool> ShowRedrawTimeGet;
        public FakesDelegates.Action<bool> ShowRedrawTimeSetBoolean;
        /// <summary>
        /// This receives the tooltip text and an int.
        /// </summary>
        public FakesDelegates.Action<string, int> ShowToolTipStringInt32;
        public FakesDelegates.Func<bool> ShowVersionNumberGet;
        public FakesDelegates.Action<bool> ShowVersionNumberSetBoolean;
        public FakesDelegates.Func<bool> ShowZoomBarGet;
        public FakesDelegates.Action<bool> ShowZoomBarSetBoolean;
        /// <summary>
        /// Only the setter of Site has a field here.
        /// </summary>
        public FakesDelegates.Action<System.ComponentModel.ISite> SiteSetISite;
        public FakesDelegates.Func<Size, Size> SizeFromClientSizeSize;
        /// <summary>
        /// All three SnapShot overloads return MapWinGIS.Image. They take (int, double, int), four
        /// doubles and an int, or an Extents.
        /// </summary>
        public FakesDelegates.Func<int, double, int, MapWinGIS.Image> SnapShot2Int32DoubleInt32;
        public FakesDelegates.Func<double, double, double, double, int, MapWinGIS.Image> SnapShot3DoubleDoubleDoubleDoubleInt32;
        public FakesDelegates.Func<Extents, MapWinGIS.Image> SnapShotExtents;

        /// <summary>
        /// This has ten type arguments: a device-context IntPtr, Extents, an int and six floats as
        /// parameters, plus the bool result.
        /// </summary>
        public FakesDelegates.Func<IntPtr, Extents, int, float, float, float, float, float, float, bool> SnapShotToDC2IntPtrExtentsInt32SingleSingleSingleSingleSingleSingle;
        public FakesDelegates.Func<IntPtr, Extents, int, bool> SnapShotToDCIntPtrExtentsInt32;
        /// <summary>
        /// Two overloads: one takes two doubles and the Ex form takes one int. Each returns bool.
        /// </summary>
        public FakesDelegates.Func<double, double, bool> StartNewBoundShapeDoubleDouble;
        public FakesDelegates.Func<int, bool> StartNewBoundShapeExInt32;
        public FakesDelegates.Func<string> TextGet;
        public FakesDelegates.Action<string> TextSetString;
        /// <summary>
        /// TileProvider can be read and written, while Tiles is read-only and returns the Tiles
        /// object.
        /// </summary>
        public FakesDelegates.Func<tkTileProvider> TileProviderGet;
        public FakesDelegates.Action<tkTileProvider> TileProviderSettkTileProvider;
        public FakesDelegates.Func<Tiles> TilesGet;
        /// <summary>
        /// This replaces ToString. The debugger still shows "Stub of AxMap" because the class
        /// carries a DebuggerDisplay attribute, which the debugger uses ahead of ToString.
        /// </summary>
        public FakesDelegates.Func<string> ToString01;
        public FakesDelegates.Func<bool> TrapRMouseDownGet;
        public FakesDelegates.Action<bool> TrapRMouseDownSetBoolean;
        /// <summary>
        /// The user-defined cursor handle is an int property pair.
        /// </summary>
        public FakesDelegates.Func<int> UDCursorHandleGet;
        public FakesDelegates.Action<int> UDCursorHandleSetInt32;
        /// <summary>
        /// Undo takes no arguments, and UndoListGet returns the UndoList. The two are stubbed
        /// independently.
        /// </summary>
        public FakesDelegates.Action Undo01;
        public FakesDelegates.Func<UndoList> UndoListGet;
        public FakesDelegates.Func<bool> UseAlternatePanCursorGet;
        public FakesDelegates.Action<bool> UseAlternatePanCursorSetBoolean;
        public FakesDelegates.Func<bool> UseSeamlessPanGet;
        public FakesDelegates.Action<bool> UseSeamlessPanSetBoolean;
        public FakesDelegates.Func<string> VersionNumberGet;
        public FakesDelegates.Func<int, WmsLayer> WmsLayerGetInt32;
        /// <summary>
        /// Like DefWndProc, the Message is passed by reference, so the lambda's changes reach the
        /// caller's message.
        /// </summary>
        public FakesDelegates.RefAction<Message> WndProcMessageRef;
        /// <summary>
        /// The zoom bar's maximum and minimum zoom are separate int pairs. Lambdas for them do not
        /// enforce that the minimum stays below the maximum.
        /// </summary>
        public FakesDelegates.Func<int> ZoomBarMaxZoomGet;
        public FakesDelegates.Action<int> ZoomBarMaxZoomSetInt32;
        public FakesDelegates.Func<int> ZoomBarMinZoomGet;
        public FakesDelegates.Action<int> ZoomBarMinZoomSetInt32;
        public FakesDelegates.Func<tkZoomBarVerbosity> ZoomBarVerbosityGet;
        public FakesDelegates.Action<tkZoomBarVerbosity> ZoomBarVerbositySettkZoomBarVerbosity;
        public FakesDelegates.Func<tkZoomBehavior> ZoomBehaviorGet;
        public FakesDelegates.Action<tkZoomBehavior> ZoomBehaviorSettkZoomBehavior;
        public FakesDelegates.Func<tkZoomBoxStyle> ZoomBoxStyleGet;
        public FakesDelegates.Action<tkZoomBoxStyle> ZoomBoxStyleSettkZoomBoxStyle;
        /// <summary>
        /// ZoomIn and ZoomOut each receive a double and return nothing.
        /// </summary>
        public FakesDelegates.Action<double> ZoomInDouble;
        public FakesDelegates.Action<double> ZoomOutDouble;
        public FakesDelegates.Func<double> ZoomPercentGet;
        public FakesDelegates.Action<double> ZoomPercentSetDouble;
        /// <summary>
        /// ZoomToLayer and ZoomToShape take ints and return nothing. ZoomToSelected and
        /// ZoomToTileLevel return bool.
        /// </summary>
        public FakesDelegates.Action<int> ZoomToLayerInt32;
        public FakesDelegates.Action ZoomToMaxExtents01;
        public FakesDelegates.Action ZoomToMaxVisibleExtents01;
        /// <summary>
        /// ZoomToNext and ZoomToPrev take no arguments and return an int. ZoomToWorld01 returns
        /// bool.
        /// </summary>
        public FakesDelegates.Func<int> ZoomToNext01;
        public FakesDelegates.Func<int> ZoomToPrev01;
        public FakesDelegates.Func<int, bool> ZoomToSelectedInt32;
        public FakesDelegates.Action<int, int> ZoomToShapeInt32Int32;
        public FakesDelegates.Func<int, bool> ZoomToTileLevelInt32;
        public FakesDelegates.Func<bool> ZoomToWorld01;

        /// <summary>
        /// This stores the flag the IPartialStub contract exposes. It is false by default, as for
        /// any bool field. When true, members with no delegate assigned fall through to AxMap's own
        /// implementation.
        /// </summary>
        private bool ___callBase;

        /// <summary>
        /// This holds the IStubBehavior that supplies the result of any member whose delegate is
        /// null and which is not calling the base.
        /// </summary>
        private IStubBehavior ___instanceBehavior;
        /// <summary>
        /// This holds the IStubObserver that IStubObservable exposes. It is null until a test
        /// attaches one, and only then are calls reported to it.
        /// </summary>
        private IStubObserver ___instanceObserver;
    }
}
