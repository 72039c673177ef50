/*
 * Edits a graduated class-break rendering for a layer. The user picks a numeric field, a break
 * method and a class count; the breaks are computed from the layer's values into editable range
 * rows. The result is written either as a ClassBreaksSymbol through GetSymbol, or as a
 * GraduateColorStyle or GraduateSymbolStyle through GetStyle. SelectedGraduateTypeIndex chooses
 * between varying colour across classes (0, held by GraduateColorsViewModel) and varying symbol
 * size (1, held by GraduateSymbolsViewModel), and a base symbol or style from SetBaseSymbol or
 * SetBaseStyle is the template each class copies. Changes to field, method or count rebuild the
 * rows in BuildClassBreaks, while a change to any subscribed row switches the method to
 * cbmLeaveEmpty so those rows are kept; the shared _ignoreRowChange flag holds most of these
 * reactions off while code fills the rows itself.
 */
using Zentafen.Common.Interfaces;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.DataAccess.Entities;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Project.Scene.Style;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Styles;
using Zentafen.UIComponents.Dialogs.Styles.ViewModels;
using Zentafen.UIComponents.Dialogs.Symbols;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using Zentafen.Map.Utils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zentafen.Imaging;
using Zentafen.SystemUtils;
using ColorMine.ColorSpaces;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels {
    /// <summary>
    /// Overrides ReadSymbolValues as a no-op, so symbol data enters only through the constructors,
    /// SetSymbol and SetStyle.
    /// </summary>
    public class GraduateSymbolTypeViewModel : SymbolBaseViewModel {
        #region ivars
        /// <summary>
        /// Pixel size of PreviewSymbol bitmaps, 24 by 24. Each constructor assigns it after Init,
        /// which renders nothing, so no preview is drawn before it is set.
        /// </summary>
        readonly System.Drawing.Size _defaultSymbolImgSize;
        IDbFacade _dbFacade;
        /// <summary>
        /// BuildClassBreaks replaces the whole collection and publishes the new one, while
        /// SetSymbol and SetStyle write into the existing rows in place.
        /// </summary>
        ObservableCollection<GraduateRangeRow> _graduateRangeRows;
        /// <summary>
        /// Templates for per-class symbols. SetBaseSymbol fills at most one of the two, by the
        /// runtime type of the symbol, and MakeSymbolFromColor clones whichever one matches the
        /// geometry.
        /// </summary>
        Zentafen.LibSymbol.Symbol.IMarkerSymbol _markerSymbol;
        Zentafen.LibSymbol.Symbol.ILineSymbol _lineSymbol;
        /// <summary>
        /// Base style template. When non-null it takes precedence over the two symbols in
        /// RenderDefaultSymbol and PropertiesAction, and MakeStyleFromColor clones it once per
        /// class.
        /// </summary>
        Zentafen.Project.Scene.Style.ISingleStyle _singleStyle;
        /// <summary>
        /// Source of the numeric fields and of the values the breaks are computed from. It stays
        /// null until SetLayerSource runs, and BuildClassBreaks does nothing while it is null.
        /// </summary>
        ILayerDataSource _layerDataSource;
        int _selectedClassesCount;
        /// <summary>
        /// Backing value of SelectedGraduateTypeIndex; the rest of the class treats 0 as colour
        /// graduation and 1 as size graduation.
        /// </summary>
        GraduateSymbolType _graduateSymbolType;
        FieldViewModel _selectedField;
        /// <summary>
        /// Stored as an int. SelectedBreakMethod casts it straight to ClassBreakMethod, while
        /// GetSymbol and BuildClassBreaks map indexes 0 to 3 through a switch.
        /// </summary>
        int _selectedBreakMethodIndex;
        /// <summary>
        /// Assigned only through the GeometryType setter. The symbol and style builders,
        /// MakeDefaultSymbol and PropertiesAction all branch on it, so it has to be set before they
        /// run.
        /// </summary>
        GeometryType _geometryType;
        /// <summary>
        /// Preview background in the database colour form; Init sets it to white.
        /// </summary>
        int? _backColor;
        /// <summary>
        /// While true, the SelectedField and SelectedBreakMethodIndex setters skip BuildClassBreaks
        /// and Row_PropertyChanged ignores row changes. The SelectedClassesCount setter does not
        /// check it.
        /// </summary>
        bool _ignoreRowChange;
        #endregion ivars

        #region Properties
        /// <summary>
        /// Property names passed to OnPropertyChanged; each must equal the name of the property it
        /// announces for listeners to refresh.
        /// </summary>
        public static string FieldsProperty => "Fields";
        public static string GraduateRangeRowsProperty => "GraduateRangeRows";
        public static string SelectedFieldProperty => "SelectedField";
        public static string SelectedClassesCountProperty => "SelectedClassesCount";
        public static string SelectedGraduateTypeIndexProperty => "SelectedGraduateTypeIndex";
        public static string SelectedBreakMethodIndexProperty => "SelectedBreakMethodIndex";
        public static string SelectedBreakMethodProperty => "SelectedBreakMethod";
        public static string PreviewSymbolProperty => "PreviewSymbol";

        /// <summary>
        /// Child that holds the base symbol or style, the enabled symbol kinds and the start and
        /// end sizes used for size graduation.
        /// </summary>
        public GraduateSymbolsViewModel GraduateSymbolsViewModel { get; private set; }
        /// <summary>
        /// Child that holds the colour settings: manual start and end colours when
        /// SelectedColorsTypeIndex is 0, or a gallery ramp when it is 1.
        /// </summary>
        public GraduateColorsViewModel GraduateColorsViewModel { get; private set; }
        /// <summary>
        /// Besides storing the value, this configures GraduateSymbolsViewModel. Points select
        /// marker symbols only and lines select line symbols only. Polygons keep the marker
        /// selected, also enable fill, and hide the symbol properties. Any other value,
        /// MultiPolygon among them, changes only the stored field.
        /// </summary>
        public GeometryType GeometryType {
            get => _geometryType;
            set {
                _geometryType = value;
                switch (_geometryType) {
                case GeometryType.Point:
                case GeometryType.MultiPoint:
                    GraduateSymbolsViewModel.SelectedSymbolType = Strings.MarkerSymbol;
                    GraduateSymbolsViewModel.MarkerSymbolEnabled = true;
                    GraduateSymbolsViewModel.LineSymbolEnabled = false;
                    GraduateSymbolsViewModel.FillSymbolEnabled = false;
                    ShowSymbolProperties = true;
                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    GraduateSymbolsViewModel.SelectedSymbolType = Strings.LineSymbol;
                    GraduateSymbolsViewModel.MarkerSymbolEnabled = false;
                    GraduateSymbolsViewModel.LineSymbolEnabled = true;
                    GraduateSymbolsViewModel.FillSymbolEnabled = false;
                    ShowSymbolProperties = true;
                    break;
                case GeometryType.Polygon:
                    GraduateSymbolsViewModel.SelectedSymbolType = Strings.MarkerSymbol;
                    GraduateSymbolsViewModel.MarkerSymbolEnabled = true;
                    GraduateSymbolsViewModel.LineSymbolEnabled = false;
                    GraduateSymbolsViewModel.FillSymbolEnabled = true;
                    ShowSymbolProperties = false;
                    break;
                }
            }
        }
        /// <summary>
        /// Class counts 1 to 40, built by BuildGraduateClasses.
        /// </summary>
        public List<int> GraduateClasses { get; private set; }
        /// <summary>
        /// The setter has no equality check and ignores _ignoreRowChange, so each assignment
        /// resizes the colour count and rebuilds the rows. BuildClassBreaks may assign this
        /// property again to shrink the count, which re-enters BuildClassBreaks.
        /// </summary>
        public int SelectedClassesCount {
            get => _selectedClassesCount;
            set {
                _selectedClassesCount = value;
                GraduateColorsViewModel.Count = value;
                OnPropertyChanged(SelectedClassesCountProperty);
                BuildClassBreaks();
            }
        }
        /// <summary>
        /// Changing the graduation type only records it and marks the model modified. The rows are
        /// not rebuilt, because the breaks do not depend on the type.
        /// </summary>
        public int SelectedGraduateTypeIndex {
            get => (int)_graduateSymbolType;
            set {
                if ((int)_graduateSymbolType == value)
                    return;
                _graduateSymbolType = (GraduateSymbolType)value;
                
                OnPropertyChanged(SelectedGraduateTypeIndexProperty);
                IsModified = true;
            }
        }
        /// <summary>
        /// Set to false where the type is fixed: the string-typed constructor, and polygon layers
        /// in SetLayerSource.
        /// </summary>
        public bool ShowTypeSelector { get; set; }
        public ObservableCollection<GraduateRangeRow> GraduateRangeRows {
            get => _graduateRangeRows;
            set {
                _graduateRangeRows = value;
                OnPropertyChanged(GraduateRangeRowsProperty);
            }
        }
        /// <summary>
        /// Holds only the integer and double fields of the layer, and each entry keeps its layer
        /// field index.
        /// </summary>
        public List<FieldViewModel> Fields { get; private set; }
        /// <summary>
        /// The setter is guarded by reference equality. A new field rebuilds the rows unless
        /// _ignoreRowChange is set, and it always marks the model modified.
        /// </summary>
        public FieldViewModel SelectedField {
            get => _selectedField;
            set {
                if (_selectedField == value) return;
                _selectedField = value;
                OnPropertyChanged(SelectedFieldProperty);
                if (_ignoreRowChange == false) BuildClassBreaks();
                IsModified = true;
            }
        }
        /// <summary>
        /// Raises both the index and the enum property names so that either binding updates. It
        /// rebuilds unless _ignoreRowChange is set, and BuildClassBreaks returns early for
        /// cbmLeaveEmpty, which keeps the current rows.
        /// </summary>
        public int SelectedBreakMethodIndex {
            get => _selectedBreakMethodIndex;
            set {
                _selectedBreakMethodIndex = value;
                OnPropertyChanged(SelectedBreakMethodIndexProperty);
                OnPropertyChanged(SelectedBreakMethodProperty);
                if (_ignoreRowChange == false) BuildClassBreaks();
            }
        }
        /// <summary>
        /// A direct cast of the stored index in both directions. The setter goes through
        /// SelectedBreakMethodIndex, so it can also rebuild the rows.
        /// </summary>
        public ClassBreakMethod SelectedBreakMethod {
            get => (ClassBreakMethod)_selectedBreakMethodIndex;
            set {
                SelectedBreakMethodIndex = (int)value;
                OnPropertyChanged(SelectedBreakMethodProperty);
            }
        }

        /// <summary>
        /// Bitmap of the base style or symbol, assigned by RenderDefaultSymbol.
        /// </summary>
        public BitmapSource PreviewSymbol { get; private set; }
        /// <summary>
        /// Set by the GeometryType setter; it is false for polygons.
        /// </summary>
        public bool ShowSymbolProperties { get; private set; }
        /// <summary>
        /// Runs PropertiesAction, which edits the base style or symbol in a dialog.
        /// </summary>
        public ICommand PropertiesCommand { get; private set; }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Constructor for a fixed graduation type. A symbolType equal to Strings.GraduateColors
        /// gives colour graduation, and any other value gives size graduation; the type selector is
        /// then hidden.
        /// </summary>
        public GraduateSymbolTypeViewModel(IDbFacade dbFacade, Color color, string field, string symbolType) {
            _dbFacade = dbFacade;
            Init(color, field, null, null, new List<IGraduateSymbolDef>());
            SelectedGraduateTypeIndex = symbolType == Strings.GraduateColors ? 0 : 1;
            ShowTypeSelector = false;
            _defaultSymbolImgSize = new System.Drawing.Size(24, 24);
        }

        /// <summary>
        /// SetLayerSource runs before Init so that Fields already exists when Init selects
        /// cbSymbol.Field. At that point the child view models are still null, so SetLayerSource
        /// skips setting their symbol type.
        /// </summary>
        public GraduateSymbolTypeViewModel(IDbFacade dbFacade, ILayerDataSource layerDataSource, Zentafen.LibSymbol.Symbol.IClassBreaksSymbol cbSymbol) {
            _dbFacade = dbFacade;
            SetLayerSource(layerDataSource);
            Init(cbSymbol);
            _defaultSymbolImgSize = new System.Drawing.Size(24, 24);
        }

        /// <summary>
        /// Constructor for editing existing graduate definitions. Each IGraduateSymbolDef becomes a
        /// row that writes its edits through to that definition.
        /// </summary>
        public GraduateSymbolTypeViewModel(IDbFacade dbFacade, Color color, string font = null, int? borderColor = null, double? borderWidth = null, IList<IGraduateSymbolDef> graduateSymbolDefs = null) {
            _dbFacade = dbFacade;
            Init(color, font, borderColor, borderWidth, graduateSymbolDefs);
            _defaultSymbolImgSize = new System.Drawing.Size(24, 24);
        }
        #endregion Constructors

        #region Public functions
        /// <summary>
        /// Rebuilds Fields from the layer's double and integer fields. Each field keeps its layer
        /// index, because ReadAllValues is later called with that index and not with the list
        /// position: for layer fields text, int and double, the list holds two entries with indexes
        /// 1 and 2. Polygon layers force colour graduation and hide the type selector. The current
        /// SelectedField is not matched again against the new list.
        /// </summary>
        public void SetLayerSource(ILayerDataSource layerDataSource) {
            Fields = new List<FieldViewModel>();
            FieldType fldType;
            ILayerDataField layerDataField;
            for (int i = 0; i < layerDataSource.FieldCount; i++) {
                fldType = layerDataSource.GetFieldType(i);
                if (fldType == FieldType.DOUBLE_FIELD || fldType == FieldType.INTEGER_FIELD) {
                    layerDataField = layerDataSource.GetField(i);
                    Fields.Add(new FieldViewModel(layerDataField, i));
                }
            }
            _layerDataSource = layerDataSource;
            if (GraduateSymbolsViewModel != null)
                GraduateSymbolsViewModel.SymbolType = _layerDataSource.SymbolType;
            GeometryType gType = layerDataSource.GeometryType;
            if (gType == GeometryType.Polygon || gType == GeometryType.MultiPolygon) {
                SelectedGraduateTypeIndex = 0;
                ShowTypeSelector = false;
            }

            OnPropertyChanged(FieldsProperty);
        }

        public override void ReadSymbolValues(ISymbolDef symbolDef) {
            // do nothing as we read from in separate view model instances for Symbol and GraduateSymbols
            return;
        }

        /// <summary>
        /// Sets the template for per-class symbols and refreshes the preview. A fill symbol leaves
        /// both the marker and the line field null; the preview then stays as it was unless a base
        /// style is set.
        /// </summary>
        public void SetBaseSymbol(ISymbol symbol) {
            GraduateSymbolsViewModel.SetSymbol(symbol);

            _markerSymbol = symbol as IMarkerSymbol;
            _lineSymbol = symbol as ILineSymbol;
            RenderDefaultSymbol();
        }

        /// <summary>
        /// Sets the base style template. From then on, RenderDefaultSymbol and PropertiesAction use
        /// the style instead of the symbols.
        /// </summary>
        public void SetBaseStyle(ISingleStyle singleStyle) {
            GraduateSymbolsViewModel.SetStyle(singleStyle);
            _singleStyle = singleStyle;
            RenderDefaultSymbol();
        }

        /// <summary>
        /// Loads an existing class-break symbol into the editor. The method and field are set under
        /// _ignoreRowChange so they do not rebuild. Setting the count still rebuilds the rows once
        /// from the layer data, and the stored breaks and labels are then written into those rows.
        /// Errors are only logged, so a failure partway keeps whatever was set up to that point.
        /// The finally block clears _ignoreRowChange whatever it was before.
        /// </summary>
        public void SetSymbol(IClassBreaksSymbol cbSymbol) {
            try {
                if (cbSymbol == null)
                    return;
                ILineSymbol lSym = null;
                IMarkerSymbol mSym = null;
                IFillSymbol fSym = null;

                // Held until the finally block, so the row writes below do not switch the method
                // to cbmLeaveEmpty.
                _ignoreRowChange = true;
                SelectedBreakMethod = cbSymbol.Method;
                SelectedField = FieldByName(cbSymbol.Field);
                SelectedClassesCount = cbSymbol.BreakCount;
                // For cbmLeaveEmpty, BuildClassBreaks leaves the rows untouched, so the stored
                // break count is used and rows are appended as needed. For other methods, only as
                // many stored breaks are copied as rows were computed.
                int rangeCount = cbSymbol.Method == ClassBreakMethod.cbmLeaveEmpty ? cbSymbol.BreakCount : GraduateRangeRows.Count;
                for (int i = 0; i < rangeCount; i++) {
                    var start = cbSymbol.GetLowBreak(i);
                    var end = cbSymbol.GetBreak(i);
                    // Adds at most one row per pass, which is enough because i grows by one each
                    // pass. For example, 2 existing rows and 5 stored breaks add rows at passes 0,
                    // 1 and 2. Rows added here are not subscribed to Row_PropertyChanged.
                    if (GraduateRangeRows.Count < rangeCount)
                        GraduateRangeRows.Add(new GraduateRangeRow());
                    GraduateRangeRows[i].Label = cbSymbol.GetLabel(i);
                    GraduateRangeRows[i].RangeStart = start;
                    GraduateRangeRows[i].RangeEnd = end;
                    Kernel32.DebugLog($"#{i} start: {start} end: {end}");
                }
                // The middle class symbol becomes the template and the preview; with 5 breaks that
                // is index 2.
                SetBaseSymbol(cbSymbol.GetSymbol(cbSymbol.BreakCount / 2));

                if (SelectedGraduateTypeIndex == 0) {
                    // No stored ramp means manual colours. The start and end colours come from the
                    // first and last class symbols, tried as marker, then line, then fill. The
                    // last symbol must be the same kind as the first, or the exception ends the
                    // load.
                    if (string.IsNullOrWhiteSpace(cbSymbol.ColorRamp)) {
                        GraduateColorsViewModel.SelectedColorsTypeIndex = 0;
                        mSym = cbSymbol.GetSymbol(0) as IMarkerSymbol;
                        if (mSym != null) {
                            GraduateSymbolsViewModel.SetSymbol(mSym);
                            GraduateColorsViewModel.StartColor = mSym.Color.Color;
                            mSym = cbSymbol.GetSymbol(cbSymbol.BreakCount - 1) as IMarkerSymbol;
                            if (mSym == null) throw new ApplicationException("Failed to cast ISymbol to IMarkerSymbol");
                            GraduateColorsViewModel.EndColor = mSym.Color.Color;
                        }
                        else {
                            lSym = cbSymbol.GetSymbol(0) as ILineSymbol;
                            if (lSym != null) {
                                GraduateSymbolsViewModel.SetSymbol(lSym);
                                GraduateColorsViewModel.StartColor = lSym.Color.Color;
                                lSym = cbSymbol.GetSymbol(cbSymbol.BreakCount - 1) as ILineSymbol;
                                if (lSym == null) throw new ApplicationException("Failed to cast ISymbol to ILineSymbol");
                                GraduateColorsViewModel.EndColor = lSym.Color.Color;
                            }
                            else {
                                fSym = cbSymbol.GetSymbol(0) as IFillSymbol;
                                if (fSym != null) {
                                    GraduateSymbolsViewModel.SetSymbol(fSym);
                                    GraduateColorsViewModel.StartColor = fSym.Color.Color;
                                    fSym = cbSymbol.GetSymbol(cbSymbol.BreakCount - 1) as IFillSymbol;
                                    if (fSym == null) throw new ApplicationException("Failed to cast ISymbol to IFillSymbol");
                                    GraduateColorsViewModel.EndColor = fSym.Color.Color;
                                }
                            }
                        }
                    }
                    else {
                        // The stored ramp string is read twice: parsed into an IColorRamp for its
                        // type and name, and split on '|' so that a static ramp is selected by its
                        // second part. Every handled type selects the gallery (index 1); any other
                        // type leaves the colour settings unchanged.
                        string[] strArr = cbSymbol.ColorRamp.Split('|');
                        IColorRamp cRamp = ColorRampUtils.CreateColorRamp(cbSymbol.ColorRamp);
                        switch (cRamp.Type) {
                        case ColorRampType.Algorithmic:
                            GraduateColorsViewModel.SelectedColorsTypeIndex = 1;
                            GraduateColorsViewModel.GalleryColorRampViewModel.SetSelectedItem(cRamp.Name);
                            break;
                        case ColorRampType.Gallery:
                            GraduateColorsViewModel.SelectedColorsTypeIndex = 1;
                            GraduateColorsViewModel.GalleryColorRampViewModel.SetSelectedItem(cRamp.Name);
                            break;
                        case ColorRampType.Static:
                            GraduateColorsViewModel.SelectedColorsTypeIndex = 1;
                            GraduateColorsViewModel.GalleryColorRampViewModel.SetSelectedItem(strArr[1]);
                            break;
                        default:
                            break;
                        }
                    }
                }
                else if (SelectedGraduateTypeIndex == 1) {
                    // Size graduation reads the start and end sizes from the first and last
                    // symbols. A first symbol that is not a marker is replaced by a size-4 default
                    // marker in its colour, or in black. The last symbol has no such fallback and
                    // must be a marker.
                    if (GraduateSymbolsViewModel.SelectedSymbolType == Strings.MarkerSymbol) {
                        if (cbSymbol.GetSymbol(0) is IMarkerSymbol) {
                            mSym = cbSymbol.GetSymbol(0) as IMarkerSymbol;
                            if (mSym == null) throw new ApplicationException("Failed to cast ISymbol to IMarkerSymbol");
                        }
                        else {
                            var sms = new SimpleMarkerSymbol();
                            var sym1 = cbSymbol.GetSymbol(0);
                            fSym = sym1 as IFillSymbol;
                            lSym = sym1 as ILineSymbol;
                            if (fSym != null)
                                sms.Color = fSym.Color;
                            else if (lSym != null)
                                sms.Color = lSym.Color;
                            else
                                sms.Color = new SymbolColor(Colors.Black);
                            sms.Size = 4;
                            sms.Style = PointSymbolStyle.Default;
                            mSym = sms;
                        }
                        GraduateSymbolsViewModel.SetSymbol(mSym);
                        GraduateSymbolsViewModel.StartSize = mSym.Size;
                        mSym = cbSymbol.GetSymbol(cbSymbol.BreakCount - 1) as IMarkerSymbol;
                        if (mSym == null) throw new ApplicationException("Failed to cast ISymbol to IMarkerSymbol");
                        GraduateSymbolsViewModel.EndSize = mSym.Size;
                    }
                    else if (GraduateSymbolsViewModel.SelectedSymbolType == Strings.LineSymbol) {
                        lSym = cbSymbol.GetSymbol(0) as ILineSymbol;
                        if (lSym == null) throw new ApplicationException("Failed to cast ISymbol to ILineSymbol");
                        GraduateSymbolsViewModel.SetSymbol(lSym);
                        GraduateSymbolsViewModel.StartSize = lSym.Width;
                        lSym = cbSymbol.GetSymbol(cbSymbol.BreakCount - 1) as ILineSymbol;
                        if (lSym == null) throw new ApplicationException("Failed to cast ISymbol to ILineSymbol");
                        GraduateSymbolsViewModel.EndSize = lSym.Width;
                    }
                    else {
                        throw new ApplicationException("Impossible combination: GraduateSymbols and FillSymbol!");
                    }
                }
                else {
                    throw new ApplicationException("Unsupported Graduate type: " + SelectedGraduateTypeIndex);
                }
            }
            catch (Exception ex) {
                // Failures are logged and swallowed, so the caller gets no sign that loading
                // stopped partway.
                Kernel32.DebugLog(ex.ToString());
            }
            finally {
                _ignoreRowChange = false;
            }
        }

        /// <summary>
        /// Style counterpart of SetSymbol. _ignoreRowChange is not raised first, so setting the
        /// count and the field rebuild the rows. Writing the stored breaks into subscribed rows
        /// goes through Row_PropertyChanged, which switches the method to cbmLeaveEmpty. Assigning
        /// the stored method after the loop then rebuilds the rows again unless that method is
        /// cbmLeaveEmpty. The finally block still clears the flag.
        /// </summary>
        public void SetStyle(IClassBreaksStyle classBreakStyle) {
            try {
                SelectedClassesCount = classBreakStyle.BreakCount;
                SelectedField = FieldByName(classBreakStyle.Field);
                // Copies only as many stored breaks as rows exist now; BuildClassBreaks sized
                // those rows from the class count.
                for (int i = 0; i < GraduateRangeRows.Count; i++) {
                    var start = classBreakStyle.GetLowBreak(i);
                    var end = classBreakStyle.GetBreak(i);
                    GraduateRangeRows[i].Label = classBreakStyle.GetLabel(i);
                    GraduateRangeRows[i].RangeStart = start;
                    GraduateRangeRows[i].RangeEnd = end;
                }

                SelectedBreakMethodIndex = (int)classBreakStyle.Method;
                // The middle class style becomes the template; with 4 breaks that is index 2.
                SetBaseStyle(classBreakStyle.GetSymbol(classBreakStyle.BreakCount / 2));

                if (SelectedGraduateTypeIndex == 0) {
                    // A style that is not a GraduateColorStyle leaves gcs null, and the load ends
                    // in the catch block.
                    var gcs = (classBreakStyle as GraduateColorStyle);
                    // An empty ColorScheme means manual colours, taken from the first and last
                    // class styles. They are tried as point, then polyline, then polygon; for
                    // polygons the fill colour is used.
                    if (string.IsNullOrWhiteSpace(gcs.ColorScheme)) {
                        GraduateColorsViewModel.SelectedColorsTypeIndex = 0;
                        IPointStyle pst = gcs.GetSymbol(0) as IPointStyle;
                        if (pst != null) {
                            GraduateSymbolsViewModel.SetStyle(pst as ISingleStyle);
                            GraduateColorsViewModel.StartColor = pst.Color.Color;
                            pst = gcs.GetSymbol(gcs.BreakCount - 1) as IPointStyle;
                            if (pst == null) throw new ApplicationException("Failed to cast ISingleStyle to IPointStyle");
                            GraduateColorsViewModel.EndColor = pst.Color.Color;
                        }
                        else {
                            IPolylineStyle plst = gcs.GetSymbol(0) as IPolylineStyle;
                            if (plst != null) {
                                GraduateSymbolsViewModel.SetStyle(plst as ISingleStyle);
                                GraduateColorsViewModel.StartColor = plst.Color.Color;
                                plst = gcs.GetSymbol(gcs.BreakCount - 1) as IPolylineStyle;
                                if (plst == null) throw new ApplicationException("Failed to cast ISingleStyle to IPolylineStyle");
                                GraduateColorsViewModel.EndColor = plst.Color.Color;
                            }
                            else {
                                IPolygonStyle polyst = gcs.GetSymbol(0) as IPolygonStyle;
                                if (polyst != null) {
                                    GraduateSymbolsViewModel.SetStyle(polyst as ISingleStyle);
                                    GraduateColorsViewModel.StartColor = polyst.FillColor.Color;
                                    polyst = gcs.GetSymbol(gcs.BreakCount - 1) as IPolygonStyle;
                                    if (polyst == null) throw new ApplicationException("Failed to cast ISingleStyle to IPolygonStyle");
                                    GraduateColorsViewModel.EndColor = polyst.FillColor.Color;
                                }
                            }
                        }
                    }
                    else {
                        // Otherwise the scheme name selects the gallery ramp.
                        GraduateColorsViewModel.SelectedColorsTypeIndex = 1;
                        GraduateColorsViewModel.GalleryColorRampViewModel.SetSelectedItem(gcs.ColorScheme);
                    }

                }
                else if (SelectedGraduateTypeIndex == 1) {
                    var gss = (classBreakStyle as GraduateSymbolStyle);
                    if (GraduateSymbolsViewModel.SelectedSymbolType == Strings.MarkerSymbol) {
                        // Both ends fall back to a size-4 point style in the class colour, or in
                        // black when the class has no style. This lets size graduation load from
                        // styles that are not point styles.
                        var tmpSym = gss.GetSymbol(0);
                        IPointStyle pst = tmpSym as IPointStyle;
                        if (!(tmpSym is IPointStyle)) pst = new SinglePointStyle(4, tmpSym != null ? tmpSym.Color.Color : Colors.Black);
                        GraduateSymbolsViewModel.SetStyle(pst as ISingleStyle);
                        GraduateSymbolsViewModel.StartSize = pst.Size;
                        tmpSym = gss.GetSymbol(gss.BreakCount - 1);
                        pst = tmpSym as IPointStyle;
                        if (!(tmpSym is IPointStyle)) pst = new SinglePointStyle(4, tmpSym != null ? tmpSym.Color.Color : Colors.Black);
                        GraduateSymbolsViewModel.EndSize = pst.Size;
                    }
                    else if (GraduateSymbolsViewModel.SelectedSymbolType == Strings.LineSymbol) {
                        // For lines, the widths serve as the sizes, and both ends must be polyline
                        // styles.
                        IPolylineStyle plst = gss.GetSymbol(0) as IPolylineStyle;
                        if (plst == null) throw new ApplicationException("Failed to cast ISingleStyle to IPolylineStyle");
                        GraduateSymbolsViewModel.SetStyle(plst as ISingleStyle);
                        GraduateSymbolsViewModel.StartSize = plst.Width;
                        plst = gss.GetSymbol(gss.BreakCount - 1) as IPolylineStyle;
                        if (plst == null) throw new ApplicationException("Failed to cast ISingleStyle to IPolylineStyle");
                        GraduateSymbolsViewModel.EndSize = plst.Width;
                    }
                    else {
                        throw new ApplicationException("Impossible combination: GraduateSymbols and FillSymbol!");
                    }
                }
                else {
                    throw new ApplicationException("Unsupported Graduate type: " + SelectedGraduateTypeIndex);
                }
            }
            catch (Exception ex) {
                Kernel32.DebugLog(ex.ToString());
            }
            finally {
                _ignoreRowChange = false;
            }
        }

        /// <summary>
        /// Builds a ClassBreaksSymbol from the current rows, with one break, label and symbol per
        /// row. The layer data is read again, and the class count may be clamped to fit the
        /// computed breaks. Any failure, including a missing data source or field or an empty row
        /// list, is logged and returns null. Passing true for edited marks the result as edited;
        /// null and false leave it unmarked.
        /// </summary>
        public ISymbol GetSymbol(bool? edited = false) {
            try {
                ClassBreakMethod cbm;
                // Indexes 0 to 3 map to equal size, natural breaks, quantile and leave-empty. Any
                // other index throws, and GetSymbol returns null.
                switch (SelectedBreakMethodIndex) {
                case 0:
                    cbm = ClassBreakMethod.cbmEqualSize;
                    break;
                case 1:
                    cbm = ClassBreakMethod.cbmNaturalBreaks;
                    break;
                case 2:
                    cbm = ClassBreakMethod.cbmQuantile;
                    break;
                case 3:
                    cbm = ClassBreakMethod.cbmLeaveEmpty;
                    break;
                default:
                    throw new ApplicationException("Unknown SelectedBreakMethodIndex: " + SelectedBreakMethodIndex);
                }
                List<double> qVals = _layerDataSource.ReadAllValues(SelectedField.Index);
                ClassBreaks cb = new ClassBreaks(SelectedClassesCount, qVals, false);
                cb.CalculateMinMax(false);
                List<double> qBreaks = cb.CalculateBreaks(cbm);
                ClassBreaksSymbol cbs;
                if (qBreaks.Count > 0) {
                    // Clamping goes through the property, which rebuilds the rows. For example, 6
                    // classes with 5 computed break values become 4 classes.
                    if (SelectedClassesCount >= qBreaks.Count) SelectedClassesCount = qBreaks.Count - 1;

                    int index = 0;
                    for (int i = 0; i < SelectedClassesCount; i++) {
                        new GraduateRangeRow {
                            RangeStart = qBreaks[index++],
                            RangeEnd = qBreaks[index]
                        }.BuildLabel();
                    }
                }
                cbs = null;
                // Colour graduation: each class gets a copy of the base symbol in its ramp colour.
                if (SelectedGraduateTypeIndex == 0) {
                    cbs = new ClassBreaksSymbol(
                        SelectedField.Name,
                        SelectedField.Alias,
                        LibSymbolType.ColorBreaks,
                        GeoObjectType.NotSet
                        );
                    cbs.BreakCount = SelectedClassesCount;
                    cbs.Method = SelectedBreakMethod;
                    // Throws when the row list is empty; the catch turns that into null.
                    cbs.MinimumBreak = GraduateRangeRows[0].RangeStart;

                    IColorRamp cRamp = null;
                    // Manual colours build an ascending arithmetic ramp from the start colour to
                    // the end colour, with one step per class. A gallery selection hands over the
                    // gallery item's own ramp object, whose size and position are then changed
                    // below.
                    if (GraduateColorsViewModel.SelectedColorsTypeIndex == 0) {
                        var rgb1 = GraduateColorsViewModel.StartColor.ColorToDbColorValue().ToRgb();
                        var rgb2 = GraduateColorsViewModel.EndColor.ColorToDbColorValue().ToRgb();
                        cRamp = new Zentafen.Common.Entities.AlgorithmicColorRamp(
                            rgb1,
                            rgb2,
                            SelectedClassesCount,
                            Zentafen.Common.Entities.ColorRampAlgorithm.ArithmeticAsc);
                    }
                    else if (GraduateColorsViewModel.SelectedColorsTypeIndex == 1) {
                        cRamp = GraduateColorsViewModel.GalleryColorRampViewModel.SelectedItem.ColorRamp;
                    }
                    if (cRamp == null)
                        throw new ApplicationException("Failed to get ColorRamp GetSymbol()!");
                    // Sized to the class count and rewound, so NextColor starts at the first
                    // colour and each row takes the next colour in order.
                    cRamp.Size = SelectedClassesCount;
                    cRamp.Reset();
                    for (int i = 0; i < GraduateRangeRows.Count; i++) {
                        GraduateRangeRow bRow = GraduateRangeRows[i];
                        var rgb = cRamp.NextColor();
                        Color clr = rgb.ToColor();
                        cbs.SetLowBreak(i, bRow.RangeStart);
                        cbs.SetBreak(i, bRow.RangeEnd);
                        // A row whose bounds are both within 1e-10 of zero is labelled "0" instead
                        // of its own label, for example instead of "0.00 - 0.00".
                        if (Math.Abs(bRow.RangeStart - 0) < 1.0E-10 &&
                            Math.Abs(bRow.RangeEnd - 0) < 1.0E-10)
                            cbs.SetLabel(i, "0");
                        else cbs.SetLabel(i, bRow.Label);
                        // For point and line geometry, MakeSymbolFromColor clones the base marker
                        // or line symbol, so the matching base symbol must be set or the call ends
                        // in the catch. Polygons get a new solid fill.
                        cbs.SetSymbol(i, MakeSymbolFromColor(clr));
                    }
                    // The ramp is saved in its string form, which SetSymbol and
                    // Init(IClassBreaksSymbol) parse back, and is then rewound again.
                    cbs.ColorRamp = cRamp.Store();
                    cRamp.Reset();
                    cbs.LegendInfo = SelectedField.Alias;
                    // The base symbol takes a pseudo-random colour, not a ramp colour.
                    cbs.BaseSymbol = MakeSymbolFromColor(Zentafen.LibSymbol.Utils.ColorHelper.GetPseudoRandomColor());
                }
                else if (SelectedGraduateTypeIndex == 1) {
                    cbs = new ClassBreaksSymbol(
                        SelectedField.Name,
                        SelectedField.Alias,
                        LibSymbolType.GraduateBreaks,
                        GeoObjectType.NotSet
                        );
                    cbs.BreakCount = SelectedClassesCount;
                    cbs.Method = SelectedBreakMethod;
                    cbs.MinimumBreak = GraduateRangeRows[0].RangeStart;

                    double startSize = GraduateSymbolsViewModel.StartSize;
                    // Step between class sizes. Start 4, end 12 and 5 classes give a step of 2, so
                    // the rows get sizes 4, 6, 8, 10 and 12. With one class the divisor is zero
                    // and the double step is infinite or NaN; a single row still takes StartSize,
                    // because the step is added only after each row.
                    double inc = ((GraduateSymbolsViewModel.EndSize - GraduateSymbolsViewModel.StartSize) / (SelectedClassesCount - 1));
                    for (int i = 0; i < GraduateRangeRows.Count; i++) {
                        GraduateRangeRow bRow = GraduateRangeRows[i];
                        cbs.SetLowBreak(i, bRow.RangeStart);
                        cbs.SetBreak(i, bRow.RangeEnd);
                        cbs.SetLabel(i, bRow.Label);
                        cbs.SetSymbol(i, GraduateSymbolsViewModel.GetSymbol(startSize));
                        startSize += inc;
                    }
                    cbs.LegendInfo = SelectedField.Alias;
                }
                // Only an explicit true marks the symbol as edited.
                if (cbs != null && edited != null && (bool)edited) cbs.Edited = true;
                return cbs;
            }
            catch (Exception ex) {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Style counterpart of GetSymbol, built from the current rows alone: the layer data is not
        /// read and the class count is not clamped. Returns null for an unknown graduation type, or
        /// on any exception, which is logged.
        /// </summary>
        internal Style GetStyle() {
            try {
                if (SelectedGraduateTypeIndex == 0) {
                    var cbs = new GraduateColorStyle();
                    cbs.BreakCount = SelectedClassesCount;
                    cbs.Method = SelectedBreakMethod;
                    cbs.Field = SelectedField.Field.Name;
                    cbs.AliasField = SelectedField.Field.AliasName;
                    // Throws when the row list is empty; the catch below turns that into null.
                    cbs.MinimumBreak = GraduateRangeRows[0].RangeStart;
                    IColorRamp cRamp = null;
                    if (GraduateColorsViewModel.SelectedColorsTypeIndex == 0) {
                        var rgb1 = GraduateColorsViewModel.StartColor.ColorToDbColorValue().ToRgb();
                        var rgb2 = GraduateColorsViewModel.EndColor.ColorToDbColorValue().ToRgb();
                        cRamp = new Zentafen.Common.Entities.AlgorithmicColorRamp(
                            rgb1,
                            rgb2,
                            SelectedClassesCount,
                            Zentafen.Common.Entities.ColorRampAlgorithm.ArithmeticAsc);
                    }
                    else if (GraduateColorsViewModel.SelectedColorsTypeIndex == 1) {
                        // A gallery ramp also records its display text as ColorScheme, which
                        // SetStyle uses to select it again. Manual colours do not assign
                        // ColorScheme, and SetStyle reads an empty scheme as manual colours.
                        var galItem = GraduateColorsViewModel.GalleryColorRampViewModel.SelectedItem;
                        cRamp = galItem.ColorRamp;
                        cbs.ColorScheme = galItem.Text;
                    }
                    if (cRamp == null)
                        throw new ApplicationException("Failed to get ColorRamp ReadRenderer()!");
                    // Rewound after sizing so that class i gets the i-th ramp colour; for example,
                    // 5 classes take colours 1 to 5 in order.
                    cRamp.Size = SelectedClassesCount;
                    cRamp.Reset();
                    for (int i = 0; i < GraduateRangeRows.Count; i++) {
                        GraduateRangeRow bRow = GraduateRangeRows[i];
                        var clr = cRamp.NextColor().ToColor();
                        cbs.SetLowBreak(i, bRow.RangeStart);
                        cbs.SetBreak(i, bRow.RangeEnd);
                        if (Math.Abs(bRow.RangeStart - 0) < 1.0E-10 &&
                            Math.Abs(bRow.RangeEnd - 0) < 1.0E-10)
                            cbs.SetLabel(i, "0");
                        else cbs.SetLabel(i, bRow.Label);
                        // MakeStyleFromColor returns null when the base style's runtime type does
                        // not match the geometry, and that null is passed on as it is.
                        cbs.SetSymbol(i, MakeStyleFromColor(clr));
                    }
                    return cbs;
                }
                else if (SelectedGraduateTypeIndex == 1) {
                    var gss = new GraduateSymbolStyle();
                    gss.BreakCount = SelectedClassesCount;
                    gss.Field = SelectedField.Field.Name;
                    gss.AliasField = SelectedField.Field.AliasName;
                    gss.MinimumBreak = GraduateRangeRows[0].RangeStart;
                    gss.Method = SelectedBreakMethod;

                    // The same linear size step as in GetSymbol, from the child's StartSize to its
                    // EndSize.
                    double startSize = GraduateSymbolsViewModel.StartSize;
                    double inc = ((GraduateSymbolsViewModel.EndSize - GraduateSymbolsViewModel.StartSize) / (SelectedClassesCount - 1));
                    for (int i = 0; i < GraduateRangeRows.Count; i++) {
                        GraduateRangeRow bRow = GraduateRangeRows[i];
                        gss.SetLowBreak(i, bRow.RangeStart);
                        gss.SetBreak(i, bRow.RangeEnd);
                        gss.SetLabel(i, bRow.Label);
                        gss.SetSymbol(i, GraduateSymbolsViewModel.GetStyle(startSize));
                        startSize += inc;
                    }
                    return gss;
                }
                return null;
            }
            catch (Exception ex) {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }
        #endregion Public functions

        #region Private functions

        /// <summary>
        /// For line and point geometry, clones the matching base symbol and sets the clone's
        /// colour. Polygons get a new solid fill with a black border of width 1, and other geometry
        /// gives null. The matching base symbol must already be set for line and point geometry.
        /// </summary>
        ISymbol MakeSymbolFromColor(Color color) {
            if (_geometryType == GeometryType.LineString || _geometryType == GeometryType.MultiLineString) {
                var newSym = _lineSymbol.Clone();
                if (newSym == null) return null;
                newSym.Color = new SymbolColor(color);
                return newSym;
            }
            if (_geometryType == GeometryType.Point || _geometryType == GeometryType.MultiPoint) {
                var newSym = _markerSymbol.Clone();
                if (newSym == null) return null;
                newSym.Color = new SymbolColor(color);
                return newSym;  
            }
            if (_geometryType == GeometryType.Polygon || _geometryType == GeometryType.MultiPolygon) {
                return new SimpleFillSymbol {
                    Color = new SymbolColor(color),
                    FillStyle = FillSymbolStyle.Solid,
                    BorderWidth = 1,
                    BorderColor = new SymbolColor(Colors.Black)
                };
            }
            return null;
        }

        /// <summary>
        /// Clones the base style and recolours the clone. The clone must be the concrete style
        /// class for the geometry, or the result is null. Polygon clones have their border removed,
        /// so only the fill colour shows.
        /// </summary>
        ISingleStyle MakeStyleFromColor(Color color) {
            if (_geometryType == GeometryType.Point || _geometryType == GeometryType.MultiPoint) {
                var newSym = _singleStyle.Clone() as SinglePointStyle;
                if (newSym == null) return null;
                newSym.Color = new StyleColor(color);
                return newSym;
            }
            if (_geometryType == GeometryType.LineString || _geometryType == GeometryType.MultiLineString) {
                var newSym = _singleStyle.Clone() as SinglePolylineStyle;
                if (newSym == null) return null;
                newSym.Color = new StyleColor(color);
                return newSym;
            }
            if (_geometryType == GeometryType.Polygon || _geometryType == GeometryType.MultiPolygon) {
                var newSym = _singleStyle.Clone() as SinglePolygonStyle;
                if (newSym == null) return null;
                newSym.FillColor = new StyleColor(color);
                newSym.BorderColor = null;
                newSym.BorderWidth = 0f;
                return newSym;
            }
            return null;
        }

        /// <summary>
        /// Shared setup for the colour-based constructors. The defaults are 5 classes and break
        /// method index 1; with no data source yet, those setters rebuild nothing. Rows wrap the
        /// given definitions under _ignoreRowChange and are subscribed, so later edits switch the
        /// method to cbmLeaveEmpty. IsModified is reset last because the setters above set it.
        /// </summary>
        void Init(Color color, string font, int? borderColor, double? borderWidth, IList<IGraduateSymbolDef> graduateSymbolDefs) {
            Fields = new List<FieldViewModel>();
            GraduateClasses = BuildGraduateClasses(40);
            // bColor is the given colour itself when no border colour is passed, and the converted
            // border colour otherwise. It is the second colour handed to GraduateColorsViewModel.
            var bColor = borderColor == null ? color : Zentafen.LibSymbol.Utils.ColorHelper.ToColor((int)borderColor);
            GraduateSymbolsViewModel = new GraduateSymbolsViewModel(_dbFacade, color);
            GraduateColorsViewModel = new GraduateColorsViewModel(color, bColor, Zentafen.Common.Entities.ColorRampAlgorithm.ArithmeticAsc);

            ShowTypeSelector = true;
            SelectedClassesCount = 5;
            SelectedBreakMethodIndex = 1;

            _ignoreRowChange = true;
            var grows = new ObservableCollection<GraduateRangeRow>();
            if (graduateSymbolDefs != null) {
                foreach (var gsDef in graduateSymbolDefs) {
                    var grow = new GraduateRangeRow(gsDef);
                    grow.PropertyChanged += Row_PropertyChanged;
                    grows.Add(grow);
                }
            }
            GraduateRangeRows = grows;
            // Assigned under _ignoreRowChange, so no rebuild runs here.
            SelectedField = FieldByName(font);
            _ignoreRowChange = false;

            // The preview background is white.
            _backColor = System.Windows.Media.Colors.White.ToDbColor();
            PropertiesCommand = new RelayCommand(PropertiesAction);
            IsModified = false;
        }

        /// <summary>
        /// Setup from an existing class-break symbol. Fields is kept when SetLayerSource has
        /// already filled it. The stored count, method and type are applied, the colour settings
        /// are read from the ramp string, and one subscribed row is built per stored break.
        /// </summary>
        void Init(Zentafen.LibSymbol.Symbol.IClassBreaksSymbol cbSymbol) {
            if (Fields == null)
                Fields = new List<FieldViewModel>();
            GraduateClasses = BuildGraduateClasses(40);
            GraduateSymbolsViewModel = new GraduateSymbolsViewModel(_dbFacade, Colors.Black);
            GraduateColorsViewModel = new GraduateColorsViewModel(cbSymbol);

            ShowTypeSelector = true;
            SelectedClassesCount = cbSymbol.BreakCount;
            SelectedBreakMethodIndex = (int)cbSymbol.Method;
            SelectedGraduateTypeIndex = cbSymbol.SymbolType == LibSymbolType.ColorBreaks ? 0 : 1;
            // The first '|' part of the ramp string names its kind. "Alg" is an algorithmic ramp:
            // it selects a gallery entry when it has a name, and otherwise restores the manual
            // count, end colours and algorithm. "Static" selects a gallery entry by the second
            // part. Any other kind keeps the defaults of GraduateColorsViewModel.
            if (!string.IsNullOrWhiteSpace(cbSymbol.ColorRamp)) {
                string[] strArr = cbSymbol.ColorRamp.Split('|');
                switch (strArr[0]) {
                case "Alg":
                    Zentafen.Common.Entities.AlgorithmicColorRamp acRamp = new Zentafen.Common.Entities.AlgorithmicColorRamp(cbSymbol.ColorRamp);
                    if (!string.IsNullOrWhiteSpace(acRamp.Name)) {
                        GraduateColorsViewModel.SelectedColorsTypeIndex = 1;
                        GraduateColorsViewModel.GalleryColorRampViewModel.SetSelectedItem(acRamp.Name);
                    }
                    else {
                        GraduateColorsViewModel.SelectedColorsTypeIndex = 0;
                        GraduateColorsViewModel.Count = acRamp.Size;
                        GraduateColorsViewModel.StartColor = acRamp.FirstColor().ToColor();
                        GraduateColorsViewModel.EndColor = acRamp.LastColor().ToColor();
                        // First throws when no listed algorithm matches the stored one; nothing
                        // here catches the exception, so it propagates out of the constructor.
                        GraduateColorsViewModel.SelectedAlgorithm = GraduateColorsViewModel.Algorithms.First(alg => (Zentafen.Common.Entities.ColorRampAlgorithm)alg.Value == acRamp.Algorithm);
                    }
                    break;
                case "Static":
                    GraduateColorsViewModel.SelectedColorsTypeIndex = 1;
                    GraduateColorsViewModel.GalleryColorRampViewModel.SetSelectedItem(strArr[1]);
                    break;
                default:
                    break;
                }
            }

            var graduateRangeRows = new ObservableCollection<GraduateRangeRow>();
            for (int i = 0; i < cbSymbol.BreakCount; i++) {
                var grow = new GraduateRangeRow();
                grow.RangeStart = cbSymbol.GetLowBreak(i);
                grow.RangeEnd = cbSymbol.GetBreak(i);
                // The label is assigned last because the bound setters rebuild it; assigning it
                // earlier would lose the stored text.
                grow.Label = cbSymbol.GetLabel(i);
                grow.PropertyChanged += Row_PropertyChanged;
                graduateRangeRows.Add(grow);
            }
            GraduateRangeRows = graduateRangeRows;
            // _ignoreRowChange is false here, so selecting the field rebuilds the rows from the
            // layer data unless the method is cbmLeaveEmpty.
            SelectedField = FieldByName(cbSymbol.Field);
            _ignoreRowChange = false;

            _backColor = System.Windows.Media.Colors.White.ToDbColor();
            PropertiesCommand = new RelayCommand(PropertiesAction);
            IsModified = false;
        }

        /// <summary>
        /// Recomputes the rows from all values of the selected field, using the selected method and
        /// count, and publishes a new collection. It does nothing without a data source or field,
        /// and it leaves the rows alone for cbmLeaveEmpty so that hand-edited breaks survive. With
        /// fewer than two values it makes placeholder rows from 0 to 1.
        /// </summary>
        void BuildClassBreaks() {
            if (_layerDataSource == null || SelectedField == null)
                return;
            if (SelectedField == null && GraduateRangeRows != null) {
                GraduateRangeRows.Clear();
                OnPropertyChanged(GraduateRangeRowsProperty);
                return;
            }

            if (SelectedBreakMethod == ClassBreakMethod.cbmLeaveEmpty)
                return;

            // Saved and restored rather than cleared, because callers such as SetSymbol reach this
            // point with the flag already set.
            bool lastIgnoreVitalue = _ignoreRowChange;
            _ignoreRowChange = true;

            ObservableCollection<GraduateRangeRow> grRows = new ObservableCollection<GraduateRangeRow>();
            List<double> qVals = _layerDataSource.ReadAllValues(SelectedField.Index);
            if (qVals.Count > 1) {
                ClassBreakMethod cbm = ClassBreakMethod.cbmNaturalBreaks;
                switch (SelectedBreakMethodIndex) {
                case 0:
                    cbm = ClassBreakMethod.cbmEqualSize;
                    break;
                case 1:
                    cbm = ClassBreakMethod.cbmNaturalBreaks;
                    break;
                case 2:
                    cbm = ClassBreakMethod.cbmQuantile;
                    break;
                case 3:
                    cbm = ClassBreakMethod.cbmLeaveEmpty;
                    break;
                }
                if (cbm != ClassBreakMethod.cbmLeaveEmpty) {
                    // Consecutive break values bound each class. For example, values 0, 10, 20 and
                    // 30 with 3 classes give the rows 0–10, 10–20 and 20–30.
                    ClassBreaks cb = new ClassBreaks(SelectedClassesCount, qVals, false);
                    cb.CalculateMinMax(false);
                    List<double> qBreaks = cb.CalculateBreaks(cbm);
                    if (qBreaks.Count > 0) {
                        // Clamping keeps qBreaks[index] in range; for example, a count of 4 with 4
                        // break values becomes 3. The assignment re-enters this method through the
                        // setter, and the rows built by this outer call then replace the ones the
                        // inner call published.
                        if (SelectedClassesCount >= qBreaks.Count) SelectedClassesCount = qBreaks.Count - 1;

                        int index = 0;
                        for (int i = 0; i < SelectedClassesCount; i++) {
                            var grRow = new GraduateRangeRow {
                                RangeStart = qBreaks[index++],
                                RangeEnd = qBreaks[index],
                            };
                            //break row
                            grRow.BuildLabel();
                            // Subscribed only after the row is filled, so later changes alone
                            // reach Row_PropertyChanged.
                            grRow.PropertyChanged += Row_PropertyChanged;
                            grRows.Add(grRow);
                        }
                    }
                } // do not recalc cbmLeaveEmpty
                else {
                    if (SelectedClassesCount > grRows.Count) {
                        var grRow = new GraduateRangeRow();
                        grRow.RangeStart = grRows[grRows.Count - 1].RangeEnd;
                        grRow.RangeEnd = grRow.RangeStart;
                        grRow.BuildLabel();
                        grRow.PropertyChanged += Row_PropertyChanged;
                        grRows.Add(grRow);
                    }
                }
            }
            else {
                // Too few values to classify. For example, 5 classes and a single value give five
                // rows labelled "0.00 - 1.00".
                while (SelectedClassesCount > grRows.Count) {
                    var grRow = new GraduateRangeRow {
                        RangeStart = 0,
                        RangeEnd = 1
                    };
                    grRow.BuildLabel();
                    grRow.PropertyChanged += Row_PropertyChanged;
                    grRows.Add(grRow);
                }
                while (SelectedClassesCount < grRows.Count) {
                    grRows.RemoveAt(grRows.Count - 1);
                }
            }

            _ignoreRowChange = lastIgnoreVitalue;

            GraduateRangeRows = grRows;
            OnPropertyChanged(GraduateRangeRowsProperty);
        }

        /// <summary>
        /// Case-insensitive match in the current culture; returns null when no field matches.
        /// </summary>
        FieldViewModel FieldByName(string fieldName) {
            return Fields.FirstOrDefault(field => string.Compare(field.Field.Name, fieldName, true, CultureInfo.CurrentCulture) == 0);
        }
        #endregion Private functions

        #region static functions
        /// <summary>
        /// Returns the numbers 1 through maxClassCount, so 40 gives 40 entries.
        /// </summary>
        static List<int> BuildGraduateClasses(int maxClassCount) {
            var gclass = new List<int>();
            for (int i = 1; i <= maxClassCount; i++) {
                gclass.Add(i);
            }
            return gclass;
        }
        #endregion static functions

        #region Handler functions
        /// <summary>
        /// With a base style, edits it in the point-style dialog. On OK it refreshes the preview
        /// and passes the new style to the size child; if the dialog returns something that is not
        /// an ISingleStyle, _singleStyle becomes null and later calls take the symbol path. Without
        /// a style, it creates a default symbol when none exists and then edits the marker or line
        /// symbol by geometry; polygons open no dialog.
        /// </summary>
        void PropertiesAction(object param) {
            if (_singleStyle != null) {
                PointStyleDialogViewModel vm =
                    new PointStyleDialogViewModel(_singleStyle as Style, false);
                DialogService.Instance.ShowDialog<PointStyleDialog>(this, vm);
                if (vm.DialogResult != true)
                    return;
                _singleStyle = vm.ReadStyle() as ISingleStyle;
                if (_singleStyle != null) {
                    RenderDefaultSymbol();
                    GraduateSymbolsViewModel?.SetStyle(_singleStyle);
                }
                return;
            }
            if (_markerSymbol == null && _lineSymbol == null)
                MakeDefaultSymbol();
            if (_geometryType == GeometryType.Point || _geometryType == GeometryType.MultiPoint) {
                var vm = new MarkerSymbolDialogViewModel(_dbFacade, _markerSymbol);
                DialogService.Instance.ShowDialog<MarkerSymbolDialog>(this, vm);
                if (vm.DialogResult == true) {
                    ISymbol symbol = vm.ReadSymbol(out ISymbolDef sDef);
                    SetBaseSymbol(symbol);
                }
            }
            else if (_geometryType == GeometryType.LineString || _geometryType == GeometryType.MultiLineString) {
                var vm = new LineSymbolDialogViewModel(_dbFacade, _lineSymbol);
                DialogService.Instance.ShowDialog<LineSymbolDialog>(this, vm);
                if (vm.DialogResult == true) {
                    var symbol = vm.ReadSymbol();
                    SetBaseSymbol(symbol);
                }
            }
        }

        /// <summary>
        /// A style preview wins over a symbol preview, and a marker wins over a line. With none of
        /// them set, the preview stays as it was.
        /// </summary>
        void RenderDefaultSymbol() {
            if (_singleStyle != null) {
                var sceneSymbolInfo = _singleStyle.GetSceneSymbolInfo();
                PreviewSymbol = sceneSymbolInfo.SymbolIcon;
                OnPropertyChanged(PreviewSymbolProperty);
                return;
            }
            var sym = (ISymbol)_markerSymbol ?? _lineSymbol;
            if (sym == null)
                return;
            // Drawn at 24 by 24 over the background colour held in _backColor.
            PreviewSymbol = sym.SymbolToBitmapImage(_defaultSymbolImgSize, ImgUtils.DrawSymbolGeometry.Background, _backColor);
            OnPropertyChanged(PreviewSymbolProperty);
        }

        /// <summary>
        /// Gives point geometry a size-4 smooth circle and line geometry a solid line of width 2,
        /// both in the current start colour. Other geometry gets no symbol.
        /// </summary>
        void MakeDefaultSymbol() {
            if (_geometryType == GeometryType.Point || _geometryType == GeometryType.MultiPoint) {
                _markerSymbol = new SimpleMarkerSymbol() {
                    Color = new SymbolColor(GraduateColorsViewModel.StartColor),
                    Size = 4,
                    Style = PointSymbolStyle.SmoothCircle
                };
            }
            else if (_geometryType == GeometryType.LineString || _geometryType == GeometryType.MultiLineString) {
                _lineSymbol = new SimpleLineSymbol() {
                    Width = 2,
                    LineStyle = LineSymbolStyle.Solid,
                    Color = new SymbolColor(GraduateColorsViewModel.StartColor)
                };
            }
        }

        /// <summary>
        /// Any change on a subscribed row switches the method to cbmLeaveEmpty, including the Label
        /// rewrite that follows a bound change. The setter's rebuild then returns early, so the
        /// edited rows stay.
        /// </summary>
        void Row_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (_ignoreRowChange) return;
            SelectedBreakMethodIndex = (int)ClassBreakMethod.cbmLeaveEmpty;
        }
        #endregion Handler functions

        /// <summary>
        /// One class range whose Id, label, bounds and symbol definition live in the wrapped
        /// IGraduateSymbolDef. Rows built from a caller's definitions write their edits straight
        /// into those definitions.
        /// </summary>
        [DebuggerDisplay("Label = {Label}, RangeStart = {RangeStart}, RangeEnd = {RangeEnd}")]
        public class GraduateRangeRow : BaseViewModel {
            readonly IGraduateSymbolDef _gsDef;

            public static string IdProperty => "Id";
            public static string LabelProperty => "Label";
            public static string RangeStartProperty => "RangeStart";
            public static string RangeEndProperty => "RangeEnd";
            public static string StartValueProperty => "StartValue";
            public static string EndValueProperty => "EndValue";
            public static string SymbolDefProperty => "SymbolDef";

            public int Id {
                get => _gsDef.Id;
                set {
                    _gsDef.Id = value;
                    OnPropertyChanged(IdProperty);
                }
            }
            public string Label {
                get => _gsDef.Label;
                set {
                    _gsDef.Label = value;
                    OnPropertyChanged(LabelProperty);
                }
            }
            /// <summary>
            /// Each bound change also rewrites Label, so a label has to be assigned after the
            /// bounds to survive. One change raises two notifications: one for the bound and one
            /// for Label.
            /// </summary>
            public double RangeStart {
                get => _gsDef.RangeStart;
                set {
                    _gsDef.RangeStart = value;
                    OnPropertyChanged(RangeStartProperty);
                    BuildLabel();
                }
            }
            public double RangeEnd {
                get => _gsDef.RangeEnd;
                set {
                    _gsDef.RangeEnd = value;
                    OnPropertyChanged(RangeEndProperty);
                    BuildLabel();
                }
            }

            public ISymbolDef SymbolDef {
                get => _gsDef.SymbolDef;
                set {
                    _gsDef.SymbolDef = value;
                    OnPropertyChanged(SymbolDefProperty);
                }
            }

            /// <summary>
            /// Text form "start - end". When there are several '-' signs, the setter splits at the
            /// second one so that a negative start parses: "-5 - 10" gives -5 and 10. Otherwise it
            /// splits at the single '-'. Numbers are parsed in the current culture, and text that
            /// cannot be parsed throws. RangeStart is set before RangeEnd, so the label is rebuilt
            /// twice.
            /// </summary>
            public string Range {
                get => $"{RangeStart} - {RangeEnd}";
                set {
                    var idxLst = value.IndexOfAll("-", StringComparison.CurrentCultureIgnoreCase);
                    string startStr, endStr;
                    if (idxLst.Count > 1) {
                        startStr = value.Substring(0, idxLst[1]).Trim();
                        endStr = value.Substring(idxLst[1] + 1).Trim();
                    }
                    else {
                        string[] strArr = value.Split('-');
                        startStr = strArr[0];
                        endStr = strArr[1];
                    }
                    RangeStart = Convert.ToDouble(startStr.Trim());
                    RangeEnd = Convert.ToDouble(endStr.Trim());
                }
            }

            /// <summary>
            /// Backed by a new GraduateSymbolDef.
            /// </summary>
            public GraduateRangeRow() {
                _gsDef = new GraduateSymbolDef();
            }

            public GraduateRangeRow(IGraduateSymbolDef gsDef) {
                _gsDef = gsDef;
            }

            /// <summary>
            /// Two decimals in the current culture; for example, bounds 1.234 and 5 give "1.23 -
            /// 5.00".
            /// </summary>
            internal void BuildLabel() {
                Label = $"{RangeStart:0.00} - {RangeEnd:0.00}";
            }
        }
    }
}
