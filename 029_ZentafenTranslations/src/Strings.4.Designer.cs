namespace Zentafen.Translations {
    using System;
    
    public partial class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentafen.Translations.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ACriticalExceptionShutDown_0 {
            get {
                return ResourceManager.GetString("ACriticalExceptionShutDown_0", resourceCulture);
            }
        }
        
        public static string AFieldWithTheSpecifiedAliasAlreadyExist {
            get {
                return ResourceManager.GetString("AFieldWithTheSpecifiedAliasAlreadyExist", resourceCulture);
            }
        }
        
        public static string AFieldWithTheSpecifiedNameAlreadyExist {
            get {
                return ResourceManager.GetString("AFieldWithTheSpecifiedNameAlreadyExist", resourceCulture);
            }
        }
        
        public static string AGroudedLayerNames_0_With_1_layersWillBeCreatedWithTableNamed_2 {
            get {
                return ResourceManager.GetString("AGroudedLayerNames_0_With_1_layersWillBeCreatedWithTableNamed_2", resourceCulture);
            }
        }
        
        public static string About_0 {
            get {
                return ResourceManager.GetString("About_0", resourceCulture);
            }
        }
        
        public static string ActivateGeoreferencing {
            get {
                return ResourceManager.GetString("ActivateGeoreferencing", resourceCulture);
            }
        }
        
        public static string ActiveTableLayer {
            get {
                return ResourceManager.GetString("ActiveTableLayer", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddData {
            get {
                return ResourceManager.GetString("AddData", resourceCulture);
            }
        }
        
        public static string AddDataWizard {
            get {
                return ResourceManager.GetString("AddDataWizard", resourceCulture);
            }
        }
        
        public static string AddIntrasisTable {
            get {
                return ResourceManager.GetString("AddIntrasisTable", resourceCulture);
            }
        }
        
        public static string AddLayer {
            get {
                return ResourceManager.GetString("AddLayer", resourceCulture);
            }
        }
        
        public static string AddTable {
            get {
                return ResourceManager.GetString("AddTable", resourceCulture);
            }
        }
        
        public static string AddTableToEditView {
            get {
                return ResourceManager.GetString("AddTableToEditView", resourceCulture);
            }
        }
        
        public static string AddToEditView {
            get {
                return ResourceManager.GetString("AddToEditView", resourceCulture);
            }
        }
        
        public static string AddToGISView_dots {
            get {
                return ResourceManager.GetString("AddToGISView_dots", resourceCulture);
            }
        }
        
        public static string AddToNewGraphView {
            get {
                return ResourceManager.GetString("AddToNewGraphView", resourceCulture);
            }
        }
        
        public static string AddToSelectionFolder {
            get {
                return ResourceManager.GetString("AddToSelectionFolder", resourceCulture);
            }
        }
        
        public static string AddZentafenLayer {
            get {
                return ResourceManager.GetString("AddZentafenLayer", resourceCulture);
            }
        }
        
        public static string Add_0_toNewGraphView {
            get {
                return ResourceManager.GetString("Add_0_toNewGraphView", resourceCulture);
            }
        }
        
        public static string Administrator {
            get {
                return ResourceManager.GetString("Administrator", resourceCulture);
            }
        }
        
        public static string AfterClass {
            get {
                return ResourceManager.GetString("AfterClass", resourceCulture);
            }
        }
        
        public static string AfterClassAttributes {
            get {
                return ResourceManager.GetString("AfterClassAttributes", resourceCulture);
            }
        }
        
        public static string AfterName {
            get {
                return ResourceManager.GetString("AfterName", resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        public static string AllClasses_bracketed {
            get {
                return ResourceManager.GetString("AllClasses_bracketed", resourceCulture);
            }
        }
        
        public static string AllGeoObjectTypesAreAlreadyConnected {
            get {
                return ResourceManager.GetString("AllGeoObjectTypesAreAlreadyConnected", resourceCulture);
            }
        }
        
        public static string AllLayersVisible {
            get {
                return ResourceManager.GetString("AllLayersVisible", resourceCulture);
            }
        }
        
        public static string AllLicensesOnThisMachineAreCurrentlyTaken {
            get {
                return ResourceManager.GetString("AllLicensesOnThisMachineAreCurrentlyTaken", resourceCulture);
            }
        }
        
        public static string AllRelationTypes_bracketed {
            get {
                return ResourceManager.GetString("AllRelationTypes_bracketed", resourceCulture);
            }
        }
        
        public static string AllRelations_bracketed {
            get {
                return ResourceManager.GetString("AllRelations_bracketed", resourceCulture);
            }
        }
        
        public static string AllSubclasses_bracketed {
            get {
                return ResourceManager.GetString("AllSubclasses_bracketed", resourceCulture);
            }
        }
        
        public static string All_Bracketed {
            get {
                return ResourceManager.GetString("All_Bracketed", resourceCulture);
            }
        }
        
        public static string Allow {
            get {
                return ResourceManager.GetString("Allow", resourceCulture);
            }
        }
        
        public static string AllowNullValue {
            get {
                return ResourceManager.GetString("AllowNullValue", resourceCulture);
            }
        }
        
        public static string AllowUserValue {
            get {
                return ResourceManager.GetString("AllowUserValue", resourceCulture);
            }
        }
        
        public static string AlreadyExistInTheList {
            get {
                return ResourceManager.GetString("AlreadyExistInTheList", resourceCulture);
            }
        }
        
        public static string Alternative {
            get {
                return ResourceManager.GetString("Alternative", resourceCulture);
            }
        }
        
        public static string Alternatives {
            get {
                return ResourceManager.GetString("Alternatives", resourceCulture);
            }
        }
        
        public static string AnErrorOccuredWhenSendingMail_0 {
            get {
                return ResourceManager.GetString("AnErrorOccuredWhenSendingMail_0", resourceCulture);
            }
        }
        
        public static string AnErrorOccuredWhenViewingDocument_0 {
            get {
                return ResourceManager.GetString("AnErrorOccuredWhenViewingDocument_0", resourceCulture);
            }
        }
        
        public static string AnObjectWasNotFound {
            get {
                return ResourceManager.GetString("AnObjectWasNotFound", resourceCulture);
            }
        }
        
        public static string AreYouSureDeleteField_0_AndAllContent {
            get {
                return ResourceManager.GetString("AreYouSureDeleteField_0_AndAllContent", resourceCulture);
            }
        }
        
        public static string AreYouSureThatYouWantToDeleteObject_FromTheDatabase {
            get {
                return ResourceManager.GetString("AreYouSureThatYouWantToDeleteObject_FromTheDatabase", resourceCulture);
            }
        }
        
        public static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        
        public static string Attribute {
            get {
                return ResourceManager.GetString("Attribute", resourceCulture);
            }
        }
        
        public static string AttributeConnections {
            get {
                return ResourceManager.GetString("AttributeConnections", resourceCulture);
            }
        }
        
        public static string AttributeDataWillNotBeImportedForClass {
            get {
                return ResourceManager.GetString("AttributeDataWillNotBeImportedForClass", resourceCulture);
            }
        }
        
        public static string AttributeDataWillNotBeImportedForSubclass {
            get {
                return ResourceManager.GetString("AttributeDataWillNotBeImportedForSubclass", resourceCulture);
            }
        }
        
        public static string AttributeFileNameMissing {
            get {
                return ResourceManager.GetString("AttributeFileNameMissing", resourceCulture);
            }
        }
        
        public static string AttributeOrder {
            get {
                return ResourceManager.GetString("AttributeOrder", resourceCulture);
            }
        }
        
        public static string AttributeOrderIsNotValidTryConform {
            get {
                return ResourceManager.GetString("AttributeOrderIsNotValidTryConform", resourceCulture);
            }
        }
        
        public static string AttributePathMissing {
            get {
                return ResourceManager.GetString("AttributePathMissing", resourceCulture);
            }
        }
        
        public static string AttributeSummations {
            get {
                return ResourceManager.GetString("AttributeSummations", resourceCulture);
            }
        }
        
        public static string AttributeValue_0_IsNotAValidAlternativeForAttribute_1_ {
            get {
                return ResourceManager.GetString("AttributeValue_0_IsNotAValidAlternativeForAttribute_1_", resourceCulture);
            }
        }
        
        public static string AttributeValue_0_TooLongForAttribute_1_ {
            get {
                return ResourceManager.GetString("AttributeValue_0_TooLongForAttribute_1_", resourceCulture);
            }
        }
        
        public static string Attributes {
            get {
                return ResourceManager.GetString("Attributes", resourceCulture);
            }
        }
        
        public static string AutogeneratedDefinitionForRelationTypeDef {
            get {
                return ResourceManager.GetString("AutogeneratedDefinitionForRelationTypeDef", resourceCulture);
            }
        }
        
        public static string AutogeneratedDefinitionForSymbolDef {
            get {
                return ResourceManager.GetString("AutogeneratedDefinitionForSymbolDef", resourceCulture);
            }
        }
        
        public static string BLOBPublicName {
            get {
                return ResourceManager.GetString("BLOBPublicName", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BackgroundLayers {
            get {
                return ResourceManager.GetString("BackgroundLayers", resourceCulture);
            }
        }
        
        public static string Backup {
            get {
                return ResourceManager.GetString("Backup", resourceCulture);
            }
        }
        
        public static string BackupCreated {
            get {
                return ResourceManager.GetString("BackupCreated", resourceCulture);
            }
        }
        
        public static string BackupDoesNotContainBackup {
            get {
                return ResourceManager.GetString("BackupDoesNotContainBackup", resourceCulture);
            }
        }
        
        public static string BackupDoesNotContainIdf {
            get {
                return ResourceManager.GetString("BackupDoesNotContainIdf", resourceCulture);
            }
        }
        
        public static string BackupFailed {
            get {
                return ResourceManager.GetString("BackupFailed", resourceCulture);
            }
        }
        
        public static string BackupOf_0 {
            get {
                return ResourceManager.GetString("BackupOf_0", resourceCulture);
            }
        }
        
        public static string BaseLayer {
            get {
                return ResourceManager.GetString("BaseLayer", resourceCulture);
            }
        }
        
        public static string BaseTable {
            get {
                return ResourceManager.GetString("BaseTable", resourceCulture);
            }
        }
        
        public static string BeforeName {
            get {
                return ResourceManager.GetString("BeforeName", resourceCulture);
            }
        }
        
        public static string BlobExists {
            get {
                return ResourceManager.GetString("BlobExists", resourceCulture);
            }
        }
        
        public static string BooleanPublicName {
            get {
                return ResourceManager.GetString("BooleanPublicName", resourceCulture);
            }
        }
        
        public static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", resourceCulture);
            }
        }
        
        public static string BrokenDataSource {
            get {
                return ResourceManager.GetString("BrokenDataSource", resourceCulture);
            }
        }
        
        public static string BrokenDataSource_Filename_0 {
            get {
                return ResourceManager.GetString("BrokenDataSource_Filename_0", resourceCulture);
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        public static string Browse_0 {
            get {
                return ResourceManager.GetString("Browse_0", resourceCulture);
            }
        }
        
        public static string BuildSquares {
            get {
                return ResourceManager.GetString("BuildSquares", resourceCulture);
            }
        }
        
        public static string BuildingGeoObjectsForAll_0_Squares {
            get {
                return ResourceManager.GetString("BuildingGeoObjectsForAll_0_Squares", resourceCulture);
            }
        }
        
        public static string BuildingGraphDots {
            get {
                return ResourceManager.GetString("BuildingGraphDots", resourceCulture);
            }
        }
        
        public static string CanAddSubclasses {
            get {
                return ResourceManager.GetString("CanAddSubclasses", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CannotRemoveAlternative {
            get {
                return ResourceManager.GetString("CannotRemoveAlternative", resourceCulture);
            }
        }
        
        public static string CannotStartDatabaseAdministratorNewLine {
            get {
                return ResourceManager.GetString("CannotStartDatabaseAdministratorNewLine", resourceCulture);
            }
        }
        
        public static string ChangeClassOrder {
            get {
                return ResourceManager.GetString("ChangeClassOrder", resourceCulture);
            }
        }
        
        public static string ChangeOrder {
            get {
                return ResourceManager.GetString("ChangeOrder", resourceCulture);
            }
        }
        
        public static string ChangeRelatedObject {
            get {
                return ResourceManager.GetString("ChangeRelatedObject", resourceCulture);
            }
        }
        
        public static string ChangeRelatedObjectDialog {
            get {
                return ResourceManager.GetString("ChangeRelatedObjectDialog", resourceCulture);
            }
        }
        
        public static string ChangesHaveBeenMadeCannotBeSaved {
            get {
                return ResourceManager.GetString("ChangesHaveBeenMadeCannotBeSaved", resourceCulture);
            }
        }
        
        public static string CharacterSymbol {
            get {
                return ResourceManager.GetString("CharacterSymbol", resourceCulture);
            }
        }
        
        public static string ChildNotExisting {
            get {
                return ResourceManager.GetString("ChildNotExisting", resourceCulture);
            }
        }
        
        public static string ChildRelationsWizard {
            get {
                return ResourceManager.GetString("ChildRelationsWizard", resourceCulture);
            }
        }
        
        public static string ChildRelationsWizardDescription {
            get {
                return ResourceManager.GetString("ChildRelationsWizardDescription", resourceCulture);
            }
        }
        
        public static string ChildText {
            get {
                return ResourceManager.GetString("ChildText", resourceCulture);
            }
        }
        
        public static string ChooseAFilebasedGeodatabase {
            get {
                return ResourceManager.GetString("ChooseAFilebasedGeodatabase", resourceCulture);
            }
        }
        
        public static string ChooseWhichTypeOfFileToImport {
            get {
                return ResourceManager.GetString("ChooseWhichTypeOfFileToImport", resourceCulture);
            }
        }
        
        public static string Class {
            get {
                return ResourceManager.GetString("Class", resourceCulture);
            }
        }
        
        public static string ClassCannotStoreBlob {
            get {
                return ResourceManager.GetString("ClassCannotStoreBlob", resourceCulture);
            }
        }
        
        public static string ClassCodeIsMissing {
            get {
                return ResourceManager.GetString("ClassCodeIsMissing", resourceCulture);
            }
        }
        
        public static string ClassCodeMissmatch_0 {
            get {
                return ResourceManager.GetString("ClassCodeMissmatch_0", resourceCulture);
            }
        }
        
        public static string ClassConnections {
            get {
                return ResourceManager.GetString("ClassConnections", resourceCulture);
            }
        }
        
        public static string ClassConnectionsRelations {
            get {
                return ResourceManager.GetString("ClassConnectionsRelations", resourceCulture);
            }
        }
        
        public static string ClassWithCode_0_DoesNotExist {
            get {
                return ResourceManager.GetString("ClassWithCode_0_DoesNotExist", resourceCulture);
            }
        }
        
        public static string Class_0 {
            get {
                return ResourceManager.GetString("Class_0", resourceCulture);
            }
        }
        
        public static string Classes {
            get {
                return ResourceManager.GetString("Classes", resourceCulture);
            }
        }
        
        public static string ClearSelectedFeatures {
            get {
                return ResourceManager.GetString("ClearSelectedFeatures", resourceCulture);
            }
        }
        
        public static string Clone {
            get {
                return ResourceManager.GetString("Clone", resourceCulture);
            }
        }
        
        public static string CloneGeoObject {
            get {
                return ResourceManager.GetString("CloneGeoObject", resourceCulture);
            }
        }
        
        public static string CloneObjectsNotValidSelection {
            get {
                return ResourceManager.GetString("CloneObjectsNotValidSelection", resourceCulture);
            }
        }
        
        public static string CloneOf_0 {
            get {
                return ResourceManager.GetString("CloneOf_0", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string CloseEditViewToPerformAnUpdate {
            get {
                return ResourceManager.GetString("CloseEditViewToPerformAnUpdate", resourceCulture);
            }
        }
        
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        public static string CodeAlreadyInUseForSymbol_0 {
            get {
                return ResourceManager.GetString("CodeAlreadyInUseForSymbol_0", resourceCulture);
            }
        }
        
        public static string Collapse {
            get {
                return ResourceManager.GetString("Collapse", resourceCulture);
            }
        }
        
        public static string Colour {
            get {
                return ResourceManager.GetString("Colour", resourceCulture);
            }
        }
        
        public static string ColumnStatistics {
            get {
                return ResourceManager.GetString("ColumnStatistics", resourceCulture);
            }
        }
        
        public static string ColumnStatisticsFor_0 {
            get {
                return ResourceManager.GetString("ColumnStatisticsFor_0", resourceCulture);
            }
        }
        
        public static string CommunicationsPortIsUsedByAnotherApplication {
            get {
                return ResourceManager.GetString("CommunicationsPortIsUsedByAnotherApplication", resourceCulture);
            }
        }
        
        public static string CommunicationsPortOpen_PleaseAttachOrTurnOnTheGPSdevice {
            get {
                return ResourceManager.GetString("CommunicationsPortOpen_PleaseAttachOrTurnOnTheGPSdevice", resourceCulture);
            }
        }
        
        public static string CompilingSurveCodes {
            get {
                return ResourceManager.GetString("CompilingSurveCodes", resourceCulture);
            }
        }
        
        public static string CompleteImportFileInformation {
            get {
                return ResourceManager.GetString("CompleteImportFileInformation", resourceCulture);
            }
        }
        
        public static string CompletingExport {
            get {
                return ResourceManager.GetString("CompletingExport", resourceCulture);
            }
        }
        
        public static string CompletingTheAddDataWizard {
            get {
                return ResourceManager.GetString("CompletingTheAddDataWizard", resourceCulture);
            }
        }
        
        public static string CompletingTheRepairLayerWizard {
            get {
                return ResourceManager.GetString("CompletingTheRepairLayerWizard", resourceCulture);
            }
        }
        
        public static string ConnectAttribute {
            get {
                return ResourceManager.GetString("ConnectAttribute", resourceCulture);
            }
        }
        
        public static string ConnectFields {
            get {
                return ResourceManager.GetString("ConnectFields", resourceCulture);
            }
        }
        
        public static string ConnectGeoObjectType {
            get {
                return ResourceManager.GetString("ConnectGeoObjectType", resourceCulture);
            }
        }
        
        public static string ConnectToDatabase {
            get {
                return ResourceManager.GetString("ConnectToDatabase", resourceCulture);
            }
        }
        
        public static string ConnectToExistingObjects {
            get {
                return ResourceManager.GetString("ConnectToExistingObjects", resourceCulture);
            }
        }
        
        public static string ConnectedTo_0_PostgreSQL_Version_1 {
            get {
                return ResourceManager.GetString("ConnectedTo_0_PostgreSQL_Version_1", resourceCulture);
            }
        }
        
        public static string ConnectingToTheServer {
            get {
                return ResourceManager.GetString("ConnectingToTheServer", resourceCulture);
            }
        }
        
        public static string ConnectingTo_0 {
            get {
                return ResourceManager.GetString("ConnectingTo_0", resourceCulture);
            }
        }
        
        public static string ConnectionError {
            get {
                return ResourceManager.GetString("ConnectionError", resourceCulture);
            }
        }
        
        public static string ConnectionError_0 {
            get {
                return ResourceManager.GetString("ConnectionError_0", resourceCulture);
            }
        }
        
        public static string ConnectionSuccessful_ReceivingData {
            get {
                return ResourceManager.GetString("ConnectionSuccessful_ReceivingData", resourceCulture);
            }
        }
        
        public static string ConnectionSuccessful_noSignal_ReceivingData {
            get {
                return ResourceManager.GetString("ConnectionSuccessful_noSignal_ReceivingData", resourceCulture);
            }
        }
        
        public static string ConnectionSuccessful_poorSignal_ReceivingData {
            get {
                return ResourceManager.GetString("ConnectionSuccessful_poorSignal_ReceivingData", resourceCulture);
            }
        }
        
        public static string Convert {
            get {
                return ResourceManager.GetString("Convert", resourceCulture);
            }
        }
        
        public static string ConvertLabelsToGraphics {
            get {
                return ResourceManager.GetString("ConvertLabelsToGraphics", resourceCulture);
            }
        }
        
        public static string ConvertMultipointToPoints {
            get {
                return ResourceManager.GetString("ConvertMultipointToPoints", resourceCulture);
            }
        }
        
        public static string ConvertObjectNotValidSelection {
            get {
                return ResourceManager.GetString("ConvertObjectNotValidSelection", resourceCulture);
            }
        }
        
        public static string ConverterProgressLog {
            get {
                return ResourceManager.GetString("ConverterProgressLog", resourceCulture);
            }
        }
        
        public static string CoordinateMissing {
            get {
                return ResourceManager.GetString("CoordinateMissing", resourceCulture);
            }
        }
        
        public static string CoordinateSystemMissmatch {
            get {
                return ResourceManager.GetString("CoordinateSystemMissmatch", resourceCulture);
            }
        }
        
        public static string CoordinateSystem_colon {
            get {
                return ResourceManager.GetString("CoordinateSystem_colon", resourceCulture);
            }
        }
        
        public static string CoordinatesNotWithinLimit {
            get {
                return ResourceManager.GetString("CoordinatesNotWithinLimit", resourceCulture);
            }
        }
        
        public static string CopyLayer {
            get {
                return ResourceManager.GetString("CopyLayer", resourceCulture);
            }
        }
        
        public static string CopyOf_0 {
            get {
                return ResourceManager.GetString("CopyOf_0", resourceCulture);
            }
        }
        
        public static string CorruptBackupFile {
            get {
                return ResourceManager.GetString("CorruptBackupFile", resourceCulture);
            }
        }
        
        public static string CouldNotCopyThisLayer_TheCurrentLayerTypeIsNotSupported {
            get {
                return ResourceManager.GetString("CouldNotCopyThisLayer_TheCurrentLayerTypeIsNotSupported", resourceCulture);
            }
        }
        
        public static string CouldNotFindClassAllowingGeoObjectsOfTypeRaster {
            get {
                return ResourceManager.GetString("CouldNotFindClassAllowingGeoObjectsOfTypeRaster", resourceCulture);
            }
        }
        
        public static string CouldNotFindDefinitionWithName__ReservedId {
            get {
                return ResourceManager.GetString("CouldNotFindDefinitionWithName__ReservedId", resourceCulture);
            }
        }
        
        public static string CouldNotFindDefinitionWithName__ReservedMeasureId {
            get {
                return ResourceManager.GetString("CouldNotFindDefinitionWithName__ReservedMeasureId", resourceCulture);
            }
        }
        
        public static string CouldNotLocateDatabaseRemoveReference {
            get {
                return ResourceManager.GetString("CouldNotLocateDatabaseRemoveReference", resourceCulture);
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string CountOfChild_0_relations {
            get {
                return ResourceManager.GetString("CountOfChild_0_relations", resourceCulture);
            }
        }
        
        public static string CountOfGeoObjects {
            get {
                return ResourceManager.GetString("CountOfGeoObjects", resourceCulture);
            }
        }
        
        public static string CountOfParent_0_relations {
            get {
                return ResourceManager.GetString("CountOfParent_0_relations", resourceCulture);
            }
        }
        
        public static string Count_GeoObj {
            get {
                return ResourceManager.GetString("Count_GeoObj", resourceCulture);
            }
        }
        
        public static string CounterPublicName {
            get {
                return ResourceManager.GetString("CounterPublicName", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateBackupOf_0 {
            get {
                return ResourceManager.GetString("CreateBackupOf_0", resourceCulture);
            }
        }
        
        public static string CreateDatabase_EventText {
            get {
                return ResourceManager.GetString("CreateDatabase_EventText", resourceCulture);
            }
        }
        
        public static string CreateDonut {
            get {
                return ResourceManager.GetString("CreateDonut", resourceCulture);
            }
        }
        
        public static string CreateDonutNotValidSelection {
            get {
                return ResourceManager.GetString("CreateDonutNotValidSelection", resourceCulture);
            }
        }
        
        public static string CreateFromGPS {
            get {
                return ResourceManager.GetString("CreateFromGPS", resourceCulture);
            }
        }
        
        public static string CreateLayout {
            get {
                return ResourceManager.GetString("CreateLayout", resourceCulture);
            }
        }
        
        public static string CreateNewObjects {
            get {
                return ResourceManager.GetString("CreateNewObjects", resourceCulture);
            }
        }
        
        public static string CreateObjectDialog {
            get {
                return ResourceManager.GetString("CreateObjectDialog", resourceCulture);
            }
        }
        
        public static string CreateObjectInDb {
            get {
                return ResourceManager.GetString("CreateObjectInDb", resourceCulture);
            }
        }
        
        public static string CreateSquare {
            get {
                return ResourceManager.GetString("CreateSquare", resourceCulture);
            }
        }
        
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        public static string CreatedBy {
            get {
                return ResourceManager.GetString("CreatedBy", resourceCulture);
            }
        }
        
        public static string CreatedByChildRelationsWizard {
            get {
                return ResourceManager.GetString("CreatedByChildRelationsWizard", resourceCulture);
            }
        }
        
        public static string CreatedBySummationWizard {
            get {
                return ResourceManager.GetString("CreatedBySummationWizard", resourceCulture);
            }
        }
        
        public static string Created_0_By_1 {
            get {
                return ResourceManager.GetString("Created_0_By_1", resourceCulture);
            }
        }
        
        public static string CreatingBackup {
            get {
                return ResourceManager.GetString("CreatingBackup", resourceCulture);
            }
        }
        
        public static string CreatingObjectsForLayers {
            get {
                return ResourceManager.GetString("CreatingObjectsForLayers", resourceCulture);
            }
        }
        
        public static string CreatingSquaresForGrids {
            get {
                return ResourceManager.GetString("CreatingSquaresForGrids", resourceCulture);
            }
        }
        
        public static string CreationDate {
            get {
                return ResourceManager.GetString("CreationDate", resourceCulture);
            }
        }
        
        public static string Creator {
            get {
                return ResourceManager.GetString("Creator", resourceCulture);
            }
        }
        
        public static string CriticalException {
            get {
                return ResourceManager.GetString("CriticalException", resourceCulture);
            }
        }
        
        public static string CurrentCellsDoesNotContainAnyValues {
            get {
                return ResourceManager.GetString("CurrentCellsDoesNotContainAnyValues", resourceCulture);
            }
        }
        
        public static string CurrentDatabase_0 {
            get {
                return ResourceManager.GetString("CurrentDatabase_0", resourceCulture);
            }
        }
        
        public static string CurrentModificationsWillNotBeSaved {
            get {
                return ResourceManager.GetString("CurrentModificationsWillNotBeSaved", resourceCulture);
            }
        }
        
        public static string CurrentObjectDoesNotSupportMultiPoints {
            get {
                return ResourceManager.GetString("CurrentObjectDoesNotSupportMultiPoints", resourceCulture);
            }
        }
        
        public static string CurrentObjectDoesNotSupportPoints {
            get {
                return ResourceManager.GetString("CurrentObjectDoesNotSupportPoints", resourceCulture);
            }
        }
        
        public static string CurrentProjectHasUnsavedChanges {
            get {
                return ResourceManager.GetString("CurrentProjectHasUnsavedChanges", resourceCulture);
            }
        }
        
        public static string Database {
            get {
                return ResourceManager.GetString("Database", resourceCulture);
            }
        }
        
        public static string DatabaseAdmin {
            get {
                return ResourceManager.GetString("DatabaseAdmin", resourceCulture);
            }
        }
        
        public static string DatabaseAdminLoggedInAs_0 {
            get {
                return ResourceManager.GetString("DatabaseAdminLoggedInAs_0", resourceCulture);
            }
        }
        
        public static string DatabaseAlreadyExist {
            get {
                return ResourceManager.GetString("DatabaseAlreadyExist", resourceCulture);
            }
        }
        
        public static string DatabaseConnectionIsFailing {
            get {
                return ResourceManager.GetString("DatabaseConnectionIsFailing", resourceCulture);
            }
        }
        
        public static string DatabaseConnectionVerificationFailed {
            get {
                return ResourceManager.GetString("DatabaseConnectionVerificationFailed", resourceCulture);
            }
        }
        
        public static string DatabaseLayers {
            get {
                return ResourceManager.GetString("DatabaseLayers", resourceCulture);
            }
        }
        
        public static string DatabaseNotFound {
            get {
                return ResourceManager.GetString("DatabaseNotFound", resourceCulture);
            }
        }
        
        public static string DatabaseRestored {
            get {
                return ResourceManager.GetString("DatabaseRestored", resourceCulture);
            }
        }
        
        public static string DatabaseVersion_0 {
            get {
                return ResourceManager.GetString("DatabaseVersion_0", resourceCulture);
            }
        }
        
        public static string DatabaseView {
            get {
                return ResourceManager.GetString("DatabaseView", resourceCulture);
            }
        }
        
        public static string DatabaseView_0 {
            get {
                return ResourceManager.GetString("DatabaseView_0", resourceCulture);
            }
        }
        
        public static string Database_0_AlreadyExistInPostgreSQLServer {
            get {
                return ResourceManager.GetString("Database_0_AlreadyExistInPostgreSQLServer", resourceCulture);
            }
        }
        
        public static string IUnderstand {
            get {
                return ResourceManager.GetString("IUnderstand", resourceCulture);
            }
        }
        
        public static string IdentifyingZentafenDatabases {
            get {
                return ResourceManager.GetString("IdentifyingZentafenDatabases", resourceCulture);
            }
        }
        
        public static string IdentifyingZentafenDatabasesOnPostgreSQLServer {
            get {
                return ResourceManager.GetString("IdentifyingZentafenDatabasesOnPostgreSQLServer", resourceCulture);
            }
        }
        
        public static string IntrasisRelationGraph_0 {
            get {
                return ResourceManager.GetString("IntrasisRelationGraph_0", resourceCulture);
            }
        }
        
        public static string InvalidDatabase_0_ClassWithMetaId_1_ShareTheSameSubClassDesignatorAttributeWithMetaId_2 {
            get {
                return ResourceManager.GetString("InvalidDatabase_0_ClassWithMetaId_1_ShareTheSameSubClassDesignatorAttributeWithMetaId_2", resourceCulture);
            }
        }
        
        public static string InvalidGISLayer {
            get {
                return ResourceManager.GetString("InvalidGISLayer", resourceCulture);
            }
        }
        
        public static string InvalidGeometryTypeMultiPolygonFoundForObject_0_ThisMustBeFixedBeforeChangesCanBeSaved {
            get {
                return ResourceManager.GetString("InvalidGeometryTypeMultiPolygonFoundForObject_0_ThisMustBeFixedBeforeChangesCanBeSaved", resourceCulture);
            }
        }
        
        public static string InvalidScale {
            get {
                return ResourceManager.GetString("InvalidScale", resourceCulture);
            }
        }
        
        public static string InvalidUsernameOrPassword {
            get {
                return ResourceManager.GetString("InvalidUsernameOrPassword", resourceCulture);
            }
        }
        
        public static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }
        
        public static string IpfFileFilter {
            get {
                return ResourceManager.GetString("IpfFileFilter", resourceCulture);
            }
        }
        
        public static string IsfFileFilter {
            get {
                return ResourceManager.GetString("IsfFileFilter", resourceCulture);
            }
        }
        
        public static string ItIsRecommendedTosaveLicenseKeyToFile {
            get {
                return ResourceManager.GetString("ItIsRecommendedTosaveLicenseKeyToFile", resourceCulture);
            }
        }
        
        public static string JoinBracket {
            get {
                return ResourceManager.GetString("JoinBracket", resourceCulture);
            }
        }
        
        public static string JoinOf_0_and_1_on_2_and_3 {
            get {
                return ResourceManager.GetString("JoinOf_0_and_1_on_2_and_3", resourceCulture);
            }
        }
        
        public static string JoinTwoFields {
            get {
                return ResourceManager.GetString("JoinTwoFields", resourceCulture);
            }
        }
        
        public static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        public static string LastEdited {
            get {
                return ResourceManager.GetString("LastEdited", resourceCulture);
            }
        }
        
        public static string LastEditedBy {
            get {
                return ResourceManager.GetString("LastEditedBy", resourceCulture);
            }
        }
        
        public static string LastEdited_0_By_1 {
            get {
                return ResourceManager.GetString("LastEdited_0_By_1", resourceCulture);
            }
        }
        
        public static string LayerNameAlreadyExist {
            get {
                return ResourceManager.GetString("LayerNameAlreadyExist", resourceCulture);
            }
        }
        
        public static string LayerNameExistInThisList {
            get {
                return ResourceManager.GetString("LayerNameExistInThisList", resourceCulture);
            }
        }
        
        public static string LayerProperties {
            get {
                return ResourceManager.GetString("LayerProperties", resourceCulture);
            }
        }
        
        public static string Layer_0_hasInvalidPath_1 {
            get {
                return ResourceManager.GetString("Layer_0_hasInvalidPath_1", resourceCulture);
            }
        }
        
        public static string Layers {
            get {
                return ResourceManager.GetString("Layers", resourceCulture);
            }
        }
        
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        public static string LayoutFilter {
            get {
                return ResourceManager.GetString("LayoutFilter", resourceCulture);
            }
        }
        
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        public static string LengthPerimeter {
            get {
                return ResourceManager.GetString("LengthPerimeter", resourceCulture);
            }
        }
        
        public static string LicenseExpires_0 {
            get {
                return ResourceManager.GetString("LicenseExpires_0", resourceCulture);
            }
        }
        
        public static string LicenseKeyIsNotValid {
            get {
                return ResourceManager.GetString("LicenseKeyIsNotValid", resourceCulture);
            }
        }
        
        public static string LicenseNotSet {
            get {
                return ResourceManager.GetString("LicenseNotSet", resourceCulture);
            }
        }
        
        public static string LicensedTo_0 {
            get {
                return ResourceManager.GetString("LicensedTo_0", resourceCulture);
            }
        }
        
        public static string LimitYourResultBySelectingAttributeValues {
            get {
                return ResourceManager.GetString("LimitYourResultBySelectingAttributeValues", resourceCulture);
            }
        }
        
        public static string LimitYourResultBySelectingFieldValues {
            get {
                return ResourceManager.GetString("LimitYourResultBySelectingFieldValues", resourceCulture);
            }
        }
        
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        public static string LineSymbol {
            get {
                return ResourceManager.GetString("LineSymbol", resourceCulture);
            }
        }
        
        public static string LinkedTable_0 {
            get {
                return ResourceManager.GetString("LinkedTable_0", resourceCulture);
            }
        }
        
        public static string LoadingDots {
            get {
                return ResourceManager.GetString("LoadingDots", resourceCulture);
            }
        }
        
        public static string LoadingInterface {
            get {
                return ResourceManager.GetString("LoadingInterface", resourceCulture);
            }
        }
        
        public static string LoadingLayers_0_of_1 {
            get {
                return ResourceManager.GetString("LoadingLayers_0_of_1", resourceCulture);
            }
        }
        
        public static string LoadingThumbnails_0_Loaded {
            get {
                return ResourceManager.GetString("LoadingThumbnails_0_Loaded", resourceCulture);
            }
        }
        
        public static string LoggedInAs_0_1 {
            get {
                return ResourceManager.GetString("LoggedInAs_0_1", resourceCulture);
            }
        }
        
        public static string LoggedInWith_0_privileges {
            get {
                return ResourceManager.GetString("LoggedInWith_0_privileges", resourceCulture);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        public static string LoginFailed {
            get {
                return ResourceManager.GetString("LoginFailed", resourceCulture);
            }
        }
        
        public static string Logoff {
            get {
                return ResourceManager.GetString("Logoff", resourceCulture);
            }
        }
        
        public static string MailToLicenseRequest {
            get {
                return ResourceManager.GetString("MailToLicenseRequest", resourceCulture);
            }
        }
        
        public static string MandatoryValueIsMissing {
            get {
                return ResourceManager.GetString("MandatoryValueIsMissing", resourceCulture);
            }
        }
        
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        public static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        public static string MapFieldsFromImportfile {
            get {
                return ResourceManager.GetString("MapFieldsFromImportfile", resourceCulture);
            }
        }
        
        public static string MapLayers {
            get {
                return ResourceManager.GetString("MapLayers", resourceCulture);
            }
        }
        
        public static string MarkerSymbol {
            get {
                return ResourceManager.GetString("MarkerSymbol", resourceCulture);
            }
        }
        
        public static string MaxHeight {
            get {
                return ResourceManager.GetString("MaxHeight", resourceCulture);
            }
        }
        
        public static string MergeGeoObjects {
            get {
                return ResourceManager.GetString("MergeGeoObjects", resourceCulture);
            }
        }
        
        public static string MergeMessageText {
            get {
                return ResourceManager.GetString("MergeMessageText", resourceCulture);
            }
        }
        
        public static string MergeMessageTextSort {
            get {
                return ResourceManager.GetString("MergeMessageTextSort", resourceCulture);
            }
        }
        
        public static string MergePolylinesToPolygon {
            get {
                return ResourceManager.GetString("MergePolylinesToPolygon", resourceCulture);
            }
        }
        
        public static string MergeToPolygon {
            get {
                return ResourceManager.GetString("MergeToPolygon", resourceCulture);
            }
        }
        
        public static string MetadataTemplate {
            get {
                return ResourceManager.GetString("MetadataTemplate", resourceCulture);
            }
        }
        
        public static string MetadataTemplateExported {
            get {
                return ResourceManager.GetString("MetadataTemplateExported", resourceCulture);
            }
        }
        
        public static string MetadataTemplateVersionUnknown {
            get {
                return ResourceManager.GetString("MetadataTemplateVersionUnknown", resourceCulture);
            }
        }
        
        public static string Meter {
            get {
                return ResourceManager.GetString("Meter", resourceCulture);
            }
        }
        
        public static string MetersAboveSeaLevel_abbreviated {
            get {
                return ResourceManager.GetString("MetersAboveSeaLevel_abbreviated", resourceCulture);
            }
        }
        
        public static string MinHeight {
            get {
                return ResourceManager.GetString("MinHeight", resourceCulture);
            }
        }
        
        public static string MissingGraphData {
            get {
                return ResourceManager.GetString("MissingGraphData", resourceCulture);
            }
        }
        
        public static string MissingOrInvalidIntrasisCode {
            get {
                return ResourceManager.GetString("MissingOrInvalidIntrasisCode", resourceCulture);
            }
        }
        
        public static string MissingRegisteredLicenseEmail {
            get {
                return ResourceManager.GetString("MissingRegisteredLicenseEmail", resourceCulture);
            }
        }
        
        public static string MissingRegisteredLicenseKey {
            get {
                return ResourceManager.GetString("MissingRegisteredLicenseKey", resourceCulture);
            }
        }
        
        public static string ModelObjFile_0_DoesNotExist {
            get {
                return ResourceManager.GetString("ModelObjFile_0_DoesNotExist", resourceCulture);
            }
        }
        
        public static string ModelProperties {
            get {
                return ResourceManager.GetString("ModelProperties", resourceCulture);
            }
        }
        
        public static string ModelTextureFile_0_DoesNotExist {
            get {
                return ResourceManager.GetString("ModelTextureFile_0_DoesNotExist", resourceCulture);
            }
        }
        
        public static string Models {
            get {
                return ResourceManager.GetString("Models", resourceCulture);
            }
        }
        
        public static string ModifiedProjectOpenNewProjectCaption {
            get {
                return ResourceManager.GetString("ModifiedProjectOpenNewProjectCaption", resourceCulture);
            }
        }
        
        public static string MoreThan_0_RelatedObjectsFound_GraphViewIsLimited {
            get {
                return ResourceManager.GetString("MoreThan_0_RelatedObjectsFound_GraphViewIsLimited", resourceCulture);
            }
        }
        
        public static string MoveGeoObjectToObject {
            get {
                return ResourceManager.GetString("MoveGeoObjectToObject", resourceCulture);
            }
        }
        
        public static string MoveOperationTooltip {
            get {
                return ResourceManager.GetString("MoveOperationTooltip", resourceCulture);
            }
        }
        
        public static string MoveSelectedGeoObjectToObject {
            get {
                return ResourceManager.GetString("MoveSelectedGeoObjectToObject", resourceCulture);
            }
        }
        
        public static string MultiEditValues {
            get {
                return ResourceManager.GetString("MultiEditValues", resourceCulture);
            }
        }
        
        public static string MultiEdit_0 {
            get {
                return ResourceManager.GetString("MultiEdit_0", resourceCulture);
            }
        }
        
        public static string MultiLayerSymbol {
            get {
                return ResourceManager.GetString("MultiLayerSymbol", resourceCulture);
            }
        }
        
        public static string MultiPartGeometry {
            get {
                return ResourceManager.GetString("MultiPartGeometry", resourceCulture);
            }
        }
        
        public static string MultiPartGeometryDetected {
            get {
                return ResourceManager.GetString("MultiPartGeometryDetected", resourceCulture);
            }
        }
        
        public static string MultiPartGeometryDetectedDivide {
            get {
                return ResourceManager.GetString("MultiPartGeometryDetectedDivide", resourceCulture);
            }
        }
        
        public static string MultiValueAttribute {
            get {
                return ResourceManager.GetString("MultiValueAttribute", resourceCulture);
            }
        }
        
        public static string Multipoint {
            get {
                return ResourceManager.GetString("Multipoint", resourceCulture);
            }
        }
        
        public static string MustStartWith_plus_or_minus {
            get {
                return ResourceManager.GetString("MustStartWith_plus_or_minus", resourceCulture);
            }
        }
        
        public static string NCoordinate {
            get {
                return ResourceManager.GetString("NCoordinate", resourceCulture);
            }
        }
        
        public static string N_den {
            get {
                return ResourceManager.GetString("N_den", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NaturalBreaks_Jenks {
            get {
                return ResourceManager.GetString("NaturalBreaks_Jenks", resourceCulture);
            }
        }
        
        public static string NeedToCloseAndReopenEditView {
            get {
                return ResourceManager.GetString("NeedToCloseAndReopenEditView", resourceCulture);
            }
        }
        
        public static string NeedToSelectRelationTypeBeforeAddingParentClass {
            get {
                return ResourceManager.GetString("NeedToSelectRelationTypeBeforeAddingParentClass", resourceCulture);
            }
        }
        
        public static string NegativeArea {
            get {
                return ResourceManager.GetString("NegativeArea", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NewAttribute {
            get {
                return ResourceManager.GetString("NewAttribute", resourceCulture);
            }
        }
        
        public static string NewDatabase {
            get {
                return ResourceManager.GetString("NewDatabase", resourceCulture);
            }
        }
        
        public static string NewField {
            get {
                return ResourceManager.GetString("NewField", resourceCulture);
            }
        }
        
        public static string NewGISView {
            get {
                return ResourceManager.GetString("NewGISView", resourceCulture);
            }
        }
        
        public static string NewGeoObjectAddedToExistingObject {
            get {
                return ResourceManager.GetString("NewGeoObjectAddedToExistingObject", resourceCulture);
            }
        }
        
        public static string NewGroupLayer {
            get {
                return ResourceManager.GetString("NewGroupLayer", resourceCulture);
            }
        }
        
        public static string NewRelationDefinition {
            get {
                return ResourceManager.GetString("NewRelationDefinition", resourceCulture);
            }
        }
        
        public static string NewRelationType {
            get {
                return ResourceManager.GetString("NewRelationType", resourceCulture);
            }
        }
        
        public static string NewRelation_0_1_2_At_3 {
            get {
                return ResourceManager.GetString("NewRelation_0_1_2_At_3", resourceCulture);
            }
        }
        
        public static string NewRelation_0_1_2_ByImportOf_3 {
            get {
                return ResourceManager.GetString("NewRelation_0_1_2_ByImportOf_3", resourceCulture);
            }
        }
        
        public static string NewSiteSurvey {
            get {
                return ResourceManager.GetString("NewSiteSurvey", resourceCulture);
            }
        }
        
        public static string NewSubclass {
            get {
                return ResourceManager.GetString("NewSubclass", resourceCulture);
            }
        }
        
        public static string NewSymbol {
            get {
                return ResourceManager.GetString("NewSymbol", resourceCulture);
            }
        }
        
        public static string NewTable {
            get {
                return ResourceManager.GetString("NewTable", resourceCulture);
            }
        }
        
        public static string New_Bracketed {
            get {
                return ResourceManager.GetString("New_Bracketed", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoAttributeValueFilter {
            get {
                return ResourceManager.GetString("NoAttributeValueFilter", resourceCulture);
            }
        }
        
        public static string NoClassSelected {
            get {
                return ResourceManager.GetString("NoClassSelected", resourceCulture);
            }
        }
        
        public static string NoClassWithGeoObjectTypeSquareConnected {
            get {
                return ResourceManager.GetString("NoClassWithGeoObjectTypeSquareConnected", resourceCulture);
            }
        }
        
        public static string NoLayersWillBeCreated {
            get {
                return ResourceManager.GetString("NoLayersWillBeCreated", resourceCulture);
            }
        }
        
        public static string NoObjectsFoundNoTablesOrLayersCreated {
            get {
                return ResourceManager.GetString("NoObjectsFoundNoTablesOrLayersCreated", resourceCulture);
            }
        }
        
        public static string NoObjectsFoundThatMatchedTheQuery {
            get {
                return ResourceManager.GetString("NoObjectsFoundThatMatchedTheQuery", resourceCulture);
            }
        }
        
        public static string NoObjectsWithAnyRelationFound {
            get {
                return ResourceManager.GetString("NoObjectsWithAnyRelationFound", resourceCulture);
            }
        }
        
        public static string NoOldValue {
            get {
                return ResourceManager.GetString("NoOldValue", resourceCulture);
            }
        }
        
        public static string NoPrintableContentFound {
            get {
                return ResourceManager.GetString("NoPrintableContentFound", resourceCulture);
            }
        }
        
        public static string NoPrintersWasFound {
            get {
                return ResourceManager.GetString("NoPrintersWasFound", resourceCulture);
            }
        }
        
        public static string NoRelations {
            get {
                return ResourceManager.GetString("NoRelations", resourceCulture);
            }
        }
        
        public static string NoSelectedObjectsInSelectionNode {
            get {
                return ResourceManager.GetString("NoSelectedObjectsInSelectionNode", resourceCulture);
            }
        }
        
        public static string NoSelection {
            get {
                return ResourceManager.GetString("NoSelection", resourceCulture);
            }
        }
        
        public static string NoSignal {
            get {
                return ResourceManager.GetString("NoSignal", resourceCulture);
            }
        }
        
        public static string NoSubclass {
            get {
                return ResourceManager.GetString("NoSubclass", resourceCulture);
            }
        }
        
        public static string NoSubclass_brackets {
            get {
                return ResourceManager.GetString("NoSubclass_brackets", resourceCulture);
            }
        }
        
        public static string NoThumbnails {
            get {
                return ResourceManager.GetString("NoThumbnails", resourceCulture);
            }
        }
        
        public static string NoTransAvailableFromGPS_0_toMap_1_ClickToConfig {
            get {
                return ResourceManager.GetString("NoTransAvailableFromGPS_0_toMap_1_ClickToConfig", resourceCulture);
            }
        }
        
        public static string NoTransformationAvailable {
            get {
                return ResourceManager.GetString("NoTransformationAvailable", resourceCulture);
            }
        }
        
        public static string None_Bracketed {
            get {
                return ResourceManager.GetString("None_Bracketed", resourceCulture);
            }
        }
        
        public static string NorthEastDataFrom_0 {
            get {
                return ResourceManager.GetString("NorthEastDataFrom_0", resourceCulture);
            }
        }
        
        public static string Northing {
            get {
                return ResourceManager.GetString("Northing", resourceCulture);
            }
        }
        
        public static string NotAnZentafenBackupFile {
            get {
                return ResourceManager.GetString("NotAnZentafenBackupFile", resourceCulture);
            }
        }
        
        public static string NotConfigured {
            get {
                return ResourceManager.GetString("NotConfigured", resourceCulture);
            }
        }
        
        public static string NotEnoughVertices {
            get {
                return ResourceManager.GetString("NotEnoughVertices", resourceCulture);
            }
        }
        
        public static string NotGroupedObjects {
            get {
                return ResourceManager.GetString("NotGroupedObjects", resourceCulture);
            }
        }
        
        public static string NotLoggedIn {
            get {
                return ResourceManager.GetString("NotLoggedIn", resourceCulture);
            }
        }
        
        public static string NotSet {
            get {
                return ResourceManager.GetString("NotSet", resourceCulture);
            }
        }
        
        public static string NotValidObjectId {
            get {
                return ResourceManager.GetString("NotValidObjectId", resourceCulture);
            }
        }
        
        public static string NotValidRelationForTheseObjects {
            get {
                return ResourceManager.GetString("NotValidRelationForTheseObjects", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string ObjectBrowser {
            get {
                return ResourceManager.GetString("ObjectBrowser", resourceCulture);
            }
        }
        
        public static string ObjectCreatedByImportOf_0 {
            get {
                return ResourceManager.GetString("ObjectCreatedByImportOf_0", resourceCulture);
            }
        }
        
        public static string ObjectCreatedDuringSession_0_In_1 {
            get {
                return ResourceManager.GetString("ObjectCreatedDuringSession_0_In_1", resourceCulture);
            }
        }
        
        public static string ObjectCreated_StartString {
            get {
                return ResourceManager.GetString("ObjectCreated_StartString", resourceCulture);
            }
        }
        
        public static string ObjectFileFilter {
            get {
                return ResourceManager.GetString("ObjectFileFilter", resourceCulture);
            }
        }
        
        public static string ObjectId {
            get {
                return ResourceManager.GetString("ObjectId", resourceCulture);
            }
        }
        
        public static string ObjectIdMustBeNumeric {
            get {
                return ResourceManager.GetString("ObjectIdMustBeNumeric", resourceCulture);
            }
        }
        
        public static string ObjectInfoAttribute {
            get {
                return ResourceManager.GetString("ObjectInfoAttribute", resourceCulture);
            }
        }
        
        public static string ObjectName {
            get {
                return ResourceManager.GetString("ObjectName", resourceCulture);
            }
        }
        
        public static string ObjectOfTypeSiteMustHaveId0 {
            get {
                return ResourceManager.GetString("ObjectOfTypeSiteMustHaveId0", resourceCulture);
            }
        }
        
        public static string ObjectTableNameAlreadyExist {
            get {
                return ResourceManager.GetString("ObjectTableNameAlreadyExist", resourceCulture);
            }
        }
        
        public static string ObjectWithIdAlreadyExists {
            get {
                return ResourceManager.GetString("ObjectWithIdAlreadyExists", resourceCulture);
            }
        }
        
        public static string ObjectWithIdDoesNotExist {
            get {
                return ResourceManager.GetString("ObjectWithIdDoesNotExist", resourceCulture);
            }
        }
        
        public static string ObjectWithSameIdButDifferentClassIsPresent {
            get {
                return ResourceManager.GetString("ObjectWithSameIdButDifferentClassIsPresent", resourceCulture);
            }
        }
        
        public static string ObjectWithSameIdButDifferentSubclassIsPresent {
            get {
                return ResourceManager.GetString("ObjectWithSameIdButDifferentSubclassIsPresent", resourceCulture);
            }
        }
        
        public static string Object_0 {
            get {
                return ResourceManager.GetString("Object_0", resourceCulture);
            }
        }
        
        public static string Object_0_IsCausing_a_RelationLoop_PleaseCorrectYourData {
            get {
                return ResourceManager.GetString("Object_0_IsCausing_a_RelationLoop_PleaseCorrectYourData", resourceCulture);
            }
        }
        
        public static string Object_Deleted_At_0 {
            get {
                return ResourceManager.GetString("Object_Deleted_At_0", resourceCulture);
            }
        }
        
        public static string Objects {
            get {
                return ResourceManager.GetString("Objects", resourceCulture);
            }
        }
        
        public static string ObjectsGeneratedFor_0 {
            get {
                return ResourceManager.GetString("ObjectsGeneratedFor_0", resourceCulture);
            }
        }
        
        public static string ObjectsInSum {
            get {
                return ResourceManager.GetString("ObjectsInSum", resourceCulture);
            }
        }
        
        public static string ObjectsInTheClassHasConnectedGeoObjects {
            get {
                return ResourceManager.GetString("ObjectsInTheClassHasConnectedGeoObjects", resourceCulture);
            }
        }
        
        public static string ObjectsNotOfSameClass_ReviewImplog {
            get {
                return ResourceManager.GetString("ObjectsNotOfSameClass_ReviewImplog", resourceCulture);
            }
        }
        
        public static string ObjectsNotOfSameSubClass_ReviewImplog {
            get {
                return ResourceManager.GetString("ObjectsNotOfSameSubClass_ReviewImplog", resourceCulture);
            }
        }
        
        public static string OldTemplateFileFilter {
            get {
                return ResourceManager.GetString("OldTemplateFileFilter", resourceCulture);
            }
        }
        
        public static string OldValue_0 {
            get {
                return ResourceManager.GetString("OldValue_0", resourceCulture);
            }
        }
        
        public static string OneOrMoreValuesCouldNotBeSetDueToDatatypeErrors {
            get {
                return ResourceManager.GetString("OneOrMoreValuesCouldNotBeSetDueToDatatypeErrors", resourceCulture);
            }
        }
        
        public static string OnlyAvailableForSweref99 {
            get {
                return ResourceManager.GetString("OnlyAvailableForSweref99", resourceCulture);
            }
        }
        
        public static string OnlyExternalAndEditableTablesCanBeAddedToTheEditView {
            get {
                return ResourceManager.GetString("OnlyExternalAndEditableTablesCanBeAddedToTheEditView", resourceCulture);
            }
        }
        
        public static string OnlySelectedItems {
            get {
                return ResourceManager.GetString("OnlySelectedItems", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenAttributeTable {
            get {
                return ResourceManager.GetString("OpenAttributeTable", resourceCulture);
            }
        }
        
        public static string OpeningGisView {
            get {
                return ResourceManager.GetString("OpeningGisView", resourceCulture);
            }
        }
        
        public static string OperationProducedAnEmptyGeometry {
            get {
                return ResourceManager.GetString("OperationProducedAnEmptyGeometry", resourceCulture);
            }
        }
        
        public static string Origin {
            get {
                return ResourceManager.GetString("Origin", resourceCulture);
            }
        }
        
        public static string Orthographic {
            get {
                return ResourceManager.GetString("Orthographic", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string OutdataFilter_colon {
            get {
                return ResourceManager.GetString("OutdataFilter_colon", resourceCulture);
            }
        }
        
        public static string OutputOptions {
            get {
                return ResourceManager.GetString("OutputOptions", resourceCulture);
            }
        }
        
        public static string ParentIdS {
            get {
                return ResourceManager.GetString("ParentIdS", resourceCulture);
            }
        }
        
        public static string ParentNotExisting {
            get {
                return ResourceManager.GetString("ParentNotExisting", resourceCulture);
            }
        }
        
        public static string ParentText {
            get {
                return ResourceManager.GetString("ParentText", resourceCulture);
            }
        }
        
        public static string PasswordPublicName {
            get {
                return ResourceManager.GetString("PasswordPublicName", resourceCulture);
            }
        }
        
        public static string PasteLayers {
            get {
                return ResourceManager.GetString("PasteLayers", resourceCulture);
            }
        }
        
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        public static string PathPublicName {
            get {
                return ResourceManager.GetString("PathPublicName", resourceCulture);
            }
        }
        
        public static string Path_0 {
            get {
                return ResourceManager.GetString("Path_0", resourceCulture);
            }
        }
        
        public static string Path_colon {
            get {
                return ResourceManager.GetString("Path_colon", resourceCulture);
            }
        }
        
        public static string PersonalGeoDatabase {
            get {
                return ResourceManager.GetString("PersonalGeoDatabase", resourceCulture);
            }
        }
        
        public static string Perspective {
            get {
                return ResourceManager.GetString("Perspective", resourceCulture);
            }
        }
        
        public static string PictureFillSymbol {
            get {
                return ResourceManager.GetString("PictureFillSymbol", resourceCulture);
            }
        }
        
        public static string PictureFilter {
            get {
                return ResourceManager.GetString("PictureFilter", resourceCulture);
            }
        }
        
        public static string PictureMarkerSymbol {
            get {
                return ResourceManager.GetString("PictureMarkerSymbol", resourceCulture);
            }
        }
        
        public static string Plus {
            get {
                return ResourceManager.GetString("Plus", resourceCulture);
            }
        }
        
        public static string PngFileFilter {
            get {
                return ResourceManager.GetString("PngFileFilter", resourceCulture);
            }
        }
        
        public static string Point {
            get {
                return ResourceManager.GetString("Point", resourceCulture);
            }
        }
        
        public static string PointCloud {
            get {
                return ResourceManager.GetString("PointCloud", resourceCulture);
            }
        }
        
        public static string Polygon {
            get {
                return ResourceManager.GetString("Polygon", resourceCulture);
            }
        }
        
        public static string Polyline {
            get {
                return ResourceManager.GetString("Polyline", resourceCulture);
            }
        }
        
        public static string PoorSignal {
            get {
                return ResourceManager.GetString("PoorSignal", resourceCulture);
            }
        }
        
        public static string Pos_Id {
            get {
                return ResourceManager.GetString("Pos_Id", resourceCulture);
            }
        }
        
        public static string Pos_class {
            get {
                return ResourceManager.GetString("Pos_class", resourceCulture);
            }
        }
        
        public static string Pos_subclass {
            get {
                return ResourceManager.GetString("Pos_subclass", resourceCulture);
            }
        }
        
        public static string PostgreSQLServerVersion_012 {
            get {
                return ResourceManager.GetString("PostgreSQLServerVersion_012", resourceCulture);
            }
        }
        
        public static string PredefinedView {
            get {
                return ResourceManager.GetString("PredefinedView", resourceCulture);
            }
        }
        
        public static string Preferred {
            get {
                return ResourceManager.GetString("Preferred", resourceCulture);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string PrintPreview {
            get {
                return ResourceManager.GetString("PrintPreview", resourceCulture);
            }
        }
        
        public static string PrintPreviewOf_0 {
            get {
                return ResourceManager.GetString("PrintPreviewOf_0", resourceCulture);
            }
        }
        
        public static string PrintPreviewTableFilter {
            get {
                return ResourceManager.GetString("PrintPreviewTableFilter", resourceCulture);
            }
        }
        
        public static string Progress_0_of_1_objects {
            get {
                return ResourceManager.GetString("Progress_0_of_1_objects", resourceCulture);
            }
        }
        
        public static string ProjectFileConversionFailed {
            get {
                return ResourceManager.GetString("ProjectFileConversionFailed", resourceCulture);
            }
        }
        
        public static string ProjectFileConversionFailedDuringMxdFileConversion_Error_0 {
            get {
                return ResourceManager.GetString("ProjectFileConversionFailedDuringMxdFileConversion_Error_0", resourceCulture);
            }
        }
        
        public static string ProjectWindow {
            get {
                return ResourceManager.GetString("ProjectWindow", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string PropertiesFor_0 {
            get {
                return ResourceManager.GetString("PropertiesFor_0", resourceCulture);
            }
        }
        
        public static string PublicName {
            get {
                return ResourceManager.GetString("PublicName", resourceCulture);
            }
        }
        
        public static string Pyramid {
            get {
                return ResourceManager.GetString("Pyramid", resourceCulture);
            }
        }
        
        public static string QGISFileFilter {
            get {
                return ResourceManager.GetString("QGISFileFilter", resourceCulture);
            }
        }
        
        public static string Query {
            get {
                return ResourceManager.GetString("Query", resourceCulture);
            }
        }
        
        public static string Query_0 {
            get {
                return ResourceManager.GetString("Query_0", resourceCulture);
            }
        }
        
        public static string Query_0_1 {
            get {
                return ResourceManager.GetString("Query_0_1", resourceCulture);
            }
        }
        
        public static string Query_empty {
            get {
                return ResourceManager.GetString("Query_empty", resourceCulture);
            }
        }
        
        public static string RMSError {
            get {
                return ResourceManager.GetString("RMSError", resourceCulture);
            }
        }
        
        public static string Raster {
            get {
                return ResourceManager.GetString("Raster", resourceCulture);
            }
        }
        
        public static string RasterFileFilter {
            get {
                return ResourceManager.GetString("RasterFileFilter", resourceCulture);
            }
        }
        
        public static string RasterFilesWithDifferrentCoordinateSystemsCantBeImported {
            get {
                return ResourceManager.GetString("RasterFilesWithDifferrentCoordinateSystemsCantBeImported", resourceCulture);
            }
        }
        
        public static string RasterGeoObjectsCantBeEditedInEditView_ThereforNoGeoObjectWithRasterDataWasAddedd {
            get {
                return ResourceManager.GetString("RasterGeoObjectsCantBeEditedInEditView_ThereforNoGeoObjectWithRasterDataWasAddedd", resourceCulture);
            }
        }
        
        public static string RasterGeoObjectsCantBeEditedInEditView_ThereforNothingCouldBeAdded {
            get {
                return ResourceManager.GetString("RasterGeoObjectsCantBeEditedInEditView_ThereforNothingCouldBeAdded", resourceCulture);
            }
        }
        
        public static string Read_0_PointsIn_1_MeasurementsFromFile {
            get {
                return ResourceManager.GetString("Read_0_PointsIn_1_MeasurementsFromFile", resourceCulture);
            }
        }
        
        public static string Read_0_Rows_1_ColumnsFromFile {
            get {
                return ResourceManager.GetString("Read_0_Rows_1_ColumnsFromFile", resourceCulture);
            }
        }
        
        public static string Receiving {
            get {
                return ResourceManager.GetString("Receiving", resourceCulture);
            }
        }
        
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RelLevel {
            get {
                return ResourceManager.GetString("RelLevel", resourceCulture);
            }
        }
        
        public static string RelObjClass {
            get {
                return ResourceManager.GetString("RelObjClass", resourceCulture);
            }
        }
        
        public static string RelObjName {
            get {
                return ResourceManager.GetString("RelObjName", resourceCulture);
            }
        }
        
        public static string RelObjSubClass {
            get {
                return ResourceManager.GetString("RelObjSubClass", resourceCulture);
            }
        }
        
        public static string RelParent {
            get {
                return ResourceManager.GetString("RelParent", resourceCulture);
            }
        }
        
        public static string RelText {
            get {
                return ResourceManager.GetString("RelText", resourceCulture);
            }
        }
        
        public static string Rel_Class {
            get {
                return ResourceManager.GetString("Rel_Class", resourceCulture);
            }
        }
        
        public static string Rel_Id {
            get {
                return ResourceManager.GetString("Rel_Id", resourceCulture);
            }
        }
        
        public static string Rel_Subclass {
            get {
                return ResourceManager.GetString("Rel_Subclass", resourceCulture);
            }
        }
        
        public static string Rel_object_Id {
            get {
                return ResourceManager.GetString("Rel_object_Id", resourceCulture);
            }
        }
        
        public static string Relate {
            get {
                return ResourceManager.GetString("Relate", resourceCulture);
            }
        }
        
        public static string RelatedObjectId {
            get {
                return ResourceManager.GetString("RelatedObjectId", resourceCulture);
            }
        }
        
        public static string RelatedTo {
            get {
                return ResourceManager.GetString("RelatedTo", resourceCulture);
            }
        }
        
        public static string Relation {
            get {
                return ResourceManager.GetString("Relation", resourceCulture);
            }
        }
        
        public static string RelationBetweenThisAnd_0_AlreadyExist {
            get {
                return ResourceManager.GetString("RelationBetweenThisAnd_0_AlreadyExist", resourceCulture);
            }
        }
        
        public static string RelationBetween_0_and_1 {
            get {
                return ResourceManager.GetString("RelationBetween_0_and_1", resourceCulture);
            }
        }
        
        public static string RelationLink {
            get {
                return ResourceManager.GetString("RelationLink", resourceCulture);
            }
        }
        
        public static string RelationLoopDetected {
            get {
                return ResourceManager.GetString("RelationLoopDetected", resourceCulture);
            }
        }
        
        public static string RelationObject {
            get {
                return ResourceManager.GetString("RelationObject", resourceCulture);
            }
        }
        
        public static string RelationObjectContainsErrors_0 {
            get {
                return ResourceManager.GetString("RelationObjectContainsErrors_0", resourceCulture);
            }
        }
        
        public static string RelationTable {
            get {
                return ResourceManager.GetString("RelationTable", resourceCulture);
            }
        }
        
        public static string RelationType {
            get {
                return ResourceManager.GetString("RelationType", resourceCulture);
            }
        }
        
        public static string RelationVerb {
            get {
                return ResourceManager.GetString("RelationVerb", resourceCulture);
            }
        }
        
        public static string RelationWithCode_0_DoesNotBelongToClassOrSubclass {
            get {
                return ResourceManager.GetString("RelationWithCode_0_DoesNotBelongToClassOrSubclass", resourceCulture);
            }
        }
        
        public static string RelationWithId_0_Missing {
            get {
                return ResourceManager.GetString("RelationWithId_0_Missing", resourceCulture);
            }
        }
        
        public static string Relation_0_1_DeletedAt_2 {
            get {
                return ResourceManager.GetString("Relation_0_1_DeletedAt_2", resourceCulture);
            }
        }
        
        public static string Relations {
            get {
                return ResourceManager.GetString("Relations", resourceCulture);
            }
        }
        
        public static string Remarks {
            get {
                return ResourceManager.GetString("Remarks", resourceCulture);
            }
        }
        
        public static string RemoveAlternative {
            get {
                return ResourceManager.GetString("RemoveAlternative", resourceCulture);
            }
        }
        
        public static string RemoveDisconnect {
            get {
                return ResourceManager.GetString("RemoveDisconnect", resourceCulture);
            }
        }
        
        public static string RemoveLayer {
            get {
                return ResourceManager.GetString("RemoveLayer", resourceCulture);
            }
        }
        
        public static string RemoveModel {
            get {
                return ResourceManager.GetString("RemoveModel", resourceCulture);
            }
        }
        
        public static string RenameHeading {
            get {
                return ResourceManager.GetString("RenameHeading", resourceCulture);
            }
        }
        
        public static string RenameLayer {
            get {
                return ResourceManager.GetString("RenameLayer", resourceCulture);
            }
        }
        
        public static string RepairDataSource {
            get {
                return ResourceManager.GetString("RepairDataSource", resourceCulture);
            }
        }
        
        public static string RepairDataSourceForLayer_0 {
            get {
                return ResourceManager.GetString("RepairDataSourceForLayer_0", resourceCulture);
            }
        }
        
        public static string RepairLayerWizard {
            get {
                return ResourceManager.GetString("RepairLayerWizard", resourceCulture);
            }
        }
        
        public static string ReplaceWithValue {
            get {
                return ResourceManager.GetString("ReplaceWithValue", resourceCulture);
            }
        }
        
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        public static string RequiredField_0_wasNotFoundInFile_1 {
            get {
                return ResourceManager.GetString("RequiredField_0_wasNotFoundInFile_1", resourceCulture);
            }
        }
        
        public static string RequiredField_0_wasNotOfCorrectDatatypeInFile_1 {
            get {
                return ResourceManager.GetString("RequiredField_0_wasNotOfCorrectDatatypeInFile_1", resourceCulture);
            }
        }
        
        public static string ReservedIdHasInvalidValueInDatabase_0 {
            get {
                return ResourceManager.GetString("ReservedIdHasInvalidValueInDatabase_0", resourceCulture);
            }
        }
        
        public static string ReservedMeasureIdHasInvalidValueInDatabase_0 {
            get {
                return ResourceManager.GetString("ReservedMeasureIdHasInvalidValueInDatabase_0", resourceCulture);
            }
        }
        
        public static string ResetTransformation {
            get {
                return ResourceManager.GetString("ResetTransformation", resourceCulture);
            }
        }
        
        public static string RestoreDatabase {
            get {
                return ResourceManager.GetString("RestoreDatabase", resourceCulture);
            }
        }
        
        public static string RestoreDatabaseQuestion {
            get {
                return ResourceManager.GetString("RestoreDatabaseQuestion", resourceCulture);
            }
        }
        
        public static string Restoring {
            get {
                return ResourceManager.GetString("Restoring", resourceCulture);
            }
        }
        
        public static string RestrictedByAttribute {
            get {
                return ResourceManager.GetString("RestrictedByAttribute", resourceCulture);
            }
        }
        
        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }
        
        public static string ResultFiltering {
            get {
                return ResourceManager.GetString("ResultFiltering", resourceCulture);
            }
        }
        
        public static string ResultInformation {
            get {
                return ResourceManager.GetString("ResultInformation", resourceCulture);
            }
        }
        
        public static string ReviewVerifyImportedObjects {
            get {
                return ResourceManager.GetString("ReviewVerifyImportedObjects", resourceCulture);
            }
        }
        
        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        public static string Root {
            get {
                return ResourceManager.GetString("Root", resourceCulture);
            }
        }
        
        public static string RootObjectWithId_0_Missing {
            get {
                return ResourceManager.GetString("RootObjectWithId_0_Missing", resourceCulture);
            }
        }
        
        public static string RootOf_0 {
            get {
                return ResourceManager.GetString("RootOf_0", resourceCulture);
            }
        }
        
        public static string Rotate_0_degrees {
            get {
                return ResourceManager.GetString("Rotate_0_degrees", resourceCulture);
            }
        }
        
        public static string RtfExportFilter {
            get {
                return ResourceManager.GetString("RtfExportFilter", resourceCulture);
            }
        }
        
        public static string RunningConversion {
            get {
                return ResourceManager.GetString("RunningConversion", resourceCulture);
            }
        }
        
        public static string RunningQueryAgainst_0_Databases {
            get {
                return ResourceManager.GetString("RunningQueryAgainst_0_Databases", resourceCulture);
            }
        }
        
        public static string RunningQueryAgainst_0_Databases_1_Left {
            get {
                return ResourceManager.GetString("RunningQueryAgainst_0_Databases_1_Left", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveAsFileIsTheSameAsMapDocumentFile {
            get {
                return ResourceManager.GetString("SaveAsFileIsTheSameAsMapDocumentFile", resourceCulture);
            }
        }
        
        public static string SaveAsIntrasisObjectModel {
            get {
                return ResourceManager.GetString("SaveAsIntrasisObjectModel", resourceCulture);
            }
        }
        
        public static string SaveAsIntrasisTiledModel {
            get {
                return ResourceManager.GetString("SaveAsIntrasisTiledModel", resourceCulture);
            }
        }
        
        public static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }
        
        public static string SaveGISView {
            get {
                return ResourceManager.GetString("SaveGISView", resourceCulture);
            }
        }
        
        public static string SavePendingAttributeTextChanges {
            get {
                return ResourceManager.GetString("SavePendingAttributeTextChanges", resourceCulture);
            }
        }
        
        public static string SavePendingChanges {
            get {
                return ResourceManager.GetString("SavePendingChanges", resourceCulture);
            }
        }
        
        public static string SaveToFile {
            get {
                return ResourceManager.GetString("SaveToFile", resourceCulture);
            }
        }
        
        public static string SavingProject {
            get {
                return ResourceManager.GetString("SavingProject", resourceCulture);
            }
        }
        
        public static string SceneLayers {
            get {
                return ResourceManager.GetString("SceneLayers", resourceCulture);
            }
        }
        
        public static string SearchingDots {
            get {
                return ResourceManager.GetString("SearchingDots", resourceCulture);
            }
        }
        
        public static string SearchingForObjects {
            get {
                return ResourceManager.GetString("SearchingForObjects", resourceCulture);
            }
        }
        
        public static string SearchingForParentObjectOfGiveClass_SubClass {
            get {
                return ResourceManager.GetString("SearchingForParentObjectOfGiveClass_SubClass", resourceCulture);
            }
        }
        
        public static string SearchingForParentObjectWithGeoObject {
            get {
                return ResourceManager.GetString("SearchingForParentObjectWithGeoObject", resourceCulture);
            }
        }
        
        public static string SearchingForParentObjectWithinGivenInfoGroup {
            get {
                return ResourceManager.GetString("SearchingForParentObjectWithinGivenInfoGroup", resourceCulture);
            }
        }
        
        public static string SelectAClass {
            get {
                return ResourceManager.GetString("SelectAClass", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectAttribute {
            get {
                return ResourceManager.GetString("SelectAttribute", resourceCulture);
            }
        }
        
        public static string SelectAttributeAndAttributeValuesToFilterWhichObjectsToSum {
            get {
                return ResourceManager.GetString("SelectAttributeAndAttributeValuesToFilterWhichObjectsToSum", resourceCulture);
            }
        }
        
        public static string SelectClassToCreate {
            get {
                return ResourceManager.GetString("SelectClassToCreate", resourceCulture);
            }
        }
        
        public static string SelectColor {
            get {
                return ResourceManager.GetString("SelectColor", resourceCulture);
            }
        }
        
        public static string SelectData {
            get {
                return ResourceManager.GetString("SelectData", resourceCulture);
            }
        }
        
        public static string SelectDataFolder {
            get {
                return ResourceManager.GetString("SelectDataFolder", resourceCulture);
            }
        }
        
        public static string SelectDataSourceToAddDataFrom {
            get {
                return ResourceManager.GetString("SelectDataSourceToAddDataFrom", resourceCulture);
            }
        }
        
        public static string SelectDataSourceToRepairLayerFrom {
            get {
                return ResourceManager.GetString("SelectDataSourceToRepairLayerFrom", resourceCulture);
            }
        }
        
        public static string SelectDefaultLayoutTemplate {
            get {
                return ResourceManager.GetString("SelectDefaultLayoutTemplate", resourceCulture);
            }
        }
        
        public static string SelectField {
            get {
                return ResourceManager.GetString("SelectField", resourceCulture);
            }
        }
        
        public static string SelectFileOrObjectTypeAndTypeOfRelation {
            get {
                return ResourceManager.GetString("SelectFileOrObjectTypeAndTypeOfRelation", resourceCulture);
            }
        }
        
        public static string SelectFileToExportGraphTo {
            get {
                return ResourceManager.GetString("SelectFileToExportGraphTo", resourceCulture);
            }
        }
        
        public static string SelectFileToExportLayerTo {
            get {
                return ResourceManager.GetString("SelectFileToExportLayerTo", resourceCulture);
            }
        }
        
        public static string SelectFileToExportTableTo {
            get {
                return ResourceManager.GetString("SelectFileToExportTableTo", resourceCulture);
            }
        }
        
        public static string SelectFolderForDatabaseRestore {
            get {
                return ResourceManager.GetString("SelectFolderForDatabaseRestore", resourceCulture);
            }
        }
        
        public static string SelectFolderToCreateNewGeoDatabaseIn {
            get {
                return ResourceManager.GetString("SelectFolderToCreateNewGeoDatabaseIn", resourceCulture);
            }
        }
        
        public static string SelectFolderToCreateTheSiteIn {
            get {
                return ResourceManager.GetString("SelectFolderToCreateTheSiteIn", resourceCulture);
            }
        }
        
        public static string SelectFolderToStoreFilesIn {
            get {
                return ResourceManager.GetString("SelectFolderToStoreFilesIn", resourceCulture);
            }
        }
        
        public static string SelectGeographicalRepresentation {
            get {
                return ResourceManager.GetString("SelectGeographicalRepresentation", resourceCulture);
            }
        }
        
        public static string SelectHowTheSummationShallBeImplementedAndHowToSumAndGroupTheResult {
            get {
                return ResourceManager.GetString("SelectHowTheSummationShallBeImplementedAndHowToSumAndGroupTheResult", resourceCulture);
            }
        }
        
        public static string SelectHowToDisplayTheResult {
            get {
                return ResourceManager.GetString("SelectHowToDisplayTheResult", resourceCulture);
            }
        }
        
        public static string SelectHowToDisplayTheResultGeographically {
            get {
                return ResourceManager.GetString("SelectHowToDisplayTheResultGeographically", resourceCulture);
            }
        }
        
        public static string SelectHowToDisplayTheResultOfTheSummation {
            get {
                return ResourceManager.GetString("SelectHowToDisplayTheResultOfTheSummation", resourceCulture);
            }
        }
        
        public static string SelectImageToUseAsMarkerSymbol {
            get {
                return ResourceManager.GetString("SelectImageToUseAsMarkerSymbol", resourceCulture);
            }
        }
        
        public static string SelectImportFile {
            get {
                return ResourceManager.GetString("SelectImportFile", resourceCulture);
            }
        }
        
        public static string SelectInMap {
            get {
                return ResourceManager.GetString("SelectInMap", resourceCulture);
            }
        }
        
        public static string SelectZentafenDatabaseTemplateFile {
            get {
                return ResourceManager.GetString("SelectZentafenDatabaseTemplateFile", resourceCulture);
            }
        }
        
        public static string SelectZentafenSiteDatabaseFile {
            get {
                return ResourceManager.GetString("SelectZentafenSiteDatabaseFile", resourceCulture);
            }
        }
        
        public static string SelectableLayers {
            get {
                return ResourceManager.GetString("SelectableLayers", resourceCulture);
            }
        }
        
        public static string SelectedLayer {
            get {
                return ResourceManager.GetString("SelectedLayer", resourceCulture);
            }
        }
        
        public static string SelectedTable {
            get {
                return ResourceManager.GetString("SelectedTable", resourceCulture);
            }
        }
        
        public static string SelectedThumbnails_0_1 {
            get {
                return ResourceManager.GetString("SelectedThumbnails_0_1", resourceCulture);
            }
        }
        
        public static string SelectedValueIsNotAlternative {
            get {
                return ResourceManager.GetString("SelectedValueIsNotAlternative", resourceCulture);
            }
        }
        
        public static string Selected_0_files_with_size_1_for_import {
            get {
                return ResourceManager.GetString("Selected_0_files_with_size_1_for_import", resourceCulture);
            }
        }
        
        public static string TemplateFileFilter {
            get {
                return ResourceManager.GetString("TemplateFileFilter", resourceCulture);
            }
        }
        
        public static string TemplateFile_0_wasNotFound {
            get {
                return ResourceManager.GetString("TemplateFile_0_wasNotFound", resourceCulture);
            }
        }
        
        public static string TestingDatabaseConnection {
            get {
                return ResourceManager.GetString("TestingDatabaseConnection", resourceCulture);
            }
        }
        
        public static string TestingGpsComPorts_Working_dots {
            get {
                return ResourceManager.GetString("TestingGpsComPorts_Working_dots", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string TextPublicName {
            get {
                return ResourceManager.GetString("TextPublicName", resourceCulture);
            }
        }
        
        public static string Textured {
            get {
                return ResourceManager.GetString("Textured", resourceCulture);
            }
        }
        
        public static string TheCloningOperationWillSaveYourProject {
            get {
                return ResourceManager.GetString("TheCloningOperationWillSaveYourProject", resourceCulture);
            }
        }
        
        public static string TheCurrentDatatypeCannotHaveDefaultValue {
            get {
                return ResourceManager.GetString("TheCurrentDatatypeCannotHaveDefaultValue", resourceCulture);
            }
        }
        
        public static string TheCurrentDefaultValueCannotBeConvertedToBooleanValue {
            get {
                return ResourceManager.GetString("TheCurrentDefaultValueCannotBeConvertedToBooleanValue", resourceCulture);
            }
        }
        
        public static string TheCurrentDefaultValueCannotBeConvertedToDecimalValue {
            get {
                return ResourceManager.GetString("TheCurrentDefaultValueCannotBeConvertedToDecimalValue", resourceCulture);
            }
        }
        
        public static string TheCurrentDefaultValueCannotBeConvertedToIntegerValue {
            get {
                return ResourceManager.GetString("TheCurrentDefaultValueCannotBeConvertedToIntegerValue", resourceCulture);
            }
        }
        
        public static string TheCurrentObjectHasMissingMandatoryAttributes {
            get {
                return ResourceManager.GetString("TheCurrentObjectHasMissingMandatoryAttributes", resourceCulture);
            }
        }
        
        public static string TheCurrentUserDoesNotHaveDeLicensePrivileges {
            get {
                return ResourceManager.GetString("TheCurrentUserDoesNotHaveDeLicensePrivileges", resourceCulture);
            }
        }
        
        public static string TheCurrentUserDoesNotHaveLicensePrivileges {
            get {
                return ResourceManager.GetString("TheCurrentUserDoesNotHaveLicensePrivileges", resourceCulture);
            }
        }
        
        public static string TheDatabaseContainsObjectInstancesOfClass {
            get {
                return ResourceManager.GetString("TheDatabaseContainsObjectInstancesOfClass", resourceCulture);
            }
        }
        
        public static string TheDatabaseContainsObjectInstancesOfSubClass {
            get {
                return ResourceManager.GetString("TheDatabaseContainsObjectInstancesOfSubClass", resourceCulture);
            }
        }
        
        public static string TheDatabaseIsMissingTheFunction_0_andTheCurrentUserDoesNotHaveSufficientPrivilegesToCreateIt {
            get {
                return ResourceManager.GetString("TheDatabaseIsMissingTheFunction_0_andTheCurrentUserDoesNotHaveSufficientPrivilegesToCreateIt", resourceCulture);
            }
        }
        
        public static string TheDatabaseLoginFailed_ThereIsAnErrorInTheIdf_0 {
            get {
                return ResourceManager.GetString("TheDatabaseLoginFailed_ThereIsAnErrorInTheIdf_0", resourceCulture);
            }
        }
        
        public static string TheDatabase_0_AlreadyExistInTheDatabase {
            get {
                return ResourceManager.GetString("TheDatabase_0_AlreadyExistInTheDatabase", resourceCulture);
            }
        }
        
        public static string TheDefaultLocationIsAlreadFilledIn {
            get {
                return ResourceManager.GetString("TheDefaultLocationIsAlreadFilledIn", resourceCulture);
            }
        }
        
        public static string TheEditViewWindowNeedsToBeClosedAndReopenedBeforeWeCanRun_CreateDonut_onTheSelectedGeoObjects {
            get {
                return ResourceManager.GetString("TheEditViewWindowNeedsToBeClosedAndReopenedBeforeWeCanRun_CreateDonut_onTheSelectedGeoObjects", resourceCulture);
            }
        }
        
        public static string TheFileCannotBeReadEitherTheFormatIsNotSupportedOrTheFileIsMissingAnIntrasisIdField {
            get {
                return ResourceManager.GetString("TheFileCannotBeReadEitherTheFormatIsNotSupportedOrTheFileIsMissingAnIntrasisIdField", resourceCulture);
            }
        }
        
        public static string TheFile_0_DoesNotHaveAGeoReference {
            get {
                return ResourceManager.GetString("TheFile_0_DoesNotHaveAGeoReference", resourceCulture);
            }
        }
        
        public static string TheGeometriesYouTryToMergeWillCreateMultiFeaturePartGeometries_CheckThatTheGeometriesIntersectWith_ {
            get {
                return ResourceManager.GetString("TheGeometriesYouTryToMergeWillCreateMultiFeaturePartGeometries_CheckThatTheGeometriesIntersectWith_", resourceCulture);
            }
        }
        
        public static string TheGraphCouldNotBeExported_0 {
            get {
                return ResourceManager.GetString("TheGraphCouldNotBeExported_0", resourceCulture);
            }
        }
        
        public static string TheImportWisardCantBeOpenedWhenTheEditViewIsOpen_CloseTheEditViewBeforeUsingTheImportWizard {
            get {
                return ResourceManager.GetString("TheImportWisardCantBeOpenedWhenTheEditViewIsOpen_CloseTheEditViewBeforeUsingTheImportWizard", resourceCulture);
            }
        }
        
        public static string TheImportedObjectsMightContainErrors {
            get {
                return ResourceManager.GetString("TheImportedObjectsMightContainErrors", resourceCulture);
            }
        }
        
        public static string TheLicenseHasBeenDeactivatedForYourComputer {
            get {
                return ResourceManager.GetString("TheLicenseHasBeenDeactivatedForYourComputer", resourceCulture);
            }
        }
        
        public static string TheLicenseHasExpired {
            get {
                return ResourceManager.GetString("TheLicenseHasExpired", resourceCulture);
            }
        }
        
        public static string TheLicenseIsNotValidForRegisteredEmail {
            get {
                return ResourceManager.GetString("TheLicenseIsNotValidForRegisteredEmail", resourceCulture);
            }
        }
        
        public static string TheLicenseIsNotValidForThisHardware {
            get {
                return ResourceManager.GetString("TheLicenseIsNotValidForThisHardware", resourceCulture);
            }
        }
        
        public static string TheLicenseIsNotValidForThisVersion {
            get {
                return ResourceManager.GetString("TheLicenseIsNotValidForThisVersion", resourceCulture);
            }
        }
        
        public static string TheLicenseKeyHasExpired {
            get {
                return ResourceManager.GetString("TheLicenseKeyHasExpired", resourceCulture);
            }
        }
        
        public static string TheLocalLicenseServiceIsNotAvailable {
            get {
                return ResourceManager.GetString("TheLocalLicenseServiceIsNotAvailable", resourceCulture);
            }
        }
        
        public static string TheMapNeedsMapUnitsSetToEnableScale {
            get {
                return ResourceManager.GetString("TheMapNeedsMapUnitsSetToEnableScale", resourceCulture);
            }
        }
        
        public static string TheNameIsAlreadyInUse {
            get {
                return ResourceManager.GetString("TheNameIsAlreadyInUse", resourceCulture);
            }
        }
        
        public static string TheName_0_AlreadyExistInTheGeodatabase {
            get {
                return ResourceManager.GetString("TheName_0_AlreadyExistInTheGeodatabase", resourceCulture);
            }
        }
        
        public static string TheName_0_AlreadyExistInTheGeodatabase_DoYouWantToOverrideIt {
            get {
                return ResourceManager.GetString("TheName_0_AlreadyExistInTheGeodatabase_DoYouWantToOverrideIt", resourceCulture);
            }
        }
        
        public static string TheObjectHasNoRelations {
            get {
                return ResourceManager.GetString("TheObjectHasNoRelations", resourceCulture);
            }
        }
        
        public static string TheObjectsInSelectionNodeAreNotOfTheSameClass {
            get {
                return ResourceManager.GetString("TheObjectsInSelectionNodeAreNotOfTheSameClass", resourceCulture);
            }
        }
        
        public static string ThePasswordsForTheZentafenDatabaseDoesNotMatch {
            get {
                return ResourceManager.GetString("ThePasswordsForTheZentafenDatabaseDoesNotMatch", resourceCulture);
            }
        }
        
        public static string ThePrintPreviewCouldNotBeExported_0 {
            get {
                return ResourceManager.GetString("ThePrintPreviewCouldNotBeExported_0", resourceCulture);
            }
        }
        
        public static string TheProjectNeedToBeSavedPriorToCloning {
            get {
                return ResourceManager.GetString("TheProjectNeedToBeSavedPriorToCloning", resourceCulture);
            }
        }
        
        public static string TheSelectedAccessFileDoesNotContainAnyTables {
            get {
                return ResourceManager.GetString("TheSelectedAccessFileDoesNotContainAnyTables", resourceCulture);
            }
        }
        
        public static string TheServerAlreadyHave_a_TablespaceNamed_0_PointingTo_1_DoYouWantToReplaceIt {
            get {
                return ResourceManager.GetString("TheServerAlreadyHave_a_TablespaceNamed_0_PointingTo_1_DoYouWantToReplaceIt", resourceCulture);
            }
        }
        
        public static string TheSiteObjectIsNotDeletable {
            get {
                return ResourceManager.GetString("TheSiteObjectIsNotDeletable", resourceCulture);
            }
        }
        
        public static string TheSystemObjectIsNotDeletable {
            get {
                return ResourceManager.GetString("TheSystemObjectIsNotDeletable", resourceCulture);
            }
        }
        
        public static string TheTwoGeometriesMustBeOfTheSameGeometryTypeToCreate_aDonut {
            get {
                return ResourceManager.GetString("TheTwoGeometriesMustBeOfTheSameGeometryTypeToCreate_aDonut", resourceCulture);
            }
        }
        
        public static string TheValue_0_IsInvalidForDatatype_1_ThisExpCantBeAdded {
            get {
                return ResourceManager.GetString("TheValue_0_IsInvalidForDatatype_1_ThisExpCantBeAdded", resourceCulture);
            }
        }
        
        public static string TheVersionOfMetaDataTemplateDoesNotMatch {
            get {
                return ResourceManager.GetString("TheVersionOfMetaDataTemplateDoesNotMatch", resourceCulture);
            }
        }
        
        public static string TheZentafenDatabaseOraFileIsInUse_TheDatabaseCanNotBeDeleted {
            get {
                return ResourceManager.GetString("TheZentafenDatabaseOraFileIsInUse_TheDatabaseCanNotBeDeleted", resourceCulture);
            }
        }
        
        public static string TheZentafenProjectHasBeenConverted_TheOldProjectFileHasBeenSavedWithThePrefix_old_Added {
            get {
                return ResourceManager.GetString("TheZentafenProjectHasBeenConverted_TheOldProjectFileHasBeenSavedWithThePrefix_old_Added", resourceCulture);
            }
        }
        
        public static string ThereAreAttributeDefRowsWithNoMatchingDefinitionRow {
            get {
                return ResourceManager.GetString("ThereAreAttributeDefRowsWithNoMatchingDefinitionRow", resourceCulture);
            }
        }
        
        public static string ThereAreAttributesUsingThisAttributeDefinition {
            get {
                return ResourceManager.GetString("ThereAreAttributesUsingThisAttributeDefinition", resourceCulture);
            }
        }
        
        public static string ThereAreClassesConnectedToThisInfoGroup {
            get {
                return ResourceManager.GetString("ThereAreClassesConnectedToThisInfoGroup", resourceCulture);
            }
        }
        
        public static string ThereAreClassesUsingThisAlternative {
            get {
                return ResourceManager.GetString("ThereAreClassesUsingThisAlternative", resourceCulture);
            }
        }
        
        public static string ThereAreDefinitionsConnectedToThisVersionReference {
            get {
                return ResourceManager.GetString("ThereAreDefinitionsConnectedToThisVersionReference", resourceCulture);
            }
        }
        
        public static string ThereAreRelationRulesUsingThisRelationDef {
            get {
                return ResourceManager.GetString("ThereAreRelationRulesUsingThisRelationDef", resourceCulture);
            }
        }
        
        public static string ThereAreRelationsOfRelationType {
            get {
                return ResourceManager.GetString("ThereAreRelationsOfRelationType", resourceCulture);
            }
        }
        
        public static string ThereAreRelationsUsingThisRelationDef {
            get {
                return ResourceManager.GetString("ThereAreRelationsUsingThisRelationDef", resourceCulture);
            }
        }
        
        public static string ThereIsAClassUsingThisAlternative {
            get {
                return ResourceManager.GetString("ThereIsAClassUsingThisAlternative", resourceCulture);
            }
        }
        
        public static string ThereIsAlreadyAnExistingLayerNamed_0_DoYouWantToReplaceIt {
            get {
                return ResourceManager.GetString("ThereIsAlreadyAnExistingLayerNamed_0_DoYouWantToReplaceIt", resourceCulture);
            }
        }
        
        public static string ThereIsAlreadyAnExistingTableNamed_0_DoYouWantToReplaceIt {
            get {
                return ResourceManager.GetString("ThereIsAlreadyAnExistingTableNamed_0_DoYouWantToReplaceIt", resourceCulture);
            }
        }
        
        public static string ThereIsAtLeastOneGeoObjectUsingThisSymbolDef {
            get {
                return ResourceManager.GetString("ThereIsAtLeastOneGeoObjectUsingThisSymbolDef", resourceCulture);
            }
        }
        
        public static string ThereIsClassOrSubclassUsingThisAttributeDef {
            get {
                return ResourceManager.GetString("ThereIsClassOrSubclassUsingThisAttributeDef", resourceCulture);
            }
        }
        
        public static string ThereIsNoClassThatSupportsGeoObjectsOfType_0 {
            get {
                return ResourceManager.GetString("ThereIsNoClassThatSupportsGeoObjectsOfType_0", resourceCulture);
            }
        }
        
        public static string ThereIsNoGeoObjectsForClass_0_ToAddTo_a_GISView {
            get {
                return ResourceManager.GetString("ThereIsNoGeoObjectsForClass_0_ToAddTo_a_GISView", resourceCulture);
            }
        }
        
        public static string ThisAttributeControlsVisibilityOfAlternatives {
            get {
                return ResourceManager.GetString("ThisAttributeControlsVisibilityOfAlternatives", resourceCulture);
            }
        }
        
        public static string ThisClassCannotHaveRasterGeoObject {
            get {
                return ResourceManager.GetString("ThisClassCannotHaveRasterGeoObject", resourceCulture);
            }
        }
        
        public static string ThisDirectoryAlreadyHasASiteCalled_0 {
            get {
                return ResourceManager.GetString("ThisDirectoryAlreadyHasASiteCalled_0", resourceCulture);
            }
        }
        
        public static string ThisGisViewContains3DModelAndCannotBeCloned {
            get {
                return ResourceManager.GetString("ThisGisViewContains3DModelAndCannotBeCloned", resourceCulture);
            }
        }
        
        public static string ThisIntrasisSiteDatabaseWithId_AlreadyExistInTheList {
            get {
                return ResourceManager.GetString("ThisIntrasisSiteDatabaseWithId_AlreadyExistInTheList", resourceCulture);
            }
        }
        
        public static string ThisIsNot_a_ValidMetadataTemplateForZentafen {
            get {
                return ResourceManager.GetString("ThisIsNot_a_ValidMetadataTemplateForZentafen", resourceCulture);
            }
        }
        
        public static string ThisObjectIsTheOriginForOtherObjectsAndCanThereforeNotBeRemoved {
            get {
                return ResourceManager.GetString("ThisObjectIsTheOriginForOtherObjectsAndCanThereforeNotBeRemoved", resourceCulture);
            }
        }
        
        public static string ThisRelationCanNotBeSetForCurrentObject {
            get {
                return ResourceManager.GetString("ThisRelationCanNotBeSetForCurrentObject", resourceCulture);
            }
        }
        
        public static string ThisRelationIsNotValid {
            get {
                return ResourceManager.GetString("ThisRelationIsNotValid", resourceCulture);
            }
        }
        
        public static string ThisStaffObjectCantBeRemovedBecauseItHasEventsConnectedWithIt {
            get {
                return ResourceManager.GetString("ThisStaffObjectCantBeRemovedBecauseItHasEventsConnectedWithIt", resourceCulture);
            }
        }
        
        public static string ThisWillChange_0_SelectedValuesInColumnNamed_1_to_2 {
            get {
                return ResourceManager.GetString("ThisWillChange_0_SelectedValuesInColumnNamed_1_to_2", resourceCulture);
            }
        }
        
        public static string ThisWizardEnablesYouConvertAnZentafenDatabaseFromVersion {
            get {
                return ResourceManager.GetString("ThisWizardEnablesYouConvertAnZentafenDatabaseFromVersion", resourceCulture);
            }
        }
        
        public static string ThisWizardEnablesYouToAddDataFromVariousSourcesToYourProject {
            get {
                return ResourceManager.GetString("ThisWizardEnablesYouToAddDataFromVariousSourcesToYourProject", resourceCulture);
            }
        }
        
        public static string Thumbnails {
            get {
                return ResourceManager.GetString("Thumbnails", resourceCulture);
            }
        }
        
        public static string ToCloseTheWizardAndAddTheLayersClickFinish {
            get {
                return ResourceManager.GetString("ToCloseTheWizardAndAddTheLayersClickFinish", resourceCulture);
            }
        }
        
        public static string ToCloseTheWizardAndAddTheTablesClickFinish {
            get {
                return ResourceManager.GetString("ToCloseTheWizardAndAddTheTablesClickFinish", resourceCulture);
            }
        }
        
        public static string ToCloseTheWizardAndRepairTheLayerWithTheSelectedDataSourceClickFinish {
            get {
                return ResourceManager.GetString("ToCloseTheWizardAndRepairTheLayerWithTheSelectedDataSourceClickFinish", resourceCulture);
            }
        }
        
        public static string ToCloseTheWizardWithoutAddingAnyDataClickCancel {
            get {
                return ResourceManager.GetString("ToCloseTheWizardWithoutAddingAnyDataClickCancel", resourceCulture);
            }
        }
        
        public static string ToCloseTheWizardWithoutChangingAnyDataClickCancel {
            get {
                return ResourceManager.GetString("ToCloseTheWizardWithoutChangingAnyDataClickCancel", resourceCulture);
            }
        }
        
        public static string ToHightValue {
            get {
                return ResourceManager.GetString("ToHightValue", resourceCulture);
            }
        }
        
        public static string ToLowValue {
            get {
                return ResourceManager.GetString("ToLowValue", resourceCulture);
            }
        }
        
        public static string Tooltip {
            get {
                return ResourceManager.GetString("Tooltip", resourceCulture);
            }
        }
        
        public static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }
        
        public static string Transformation {
            get {
                return ResourceManager.GetString("Transformation", resourceCulture);
            }
        }
        
        public static string TxtFileFilter {
            get {
                return ResourceManager.GetString("TxtFileFilter", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string UIComponent_0 {
            get {
                return ResourceManager.GetString("UIComponent_0", resourceCulture);
            }
        }
        
        public static string UnableToDetectGpsDeviceOnCOM_PortsSuportedByTheTheHardware {
            get {
                return ResourceManager.GetString("UnableToDetectGpsDeviceOnCOM_PortsSuportedByTheTheHardware", resourceCulture);
            }
        }
        
        public static string UnableToParseSurveyFile_0 {
            get {
                return ResourceManager.GetString("UnableToParseSurveyFile_0", resourceCulture);
            }
        }
        
        public static string UnabletoExtractTabularDataFromFile_0 {
            get {
                return ResourceManager.GetString("UnabletoExtractTabularDataFromFile_0", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string UniqueValueSymbol {
            get {
                return ResourceManager.GetString("UniqueValueSymbol", resourceCulture);
            }
        }
        
        public static string UniqueValues {
            get {
                return ResourceManager.GetString("UniqueValues", resourceCulture);
            }
        }
        
        public static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnknownClass {
            get {
                return ResourceManager.GetString("UnknownClass", resourceCulture);
            }
        }
        
        public static string UnknownCoordinateSystemWithSRID_0 {
            get {
                return ResourceManager.GetString("UnknownCoordinateSystemWithSRID_0", resourceCulture);
            }
        }
        
        public static string UnknownErrorAtValidation {
            get {
                return ResourceManager.GetString("UnknownErrorAtValidation", resourceCulture);
            }
        }
        
        public static string UnknownLicense {
            get {
                return ResourceManager.GetString("UnknownLicense", resourceCulture);
            }
        }
        
        public static string UnknownObject {
            get {
                return ResourceManager.GetString("UnknownObject", resourceCulture);
            }
        }
        
        public static string UnrecoverableErrorInConversion_TheCreatedDatabaseAndFilesWillBeRemoved_0 {
            get {
                return ResourceManager.GetString("UnrecoverableErrorInConversion_TheCreatedDatabaseAndFilesWillBeRemoved_0", resourceCulture);
            }
        }
        
        public static string UnselectAll {
            get {
                return ResourceManager.GetString("UnselectAll", resourceCulture);
            }
        }
        
        public static string UnsupportedHeightUnit_0 {
            get {
                return ResourceManager.GetString("UnsupportedHeightUnit_0", resourceCulture);
            }
        }
        
        public static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateAttributesforAlreadyExistingObjects {
            get {
                return ResourceManager.GetString("UpdateAttributesforAlreadyExistingObjects", resourceCulture);
            }
        }
        
        public static string UpdateDatabase {
            get {
                return ResourceManager.GetString("UpdateDatabase", resourceCulture);
            }
        }
        
        public static string UpdateGeoreferencing {
            get {
                return ResourceManager.GetString("UpdateGeoreferencing", resourceCulture);
            }
        }
        
        public static string UpdateProgress {
            get {
                return ResourceManager.GetString("UpdateProgress", resourceCulture);
            }
        }
        
        public static string UpdateZ_value {
            get {
                return ResourceManager.GetString("UpdateZ_value", resourceCulture);
            }
        }
        
        public static string Upward {
            get {
                return ResourceManager.GetString("Upward", resourceCulture);
            }
        }
        
        public static string UseArithmeticOnFields {
            get {
                return ResourceManager.GetString("UseArithmeticOnFields", resourceCulture);
            }
        }
        
        public static string UseArithmeticWithValue {
            get {
                return ResourceManager.GetString("UseArithmeticWithValue", resourceCulture);
            }
        }
        
        public static string UseSubclassDesignatorPropertiesToSetup {
            get {
                return ResourceManager.GetString("UseSubclassDesignatorPropertiesToSetup", resourceCulture);
            }
        }
        
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        public static string User0hasNotSufficientPriviliges {
            get {
                return ResourceManager.GetString("User0hasNotSufficientPriviliges", resourceCulture);
            }
        }
        
        public static string UserEditable {
            get {
                return ResourceManager.GetString("UserEditable", resourceCulture);
            }
        }
        
        public static string User_0_DontHaveRightsToEditThisObject {
            get {
                return ResourceManager.GetString("User_0_DontHaveRightsToEditThisObject", resourceCulture);
            }
        }
        
        public static string ValidFor_0_AppInstances {
            get {
                return ResourceManager.GetString("ValidFor_0_AppInstances", resourceCulture);
            }
        }
        
        public static string ValidFor_0_AppInstancesWith3DSupport {
            get {
                return ResourceManager.GetString("ValidFor_0_AppInstancesWith3DSupport", resourceCulture);
            }
        }
        
        public static string ValueHandling {
            get {
                return ResourceManager.GetString("ValueHandling", resourceCulture);
            }
        }
        
        public static string ValueIsTooLong {
            get {
                return ResourceManager.GetString("ValueIsTooLong", resourceCulture);
            }
        }
        
        public static string ValueMissing {
            get {
                return ResourceManager.GetString("ValueMissing", resourceCulture);
            }
        }
        
        public static string VersionReference {
            get {
                return ResourceManager.GetString("VersionReference", resourceCulture);
            }
        }
        
        public static string VersionReferences {
            get {
                return ResourceManager.GetString("VersionReferences", resourceCulture);
            }
        }
        
        public static string Version_0_Revision_1_2 {
            get {
                return ResourceManager.GetString("Version_0_Revision_1_2", resourceCulture);
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        public static string ViewMode {
            get {
                return ResourceManager.GetString("ViewMode", resourceCulture);
            }
        }
        
        public static string Visible {
            get {
                return ResourceManager.GetString("Visible", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WarningTheRemoteDatabaseServerIsNotTheSameServerTheDestinationFolderPointsTo {
            get {
                return ResourceManager.GetString("WarningTheRemoteDatabaseServerIsNotTheSameServerTheDestinationFolderPointsTo", resourceCulture);
            }
        }
        
        public static string WelcomeToTheAddDataWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheAddDataWizard", resourceCulture);
            }
        }
        
        public static string WelcomeToTheDatabaseConversionWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheDatabaseConversionWizard", resourceCulture);
            }
        }
        
        public static string WelcomeToTheExportWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheExportWizard", resourceCulture);
            }
        }
        
        public static string WelcomeToTheSummationWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheSummationWizard", resourceCulture);
            }
        }
        
        public static string Wireframe {
            get {
                return ResourceManager.GetString("Wireframe", resourceCulture);
            }
        }
        
        public static string WrongPasswordOrUsername {
            get {
                return ResourceManager.GetString("WrongPasswordOrUsername", resourceCulture);
            }
        }
        
        public static string WrongTargetLayerForTool {
            get {
                return ResourceManager.GetString("WrongTargetLayerForTool", resourceCulture);
            }
        }
        
        public static string WrongToolUsedForCreateSquare {
            get {
                return ResourceManager.GetString("WrongToolUsedForCreateSquare", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YouHaveSelectedTheLayersListedBelow_dot {
            get {
                return ResourceManager.GetString("YouHaveSelectedTheLayersListedBelow_dot", resourceCulture);
            }
        }
        
        public static string YouHaveSelectedTheTablesListedBelow_dot {
            get {
                return ResourceManager.GetString("YouHaveSelectedTheTablesListedBelow_dot", resourceCulture);
            }
        }
        
        public static string YouHaveSelectedToStoreDocumentsInDatabase {
            get {
                return ResourceManager.GetString("YouHaveSelectedToStoreDocumentsInDatabase", resourceCulture);
            }
        }
        
        public static string YouHaveSelected_aRemoteDatabaseServerButTheDestinationFolderAppearsToBe_a_LocalPath {
            get {
                return ResourceManager.GetString("YouHaveSelected_aRemoteDatabaseServerButTheDestinationFolderAppearsToBe_a_LocalPath", resourceCulture);
            }
        }
        
        public static string YouHaveToTestConnection {
            get {
                return ResourceManager.GetString("YouHaveToTestConnection", resourceCulture);
            }
        }
        
        public static string YouNeedToSelectAtLeastOneGeoObjectThatRepressentPolylinesThatWillBeMergedTo_a_Polygon {
            get {
                return ResourceManager.GetString("YouNeedToSelectAtLeastOneGeoObjectThatRepressentPolylinesThatWillBeMergedTo_a_Polygon", resourceCulture);
            }
        }
        
        public static string YouNeedToSelectAtLeastTwoGeoObjectsThatYouWantToMerge {
            get {
                return ResourceManager.GetString("YouNeedToSelectAtLeastTwoGeoObjectsThatYouWantToMerge", resourceCulture);
            }
        }
        
        public static string YouNeedToSelectGeoObjectsConnectedToTheSameObject {
            get {
                return ResourceManager.GetString("YouNeedToSelectGeoObjectsConnectedToTheSameObject", resourceCulture);
            }
        }
        
        public static string YourLicenseExpiresSoon {
            get {
                return ResourceManager.GetString("YourLicenseExpiresSoon", resourceCulture);
            }
        }
        
        public static string YourLicenseExpires_0 {
            get {
                return ResourceManager.GetString("YourLicenseExpires_0", resourceCulture);
            }
        }
        
        public static string YourSelectionHasFeaturesSelectedInMultipleLayers_SelectTwoOrMoreFeaturesFromTheSameLayerAndTryAgain {
            get {
                return ResourceManager.GetString("YourSelectionHasFeaturesSelectedInMultipleLayers_SelectTwoOrMoreFeaturesFromTheSameLayerAndTryAgain", resourceCulture);
            }
        }
        
        public static string YourZentafenLicenseDoesNotMatchTheCurrentVersion {
            get {
                return ResourceManager.GetString("YourZentafenLicenseDoesNotMatchTheCurrentVersion", resourceCulture);
            }
        }
        
        public static string YourZentafenLicenseHasExpiredAndNeedToBeRenewed {
            get {
                return ResourceManager.GetString("YourZentafenLicenseHasExpiredAndNeedToBeRenewed", resourceCulture);
            }
        }
        
        public static string Zentafen {
            get {
                return ResourceManager.GetString("Zentafen", resourceCulture);
            }
        }
        
        public static string ZentafenDeactivationKey {
            get {
                return ResourceManager.GetString("ZentafenDeactivationKey", resourceCulture);
            }
        }
        
        public static string ZentafenId {
            get {
                return ResourceManager.GetString("ZentafenId", resourceCulture);
            }
        }
        
        public static string ZentafenInstallationKeyRequest {
            get {
                return ResourceManager.GetString("ZentafenInstallationKeyRequest", resourceCulture);
            }
        }
        
        public static string ZentafenLicensing {
            get {
                return ResourceManager.GetString("ZentafenLicensing", resourceCulture);
            }
        }
        
        public static string ZentafenProjectHasBeenConverted {
            get {
                return ResourceManager.GetString("ZentafenProjectHasBeenConverted", resourceCulture);
            }
        }
        
        public static string ZentafenServerSearch {
            get {
                return ResourceManager.GetString("ZentafenServerSearch", resourceCulture);
            }
        }
        
        public static string ZipFilesFilter {
            get {
                return ResourceManager.GetString("ZipFilesFilter", resourceCulture);
            }
        }
        
        public static string ZoomToLayer {
            get {
                return ResourceManager.GetString("ZoomToLayer", resourceCulture);
            }
        }
        
        public static string ZoomToModel {
            get {
                return ResourceManager.GetString("ZoomToModel", resourceCulture);
            }
        }
        
        public static string _0New1OfTotal2 {
            get {
                return ResourceManager.GetString("_0New1OfTotal2", resourceCulture);
            }
        }
        
        public static string _0_1_IdS {
            get {
                return ResourceManager.GetString("_0_1_IdS", resourceCulture);
            }
        }
        
        public static string _0_1_Name {
            get {
                return ResourceManager.GetString("_0_1_Name", resourceCulture);
            }
        }
        
        public static string _0_1_Subclass {
            get {
                return ResourceManager.GetString("_0_1_Subclass", resourceCulture);
            }
        }
        
        public static string _0_1_wasCreated {
            get {
                return ResourceManager.GetString("_0_1_wasCreated", resourceCulture);
            }
        }
        
        public static string _0_1_wasCreatedByCloning {
            get {
                return ResourceManager.GetString("_0_1_wasCreatedByCloning", resourceCulture);
            }
        }
        
        public static string _0_1_wasDeleted {
            get {
                return ResourceManager.GetString("_0_1_wasDeleted", resourceCulture);
            }
        }
        
        public static string _0_1_wasEdited {
            get {
                return ResourceManager.GetString("_0_1_wasEdited", resourceCulture);
            }
        }
        
        public static string _0_1_wasEditedAlternative_2_wasConnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAlternative_2_wasConnected", resourceCulture);
            }
        }
        
        public static string _0_1_wasEditedAlternative_2_wasDisconnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAlternative_2_wasDisconnected", resourceCulture);
            }
        }
        
        public static string _0_1_wasEditedAttributeOrderWasModified {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAttributeOrderWasModified", resourceCulture);
            }
        }
        
        public static string _0_1_wasEditedAttribute_2_wasConnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAttribute_2_wasConnected", resourceCulture);
            }
        }
        
        public static string _0_1_wasEditedAttribute_2_wasDisconnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAttribute_2_wasDisconnected", resourceCulture);
            }
        }
        
        public static string _0_1_wasEditedGeoObject_2_wasConnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedGeoObject_2_wasConnected", resourceCulture);
            }
        }
        
        public static string _0_1_wasEditedGeoObject_2_wasDisconnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedGeoObject_2_wasDisconnected", resourceCulture);
            }
        }
        
        public static string _0_1_wasEditedOrderWasModified {
            get {
                return ResourceManager.GetString("_0_1_wasEditedOrderWasModified", resourceCulture);
            }
        }
        
        public static string _0_Edited {
            get {
                return ResourceManager.GetString("_0_Edited", resourceCulture);
            }
        }
        
        public static string _0_EditedBinaryValue {
            get {
                return ResourceManager.GetString("_0_EditedBinaryValue", resourceCulture);
            }
        }
        
        public static string _0_EditedByImportOf_1 {
            get {
                return ResourceManager.GetString("_0_EditedByImportOf_1", resourceCulture);
            }
        }
        
        public static string _0_EditedLongTextValue {
            get {
                return ResourceManager.GetString("_0_EditedLongTextValue", resourceCulture);
            }
        }
        
        public static string _0_FieldsSelected {
            get {
                return ResourceManager.GetString("_0_FieldsSelected", resourceCulture);
            }
        }
        
        public static string _0_InvalidRoot {
            get {
                return ResourceManager.GetString("_0_InvalidRoot", resourceCulture);
            }
        }
        
        public static string _0_IsNotAValidImageFile {
            get {
                return ResourceManager.GetString("_0_IsNotAValidImageFile", resourceCulture);
            }
        }
        
        public static string _0_ObjectsFoundForSummation {
            get {
                return ResourceManager.GetString("_0_ObjectsFoundForSummation", resourceCulture);
            }
        }
        
        public static string _0_ObjectsSelected {
            get {
                return ResourceManager.GetString("_0_ObjectsSelected", resourceCulture);
            }
        }
        
        public static string _0_PleaseTryAgainLater {
            get {
                return ResourceManager.GetString("_0_PleaseTryAgainLater", resourceCulture);
            }
        }
        
        public static string _0_RemovedNewSubClass_BinaryValue {
            get {
                return ResourceManager.GetString("_0_RemovedNewSubClass_BinaryValue", resourceCulture);
            }
        }
        
        public static string _0_RemovedNewSubClass_LongTextValue {
            get {
                return ResourceManager.GetString("_0_RemovedNewSubClass_LongTextValue", resourceCulture);
            }
        }
        
        public static string _0_RemovedNewSubClass_Value_1 {
            get {
                return ResourceManager.GetString("_0_RemovedNewSubClass_Value_1", resourceCulture);
            }
        }
        
        public static string _0_Removed_BinaryValue {
            get {
                return ResourceManager.GetString("_0_Removed_BinaryValue", resourceCulture);
            }
        }
        
        public static string _0_Removed_LongTextValue {
            get {
                return ResourceManager.GetString("_0_Removed_LongTextValue", resourceCulture);
            }
        }
        
        public static string _0_Removed_Value_1 {
            get {
                return ResourceManager.GetString("_0_Removed_Value_1", resourceCulture);
            }
        }
        
        public static string _0_featuresFound {
            get {
                return ResourceManager.GetString("_0_featuresFound", resourceCulture);
            }
        }
        
        public static string _0_objects {
            get {
                return ResourceManager.GetString("_0_objects", resourceCulture);
            }
        }
        
        public static string _0_objectsFound {
            get {
                return ResourceManager.GetString("_0_objectsFound", resourceCulture);
            }
        }
        
        public static string _0_objectsFoundIn_1_levels {
            get {
                return ResourceManager.GetString("_0_objectsFoundIn_1_levels", resourceCulture);
            }
        }
        
        public static string _0_of_1 {
            get {
                return ResourceManager.GetString("_0_of_1", resourceCulture);
            }
        }
        
        public static string _0_of_1_tilesProcessed {
            get {
                return ResourceManager.GetString("_0_of_1_tilesProcessed", resourceCulture);
            }
        }
        
        public static string _0_page_1_of_2 {
            get {
                return ResourceManager.GetString("_0_page_1_of_2", resourceCulture);
            }
        }
        
        public static string _0_points {
            get {
                return ResourceManager.GetString("_0_points", resourceCulture);
            }
        }
        
        public static string _0_rowsIn_1_seconds {
            get {
                return ResourceManager.GetString("_0_rowsIn_1_seconds", resourceCulture);
            }
        }
        
        public static string _0_selected_of_1 {
            get {
                return ResourceManager.GetString("_0_selected_of_1", resourceCulture);
            }
        }
        
        public static string _0_uniqueValuesInSeletedColumn {
            get {
                return ResourceManager.GetString("_0_uniqueValuesInSeletedColumn", resourceCulture);
            }
        }
        
        public static string _3DLayers {
            get {
                return ResourceManager.GetString("_3DLayers", resourceCulture);
            }
        }
        
        public static string _3DModels {
            get {
                return ResourceManager.GetString("_3DModels", resourceCulture);
            }
        }
        
        public static string _3DScene {
            get {
                return ResourceManager.GetString("_3DScene", resourceCulture);
            }
        }
        
        public static string _in {
            get {
                return ResourceManager.GetString("_in", resourceCulture);
            }
        }
    }
}
