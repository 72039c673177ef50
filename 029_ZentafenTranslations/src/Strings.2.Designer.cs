namespace Zentafen.Translations {
    public partial class Strings {
        
        public static string FinishSketch {
            get {
                return ResourceManager.GetString("FinishSketch", resourceCulture);
            }
        }
        
        public static string FinishYourSketchBeforeEditingCoordinates {
            get {
                return ResourceManager.GetString("FinishYourSketchBeforeEditingCoordinates", resourceCulture);
            }
        }
        
        public static string FirstPage {
            get {
                return ResourceManager.GetString("FirstPage", resourceCulture);
            }
        }
        
        public static string FitToDisplay {
            get {
                return ResourceManager.GetString("FitToDisplay", resourceCulture);
            }
        }
        
        public static string FitToPageWidth {
            get {
                return ResourceManager.GetString("FitToPageWidth", resourceCulture);
            }
        }
        
        public static string FixedZoomIn {
            get {
                return ResourceManager.GetString("FixedZoomIn", resourceCulture);
            }
        }
        
        public static string FixedZoomOut {
            get {
                return ResourceManager.GetString("FixedZoomOut", resourceCulture);
            }
        }
        
        public static string Flash {
            get {
                return ResourceManager.GetString("Flash", resourceCulture);
            }
        }
        
        public static string FlashInMap {
            get {
                return ResourceManager.GetString("FlashInMap", resourceCulture);
            }
        }
        
        public static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        public static string FolderDoesNotExist {
            get {
                return ResourceManager.GetString("FolderDoesNotExist", resourceCulture);
            }
        }
        
        public static string Font {
            get {
                return ResourceManager.GetString("Font", resourceCulture);
            }
        }
        
        public static string FontDots {
            get {
                return ResourceManager.GetString("FontDots", resourceCulture);
            }
        }
        
        public static string FontFamily {
            get {
                return ResourceManager.GetString("FontFamily", resourceCulture);
            }
        }
        
        public static string FontSize {
            get {
                return ResourceManager.GetString("FontSize", resourceCulture);
            }
        }
        
        public static string Forward {
            get {
                return ResourceManager.GetString("Forward", resourceCulture);
            }
        }
        
        public static string Found_0_Databases {
            get {
                return ResourceManager.GetString("Found_0_Databases", resourceCulture);
            }
        }
        
        public static string Found_0_matchingObjects {
            get {
                return ResourceManager.GetString("Found_0_matchingObjects", resourceCulture);
            }
        }
        
        public static string Front {
            get {
                return ResourceManager.GetString("Front", resourceCulture);
            }
        }
        
        public static string FullExtent {
            get {
                return ResourceManager.GetString("FullExtent", resourceCulture);
            }
        }
        
        public static string Function_0_Created {
            get {
                return ResourceManager.GetString("Function_0_Created", resourceCulture);
            }
        }
        
        public static string FunctionIsMissing {
            get {
                return ResourceManager.GetString("FunctionIsMissing", resourceCulture);
            }
        }
        
        public static string GalleryFillSymbol {
            get {
                return ResourceManager.GetString("GalleryFillSymbol", resourceCulture);
            }
        }
        
        public static string GalleryLineSymbol {
            get {
                return ResourceManager.GetString("GalleryLineSymbol", resourceCulture);
            }
        }
        
        public static string GalleryMarkerSymbol {
            get {
                return ResourceManager.GetString("GalleryMarkerSymbol", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string GeneratedBySystem_Bracketed {
            get {
                return ResourceManager.GetString("GeneratedBySystem_Bracketed", resourceCulture);
            }
        }
        
        public static string Geo_object {
            get {
                return ResourceManager.GetString("Geo_object", resourceCulture);
            }
        }
        
        public static string GeographicProperties {
            get {
                return ResourceManager.GetString("GeographicProperties", resourceCulture);
            }
        }
        
        public static string GeoidModelCompensationIsOnlyAvailableForSweref99 {
            get {
                return ResourceManager.GetString("GeoidModelCompensationIsOnlyAvailableForSweref99", resourceCulture);
            }
        }
        
        public static string GeoidModelCompensationIsOnlyAvailableForWGS84 {
            get {
                return ResourceManager.GetString("GeoidModelCompensationIsOnlyAvailableForWGS84", resourceCulture);
            }
        }
        
        public static string GeoInfoDerivedFrom {
            get {
                return ResourceManager.GetString("GeoInfoDerivedFrom", resourceCulture);
            }
        }
        
        public static string GeoInformation {
            get {
                return ResourceManager.GetString("GeoInformation", resourceCulture);
            }
        }
        
        public static string GeometryType {
            get {
                return ResourceManager.GetString("GeometryType", resourceCulture);
            }
        }
        
        public static string GeometryTypeMissmatch {
            get {
                return ResourceManager.GetString("GeometryTypeMissmatch", resourceCulture);
            }
        }
        
        public static string GeometryUpdated {
            get {
                return ResourceManager.GetString("GeometryUpdated", resourceCulture);
            }
        }
        
        public static string GeometryWasUpdateFromPointToMultipoint {
            get {
                return ResourceManager.GetString("GeometryWasUpdateFromPointToMultipoint", resourceCulture);
            }
        }
        
        public static string GeoObject {
            get {
                return ResourceManager.GetString("GeoObject", resourceCulture);
            }
        }
        
        public static string GeoObject_Deleted_At_0 {
            get {
                return ResourceManager.GetString("GeoObject_Deleted_At_0", resourceCulture);
            }
        }
        
        public static string GeoObjectCodeIsMissing {
            get {
                return ResourceManager.GetString("GeoObjectCodeIsMissing", resourceCulture);
            }
        }
        
        public static string GeoObjectCreated {
            get {
                return ResourceManager.GetString("GeoObjectCreated", resourceCulture);
            }
        }
        
        public static string GeoObjectCreatedBy {
            get {
                return ResourceManager.GetString("GeoObjectCreatedBy", resourceCulture);
            }
        }
        
        public static string GeoObjectDeleted {
            get {
                return ResourceManager.GetString("GeoObjectDeleted", resourceCulture);
            }
        }
        
        public static string GeoObjectEdited {
            get {
                return ResourceManager.GetString("GeoObjectEdited", resourceCulture);
            }
        }
        
        public static string GeoObjectHasNoGeometry {
            get {
                return ResourceManager.GetString("GeoObjectHasNoGeometry", resourceCulture);
            }
        }
        
        public static string GeoObjectHasNoRaster {
            get {
                return ResourceManager.GetString("GeoObjectHasNoRaster", resourceCulture);
            }
        }
        
        public static string GeoObjectId {
            get {
                return ResourceManager.GetString("GeoObjectId", resourceCulture);
            }
        }
        
        public static string GeoObjectInfo {
            get {
                return ResourceManager.GetString("GeoObjectInfo", resourceCulture);
            }
        }
        
        public static string GeoObjectName {
            get {
                return ResourceManager.GetString("GeoObjectName", resourceCulture);
            }
        }
        
        public static string GeoObjectOrigin {
            get {
                return ResourceManager.GetString("GeoObjectOrigin", resourceCulture);
            }
        }
        
        public static string GeoObjectProperties {
            get {
                return ResourceManager.GetString("GeoObjectProperties", resourceCulture);
            }
        }
        
        public static string GeoObjectReprojected {
            get {
                return ResourceManager.GetString("GeoObjectReprojected", resourceCulture);
            }
        }
        
        public static string GeoObjects {
            get {
                return ResourceManager.GetString("GeoObjects", resourceCulture);
            }
        }
        
        public static string GeoObjectsAndSymbols {
            get {
                return ResourceManager.GetString("GeoObjectsAndSymbols", resourceCulture);
            }
        }
        
        public static string GeoObjectStatistics {
            get {
                return ResourceManager.GetString("GeoObjectStatistics", resourceCulture);
            }
        }
        
        public static string GeoObjectType {
            get {
                return ResourceManager.GetString("GeoObjectType", resourceCulture);
            }
        }
        
        public static string GeoObjectType_0_DoesNotBelongToClassOrSubclass {
            get {
                return ResourceManager.GetString("GeoObjectType_0_DoesNotBelongToClassOrSubclass", resourceCulture);
            }
        }
        
        public static string GeoObjectType_Bracketed {
            get {
                return ResourceManager.GetString("GeoObjectType_Bracketed", resourceCulture);
            }
        }
        
        public static string GeoObjectTypeName {
            get {
                return ResourceManager.GetString("GeoObjectTypeName", resourceCulture);
            }
        }
        
        public static string GeoObjectTypeNotSetDefaultValueProvided {
            get {
                return ResourceManager.GetString("GeoObjectTypeNotSetDefaultValueProvided", resourceCulture);
            }
        }
        
        public static string GeoObjId {
            get {
                return ResourceManager.GetString("GeoObjId", resourceCulture);
            }
        }
        
        public static string GeoreferenceRasterLayer {
            get {
                return ResourceManager.GetString("GeoreferenceRasterLayer", resourceCulture);
            }
        }
        
        public static string Georeferencing {
            get {
                return ResourceManager.GetString("Georeferencing", resourceCulture);
            }
        }
        
        public static string GeoreferencingToolbar {
            get {
                return ResourceManager.GetString("GeoreferencingToolbar", resourceCulture);
            }
        }
        
        public static string GetLayers {
            get {
                return ResourceManager.GetString("GetLayers", resourceCulture);
            }
        }
        
        public static string GetSurveyCodesCommand {
            get {
                return ResourceManager.GetString("GetSurveyCodesCommand", resourceCulture);
            }
        }
        
        public static string GetUniqueValues {
            get {
                return ResourceManager.GetString("GetUniqueValues", resourceCulture);
            }
        }
        
        public static string GISAttributeEditor {
            get {
                return ResourceManager.GetString("GISAttributeEditor", resourceCulture);
            }
        }
        
        public static string GISObjects {
            get {
                return ResourceManager.GetString("GISObjects", resourceCulture);
            }
        }
        
        public static string GISView_0 {
            get {
                return ResourceManager.GetString("GISView_0", resourceCulture);
            }
        }
        
        public static string GISView_0_hasInvalidPath_1 {
            get {
                return ResourceManager.GetString("GISView_0_hasInvalidPath_1", resourceCulture);
            }
        }
        
        public static string GisViewExport_Gpkg_suffix {
            get {
                return ResourceManager.GetString("GisViewExport_Gpkg_suffix", resourceCulture);
            }
        }
        
        public static string GISViews {
            get {
                return ResourceManager.GetString("GISViews", resourceCulture);
            }
        }
        
        public static string GISViews_colon {
            get {
                return ResourceManager.GetString("GISViews_colon", resourceCulture);
            }
        }
        
        public static string GISViewStatusbarColour {
            get {
                return ResourceManager.GetString("GISViewStatusbarColour", resourceCulture);
            }
        }
        
        public static string GoBackToPreviousExtent {
            get {
                return ResourceManager.GetString("GoBackToPreviousExtent", resourceCulture);
            }
        }
        
        public static string GoToNextExtent {
            get {
                return ResourceManager.GetString("GoToNextExtent", resourceCulture);
            }
        }
        
        public static string GPS {
            get {
                return ResourceManager.GetString("GPS", resourceCulture);
            }
        }
        
        public static string GPSConnectionSetup {
            get {
                return ResourceManager.GetString("GPSConnectionSetup", resourceCulture);
            }
        }
        
        public static string GraduateColors {
            get {
                return ResourceManager.GetString("GraduateColors", resourceCulture);
            }
        }
        
        public static string GraduateFillColorSymbol {
            get {
                return ResourceManager.GetString("GraduateFillColorSymbol", resourceCulture);
            }
        }
        
        public static string GraduateSymbols {
            get {
                return ResourceManager.GetString("GraduateSymbols", resourceCulture);
            }
        }
        
        public static string GraduateType {
            get {
                return ResourceManager.GetString("GraduateType", resourceCulture);
            }
        }
        
        public static string Graph_0 {
            get {
                return ResourceManager.GetString("Graph_0", resourceCulture);
            }
        }
        
        public static string GraphicCmdNameBringForward {
            get {
                return ResourceManager.GetString("GraphicCmdNameBringForward", resourceCulture);
            }
        }
        
        public static string GraphicCmdNameBringToFront {
            get {
                return ResourceManager.GetString("GraphicCmdNameBringToFront", resourceCulture);
            }
        }
        
        public static string GraphicCmdNameGroup {
            get {
                return ResourceManager.GetString("GraphicCmdNameGroup", resourceCulture);
            }
        }
        
        public static string GraphicCmdNameRotateLeft {
            get {
                return ResourceManager.GetString("GraphicCmdNameRotateLeft", resourceCulture);
            }
        }
        
        public static string GraphicCmdNameRotateRight {
            get {
                return ResourceManager.GetString("GraphicCmdNameRotateRight", resourceCulture);
            }
        }
        
        public static string GraphicCmdNameSendBackward {
            get {
                return ResourceManager.GetString("GraphicCmdNameSendBackward", resourceCulture);
            }
        }
        
        public static string GraphicCmdNameSendToBack {
            get {
                return ResourceManager.GetString("GraphicCmdNameSendToBack", resourceCulture);
            }
        }
        
        public static string GraphicCmdNameUngroup {
            get {
                return ResourceManager.GetString("GraphicCmdNameUngroup", resourceCulture);
            }
        }
        
        public static string Graphics {
            get {
                return ResourceManager.GetString("Graphics", resourceCulture);
            }
        }
        
        public static string GraphicsDoesNotContainAnyGeometries {
            get {
                return ResourceManager.GetString("GraphicsDoesNotContainAnyGeometries", resourceCulture);
            }
        }
        
        public static string GraphicsExportAction {
            get {
                return ResourceManager.GetString("GraphicsExportAction", resourceCulture);
            }
        }
        
        public static string GraphicsType {
            get {
                return ResourceManager.GetString("GraphicsType", resourceCulture);
            }
        }
        
        public static string Graphs {
            get {
                return ResourceManager.GetString("Graphs", resourceCulture);
            }
        }
        
        public static string GraphViewIsLimited {
            get {
                return ResourceManager.GetString("GraphViewIsLimited", resourceCulture);
            }
        }
        
        public static string Grid {
            get {
                return ResourceManager.GetString("Grid", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string Group_0 {
            get {
                return ResourceManager.GetString("Group_0", resourceCulture);
            }
        }
        
        public static string GroupBy_colon {
            get {
                return ResourceManager.GetString("GroupBy_colon", resourceCulture);
            }
        }
        
        public static string GroupByClass {
            get {
                return ResourceManager.GetString("GroupByClass", resourceCulture);
            }
        }
        
        public static string GroupBySquare {
            get {
                return ResourceManager.GetString("GroupBySquare", resourceCulture);
            }
        }
        
        public static string Grouping_0 {
            get {
                return ResourceManager.GetString("Grouping_0", resourceCulture);
            }
        }
        
        public static string Guest {
            get {
                return ResourceManager.GetString("Guest", resourceCulture);
            }
        }
        
        public static string Halo {
            get {
                return ResourceManager.GetString("Halo", resourceCulture);
            }
        }
        
        public static string HandleImportSources {
            get {
                return ResourceManager.GetString("HandleImportSources", resourceCulture);
            }
        }
        
        public static string HasBinaryAttribute {
            get {
                return ResourceManager.GetString("HasBinaryAttribute", resourceCulture);
            }
        }
        
        public static string HashLine {
            get {
                return ResourceManager.GetString("HashLine", resourceCulture);
            }
        }
        
        public static string HashLineSymbol {
            get {
                return ResourceManager.GetString("HashLineSymbol", resourceCulture);
            }
        }
        
        public static string HashSymbol {
            get {
                return ResourceManager.GetString("HashSymbol", resourceCulture);
            }
        }
        
        public static string HasText {
            get {
                return ResourceManager.GetString("HasText", resourceCulture);
            }
        }
        
        public static string Height_colon {
            get {
                return ResourceManager.GetString("Height_colon", resourceCulture);
            }
        }
        
        public static string HeightSystem {
            get {
                return ResourceManager.GetString("HeightSystem", resourceCulture);
            }
        }
        
        public static string HeightSystemInSourceDatabase {
            get {
                return ResourceManager.GetString("HeightSystemInSourceDatabase", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string HelpMenu {
            get {
                return ResourceManager.GetString("HelpMenu", resourceCulture);
            }
        }
        
        public static string HelpText {
            get {
                return ResourceManager.GetString("HelpText", resourceCulture);
            }
        }
        
        public static string HideBackSide {
            get {
                return ResourceManager.GetString("HideBackSide", resourceCulture);
            }
        }
        
        public static string HideFrontSide {
            get {
                return ResourceManager.GetString("HideFrontSide", resourceCulture);
            }
        }
        
        public static string HideGrid {
            get {
                return ResourceManager.GetString("HideGrid", resourceCulture);
            }
        }
        
        public static string Historic {
            get {
                return ResourceManager.GetString("Historic", resourceCulture);
            }
        }
        
        public static string HistoricGeoObjects {
            get {
                return ResourceManager.GetString("HistoricGeoObjects", resourceCulture);
            }
        }
        
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        public static string HonorFeaturesBuiltinFaceCulling {
            get {
                return ResourceManager.GetString("HonorFeaturesBuiltinFaceCulling", resourceCulture);
            }
        }
        
        public static string Host {
            get {
                return ResourceManager.GetString("Host", resourceCulture);
            }
        }
        
        public static string Hue {
            get {
                return ResourceManager.GetString("Hue", resourceCulture);
            }
        }
        
        public static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }
        
        public static string Id_0_DoesNotMatchIdSegment {
            get {
                return ResourceManager.GetString("Id_0_DoesNotMatchIdSegment", resourceCulture);
            }
        }
        
        public static string Id_0_IsOutOfBounds {
            get {
                return ResourceManager.GetString("Id_0_IsOutOfBounds", resourceCulture);
            }
        }
        
        public static string Identified_0_Features {
            get {
                return ResourceManager.GetString("Identified_0_Features", resourceCulture);
            }
        }
        
        public static string Identify {
            get {
                return ResourceManager.GetString("Identify", resourceCulture);
            }
        }
        
        public static string Identify_colon {
            get {
                return ResourceManager.GetString("Identify_colon", resourceCulture);
            }
        }
        
        public static string IdentifyingIntrasisDatabases {
            get {
                return ResourceManager.GetString("IdentifyingIntrasisDatabases", resourceCulture);
            }
        }
        
        public static string IdentifyingIntrasisDatabasesOnPostgreSQLServer {
            get {
                return ResourceManager.GetString("IdentifyingIntrasisDatabasesOnPostgreSQLServer", resourceCulture);
            }
        }
        
        public static string IdfFileFilter {
            get {
                return ResourceManager.GetString("IdfFileFilter", resourceCulture);
            }
        }
        
        public static string IdIsNegative {
            get {
                return ResourceManager.GetString("IdIsNegative", resourceCulture);
            }
        }
        
        public static string IdIsNotAvailable {
            get {
                return ResourceManager.GetString("IdIsNotAvailable", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string ImportAction {
            get {
                return ResourceManager.GetString("ImportAction", resourceCulture);
            }
        }
        
        public static string ImportClassDefinition {
            get {
                return ResourceManager.GetString("ImportClassDefinition", resourceCulture);
            }
        }
        
        public static string ImportCompleted {
            get {
                return ResourceManager.GetString("ImportCompleted", resourceCulture);
            }
        }
        
        public static string ImportDatabaseMetadataTemplate {
            get {
                return ResourceManager.GetString("ImportDatabaseMetadataTemplate", resourceCulture);
            }
        }
        
        public static string ImportEditView {
            get {
                return ResourceManager.GetString("ImportEditView", resourceCulture);
            }
        }
        
        public static string ImportFileHasBeenReprojected {
            get {
                return ResourceManager.GetString("ImportFileHasBeenReprojected", resourceCulture);
            }
        }
        
        public static string ImportFileHasNoRelation {
            get {
                return ResourceManager.GetString("ImportFileHasNoRelation", resourceCulture);
            }
        }
        
        public static string ImportFileInformation {
            get {
                return ResourceManager.GetString("ImportFileInformation", resourceCulture);
            }
        }
        
        public static string ImportFileRelation {
            get {
                return ResourceManager.GetString("ImportFileRelation", resourceCulture);
            }
        }
        
        public static string ImportFileWillBeRelatedTo_0_1 {
            get {
                return ResourceManager.GetString("ImportFileWillBeRelatedTo_0_1", resourceCulture);
            }
        }
        
        public static string ImportFileWillBeRelatedTo_0_Objects {
            get {
                return ResourceManager.GetString("ImportFileWillBeRelatedTo_0_Objects", resourceCulture);
            }
        }
        
        public static string ImportFromMetadata {
            get {
                return ResourceManager.GetString("ImportFromMetadata", resourceCulture);
            }
        }
        
        public static string ImportFromMetadataTemplate {
            get {
                return ResourceManager.GetString("ImportFromMetadataTemplate", resourceCulture);
            }
        }
        
        public static string ImportingDocuments {
            get {
                return ResourceManager.GetString("ImportingDocuments", resourceCulture);
            }
        }
        
        public static string ImportingMetadataDefinitions {
            get {
                return ResourceManager.GetString("ImportingMetadataDefinitions", resourceCulture);
            }
        }
        
        public static string ImportingObjects {
            get {
                return ResourceManager.GetString("ImportingObjects", resourceCulture);
            }
        }
        
        public static string ImportMenuCommand {
            get {
                return ResourceManager.GetString("ImportMenuCommand", resourceCulture);
            }
        }
        
        public static string ImportMetaMenuCommand {
            get {
                return ResourceManager.GetString("ImportMetaMenuCommand", resourceCulture);
            }
        }
        
        public static string ImportSourcePreview {
            get {
                return ResourceManager.GetString("ImportSourcePreview", resourceCulture);
            }
        }
        
        public static string ImportSubclassDefinition {
            get {
                return ResourceManager.GetString("ImportSubclassDefinition", resourceCulture);
            }
        }
        
        public static string ImportToClass_colon {
            get {
                return ResourceManager.GetString("ImportToClass_colon", resourceCulture);
            }
        }
        
        public static string ImportToInformationGroup_colon {
            get {
                return ResourceManager.GetString("ImportToInformationGroup_colon", resourceCulture);
            }
        }
        
        public static string ImportTree {
            get {
                return ResourceManager.GetString("ImportTree", resourceCulture);
            }
        }
        
        public static string ImportWizard {
            get {
                return ResourceManager.GetString("ImportWizard", resourceCulture);
            }
        }
        
        public static string ImportWizardCouldNotOpen {
            get {
                return ResourceManager.GetString("ImportWizardCouldNotOpen", resourceCulture);
            }
        }
        
        public static string ImportWizardRequiresThatProjection_coordinateSystemIsSetInDatabaseProperties {
            get {
                return ResourceManager.GetString("ImportWizardRequiresThatProjection_coordinateSystemIsSetInDatabaseProperties", resourceCulture);
            }
        }
        
        public static string IncludeFolders {
            get {
                return ResourceManager.GetString("IncludeFolders", resourceCulture);
            }
        }
        
        public static string IncorrectClassCode {
            get {
                return ResourceManager.GetString("IncorrectClassCode", resourceCulture);
            }
        }
        
        public static string IncorrectDataType_0_ForValue_1_ {
            get {
                return ResourceManager.GetString("IncorrectDataType_0_ForValue_1_", resourceCulture);
            }
        }
        
        public static string IncorrectGeoObjectCode {
            get {
                return ResourceManager.GetString("IncorrectGeoObjectCode", resourceCulture);
            }
        }
        
        public static string IncorrectRelationType {
            get {
                return ResourceManager.GetString("IncorrectRelationType", resourceCulture);
            }
        }
        
        public static string IncorrectSubClassCode {
            get {
                return ResourceManager.GetString("IncorrectSubClassCode", resourceCulture);
            }
        }
        
        public static string IncreaseIndent {
            get {
                return ResourceManager.GetString("IncreaseIndent", resourceCulture);
            }
        }
        
        public static string IncreaseSize {
            get {
                return ResourceManager.GetString("IncreaseSize", resourceCulture);
            }
        }
        
        public static string Indata_colon {
            get {
                return ResourceManager.GetString("Indata_colon", resourceCulture);
            }
        }
        
        public static string Indata_Object {
            get {
                return ResourceManager.GetString("Indata_Object", resourceCulture);
            }
        }
        
        public static string IndataObject {
            get {
                return ResourceManager.GetString("IndataObject", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string InfoGroup {
            get {
                return ResourceManager.GetString("InfoGroup", resourceCulture);
            }
        }
        
        public static string InfoGroup_0_1 {
            get {
                return ResourceManager.GetString("InfoGroup_0_1", resourceCulture);
            }
        }
        
        public static string InfoGroup_0_1_class {
            get {
                return ResourceManager.GetString("InfoGroup_0_1_class", resourceCulture);
            }
        }
        
        public static string InfoGroup_0_1_idS {
            get {
                return ResourceManager.GetString("InfoGroup_0_1_idS", resourceCulture);
            }
        }
        
        public static string InfoGroup_0_1_subclass {
            get {
                return ResourceManager.GetString("InfoGroup_0_1_subclass", resourceCulture);
            }
        }
        
        public static string InfoGroups {
            get {
                return ResourceManager.GetString("InfoGroups", resourceCulture);
            }
        }
        
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        public static string InformationAboutTheSelectedDatabaseSource {
            get {
                return ResourceManager.GetString("InformationAboutTheSelectedDatabaseSource", resourceCulture);
            }
        }
        
        public static string InformationGroup {
            get {
                return ResourceManager.GetString("InformationGroup", resourceCulture);
            }
        }
        
        public static string Initializing_0_beforeSaving {
            get {
                return ResourceManager.GetString("Initializing_0_beforeSaving", resourceCulture);
            }
        }
        
        public static string InitializingLayers {
            get {
                return ResourceManager.GetString("InitializingLayers", resourceCulture);
            }
        }
        
        public static string InitializingLayers_0_of_1 {
            get {
                return ResourceManager.GetString("InitializingLayers_0_of_1", resourceCulture);
            }
        }
        
        public static string InOrderToActivateInstallationYouNeedToRequestAKey {
            get {
                return ResourceManager.GetString("InOrderToActivateInstallationYouNeedToRequestAKey", resourceCulture);
            }
        }
        
        public static string InOrderToHandleBlobDataCorrectly {
            get {
                return ResourceManager.GetString("InOrderToHandleBlobDataCorrectly", resourceCulture);
            }
        }
        
        public static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }
        
        public static string InputObjectForChildRelationsSearchNoLongerExistInTheDatabase {
            get {
                return ResourceManager.GetString("InputObjectForChildRelationsSearchNoLongerExistInTheDatabase", resourceCulture);
            }
        }
        
        public static string InsertLegend {
            get {
                return ResourceManager.GetString("InsertLegend", resourceCulture);
            }
        }
        
        public static string InsertNorthArrow {
            get {
                return ResourceManager.GetString("InsertNorthArrow", resourceCulture);
            }
        }
        
        public static string InsertScaleBar {
            get {
                return ResourceManager.GetString("InsertScaleBar", resourceCulture);
            }
        }
        
        public static string InsertScaleText {
            get {
                return ResourceManager.GetString("InsertScaleText", resourceCulture);
            }
        }
        
        public static string InsertTextElement {
            get {
                return ResourceManager.GetString("InsertTextElement", resourceCulture);
            }
        }
        
        public static string InsertVertex {
            get {
                return ResourceManager.GetString("InsertVertex", resourceCulture);
            }
        }
        
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        public static string InstallationKey {
            get {
                return ResourceManager.GetString("InstallationKey", resourceCulture);
            }
        }
        
        public static string InstallationKeyIsMissing {
            get {
                return ResourceManager.GetString("InstallationKeyIsMissing", resourceCulture);
            }
        }
        
        public static string InstallationKeyIsValid {
            get {
                return ResourceManager.GetString("InstallationKeyIsValid", resourceCulture);
            }
        }
        
        public static string InstallationKeySeemsCorrectCannotValidate {
            get {
                return ResourceManager.GetString("InstallationKeySeemsCorrectCannotValidate", resourceCulture);
            }
        }
        
        public static string IntegerPublicName {
            get {
                return ResourceManager.GetString("IntegerPublicName", resourceCulture);
            }
        }
        
        public static string InternalErrorAtValidation {
            get {
                return ResourceManager.GetString("InternalErrorAtValidation", resourceCulture);
            }
        }
        
        public static string InternalErrorHandlingLicenseKey {
            get {
                return ResourceManager.GetString("InternalErrorHandlingLicenseKey", resourceCulture);
            }
        }
        
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        public static string InTheListBelowSelectTheSubclassesToImport {
            get {
                return ResourceManager.GetString("InTheListBelowSelectTheSubclassesToImport", resourceCulture);
            }
        }
        
        public static string InTheTreeBelowSelectTheClassAndSubclassesToImport {
            get {
                return ResourceManager.GetString("InTheTreeBelowSelectTheClassAndSubclassesToImport", resourceCulture);
            }
        }
        
        public static string Intrasis {
            get {
                return ResourceManager.GetString("Intrasis", resourceCulture);
            }
        }
        
        public static string IntrasisCantFindTheImageUsingThePathStoredInTheDatabase {
            get {
                return ResourceManager.GetString("IntrasisCantFindTheImageUsingThePathStoredInTheDatabase", resourceCulture);
            }
        }
        
        public static string IntrasisCopyright_0 {
            get {
                return ResourceManager.GetString("IntrasisCopyright_0", resourceCulture);
            }
        }
        
        public static string IntrasisCouldNotAquire_aValidESRI_License_ {
            get {
                return ResourceManager.GetString("IntrasisCouldNotAquire_aValidESRI_License_", resourceCulture);
            }
        }
        
        public static string IntrasisDatabase {
            get {
                return ResourceManager.GetString("IntrasisDatabase", resourceCulture);
            }
        }
        
        public static string IntrasisDatabaseCredentials {
            get {
                return ResourceManager.GetString("IntrasisDatabaseCredentials", resourceCulture);
            }
        }
        
        public static string IntrasisDatabaseFileIsMissing_0_ProjectFileCantBeOpened {
            get {
                return ResourceManager.GetString("IntrasisDatabaseFileIsMissing_0_ProjectFileCantBeOpened", resourceCulture);
            }
        }
        
        public static string IntrasisDeactivationKey {
            get {
                return ResourceManager.GetString("IntrasisDeactivationKey", resourceCulture);
            }
        }
        
        public static string IntrasisDefaultLegendStyle {
            get {
                return ResourceManager.GetString("IntrasisDefaultLegendStyle", resourceCulture);
            }
        }
        
        public static string IntrasisGeoInformation {
            get {
                return ResourceManager.GetString("IntrasisGeoInformation", resourceCulture);
            }
        }
        
        public static string IntrasisId {
            get {
                return ResourceManager.GetString("IntrasisId", resourceCulture);
            }
        }
        
        public static string IntrasisImportFields {
            get {
                return ResourceManager.GetString("IntrasisImportFields", resourceCulture);
            }
        }
        
        public static string IntrasisInstallationKeyRequest {
            get {
                return ResourceManager.GetString("IntrasisInstallationKeyRequest", resourceCulture);
            }
        }
        
        public static string IntrasisLayerNeedsToBeExportedBeforeItcanBeAddedToTheEditView {
            get {
                return ResourceManager.GetString("IntrasisLayerNeedsToBeExportedBeforeItcanBeAddedToTheEditView", resourceCulture);
            }
        }
        
        public static string IntrasisLicenseManager {
            get {
                return ResourceManager.GetString("IntrasisLicenseManager", resourceCulture);
            }
        }
        
        public static string IntrasisLicensing {
            get {
                return ResourceManager.GetString("IntrasisLicensing", resourceCulture);
            }
        }
    }
}
