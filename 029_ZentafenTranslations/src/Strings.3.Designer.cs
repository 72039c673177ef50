namespace Zentafen.Translations {
    public partial class Strings {
        
        public static string SelectInstallationKeyFile {
            get {
                return ResourceManager.GetString("SelectInstallationKeyFile", resourceCulture);
            }
        }
        
        public static string SelectIntrasisDatabaseTemplateFile {
            get {
                return ResourceManager.GetString("SelectIntrasisDatabaseTemplateFile", resourceCulture);
            }
        }
        
        public static string SelectIntrasisSiteDatabaseFile {
            get {
                return ResourceManager.GetString("SelectIntrasisSiteDatabaseFile", resourceCulture);
            }
        }
        
        public static string Selection {
            get {
                return ResourceManager.GetString("Selection", resourceCulture);
            }
        }
        
        public static string SelectionColour {
            get {
                return ResourceManager.GetString("SelectionColour", resourceCulture);
            }
        }
        
        public static string SelectionFilterON {
            get {
                return ResourceManager.GetString("SelectionFilterON", resourceCulture);
            }
        }
        
        public static string SelectionFolder {
            get {
                return ResourceManager.GetString("SelectionFolder", resourceCulture);
            }
        }
        
        public static string SelectionFolder_Bracketed {
            get {
                return ResourceManager.GetString("SelectionFolder_Bracketed", resourceCulture);
            }
        }
        
        public static string SelectionFolderDoesNotContainAnyObjects {
            get {
                return ResourceManager.GetString("SelectionFolderDoesNotContainAnyObjects", resourceCulture);
            }
        }
        
        public static string SelectionFolderItems {
            get {
                return ResourceManager.GetString("SelectionFolderItems", resourceCulture);
            }
        }
        
        public static string SelectionFolderItemsNotSameClass {
            get {
                return ResourceManager.GetString("SelectionFolderItemsNotSameClass", resourceCulture);
            }
        }
        
        public static string SelectLayersToAdd {
            get {
                return ResourceManager.GetString("SelectLayersToAdd", resourceCulture);
            }
        }
        
        public static string SelectLayersToLoadFromCadFile {
            get {
                return ResourceManager.GetString("SelectLayersToLoadFromCadFile", resourceCulture);
            }
        }
        
        public static string SelectNumericalAttribute {
            get {
                return ResourceManager.GetString("SelectNumericalAttribute", resourceCulture);
            }
        }
        
        public static string SelectObject {
            get {
                return ResourceManager.GetString("SelectObject", resourceCulture);
            }
        }
        
        public static string SelectOneGeoObjectThatYouWantToEdit {
            get {
                return ResourceManager.GetString("SelectOneGeoObjectThatYouWantToEdit", resourceCulture);
            }
        }
        
        public static string SelectOneOrSeveralNumerivalAttributesToSum {
            get {
                return ResourceManager.GetString("SelectOneOrSeveralNumerivalAttributesToSum", resourceCulture);
            }
        }
        
        public static string SelectOperation {
            get {
                return ResourceManager.GetString("SelectOperation", resourceCulture);
            }
        }
        
        public static string SelectParentInMap {
            get {
                return ResourceManager.GetString("SelectParentInMap", resourceCulture);
            }
        }
        
        public static string SelectPredefinedColor {
            get {
                return ResourceManager.GetString("SelectPredefinedColor", resourceCulture);
            }
        }
        
        public static string SelectRelation {
            get {
                return ResourceManager.GetString("SelectRelation", resourceCulture);
            }
        }
        
        public static string SelectRelationToLimitSummation {
            get {
                return ResourceManager.GetString("SelectRelationToLimitSummation", resourceCulture);
            }
        }
        
        public static string SelectRelationType {
            get {
                return ResourceManager.GetString("SelectRelationType", resourceCulture);
            }
        }
        
        public static string SelectRelationTypeForSummation {
            get {
                return ResourceManager.GetString("SelectRelationTypeForSummation", resourceCulture);
            }
        }
        
        public static string SelectRelObjId {
            get {
                return ResourceManager.GetString("SelectRelObjId", resourceCulture);
            }
        }
        
        public static string SelectRelRule {
            get {
                return ResourceManager.GetString("SelectRelRule", resourceCulture);
            }
        }
        
        public static string SelectSourceObjects {
            get {
                return ResourceManager.GetString("SelectSourceObjects", resourceCulture);
            }
        }
        
        public static string SelectStyle {
            get {
                return ResourceManager.GetString("SelectStyle", resourceCulture);
            }
        }
        
        public static string SelectSubclassesOptional {
            get {
                return ResourceManager.GetString("SelectSubclassesOptional", resourceCulture);
            }
        }
        
        public static string SelectSubclassToSumOptional {
            get {
                return ResourceManager.GetString("SelectSubclassToSumOptional", resourceCulture);
            }
        }
        
        public static string SelectSummation {
            get {
                return ResourceManager.GetString("SelectSummation", resourceCulture);
            }
        }
        
        public static string SelectTable {
            get {
                return ResourceManager.GetString("SelectTable", resourceCulture);
            }
        }
        
        public static string SelectTablesToAdd {
            get {
                return ResourceManager.GetString("SelectTablesToAdd", resourceCulture);
            }
        }
        
        public static string SelectTemplateDatabaseToStartCreatingSearch {
            get {
                return ResourceManager.GetString("SelectTemplateDatabaseToStartCreatingSearch", resourceCulture);
            }
        }
        
        public static string SelectTemplateFile {
            get {
                return ResourceManager.GetString("SelectTemplateFile", resourceCulture);
            }
        }
        
        public static string SelectTheTargetLocationForTheSite {
            get {
                return ResourceManager.GetString("SelectTheTargetLocationForTheSite", resourceCulture);
            }
        }
        
        public static string SelectValues {
            get {
                return ResourceManager.GetString("SelectValues", resourceCulture);
            }
        }
        
        public static string SelectWhatDataToAdd_colon {
            get {
                return ResourceManager.GetString("SelectWhatDataToAdd_colon", resourceCulture);
            }
        }
        
        public static string SelectWhatNumericAttributesToSum {
            get {
                return ResourceManager.GetString("SelectWhatNumericAttributesToSum", resourceCulture);
            }
        }
        
        public static string SelectWhereToSaveTheIntrasisTiledModel {
            get {
                return ResourceManager.GetString("SelectWhereToSaveTheIntrasisTiledModel", resourceCulture);
            }
        }
        
        public static string SelectWhichDataSourceDataShouldBeAddedFrom_dot {
            get {
                return ResourceManager.GetString("SelectWhichDataSourceDataShouldBeAddedFrom_dot", resourceCulture);
            }
        }
        
        public static string SelfIntersect {
            get {
                return ResourceManager.GetString("SelfIntersect", resourceCulture);
            }
        }
        
        public static string SendEmailWithRequestForInstallationKey {
            get {
                return ResourceManager.GetString("SendEmailWithRequestForInstallationKey", resourceCulture);
            }
        }
        
        public static string Separation {
            get {
                return ResourceManager.GetString("Separation", resourceCulture);
            }
        }
        
        public static string Server {
            get {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }
        
        public static string Server_0 {
            get {
                return ResourceManager.GetString("Server_0", resourceCulture);
            }
        }
        
        public static string ServerLayers {
            get {
                return ResourceManager.GetString("ServerLayers", resourceCulture);
            }
        }
        
        public static string ServerStatus {
            get {
                return ResourceManager.GetString("ServerStatus", resourceCulture);
            }
        }
        
        public static string Session {
            get {
                return ResourceManager.GetString("Session", resourceCulture);
            }
        }
        
        public static string Session_0 {
            get {
                return ResourceManager.GetString("Session_0", resourceCulture);
            }
        }
        
        public static string SetImportFileAttributes {
            get {
                return ResourceManager.GetString("SetImportFileAttributes", resourceCulture);
            }
        }
        
        public static string SetNewHeightValue {
            get {
                return ResourceManager.GetString("SetNewHeightValue", resourceCulture);
            }
        }
        
        public static string SetObserver {
            get {
                return ResourceManager.GetString("SetObserver", resourceCulture);
            }
        }
        
        public static string SetPivot {
            get {
                return ResourceManager.GetString("SetPivot", resourceCulture);
            }
        }
        
        public static string SetRotationCenter {
            get {
                return ResourceManager.GetString("SetRotationCenter", resourceCulture);
            }
        }
        
        public static string SetSideLength_colon {
            get {
                return ResourceManager.GetString("SetSideLength_colon", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SettingUpLanAccessRights {
            get {
                return ResourceManager.GetString("SettingUpLanAccessRights", resourceCulture);
            }
        }
        
        public static string SettingUpNewDatabase {
            get {
                return ResourceManager.GetString("SettingUpNewDatabase", resourceCulture);
            }
        }
        
        public static string SetZValue {
            get {
                return ResourceManager.GetString("SetZValue", resourceCulture);
            }
        }
        
        public static string SeveralFields {
            get {
                return ResourceManager.GetString("SeveralFields", resourceCulture);
            }
        }
        
        public static string SeveralRelatedObjectsWithTheSameRelationalLevelFoundWithinTheSameTargetClass_pleaseCorrectYourData {
            get {
                return ResourceManager.GetString("SeveralRelatedObjectsWithTheSameRelationalLevelFoundWithinTheSameTargetClass_p" +
                        "leaseCorrectYourData", resourceCulture);
            }
        }
        
        public static string Shift {
            get {
                return ResourceManager.GetString("Shift", resourceCulture);
            }
        }
        
        public static string ShiftMove {
            get {
                return ResourceManager.GetString("ShiftMove", resourceCulture);
            }
        }
        
        public static string ShowAll {
            get {
                return ResourceManager.GetString("ShowAll", resourceCulture);
            }
        }
        
        public static string ShowAllObjects {
            get {
                return ResourceManager.GetString("ShowAllObjects", resourceCulture);
            }
        }
        
        public static string ShowDownwardRelations {
            get {
                return ResourceManager.GetString("ShowDownwardRelations", resourceCulture);
            }
        }
        
        public static string ShowGrid {
            get {
                return ResourceManager.GetString("ShowGrid", resourceCulture);
            }
        }
        
        public static string Showing_0_classesIn_1_visibleLevels {
            get {
                return ResourceManager.GetString("Showing_0_classesIn_1_visibleLevels", resourceCulture);
            }
        }
        
        public static string Showing_0_objectsIn_1_visibleLevels {
            get {
                return ResourceManager.GetString("Showing_0_objectsIn_1_visibleLevels", resourceCulture);
            }
        }
        
        public static string ShowLegend {
            get {
                return ResourceManager.GetString("ShowLegend", resourceCulture);
            }
        }
        
        public static string ShowObjectsInSelectionNode {
            get {
                return ResourceManager.GetString("ShowObjectsInSelectionNode", resourceCulture);
            }
        }
        
        public static string ShowOnlySelected {
            get {
                return ResourceManager.GetString("ShowOnlySelected", resourceCulture);
            }
        }
        
        public static string ShowUpwardRelations {
            get {
                return ResourceManager.GetString("ShowUpwardRelations", resourceCulture);
            }
        }
        
        public static string ShpFileFilter {
            get {
                return ResourceManager.GetString("ShpFileFilter", resourceCulture);
            }
        }
        
        public static string SimpleFillSymbol {
            get {
                return ResourceManager.GetString("SimpleFillSymbol", resourceCulture);
            }
        }
        
        public static string SimpleLineSymbol {
            get {
                return ResourceManager.GetString("SimpleLineSymbol", resourceCulture);
            }
        }
        
        public static string SimpleMarkerSymbol {
            get {
                return ResourceManager.GetString("SimpleMarkerSymbol", resourceCulture);
            }
        }
        
        public static string SimpleSymbol {
            get {
                return ResourceManager.GetString("SimpleSymbol", resourceCulture);
            }
        }
        
        public static string SingleField {
            get {
                return ResourceManager.GetString("SingleField", resourceCulture);
            }
        }
        
        public static string SingleLayers_tablesIsNotSupportedWhenNoAttributeFilterWasUsedInStep2 {
            get {
                return ResourceManager.GetString("SingleLayers_tablesIsNotSupportedWhenNoAttributeFilterWasUsedInStep2", resourceCulture);
            }
        }
        
        public static string SingleLayersTables {
            get {
                return ResourceManager.GetString("SingleLayersTables", resourceCulture);
            }
        }
        
        public static string SingleObject {
            get {
                return ResourceManager.GetString("SingleObject", resourceCulture);
            }
        }
        
        public static string SingleSymbol {
            get {
                return ResourceManager.GetString("SingleSymbol", resourceCulture);
            }
        }
        
        public static string Size_colon {
            get {
                return ResourceManager.GetString("Size_colon", resourceCulture);
            }
        }
        
        public static string Sizes {
            get {
                return ResourceManager.GetString("Sizes", resourceCulture);
            }
        }
        
        public static string SkipRowsWithZeroOrEmptyValues {
            get {
                return ResourceManager.GetString("SkipRowsWithZeroOrEmptyValues", resourceCulture);
            }
        }
        
        public static string SnapshotSavedToClipboard {
            get {
                return ResourceManager.GetString("SnapshotSavedToClipboard", resourceCulture);
            }
        }
        
        public static string SnapshotSaveToFile {
            get {
                return ResourceManager.GetString("SnapshotSaveToFile", resourceCulture);
            }
        }
        
        public static string Solid {
            get {
                return ResourceManager.GetString("Solid", resourceCulture);
            }
        }
        
        public static string SomeLayersAreHidden {
            get {
                return ResourceManager.GetString("SomeLayersAreHidden", resourceCulture);
            }
        }
        
        public static string SorryYourProjectHasErrors {
            get {
                return ResourceManager.GetString("SorryYourProjectHasErrors", resourceCulture);
            }
        }
        
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        public static string SourceTable {
            get {
                return ResourceManager.GetString("SourceTable", resourceCulture);
            }
        }
        
        public static string SpatialSettings {
            get {
                return ResourceManager.GetString("SpatialSettings", resourceCulture);
            }
        }
        
        public static string SpecifiedCharacterIsNotSupported {
            get {
                return ResourceManager.GetString("SpecifiedCharacterIsNotSupported", resourceCulture);
            }
        }
        
        public static string SpecifiedId_Bracketed {
            get {
                return ResourceManager.GetString("SpecifiedId_Bracketed", resourceCulture);
            }
        }
        
        public static string SpecifiesGraphicsToExport {
            get {
                return ResourceManager.GetString("SpecifiesGraphicsToExport", resourceCulture);
            }
        }
        
        public static string SpecifyTheFollowingCode {
            get {
                return ResourceManager.GetString("SpecifyTheFollowingCode", resourceCulture);
            }
        }
        
        public static string SpecifyYourGPSConnection {
            get {
                return ResourceManager.GetString("SpecifyYourGPSConnection", resourceCulture);
            }
        }
        
        public static string Sphere {
            get {
                return ResourceManager.GetString("Sphere", resourceCulture);
            }
        }
        
        public static string Square {
            get {
                return ResourceManager.GetString("Square", resourceCulture);
            }
        }
        
        public static string Square_preUnit {
            get {
                return ResourceManager.GetString("Square_preUnit", resourceCulture);
            }
        }
        
        public static string SquareSize {
            get {
                return ResourceManager.GetString("SquareSize", resourceCulture);
            }
        }
        
        public static string SquareSize_colon {
            get {
                return ResourceManager.GetString("SquareSize_colon", resourceCulture);
            }
        }
        
        public static string SSLmode {
            get {
                return ResourceManager.GetString("SSLmode", resourceCulture);
            }
        }
        
        public static string StaleResult {
            get {
                return ResourceManager.GetString("StaleResult", resourceCulture);
            }
        }
        
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        public static string StandardDeviation {
            get {
                return ResourceManager.GetString("StandardDeviation", resourceCulture);
            }
        }
        
        public static string StartColor {
            get {
                return ResourceManager.GetString("StartColor", resourceCulture);
            }
        }
        
        public static string StartingAttributeSummation {
            get {
                return ResourceManager.GetString("StartingAttributeSummation", resourceCulture);
            }
        }
        
        public static string StartingImportOf_0_Documents {
            get {
                return ResourceManager.GetString("StartingImportOf_0_Documents", resourceCulture);
            }
        }
        
        public static string StartingToProcess_0_rows {
            get {
                return ResourceManager.GetString("StartingToProcess_0_rows", resourceCulture);
            }
        }
        
        public static string StartSize {
            get {
                return ResourceManager.GetString("StartSize", resourceCulture);
            }
        }
        
        public static string StartTrace {
            get {
                return ResourceManager.GetString("StartTrace", resourceCulture);
            }
        }
        
        public static string Statistics {
            get {
                return ResourceManager.GetString("Statistics", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        public static string StopBits_colon {
            get {
                return ResourceManager.GetString("StopBits_colon", resourceCulture);
            }
        }
        
        public static string StopGPS {
            get {
                return ResourceManager.GetString("StopGPS", resourceCulture);
            }
        }
        
        public static string StopUndoDueToSketchMode {
            get {
                return ResourceManager.GetString("StopUndoDueToSketchMode", resourceCulture);
            }
        }
        
        public static string StoragePath {
            get {
                return ResourceManager.GetString("StoragePath", resourceCulture);
            }
        }
        
        public static string StoreDocumentsInDatabase {
            get {
                return ResourceManager.GetString("StoreDocumentsInDatabase", resourceCulture);
            }
        }
        
        public static string StraightenRelationTo_0 {
            get {
                return ResourceManager.GetString("StraightenRelationTo_0", resourceCulture);
            }
        }
        
        public static string Strikeout {
            get {
                return ResourceManager.GetString("Strikeout", resourceCulture);
            }
        }
        
        public static string StringPublicName {
            get {
                return ResourceManager.GetString("StringPublicName", resourceCulture);
            }
        }
        
        public static string Style {
            get {
                return ResourceManager.GetString("Style", resourceCulture);
            }
        }
        
        public static string Subclass {
            get {
                return ResourceManager.GetString("Subclass", resourceCulture);
            }
        }
        
        public static string Subclass_0 {
            get {
                return ResourceManager.GetString("Subclass_0", resourceCulture);
            }
        }
        
        public static string Subclass_0_removed {
            get {
                return ResourceManager.GetString("Subclass_0_removed", resourceCulture);
            }
        }
        
        public static string Subclass_0_wasChangedTo_1 {
            get {
                return ResourceManager.GetString("Subclass_0_wasChangedTo_1", resourceCulture);
            }
        }
        
        public static string Subclass_0_wasSet {
            get {
                return ResourceManager.GetString("Subclass_0_wasSet", resourceCulture);
            }
        }
        
        public static string SubClass_colon {
            get {
                return ResourceManager.GetString("SubClass_colon", resourceCulture);
            }
        }
        
        public static string SubClassCodeMissmatch {
            get {
                return ResourceManager.GetString("SubClassCodeMissmatch", resourceCulture);
            }
        }
        
        public static string SubclassDesignator {
            get {
                return ResourceManager.GetString("SubclassDesignator", resourceCulture);
            }
        }
        
        public static string Subclasses {
            get {
                return ResourceManager.GetString("Subclasses", resourceCulture);
            }
        }
        
        public static string SubclassIsSpecifiedBothByDesignatorAndCode {
            get {
                return ResourceManager.GetString("SubclassIsSpecifiedBothByDesignatorAndCode", resourceCulture);
            }
        }
        
        public static string SubclassLayer {
            get {
                return ResourceManager.GetString("SubclassLayer", resourceCulture);
            }
        }
        
        public static string SubclassName {
            get {
                return ResourceManager.GetString("SubclassName", resourceCulture);
            }
        }
        
        public static string SubClassOfExistingObjectDoesNotMatch {
            get {
                return ResourceManager.GetString("SubClassOfExistingObjectDoesNotMatch", resourceCulture);
            }
        }
        
        public static string SubclassProperties {
            get {
                return ResourceManager.GetString("SubclassProperties", resourceCulture);
            }
        }
        
        public static string SubclassRecordingActivated {
            get {
                return ResourceManager.GetString("SubclassRecordingActivated", resourceCulture);
            }
        }
        
        public static string SubclassTable {
            get {
                return ResourceManager.GetString("SubclassTable", resourceCulture);
            }
        }
        
        public static string SubclassTypePlacement {
            get {
                return ResourceManager.GetString("SubclassTypePlacement", resourceCulture);
            }
        }
        
        public static string SubclassWithCode_0_DoesNotExist {
            get {
                return ResourceManager.GetString("SubclassWithCode_0_DoesNotExist", resourceCulture);
            }
        }
        
        public static string SubclassWithName_0_doesNotExistForClass_1 {
            get {
                return ResourceManager.GetString("SubclassWithName_0_doesNotExistForClass_1", resourceCulture);
            }
        }
        
        public static string Subscript {
            get {
                return ResourceManager.GetString("Subscript", resourceCulture);
            }
        }
        
        public static string Subtract_minus {
            get {
                return ResourceManager.GetString("Subtract_minus", resourceCulture);
            }
        }
        
        public static string Sum {
            get {
                return ResourceManager.GetString("Sum", resourceCulture);
            }
        }
        
        public static string Sum_0 {
            get {
                return ResourceManager.GetString("Sum_0", resourceCulture);
            }
        }
        
        public static string Sum_0_of_1 {
            get {
                return ResourceManager.GetString("Sum_0_of_1", resourceCulture);
            }
        }
        
        public static string Sum_of_0_1 {
            get {
                return ResourceManager.GetString("Sum_of_0_1", resourceCulture);
            }
        }
        
        public static string Summarize_colon {
            get {
                return ResourceManager.GetString("Summarize_colon", resourceCulture);
            }
        }
        
        public static string SummarizeField {
            get {
                return ResourceManager.GetString("SummarizeField", resourceCulture);
            }
        }
        
        public static string SummarizeTable {
            get {
                return ResourceManager.GetString("SummarizeTable", resourceCulture);
            }
        }
        
        public static string SummaryOfConversionSettings {
            get {
                return ResourceManager.GetString("SummaryOfConversionSettings", resourceCulture);
            }
        }
        
        public static string Summation_0 {
            get {
                return ResourceManager.GetString("Summation_0", resourceCulture);
            }
        }
        
        public static string Summation_0_1 {
            get {
                return ResourceManager.GetString("Summation_0_1", resourceCulture);
            }
        }
        
        public static string Summation_0_object_1 {
            get {
                return ResourceManager.GetString("Summation_0_object_1", resourceCulture);
            }
        }
        
        public static string Summation_0_of_1 {
            get {
                return ResourceManager.GetString("Summation_0_of_1", resourceCulture);
            }
        }
        
        public static string Summation_for {
            get {
                return ResourceManager.GetString("Summation_for", resourceCulture);
            }
        }
        
        public static string Summation_object_0 {
            get {
                return ResourceManager.GetString("Summation_object_0", resourceCulture);
            }
        }
        
        public static string Summation_of_0 {
            get {
                return ResourceManager.GetString("Summation_of_0", resourceCulture);
            }
        }
        
        public static string SummationMenuCommand {
            get {
                return ResourceManager.GetString("SummationMenuCommand", resourceCulture);
            }
        }
        
        public static string SummationObjects {
            get {
                return ResourceManager.GetString("SummationObjects", resourceCulture);
            }
        }
        
        public static string SummationProgress {
            get {
                return ResourceManager.GetString("SummationProgress", resourceCulture);
            }
        }
        
        public static string SummationWillCreatePoints {
            get {
                return ResourceManager.GetString("SummationWillCreatePoints", resourceCulture);
            }
        }
        
        public static string SummationWillSearchForNearestObjectOfClass {
            get {
                return ResourceManager.GetString("SummationWillSearchForNearestObjectOfClass", resourceCulture);
            }
        }
        
        public static string SummationWillSearchForNearestObjectOfInfoGroup {
            get {
                return ResourceManager.GetString("SummationWillSearchForNearestObjectOfInfoGroup", resourceCulture);
            }
        }
        
        public static string SummationWizard {
            get {
                return ResourceManager.GetString("SummationWizard", resourceCulture);
            }
        }
        
        public static string SummationWizardIntroText {
            get {
                return ResourceManager.GetString("SummationWizardIntroText", resourceCulture);
            }
        }
        
        public static string Superscript {
            get {
                return ResourceManager.GetString("Superscript", resourceCulture);
            }
        }
        
        public static string SupportedSRS_colon {
            get {
                return ResourceManager.GetString("SupportedSRS_colon", resourceCulture);
            }
        }
        
        public static string SupportedSRScount_0 {
            get {
                return ResourceManager.GetString("SupportedSRScount_0", resourceCulture);
            }
        }
        
        public static string Survey {
            get {
                return ResourceManager.GetString("Survey", resourceCulture);
            }
        }
        
        public static string SurveyCode {
            get {
                return ResourceManager.GetString("SurveyCode", resourceCulture);
            }
        }
        
        public static string SurveyCodeAlreadyInUseBySubclass {
            get {
                return ResourceManager.GetString("SurveyCodeAlreadyInUseBySubclass", resourceCulture);
            }
        }
        
        public static string SurveyCodeAlreadyInUseForAnotherClass {
            get {
                return ResourceManager.GetString("SurveyCodeAlreadyInUseForAnotherClass", resourceCulture);
            }
        }
        
        public static string SurveyCodeAlreadyInUseInThisClass {
            get {
                return ResourceManager.GetString("SurveyCodeAlreadyInUseInThisClass", resourceCulture);
            }
        }
        
        public static string SurveyCodeCanOnlyConstistOfSingleUpperChar {
            get {
                return ResourceManager.GetString("SurveyCodeCanOnlyConstistOfSingleUpperChar", resourceCulture);
            }
        }
        
        public static string SurveyDate {
            get {
                return ResourceManager.GetString("SurveyDate", resourceCulture);
            }
        }
        
        public static string SurveyFile_0_DoesNotContainAnyMeasurements {
            get {
                return ResourceManager.GetString("SurveyFile_0_DoesNotContainAnyMeasurements", resourceCulture);
            }
        }
        
        public static string SurveyFileFilter {
            get {
                return ResourceManager.GetString("SurveyFileFilter", resourceCulture);
            }
        }
        
        public static string SurveyTime {
            get {
                return ResourceManager.GetString("SurveyTime", resourceCulture);
            }
        }
        
        public static string SvgExportFileFilter {
            get {
                return ResourceManager.GetString("SvgExportFileFilter", resourceCulture);
            }
        }
        
        public static string SwitchSelection {
            get {
                return ResourceManager.GetString("SwitchSelection", resourceCulture);
            }
        }
        
        public static string Symbol {
            get {
                return ResourceManager.GetString("Symbol", resourceCulture);
            }
        }
        
        public static string SymbolCode {
            get {
                return ResourceManager.GetString("SymbolCode", resourceCulture);
            }
        }
        
        public static string SymbolCode_Bracketed {
            get {
                return ResourceManager.GetString("SymbolCode_Bracketed", resourceCulture);
            }
        }
        
        public static string SymbolId {
            get {
                return ResourceManager.GetString("SymbolId", resourceCulture);
            }
        }
        
        public static string SymbolName {
            get {
                return ResourceManager.GetString("SymbolName", resourceCulture);
            }
        }
        
        public static string SymbolNotSelected {
            get {
                return ResourceManager.GetString("SymbolNotSelected", resourceCulture);
            }
        }
        
        public static string SymbolPalette {
            get {
                return ResourceManager.GetString("SymbolPalette", resourceCulture);
            }
        }
        
        public static string SymbolProperties {
            get {
                return ResourceManager.GetString("SymbolProperties", resourceCulture);
            }
        }
        
        public static string Symbols {
            get {
                return ResourceManager.GetString("Symbols", resourceCulture);
            }
        }
        
        public static string SymbolScale {
            get {
                return ResourceManager.GetString("SymbolScale", resourceCulture);
            }
        }
        
        public static string SymbolsForClassScopeDoesNotExist {
            get {
                return ResourceManager.GetString("SymbolsForClassScopeDoesNotExist", resourceCulture);
            }
        }
        
        public static string SymbolSize {
            get {
                return ResourceManager.GetString("SymbolSize", resourceCulture);
            }
        }
        
        public static string SymbolStyle {
            get {
                return ResourceManager.GetString("SymbolStyle", resourceCulture);
            }
        }
        
        public static string SymbolType {
            get {
                return ResourceManager.GetString("SymbolType", resourceCulture);
            }
        }
        
        public static string SymbolWithCode_0_DoesNotExistForGeoObjectType_1 {
            get {
                return ResourceManager.GetString("SymbolWithCode_0_DoesNotExistForGeoObjectType_1", resourceCulture);
            }
        }
        
        public static string Syncronize {
            get {
                return ResourceManager.GetString("Syncronize", resourceCulture);
            }
        }
        
        public static string SystemAttribute {
            get {
                return ResourceManager.GetString("SystemAttribute", resourceCulture);
            }
        }
        
        public static string SystemClass {
            get {
                return ResourceManager.GetString("SystemClass", resourceCulture);
            }
        }
        
        public static string SystemMetaObject {
            get {
                return ResourceManager.GetString("SystemMetaObject", resourceCulture);
            }
        }
        
        public static string SystemObject {
            get {
                return ResourceManager.GetString("SystemObject", resourceCulture);
            }
        }
        
        public static string SystemSubClass {
            get {
                return ResourceManager.GetString("SystemSubClass", resourceCulture);
            }
        }
        
        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        public static string Table_0 {
            get {
                return ResourceManager.GetString("Table_0", resourceCulture);
            }
        }
        
        public static string Table_0_hasInvalidPath_1 {
            get {
                return ResourceManager.GetString("Table_0_hasInvalidPath_1", resourceCulture);
            }
        }
        
        public static string TableAndLayer {
            get {
                return ResourceManager.GetString("TableAndLayer", resourceCulture);
            }
        }
        
        public static string TableFileFilter {
            get {
                return ResourceManager.GetString("TableFileFilter", resourceCulture);
            }
        }
        
        public static string TableName {
            get {
                return ResourceManager.GetString("TableName", resourceCulture);
            }
        }
        
        public static string TableName_colon {
            get {
                return ResourceManager.GetString("TableName_colon", resourceCulture);
            }
        }
        
        public static string TableNameAlreadyExist {
            get {
                return ResourceManager.GetString("TableNameAlreadyExist", resourceCulture);
            }
        }
        
        public static string TableProperties {
            get {
                return ResourceManager.GetString("TableProperties", resourceCulture);
            }
        }
        
        public static string Tables {
            get {
                return ResourceManager.GetString("Tables", resourceCulture);
            }
        }
        
        public static string TableStatusbarColour {
            get {
                return ResourceManager.GetString("TableStatusbarColour", resourceCulture);
            }
        }
        
        public static string TableTextSize {
            get {
                return ResourceManager.GetString("TableTextSize", resourceCulture);
            }
        }
        
        public static string TabletMode {
            get {
                return ResourceManager.GetString("TabletMode", resourceCulture);
            }
        }
        
        public static string TableWindow {
            get {
                return ResourceManager.GetString("TableWindow", resourceCulture);
            }
        }
        
        public static string TargetDirectoryContainsDatabase_0 {
            get {
                return ResourceManager.GetString("TargetDirectoryContainsDatabase_0", resourceCulture);
            }
        }
        
        public static string TargetLocation {
            get {
                return ResourceManager.GetString("TargetLocation", resourceCulture);
            }
        }
        
        public static string TargetLocationExplained {
            get {
                return ResourceManager.GetString("TargetLocationExplained", resourceCulture);
            }
        }
        
        public static string TargetMergeGeoObject {
            get {
                return ResourceManager.GetString("TargetMergeGeoObject", resourceCulture);
            }
        }
        
        public static string TargetName {
            get {
                return ResourceManager.GetString("TargetName", resourceCulture);
            }
        }
        
        public static string TargetObject {
            get {
                return ResourceManager.GetString("TargetObject", resourceCulture);
            }
        }
        
        public static string TargetServer {
            get {
                return ResourceManager.GetString("TargetServer", resourceCulture);
            }
        }
        
        public static string TargetSiteDirectory {
            get {
                return ResourceManager.GetString("TargetSiteDirectory", resourceCulture);
            }
        }
        
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        public static string TemplateDots {
            get {
                return ResourceManager.GetString("TemplateDots", resourceCulture);
            }
        }
    }
}
