// Stand-in for the MapWinGIS engine (an ActiveX control no registry serves): the enumerations the
// code names, with the values the code uses. It draws nothing.
namespace MapWinGIS
{
    public enum ShpfileType { SHP_NULLSHAPE = 0, SHP_POINT = 1, SHP_POLYLINE = 3, SHP_POLYGON = 5, SHP_MULTIPOINT = 8, SHP_POINTZ = 11, SHP_POLYLINEZ = 13, SHP_POLYGONZ = 15, SHP_MULTIPOINTZ = 18, SHP_POINTM = 21, SHP_POLYLINEM = 23, SHP_POLYGONM = 25, SHP_MULTIPOINTM = 28, SHP_MULTIPATCH = 31 }
    public enum FieldType { STRING_FIELD = 0, INTEGER_FIELD = 1, DOUBLE_FIELD = 2, BOOLEAN_FIELD = 3, DATE_FIELD = 4 }
    public enum ColoringType { HillshadeColoring = 0, GradientColoring = 1, RandomColoring = 2 }
    public enum GradientModel { LogorithmicGradient = 0, LinearGradient = 1, ExponentialGradient = 2 }
    public enum ImageType { BITMAP_FILE = 0, GIF_FILE = 1, USE_FILE_EXTENSION = 2, TIFF_FILE = 3, JPEG_FILE = 4, PNG_FILE = 5, PPM_FILE = 7, ECW_FILE = 8, JPEG2000_FILE = 9, SID_FILE = 10, PNM_FILE = 11, PGM_FILE = 12, BIL_FILE = 13, ADF_FILE = 14, GRD_FILE = 15, IMG_FILE = 16, ASC_FILE = 17, BT_FILE = 18, MAP_FILE = 19, LF2_FILE = 20, KAP_FILE = 21, DEM_FILE = 22, NTF_FILE = 23, NETCDF_FILE = 24, VRT_FILE = 25 }
    public enum SelectMode { INTERSECTION = 0, INCLUSION = 1 }
    public enum tkAngleFormat { afDegrees = 0, afMinutes = 1, afSeconds = 2, afRadians = 3 }
    public enum tkAreaDisplayMode { admMetric = 0, admHectars = 1, admAmerican = 2 }
    public enum tkBearingType { btNone = 0, btAbsolute = 1, btRelative = 2, btLeftAngle = 3, btRightAngle = 4 }
    public enum tkCallbackVerbosity { cvAll = 0, cvLimited = 1 }
    public enum tkCategoryValue { cvSingleValue = 0, cvRange = 1, cvExpression = 2 }
    public enum tkCollisionMode { AllowCollisions = 0, LocalList = 1, GlobalList = 2 }
    public enum tkColorInterpretation { ciUndefined = 0, ciGrayIndex = 1, ciPaletteIndex = 2, ciRedBand = 3, ciGreenBand = 4, ciBlueBand = 5, ciAlphaBand = 6, ciHueBand = 7, ciSaturationBand = 8, ciLightnessBand = 9, ciCyanBand = 10, ciMagentaBand = 11, ciYellowBand = 12, ciBlackBand = 13, ciYCbCr_YBand = 14, ciYCbCr_CbBand = 15, ciYCbCr_CrBand = 16 }
    public enum tkColorSchemeType { ctSchemeRandom = 0, ctSchemeGraduated = 1 }
    public enum tkCursor { crsrMapDefault = 0, crsrAppStarting = 1, crsrArrow = 2, crsrCross = 3, crsrHelp = 4, crsrIBeam = 5, crsrNo = 6, crsrSizeAll = 7, crsrSizeNESW = 8, crsrSizeNS = 9, crsrSizeNWSE = 10, crsrSizeWE = 11, crsrUpArrow = 12, crsrWait = 13, crsrUserDefined = 14 }
    public enum tkCursorMode { cmZoomIn = 0, cmZoomOut = 1, cmPan = 2, cmSelection = 3, cmNone = 4, cmMeasure = 5, cmAddShape = 6, cmEditShape = 7, cmSplitByPolyline = 8, cmIdentify = 9, cmMoveShapes = 10, cmRotateShapes = 11, cmSelectByPolygon = 12, cmEraseByPolygon = 13, cmSplitByPolygon = 14, cmClipByPolygon = 15 }
    public enum tkDashStyle { dsSolid = 0, dsDash = 1, dsDot = 2, dsDashDot = 3, dsDashDotDot = 4, dsCustom = 5 }
    public enum tkDeleteTarget { dtNone = 0, dtShape = 1, dtPart = 2, dtVertex = 3 }
    public enum tkDrawReferenceList { dlScreenReferencedList = 0, dlSpatiallyReferencedList = 1 }
    public enum tkEditorBehavior { beVertexEditor = 0, bePartEditor = 1 }
    public enum tkEditorState { esNone = 0, esDigitize = 1, esEdit = 2, esDigitizeUnbound = 3, esOverlay = 4 }
    public enum tkFillType { ftStandard = 0, ftHatch = 1, ftGradient = 2, ftPicture = 3 }
    public enum tkGDALResamplingMethod { grmNone = 0, grmNearest = 1, grmAverage = 2, grmGauss = 3, grmCubic = 4, grmAverageMagphase = 5 }
    public enum tkGDIPlusHatchStyle { hsNone = -1, hsHorizontal = 0, hsVertical = 1, hsForwardDiagonal = 2, hsBackwardDiagonal = 3, hsCross = 4, hsDiagonalCross = 5 }
    public enum tkGdalDataType { gdtUnknown = 0, gdtByte = 1, gdtUInt16 = 2, gdtInt16 = 3, gdtUInt32 = 4, gdtInt32 = 5, gdtFloat32 = 6, gdtFloat64 = 7 }
    public enum tkGdalError { GdalErrorNone = 0, GdalErrorAppDefined = 1, GdalErrorOutOfMemory = 2, GdalErrorFileIO = 3, GdalErrorNotSupported = 6 }
    public enum tkGdalErrorType { GdalNone = 0, GdalDebug = 1, GdalWarning = 2, GdalFailure = 3, GdalFatal = 4 }
    public enum tkGridRendering { grForGridsOnly = 0, grAlways = 1, grNever = 2, grForceForAllFormats = 3 }
    public enum tkIdentifierMode { imAllLayers = 0, imSingleLayer = 1, imAllLayersStopOnFirst = 2 }
    public enum tkInterpolationMode { imBilinear = 3, imBicubic = 4, imNone = 5, imHighQualityBilinear = 6, imHighQualityBicubic = 7 }
    public enum tkLabelAlignment { laTopLeft = 0, laTopCenter = 1, laTopRight = 2, laCenterLeft = 3, laCenter = 4, laCenterRight = 5, laBottomLeft = 6, laBottomCenter = 7, laBottomRight = 8 }
    public enum tkLabelFrameType { lfRectangle = 0, lfRoundedRectangle = 1, lfPointedRectangle = 2 }
    public enum tkLabelPositioning { lpNone = 0, lpCentroid = 1, lpCenter = 2, lpFirstSegment = 3, lpLastSegment = 4, lpMiddleSegment = 5, lpLongestSegement = 6, lpInteriorPoint = 7 }
    public enum tkLayerSelection { lsAllLayers = 0, lsNoLayer = 1, lsActiveLayer = 2 }
    public enum tkLengthDisplayMode { ldmMetric = 0, ldmAmerican = 1 }
    public enum tkLockMode { lmUnlock = 0, lmLock = 1, lmNoWindow = 2, lmUnlockWindow = 3 }
    public enum tkMeasuringAction { PointAdded = 0, PointRemoved = 1, MesuringStopped = 2, MeasuringStarted = 3 }
    public enum tkMeasuringType { MeasureDistance = 0, MeasureArea = 1 }
    public enum tkMwBoolean { blnFalse = 0, blnTrue = 1 }
    public enum tkOgrEncoding { oseUtf8 = 0, oseAnsi = 1 }
    public enum tkPixelOffsetMode { pomDefault = 0, pomHighQuality = 2, pomHighPerformance = 1 }
    public enum tkPointShapeType { ptShapeRegular = 0, ptShapeCross = 1, ptShapeStar = 2, ptShapeCircle = 3, ptShapeArrow = 4, ptShapeFlag = 5 }
    public enum tkPointSymbolType { ptSymbolStandard = 0, ptSymbolFontCharacter = 1, ptSymbolPicture = 2 }
    public enum tkRasterOverviewCreation { rocAuto = 0, rocYes = 1, rocNo = 2 }
    public enum tkClassificationType { ctEqualIntervals, ctEqualCount, ctUniqueValues }
    public enum tkRasterRendering { rrAuto = 0, rrSingleBand = 1, rrRGB = 2, rrBuiltInColorTable = 3, rrColorScheme = 4 }
    public enum tkRedrawType { RedrawAll = 0, RedrawMinimal = 1, RedrawWithFullPointer = 2, RedrawSkipDataLayers = 3, RedrawSkipAllLayers = 4 }
    public enum tkSelectionAppearance { saSelectionColor = 0, saDrawingOptions = 1 }
    public enum tkShapefileSourceType { sstUninitialized = 0, sstDiskBased = 1, sstInMemory = 2 }
    public enum tkShapeValidationMode { NoValidation = 0, TryFixProceedOnFailure = 1, TryFixSkipOnFailure = 2, TryFixAbortOnFailure = 3, AbortOnErrors = 4 }
    public enum tkSnapMode { smVertices = 0, smVerticesAndLines = 1, smLines = 2 }
    public enum tkSpatialRelation { srContains = 0, srCrosses = 1, srDisjoint = 2, srEquals = 3, srIntersects = 4, srOverlaps = 5, srTouches = 6, srWithin = 7 }
    public enum tkTextRenderingHint { SystemDefault = 0, SingleBitPerPixelGridFit = 1, SingleBitPerPixel = 2, AntiAliasGridFit = 3, trhAntiAlias = 4, ClearTypeGridFit = 5 }
    public enum tkTiffCompression { tkmAUTO = -1, tkmJPEG = 0, tkmLZW = 1, tkmPACKBITS = 2, tkmDEFLATE = 3, tkmCCITTRLE = 4, tkmCCITTFAX3 = 5, tkmCCITTFAX4 = 6, tkmNONE = 7 }
    public enum tkUndoOperation { uoAddShape = 0, uoRemoveShape = 1, uoEditShape = 2, uoMoveShapes = 3, uoRotateShapes = 4 }
    public enum tkUndoShortcut { usNone = 0, usCtrlZ = 1, usBackspace = 2 }
    public enum tkUnitsOfMeasure { umDecimalDegrees = 0, umMiliMeters = 1, umCentimeters = 2, umInches = 3, umFeets = 4, umYards = 5, umMeters = 6, umMiles = 7, umKilometers = 8, umInch = umInches, umYard = umYards }
    public enum tkValueType { vtDouble = 0, vtString = 1, vtBoolean = 2 }
    public enum tkWmsBoundingBoxOrder { bbo_Auto = 0, bbo_XY = 1, bbo_YX = 2 }
    public enum tkWmsVersion { wvEmpty = 0, wvAuto = 1, wv100 = 2, wv110 = 3, wv111 = 4, wv13 = 5 }
}
