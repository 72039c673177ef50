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
        
        /// <summary>
        ///   Looks up a localized string similar to A critical exception shut down {0}.
        /// </summary>
        public static string ACriticalExceptionShutDown_0 {
            get {
                return ResourceManager.GetString("ACriticalExceptionShutDown_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A field with the specified alias already exist.
        /// </summary>
        public static string AFieldWithTheSpecifiedAliasAlreadyExist {
            get {
                return ResourceManager.GetString("AFieldWithTheSpecifiedAliasAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A field with the specified name already exist.
        /// </summary>
        public static string AFieldWithTheSpecifiedNameAlreadyExist {
            get {
                return ResourceManager.GetString("AFieldWithTheSpecifiedNameAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A grouded layer names {0} with {1} layers will be created with table named {2}.
        /// </summary>
        public static string AGroudedLayerNames_0_With_1_layersWillBeCreatedWithTableNamed_2 {
            get {
                return ResourceManager.GetString("AGroudedLayerNames_0_With_1_layersWillBeCreatedWithTableNamed_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About {0}.
        /// </summary>
        public static string About_0 {
            get {
                return ResourceManager.GetString("About_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate georeferencing.
        /// </summary>
        public static string ActivateGeoreferencing {
            get {
                return ResourceManager.GetString("ActivateGeoreferencing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active table layer.
        /// </summary>
        public static string ActiveTableLayer {
            get {
                return ResourceManager.GetString("ActiveTableLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add data.
        /// </summary>
        public static string AddData {
            get {
                return ResourceManager.GetString("AddData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add data wizard.
        /// </summary>
        public static string AddDataWizard {
            get {
                return ResourceManager.GetString("AddDataWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Intrasis table.
        /// </summary>
        public static string AddIntrasisTable {
            get {
                return ResourceManager.GetString("AddIntrasisTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add layer.
        /// </summary>
        public static string AddLayer {
            get {
                return ResourceManager.GetString("AddLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add table.
        /// </summary>
        public static string AddTable {
            get {
                return ResourceManager.GetString("AddTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add table to edit view.
        /// </summary>
        public static string AddTableToEditView {
            get {
                return ResourceManager.GetString("AddTableToEditView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to edit view.
        /// </summary>
        public static string AddToEditView {
            get {
                return ResourceManager.GetString("AddToEditView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to GIS view....
        /// </summary>
        public static string AddToGISView_dots {
            get {
                return ResourceManager.GetString("AddToGISView_dots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to new graph view.
        /// </summary>
        public static string AddToNewGraphView {
            get {
                return ResourceManager.GetString("AddToNewGraphView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to selection folder.
        /// </summary>
        public static string AddToSelectionFolder {
            get {
                return ResourceManager.GetString("AddToSelectionFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Zentafen layer.
        /// </summary>
        public static string AddZentafenLayer {
            get {
                return ResourceManager.GetString("AddZentafenLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add {0} to new graph view.
        /// </summary>
        public static string Add_0_toNewGraphView {
            get {
                return ResourceManager.GetString("Add_0_toNewGraphView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administrator.
        /// </summary>
        public static string Administrator {
            get {
                return ResourceManager.GetString("Administrator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After class.
        /// </summary>
        public static string AfterClass {
            get {
                return ResourceManager.GetString("AfterClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After class attributes.
        /// </summary>
        public static string AfterClassAttributes {
            get {
                return ResourceManager.GetString("AfterClassAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After name.
        /// </summary>
        public static string AfterName {
            get {
                return ResourceManager.GetString("AfterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;All classes&gt;.
        /// </summary>
        public static string AllClasses_bracketed {
            get {
                return ResourceManager.GetString("AllClasses_bracketed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All geo object types are already connected.
        /// </summary>
        public static string AllGeoObjectTypesAreAlreadyConnected {
            get {
                return ResourceManager.GetString("AllGeoObjectTypesAreAlreadyConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All layers visible.
        /// </summary>
        public static string AllLayersVisible {
            get {
                return ResourceManager.GetString("AllLayersVisible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All licenses on this machine are currently taken.
        /// </summary>
        public static string AllLicensesOnThisMachineAreCurrentlyTaken {
            get {
                return ResourceManager.GetString("AllLicensesOnThisMachineAreCurrentlyTaken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;All relation types&gt;.
        /// </summary>
        public static string AllRelationTypes_bracketed {
            get {
                return ResourceManager.GetString("AllRelationTypes_bracketed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;All relations&gt;.
        /// </summary>
        public static string AllRelations_bracketed {
            get {
                return ResourceManager.GetString("AllRelations_bracketed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;All subclasses&gt;.
        /// </summary>
        public static string AllSubclasses_bracketed {
            get {
                return ResourceManager.GetString("AllSubclasses_bracketed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;All&gt;.
        /// </summary>
        public static string All_Bracketed {
            get {
                return ResourceManager.GetString("All_Bracketed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow.
        /// </summary>
        public static string Allow {
            get {
                return ResourceManager.GetString("Allow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow null value.
        /// </summary>
        public static string AllowNullValue {
            get {
                return ResourceManager.GetString("AllowNullValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow user value.
        /// </summary>
        public static string AllowUserValue {
            get {
                return ResourceManager.GetString("AllowUserValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Already exist in the list.
        /// </summary>
        public static string AlreadyExistInTheList {
            get {
                return ResourceManager.GetString("AlreadyExistInTheList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternative.
        /// </summary>
        public static string Alternative {
            get {
                return ResourceManager.GetString("Alternative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternatives.
        /// </summary>
        public static string Alternatives {
            get {
                return ResourceManager.GetString("Alternatives", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured when sending mail {0}.
        /// </summary>
        public static string AnErrorOccuredWhenSendingMail_0 {
            get {
                return ResourceManager.GetString("AnErrorOccuredWhenSendingMail_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured when viewing document {0}.
        /// </summary>
        public static string AnErrorOccuredWhenViewingDocument_0 {
            get {
                return ResourceManager.GetString("AnErrorOccuredWhenViewingDocument_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An object was not found.
        /// </summary>
        public static string AnObjectWasNotFound {
            get {
                return ResourceManager.GetString("AnObjectWasNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure delete field {0} and all content.
        /// </summary>
        public static string AreYouSureDeleteField_0_AndAllContent {
            get {
                return ResourceManager.GetString("AreYouSureDeleteField_0_AndAllContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to delete object {0} from the database.
        /// </summary>
        public static string AreYouSureThatYouWantToDeleteObject_FromTheDatabase {
            get {
                return ResourceManager.GetString("AreYouSureThatYouWantToDeleteObject_FromTheDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area.
        /// </summary>
        public static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute.
        /// </summary>
        public static string Attribute {
            get {
                return ResourceManager.GetString("Attribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute connections.
        /// </summary>
        public static string AttributeConnections {
            get {
                return ResourceManager.GetString("AttributeConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute data will not be imported for class.
        /// </summary>
        public static string AttributeDataWillNotBeImportedForClass {
            get {
                return ResourceManager.GetString("AttributeDataWillNotBeImportedForClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute data will not be imported for subclass.
        /// </summary>
        public static string AttributeDataWillNotBeImportedForSubclass {
            get {
                return ResourceManager.GetString("AttributeDataWillNotBeImportedForSubclass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute file name missing.
        /// </summary>
        public static string AttributeFileNameMissing {
            get {
                return ResourceManager.GetString("AttributeFileNameMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute order.
        /// </summary>
        public static string AttributeOrder {
            get {
                return ResourceManager.GetString("AttributeOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute order is not valid try conform.
        /// </summary>
        public static string AttributeOrderIsNotValidTryConform {
            get {
                return ResourceManager.GetString("AttributeOrderIsNotValidTryConform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute path missing.
        /// </summary>
        public static string AttributePathMissing {
            get {
                return ResourceManager.GetString("AttributePathMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute summations.
        /// </summary>
        public static string AttributeSummations {
            get {
                return ResourceManager.GetString("AttributeSummations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute value {0} is not a valid alternative for attribute {1}.
        /// </summary>
        public static string AttributeValue_0_IsNotAValidAlternativeForAttribute_1_ {
            get {
                return ResourceManager.GetString("AttributeValue_0_IsNotAValidAlternativeForAttribute_1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute value {0} too long for attribute {1}.
        /// </summary>
        public static string AttributeValue_0_TooLongForAttribute_1_ {
            get {
                return ResourceManager.GetString("AttributeValue_0_TooLongForAttribute_1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attributes.
        /// </summary>
        public static string Attributes {
            get {
                return ResourceManager.GetString("Attributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autogenerated definition for relation type def.
        /// </summary>
        public static string AutogeneratedDefinitionForRelationTypeDef {
            get {
                return ResourceManager.GetString("AutogeneratedDefinitionForRelationTypeDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autogenerated definition for symbol def.
        /// </summary>
        public static string AutogeneratedDefinitionForSymbolDef {
            get {
                return ResourceManager.GetString("AutogeneratedDefinitionForSymbolDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BLOB.
        /// </summary>
        public static string BLOBPublicName {
            get {
                return ResourceManager.GetString("BLOBPublicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background layers.
        /// </summary>
        public static string BackgroundLayers {
            get {
                return ResourceManager.GetString("BackgroundLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup.
        /// </summary>
        public static string Backup {
            get {
                return ResourceManager.GetString("Backup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup created ({0}) ({1}).
        /// </summary>
        public static string BackupCreated {
            get {
                return ResourceManager.GetString("BackupCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup does not contain backup ({0}).
        /// </summary>
        public static string BackupDoesNotContainBackup {
            get {
                return ResourceManager.GetString("BackupDoesNotContainBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup does not contain idf ({0}).
        /// </summary>
        public static string BackupDoesNotContainIdf {
            get {
                return ResourceManager.GetString("BackupDoesNotContainIdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup failed.
        /// </summary>
        public static string BackupFailed {
            get {
                return ResourceManager.GetString("BackupFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup of {0}.
        /// </summary>
        public static string BackupOf_0 {
            get {
                return ResourceManager.GetString("BackupOf_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base layer.
        /// </summary>
        public static string BaseLayer {
            get {
                return ResourceManager.GetString("BaseLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base table.
        /// </summary>
        public static string BaseTable {
            get {
                return ResourceManager.GetString("BaseTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before name.
        /// </summary>
        public static string BeforeName {
            get {
                return ResourceManager.GetString("BeforeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blob exists.
        /// </summary>
        public static string BlobExists {
            get {
                return ResourceManager.GetString("BlobExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Boolean.
        /// </summary>
        public static string BooleanPublicName {
            get {
                return ResourceManager.GetString("BooleanPublicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom.
        /// </summary>
        public static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Broken data source.
        /// </summary>
        public static string BrokenDataSource {
            get {
                return ResourceManager.GetString("BrokenDataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Broken data source filename {0}.
        /// </summary>
        public static string BrokenDataSource_Filename_0 {
            get {
                return ResourceManager.GetString("BrokenDataSource_Filename_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse.
        /// </summary>
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse {0}.
        /// </summary>
        public static string Browse_0 {
            get {
                return ResourceManager.GetString("Browse_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build squares.
        /// </summary>
        public static string BuildSquares {
            get {
                return ResourceManager.GetString("BuildSquares", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Building geo objects for all {0} squares.
        /// </summary>
        public static string BuildingGeoObjectsForAll_0_Squares {
            get {
                return ResourceManager.GetString("BuildingGeoObjectsForAll_0_Squares", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Building graph....
        /// </summary>
        public static string BuildingGraphDots {
            get {
                return ResourceManager.GetString("BuildingGraphDots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can add subclasses.
        /// </summary>
        public static string CanAddSubclasses {
            get {
                return ResourceManager.GetString("CanAddSubclasses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot remove alternative.
        /// </summary>
        public static string CannotRemoveAlternative {
            get {
                return ResourceManager.GetString("CannotRemoveAlternative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot start database administrator.
        /// </summary>
        public static string CannotStartDatabaseAdministratorNewLine {
            get {
                return ResourceManager.GetString("CannotStartDatabaseAdministratorNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change class order.
        /// </summary>
        public static string ChangeClassOrder {
            get {
                return ResourceManager.GetString("ChangeClassOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change order.
        /// </summary>
        public static string ChangeOrder {
            get {
                return ResourceManager.GetString("ChangeOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change related object.
        /// </summary>
        public static string ChangeRelatedObject {
            get {
                return ResourceManager.GetString("ChangeRelatedObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change related object dialog.
        /// </summary>
        public static string ChangeRelatedObjectDialog {
            get {
                return ResourceManager.GetString("ChangeRelatedObjectDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changes have been made cannot be saved.
        /// </summary>
        public static string ChangesHaveBeenMadeCannotBeSaved {
            get {
                return ResourceManager.GetString("ChangesHaveBeenMadeCannotBeSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Character symbol.
        /// </summary>
        public static string CharacterSymbol {
            get {
                return ResourceManager.GetString("CharacterSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Child not existing.
        /// </summary>
        public static string ChildNotExisting {
            get {
                return ResourceManager.GetString("ChildNotExisting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Child relations wizard.
        /// </summary>
        public static string ChildRelationsWizard {
            get {
                return ResourceManager.GetString("ChildRelationsWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Child relations wizard description.
        /// </summary>
        public static string ChildRelationsWizardDescription {
            get {
                return ResourceManager.GetString("ChildRelationsWizardDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Child text.
        /// </summary>
        public static string ChildText {
            get {
                return ResourceManager.GetString("ChildText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a filebased geodatabase.
        /// </summary>
        public static string ChooseAFilebasedGeodatabase {
            get {
                return ResourceManager.GetString("ChooseAFilebasedGeodatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose which type of file to import.
        /// </summary>
        public static string ChooseWhichTypeOfFileToImport {
            get {
                return ResourceManager.GetString("ChooseWhichTypeOfFileToImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class.
        /// </summary>
        public static string Class {
            get {
                return ResourceManager.GetString("Class", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class cannot store blob.
        /// </summary>
        public static string ClassCannotStoreBlob {
            get {
                return ResourceManager.GetString("ClassCannotStoreBlob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class code is missing.
        /// </summary>
        public static string ClassCodeIsMissing {
            get {
                return ResourceManager.GetString("ClassCodeIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class code missmatch {0}.
        /// </summary>
        public static string ClassCodeMissmatch_0 {
            get {
                return ResourceManager.GetString("ClassCodeMissmatch_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class connections.
        /// </summary>
        public static string ClassConnections {
            get {
                return ResourceManager.GetString("ClassConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class connections relations.
        /// </summary>
        public static string ClassConnectionsRelations {
            get {
                return ResourceManager.GetString("ClassConnectionsRelations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class with code {0} does not exist.
        /// </summary>
        public static string ClassWithCode_0_DoesNotExist {
            get {
                return ResourceManager.GetString("ClassWithCode_0_DoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class {0}.
        /// </summary>
        public static string Class_0 {
            get {
                return ResourceManager.GetString("Class_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes.
        /// </summary>
        public static string Classes {
            get {
                return ResourceManager.GetString("Classes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear selected features.
        /// </summary>
        public static string ClearSelectedFeatures {
            get {
                return ResourceManager.GetString("ClearSelectedFeatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clone.
        /// </summary>
        public static string Clone {
            get {
                return ResourceManager.GetString("Clone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clone geo object.
        /// </summary>
        public static string CloneGeoObject {
            get {
                return ResourceManager.GetString("CloneGeoObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clone objects not valid selection.
        /// </summary>
        public static string CloneObjectsNotValidSelection {
            get {
                return ResourceManager.GetString("CloneObjectsNotValidSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clone of {0}.
        /// </summary>
        public static string CloneOf_0 {
            get {
                return ResourceManager.GetString("CloneOf_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close edit view to perform an update.
        /// </summary>
        public static string CloseEditViewToPerformAnUpdate {
            get {
                return ResourceManager.GetString("CloseEditViewToPerformAnUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code.
        /// </summary>
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code already in use for symbol {0}.
        /// </summary>
        public static string CodeAlreadyInUseForSymbol_0 {
            get {
                return ResourceManager.GetString("CodeAlreadyInUseForSymbol_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collapse.
        /// </summary>
        public static string Collapse {
            get {
                return ResourceManager.GetString("Collapse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colour.
        /// </summary>
        public static string Colour {
            get {
                return ResourceManager.GetString("Colour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column statistics.
        /// </summary>
        public static string ColumnStatistics {
            get {
                return ResourceManager.GetString("ColumnStatistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column statistics for {0}.
        /// </summary>
        public static string ColumnStatisticsFor_0 {
            get {
                return ResourceManager.GetString("ColumnStatisticsFor_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communications port is used by another application.
        /// </summary>
        public static string CommunicationsPortIsUsedByAnotherApplication {
            get {
                return ResourceManager.GetString("CommunicationsPortIsUsedByAnotherApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communications port open please attach or turn on the GP sdevice.
        /// </summary>
        public static string CommunicationsPortOpen_PleaseAttachOrTurnOnTheGPSdevice {
            get {
                return ResourceManager.GetString("CommunicationsPortOpen_PleaseAttachOrTurnOnTheGPSdevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compiling surve codes.
        /// </summary>
        public static string CompilingSurveCodes {
            get {
                return ResourceManager.GetString("CompilingSurveCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Complete import file information.
        /// </summary>
        public static string CompleteImportFileInformation {
            get {
                return ResourceManager.GetString("CompleteImportFileInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completing export.
        /// </summary>
        public static string CompletingExport {
            get {
                return ResourceManager.GetString("CompletingExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completing the add data wizard.
        /// </summary>
        public static string CompletingTheAddDataWizard {
            get {
                return ResourceManager.GetString("CompletingTheAddDataWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completing the repair layer wizard.
        /// </summary>
        public static string CompletingTheRepairLayerWizard {
            get {
                return ResourceManager.GetString("CompletingTheRepairLayerWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect attribute.
        /// </summary>
        public static string ConnectAttribute {
            get {
                return ResourceManager.GetString("ConnectAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect fields.
        /// </summary>
        public static string ConnectFields {
            get {
                return ResourceManager.GetString("ConnectFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect geo object type.
        /// </summary>
        public static string ConnectGeoObjectType {
            get {
                return ResourceManager.GetString("ConnectGeoObjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect to database.
        /// </summary>
        public static string ConnectToDatabase {
            get {
                return ResourceManager.GetString("ConnectToDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect to existing objects.
        /// </summary>
        public static string ConnectToExistingObjects {
            get {
                return ResourceManager.GetString("ConnectToExistingObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to {0} PostgreSQL version {1}.
        /// </summary>
        public static string ConnectedTo_0_PostgreSQL_Version_1 {
            get {
                return ResourceManager.GetString("ConnectedTo_0_PostgreSQL_Version_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting to the server.
        /// </summary>
        public static string ConnectingToTheServer {
            get {
                return ResourceManager.GetString("ConnectingToTheServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting to {0}.
        /// </summary>
        public static string ConnectingTo_0 {
            get {
                return ResourceManager.GetString("ConnectingTo_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection error.
        /// </summary>
        public static string ConnectionError {
            get {
                return ResourceManager.GetString("ConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection error {0}.
        /// </summary>
        public static string ConnectionError_0 {
            get {
                return ResourceManager.GetString("ConnectionError_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection successful receiving data.
        /// </summary>
        public static string ConnectionSuccessful_ReceivingData {
            get {
                return ResourceManager.GetString("ConnectionSuccessful_ReceivingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection successful no signal receiving data.
        /// </summary>
        public static string ConnectionSuccessful_noSignal_ReceivingData {
            get {
                return ResourceManager.GetString("ConnectionSuccessful_noSignal_ReceivingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection successful poor signal receiving data.
        /// </summary>
        public static string ConnectionSuccessful_poorSignal_ReceivingData {
            get {
                return ResourceManager.GetString("ConnectionSuccessful_poorSignal_ReceivingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert.
        /// </summary>
        public static string Convert {
            get {
                return ResourceManager.GetString("Convert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert labels to graphics.
        /// </summary>
        public static string ConvertLabelsToGraphics {
            get {
                return ResourceManager.GetString("ConvertLabelsToGraphics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert multipoint to points.
        /// </summary>
        public static string ConvertMultipointToPoints {
            get {
                return ResourceManager.GetString("ConvertMultipointToPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert object not valid selection.
        /// </summary>
        public static string ConvertObjectNotValidSelection {
            get {
                return ResourceManager.GetString("ConvertObjectNotValidSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Converter progress log.
        /// </summary>
        public static string ConverterProgressLog {
            get {
                return ResourceManager.GetString("ConverterProgressLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate missing.
        /// </summary>
        public static string CoordinateMissing {
            get {
                return ResourceManager.GetString("CoordinateMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate system missmatch.
        /// </summary>
        public static string CoordinateSystemMissmatch {
            get {
                return ResourceManager.GetString("CoordinateSystemMissmatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate system:.
        /// </summary>
        public static string CoordinateSystem_colon {
            get {
                return ResourceManager.GetString("CoordinateSystem_colon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinates not within limit.
        /// </summary>
        public static string CoordinatesNotWithinLimit {
            get {
                return ResourceManager.GetString("CoordinatesNotWithinLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy layer.
        /// </summary>
        public static string CopyLayer {
            get {
                return ResourceManager.GetString("CopyLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy of {0}.
        /// </summary>
        public static string CopyOf_0 {
            get {
                return ResourceManager.GetString("CopyOf_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corrupt backup file ({0}).
        /// </summary>
        public static string CorruptBackupFile {
            get {
                return ResourceManager.GetString("CorruptBackupFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not copy this layer the current layer type is not supported.
        /// </summary>
        public static string CouldNotCopyThisLayer_TheCurrentLayerTypeIsNotSupported {
            get {
                return ResourceManager.GetString("CouldNotCopyThisLayer_TheCurrentLayerTypeIsNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not find class allowing geo objects of type raster.
        /// </summary>
        public static string CouldNotFindClassAllowingGeoObjectsOfTypeRaster {
            get {
                return ResourceManager.GetString("CouldNotFindClassAllowingGeoObjectsOfTypeRaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not find definition with name reserved id.
        /// </summary>
        public static string CouldNotFindDefinitionWithName__ReservedId {
            get {
                return ResourceManager.GetString("CouldNotFindDefinitionWithName__ReservedId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not find definition with name reserved measure id.
        /// </summary>
        public static string CouldNotFindDefinitionWithName__ReservedMeasureId {
            get {
                return ResourceManager.GetString("CouldNotFindDefinitionWithName__ReservedMeasureId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not locate database remove reference.
        /// </summary>
        public static string CouldNotLocateDatabaseRemoveReference {
            get {
                return ResourceManager.GetString("CouldNotLocateDatabaseRemoveReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count of child {0} relations.
        /// </summary>
        public static string CountOfChild_0_relations {
            get {
                return ResourceManager.GetString("CountOfChild_0_relations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count of geo objects.
        /// </summary>
        public static string CountOfGeoObjects {
            get {
                return ResourceManager.GetString("CountOfGeoObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count of parent {0} relations.
        /// </summary>
        public static string CountOfParent_0_relations {
            get {
                return ResourceManager.GetString("CountOfParent_0_relations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count_GeoObj.
        /// </summary>
        public static string Count_GeoObj {
            get {
                return ResourceManager.GetString("Count_GeoObj", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Counter.
        /// </summary>
        public static string CounterPublicName {
            get {
                return ResourceManager.GetString("CounterPublicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create backup of {0}.
        /// </summary>
        public static string CreateBackupOf_0 {
            get {
                return ResourceManager.GetString("CreateBackupOf_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create database event text.
        /// </summary>
        public static string CreateDatabase_EventText {
            get {
                return ResourceManager.GetString("CreateDatabase_EventText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create donut.
        /// </summary>
        public static string CreateDonut {
            get {
                return ResourceManager.GetString("CreateDonut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create donut not valid selection.
        /// </summary>
        public static string CreateDonutNotValidSelection {
            get {
                return ResourceManager.GetString("CreateDonutNotValidSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create from GPS.
        /// </summary>
        public static string CreateFromGPS {
            get {
                return ResourceManager.GetString("CreateFromGPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create layout.
        /// </summary>
        public static string CreateLayout {
            get {
                return ResourceManager.GetString("CreateLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new objects.
        /// </summary>
        public static string CreateNewObjects {
            get {
                return ResourceManager.GetString("CreateNewObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create object dialog.
        /// </summary>
        public static string CreateObjectDialog {
            get {
                return ResourceManager.GetString("CreateObjectDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create object in db ({0}).
        /// </summary>
        public static string CreateObjectInDb {
            get {
                return ResourceManager.GetString("CreateObjectInDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create square.
        /// </summary>
        public static string CreateSquare {
            get {
                return ResourceManager.GetString("CreateSquare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created by.
        /// </summary>
        public static string CreatedBy {
            get {
                return ResourceManager.GetString("CreatedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created by child relations wizard.
        /// </summary>
        public static string CreatedByChildRelationsWizard {
            get {
                return ResourceManager.GetString("CreatedByChildRelationsWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created by summation wizard.
        /// </summary>
        public static string CreatedBySummationWizard {
            get {
                return ResourceManager.GetString("CreatedBySummationWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created {0} by {1}.
        /// </summary>
        public static string Created_0_By_1 {
            get {
                return ResourceManager.GetString("Created_0_By_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating backup.
        /// </summary>
        public static string CreatingBackup {
            get {
                return ResourceManager.GetString("CreatingBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating objects for layers.
        /// </summary>
        public static string CreatingObjectsForLayers {
            get {
                return ResourceManager.GetString("CreatingObjectsForLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating squares for grids.
        /// </summary>
        public static string CreatingSquaresForGrids {
            get {
                return ResourceManager.GetString("CreatingSquaresForGrids", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creation date.
        /// </summary>
        public static string CreationDate {
            get {
                return ResourceManager.GetString("CreationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creator.
        /// </summary>
        public static string Creator {
            get {
                return ResourceManager.GetString("Creator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Critical exception.
        /// </summary>
        public static string CriticalException {
            get {
                return ResourceManager.GetString("CriticalException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current cells does not contain any values.
        /// </summary>
        public static string CurrentCellsDoesNotContainAnyValues {
            get {
                return ResourceManager.GetString("CurrentCellsDoesNotContainAnyValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current database {0}.
        /// </summary>
        public static string CurrentDatabase_0 {
            get {
                return ResourceManager.GetString("CurrentDatabase_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current modifications will not be saved.
        /// </summary>
        public static string CurrentModificationsWillNotBeSaved {
            get {
                return ResourceManager.GetString("CurrentModificationsWillNotBeSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current object does not support multi points.
        /// </summary>
        public static string CurrentObjectDoesNotSupportMultiPoints {
            get {
                return ResourceManager.GetString("CurrentObjectDoesNotSupportMultiPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current object does not support points.
        /// </summary>
        public static string CurrentObjectDoesNotSupportPoints {
            get {
                return ResourceManager.GetString("CurrentObjectDoesNotSupportPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current project has unsaved changes.
        /// </summary>
        public static string CurrentProjectHasUnsavedChanges {
            get {
                return ResourceManager.GetString("CurrentProjectHasUnsavedChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database.
        /// </summary>
        public static string Database {
            get {
                return ResourceManager.GetString("Database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database admin.
        /// </summary>
        public static string DatabaseAdmin {
            get {
                return ResourceManager.GetString("DatabaseAdmin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database admin logged in as {0}.
        /// </summary>
        public static string DatabaseAdminLoggedInAs_0 {
            get {
                return ResourceManager.GetString("DatabaseAdminLoggedInAs_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database already exist.
        /// </summary>
        public static string DatabaseAlreadyExist {
            get {
                return ResourceManager.GetString("DatabaseAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database connection is failing.
        /// </summary>
        public static string DatabaseConnectionIsFailing {
            get {
                return ResourceManager.GetString("DatabaseConnectionIsFailing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database connection verification failed.
        /// </summary>
        public static string DatabaseConnectionVerificationFailed {
            get {
                return ResourceManager.GetString("DatabaseConnectionVerificationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database layers.
        /// </summary>
        public static string DatabaseLayers {
            get {
                return ResourceManager.GetString("DatabaseLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database not found.
        /// </summary>
        public static string DatabaseNotFound {
            get {
                return ResourceManager.GetString("DatabaseNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database restored.
        /// </summary>
        public static string DatabaseRestored {
            get {
                return ResourceManager.GetString("DatabaseRestored", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database version {0}.
        /// </summary>
        public static string DatabaseVersion_0 {
            get {
                return ResourceManager.GetString("DatabaseVersion_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database view.
        /// </summary>
        public static string DatabaseView {
            get {
                return ResourceManager.GetString("DatabaseView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database view {0}.
        /// </summary>
        public static string DatabaseView_0 {
            get {
                return ResourceManager.GetString("DatabaseView_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database {0} already exist in PostgreSQL server.
        /// </summary>
        public static string Database_0_AlreadyExistInPostgreSQLServer {
            get {
                return ResourceManager.GetString("Database_0_AlreadyExistInPostgreSQLServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I understand.
        /// </summary>
        public static string IUnderstand {
            get {
                return ResourceManager.GetString("IUnderstand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identifying Zentafen databases.
        /// </summary>
        public static string IdentifyingZentafenDatabases {
            get {
                return ResourceManager.GetString("IdentifyingZentafenDatabases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identifying Zentafen databases on PostgreSQL server.
        /// </summary>
        public static string IdentifyingZentafenDatabasesOnPostgreSQLServer {
            get {
                return ResourceManager.GetString("IdentifyingZentafenDatabasesOnPostgreSQLServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intrasis relation graph {0}.
        /// </summary>
        public static string IntrasisRelationGraph_0 {
            get {
                return ResourceManager.GetString("IntrasisRelationGraph_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid database {0} class with meta id {1} share the same sub class designator attribute with meta id {2}.
        /// </summary>
        public static string InvalidDatabase_0_ClassWithMetaId_1_ShareTheSameSubClassDesignatorAttributeWithMetaId_2 {
            get {
                return ResourceManager.GetString("InvalidDatabase_0_ClassWithMetaId_1_ShareTheSameSubClassDesignatorAttributeWithMetaId_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid GIS layer.
        /// </summary>
        public static string InvalidGISLayer {
            get {
                return ResourceManager.GetString("InvalidGISLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid geometry type multi polygon found for object {0} this must be fixed before changes can be saved.
        /// </summary>
        public static string InvalidGeometryTypeMultiPolygonFoundForObject_0_ThisMustBeFixedBeforeChangesCanBeSaved {
            get {
                return ResourceManager.GetString("InvalidGeometryTypeMultiPolygonFoundForObject_0_ThisMustBeFixedBeforeChangesCanBeSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid scale.
        /// </summary>
        public static string InvalidScale {
            get {
                return ResourceManager.GetString("InvalidScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid username or password.
        /// </summary>
        public static string InvalidUsernameOrPassword {
            get {
                return ResourceManager.GetString("InvalidUsernameOrPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value.
        /// </summary>
        public static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen project files (*.ipf)|*.ipf|All files (*.*)|*.*.
        /// </summary>
        public static string IpfFileFilter {
            get {
                return ResourceManager.GetString("IpfFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen SQL Server site files (*.isf)|*.isf|All files (*.*)|*.*.
        /// </summary>
        public static string IsfFileFilter {
            get {
                return ResourceManager.GetString("IsfFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is recommended tosave license key to file.
        /// </summary>
        public static string ItIsRecommendedTosaveLicenseKeyToFile {
            get {
                return ResourceManager.GetString("ItIsRecommendedTosaveLicenseKeyToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  (join) .
        /// </summary>
        public static string JoinBracket {
            get {
                return ResourceManager.GetString("JoinBracket", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join of {0} and {1} on {2} and {3}.
        /// </summary>
        public static string JoinOf_0_and_1_on_2_and_3 {
            get {
                return ResourceManager.GetString("JoinOf_0_and_1_on_2_and_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join two fields.
        /// </summary>
        public static string JoinTwoFields {
            get {
                return ResourceManager.GetString("JoinTwoFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key.
        /// </summary>
        public static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last edited.
        /// </summary>
        public static string LastEdited {
            get {
                return ResourceManager.GetString("LastEdited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last edited by.
        /// </summary>
        public static string LastEditedBy {
            get {
                return ResourceManager.GetString("LastEditedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last edited {0} by {1}.
        /// </summary>
        public static string LastEdited_0_By_1 {
            get {
                return ResourceManager.GetString("LastEdited_0_By_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer name already exist.
        /// </summary>
        public static string LayerNameAlreadyExist {
            get {
                return ResourceManager.GetString("LayerNameAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer name exist in this list.
        /// </summary>
        public static string LayerNameExistInThisList {
            get {
                return ResourceManager.GetString("LayerNameExistInThisList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer properties.
        /// </summary>
        public static string LayerProperties {
            get {
                return ResourceManager.GetString("LayerProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer {0} has invalid path {1}.
        /// </summary>
        public static string Layer_0_hasInvalidPath_1 {
            get {
                return ResourceManager.GetString("Layer_0_hasInvalidPath_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layers.
        /// </summary>
        public static string Layers {
            get {
                return ResourceManager.GetString("Layers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout files (*.xml)|*.xml|All files (*.*)|*.*.
        /// </summary>
        public static string LayoutFilter {
            get {
                return ResourceManager.GetString("LayoutFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length/Perimeter.
        /// </summary>
        public static string LengthPerimeter {
            get {
                return ResourceManager.GetString("LengthPerimeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License expires {0}.
        /// </summary>
        public static string LicenseExpires_0 {
            get {
                return ResourceManager.GetString("LicenseExpires_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License key is not valid.
        /// </summary>
        public static string LicenseKeyIsNotValid {
            get {
                return ResourceManager.GetString("LicenseKeyIsNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License not set.
        /// </summary>
        public static string LicenseNotSet {
            get {
                return ResourceManager.GetString("LicenseNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed to {0}.
        /// </summary>
        public static string LicensedTo_0 {
            get {
                return ResourceManager.GetString("LicensedTo_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limit your result by selecting attribute values.
        /// </summary>
        public static string LimitYourResultBySelectingAttributeValues {
            get {
                return ResourceManager.GetString("LimitYourResultBySelectingAttributeValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limit your result by selecting field values.
        /// </summary>
        public static string LimitYourResultBySelectingFieldValues {
            get {
                return ResourceManager.GetString("LimitYourResultBySelectingFieldValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line symbol.
        /// </summary>
        public static string LineSymbol {
            get {
                return ResourceManager.GetString("LineSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked table {0}.
        /// </summary>
        public static string LinkedTable_0 {
            get {
                return ResourceManager.GetString("LinkedTable_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        public static string LoadingDots {
            get {
                return ResourceManager.GetString("LoadingDots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading interface.
        /// </summary>
        public static string LoadingInterface {
            get {
                return ResourceManager.GetString("LoadingInterface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading layers {0} of {1}.
        /// </summary>
        public static string LoadingLayers_0_of_1 {
            get {
                return ResourceManager.GetString("LoadingLayers_0_of_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading thumbnails {0} loaded.
        /// </summary>
        public static string LoadingThumbnails_0_Loaded {
            get {
                return ResourceManager.GetString("LoadingThumbnails_0_Loaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logged in as {0} {1}.
        /// </summary>
        public static string LoggedInAs_0_1 {
            get {
                return ResourceManager.GetString("LoggedInAs_0_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logged in with {0} privileges.
        /// </summary>
        public static string LoggedInWith_0_privileges {
            get {
                return ResourceManager.GetString("LoggedInWith_0_privileges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login failed.
        /// </summary>
        public static string LoginFailed {
            get {
                return ResourceManager.GetString("LoginFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logoff.
        /// </summary>
        public static string Logoff {
            get {
                return ResourceManager.GetString("Logoff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mail to license request.
        /// </summary>
        public static string MailToLicenseRequest {
            get {
                return ResourceManager.GetString("MailToLicenseRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mandatory value is missing.
        /// </summary>
        public static string MandatoryValueIsMissing {
            get {
                return ResourceManager.GetString("MandatoryValueIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map fields from importfile.
        /// </summary>
        public static string MapFieldsFromImportfile {
            get {
                return ResourceManager.GetString("MapFieldsFromImportfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map layers.
        /// </summary>
        public static string MapLayers {
            get {
                return ResourceManager.GetString("MapLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marker symbol.
        /// </summary>
        public static string MarkerSymbol {
            get {
                return ResourceManager.GetString("MarkerSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max height.
        /// </summary>
        public static string MaxHeight {
            get {
                return ResourceManager.GetString("MaxHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge geo objects.
        /// </summary>
        public static string MergeGeoObjects {
            get {
                return ResourceManager.GetString("MergeGeoObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge message text.
        /// </summary>
        public static string MergeMessageText {
            get {
                return ResourceManager.GetString("MergeMessageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge message text sort.
        /// </summary>
        public static string MergeMessageTextSort {
            get {
                return ResourceManager.GetString("MergeMessageTextSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge polylines to polygon.
        /// </summary>
        public static string MergePolylinesToPolygon {
            get {
                return ResourceManager.GetString("MergePolylinesToPolygon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge to polygon.
        /// </summary>
        public static string MergeToPolygon {
            get {
                return ResourceManager.GetString("MergeToPolygon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata template.
        /// </summary>
        public static string MetadataTemplate {
            get {
                return ResourceManager.GetString("MetadataTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata template exported.
        /// </summary>
        public static string MetadataTemplateExported {
            get {
                return ResourceManager.GetString("MetadataTemplateExported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata template version unknown.
        /// </summary>
        public static string MetadataTemplateVersionUnknown {
            get {
                return ResourceManager.GetString("MetadataTemplateVersionUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meter.
        /// </summary>
        public static string Meter {
            get {
                return ResourceManager.GetString("Meter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to masl.
        /// </summary>
        public static string MetersAboveSeaLevel_abbreviated {
            get {
                return ResourceManager.GetString("MetersAboveSeaLevel_abbreviated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min height.
        /// </summary>
        public static string MinHeight {
            get {
                return ResourceManager.GetString("MinHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing graph data.
        /// </summary>
        public static string MissingGraphData {
            get {
                return ResourceManager.GetString("MissingGraphData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing or invalid Intrasis code.
        /// </summary>
        public static string MissingOrInvalidIntrasisCode {
            get {
                return ResourceManager.GetString("MissingOrInvalidIntrasisCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing registered license email.
        /// </summary>
        public static string MissingRegisteredLicenseEmail {
            get {
                return ResourceManager.GetString("MissingRegisteredLicenseEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing registered license key.
        /// </summary>
        public static string MissingRegisteredLicenseKey {
            get {
                return ResourceManager.GetString("MissingRegisteredLicenseKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model obj file {0} does not exist.
        /// </summary>
        public static string ModelObjFile_0_DoesNotExist {
            get {
                return ResourceManager.GetString("ModelObjFile_0_DoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model properties.
        /// </summary>
        public static string ModelProperties {
            get {
                return ResourceManager.GetString("ModelProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model texture file {0} does not exist.
        /// </summary>
        public static string ModelTextureFile_0_DoesNotExist {
            get {
                return ResourceManager.GetString("ModelTextureFile_0_DoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Models.
        /// </summary>
        public static string Models {
            get {
                return ResourceManager.GetString("Models", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modified project open new project caption.
        /// </summary>
        public static string ModifiedProjectOpenNewProjectCaption {
            get {
                return ResourceManager.GetString("ModifiedProjectOpenNewProjectCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than {0} related objects found graph view is limited.
        /// </summary>
        public static string MoreThan_0_RelatedObjectsFound_GraphViewIsLimited {
            get {
                return ResourceManager.GetString("MoreThan_0_RelatedObjectsFound_GraphViewIsLimited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move geo object to object.
        /// </summary>
        public static string MoveGeoObjectToObject {
            get {
                return ResourceManager.GetString("MoveGeoObjectToObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move operation tooltip.
        /// </summary>
        public static string MoveOperationTooltip {
            get {
                return ResourceManager.GetString("MoveOperationTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move selected geo object to object ({0}) ({1}).
        /// </summary>
        public static string MoveSelectedGeoObjectToObject {
            get {
                return ResourceManager.GetString("MoveSelectedGeoObjectToObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi edit values.
        /// </summary>
        public static string MultiEditValues {
            get {
                return ResourceManager.GetString("MultiEditValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi edit {0}.
        /// </summary>
        public static string MultiEdit_0 {
            get {
                return ResourceManager.GetString("MultiEdit_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi layer symbol.
        /// </summary>
        public static string MultiLayerSymbol {
            get {
                return ResourceManager.GetString("MultiLayerSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi part geometry.
        /// </summary>
        public static string MultiPartGeometry {
            get {
                return ResourceManager.GetString("MultiPartGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi part geometry detected.
        /// </summary>
        public static string MultiPartGeometryDetected {
            get {
                return ResourceManager.GetString("MultiPartGeometryDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi part geometry detected divide.
        /// </summary>
        public static string MultiPartGeometryDetectedDivide {
            get {
                return ResourceManager.GetString("MultiPartGeometryDetectedDivide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi value attribute.
        /// </summary>
        public static string MultiValueAttribute {
            get {
                return ResourceManager.GetString("MultiValueAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multipoint.
        /// </summary>
        public static string Multipoint {
            get {
                return ResourceManager.GetString("Multipoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must start with + or -.
        /// </summary>
        public static string MustStartWith_plus_or_minus {
            get {
                return ResourceManager.GetString("MustStartWith_plus_or_minus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N coordinate.
        /// </summary>
        public static string NCoordinate {
            get {
                return ResourceManager.GetString("NCoordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N.
        /// </summary>
        public static string N_den {
            get {
                return ResourceManager.GetString("N_den", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Natural breaks (Jenks).
        /// </summary>
        public static string NaturalBreaks_Jenks {
            get {
                return ResourceManager.GetString("NaturalBreaks_Jenks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Need to close and reopen edit view.
        /// </summary>
        public static string NeedToCloseAndReopenEditView {
            get {
                return ResourceManager.GetString("NeedToCloseAndReopenEditView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Need to select relation type before adding parent class.
        /// </summary>
        public static string NeedToSelectRelationTypeBeforeAddingParentClass {
            get {
                return ResourceManager.GetString("NeedToSelectRelationTypeBeforeAddingParentClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negative area.
        /// </summary>
        public static string NegativeArea {
            get {
                return ResourceManager.GetString("NegativeArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New attribute.
        /// </summary>
        public static string NewAttribute {
            get {
                return ResourceManager.GetString("NewAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New database.
        /// </summary>
        public static string NewDatabase {
            get {
                return ResourceManager.GetString("NewDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New field.
        /// </summary>
        public static string NewField {
            get {
                return ResourceManager.GetString("NewField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New GIS view.
        /// </summary>
        public static string NewGISView {
            get {
                return ResourceManager.GetString("NewGISView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New geo object added to existing object ({0}).
        /// </summary>
        public static string NewGeoObjectAddedToExistingObject {
            get {
                return ResourceManager.GetString("NewGeoObjectAddedToExistingObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New group layer.
        /// </summary>
        public static string NewGroupLayer {
            get {
                return ResourceManager.GetString("NewGroupLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New relation definition.
        /// </summary>
        public static string NewRelationDefinition {
            get {
                return ResourceManager.GetString("NewRelationDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New relation type.
        /// </summary>
        public static string NewRelationType {
            get {
                return ResourceManager.GetString("NewRelationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New relation {0} {1} {2} at {3}.
        /// </summary>
        public static string NewRelation_0_1_2_At_3 {
            get {
                return ResourceManager.GetString("NewRelation_0_1_2_At_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New relation {0} {1} {2} by import of {3}.
        /// </summary>
        public static string NewRelation_0_1_2_ByImportOf_3 {
            get {
                return ResourceManager.GetString("NewRelation_0_1_2_ByImportOf_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New site survey.
        /// </summary>
        public static string NewSiteSurvey {
            get {
                return ResourceManager.GetString("NewSiteSurvey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New subclass.
        /// </summary>
        public static string NewSubclass {
            get {
                return ResourceManager.GetString("NewSubclass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New symbol.
        /// </summary>
        public static string NewSymbol {
            get {
                return ResourceManager.GetString("NewSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New table.
        /// </summary>
        public static string NewTable {
            get {
                return ResourceManager.GetString("NewTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;New&gt;.
        /// </summary>
        public static string New_Bracketed {
            get {
                return ResourceManager.GetString("New_Bracketed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No attribute value filter.
        /// </summary>
        public static string NoAttributeValueFilter {
            get {
                return ResourceManager.GetString("NoAttributeValueFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No class selected.
        /// </summary>
        public static string NoClassSelected {
            get {
                return ResourceManager.GetString("NoClassSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No class with geo object type square connected.
        /// </summary>
        public static string NoClassWithGeoObjectTypeSquareConnected {
            get {
                return ResourceManager.GetString("NoClassWithGeoObjectTypeSquareConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No layers will be created.
        /// </summary>
        public static string NoLayersWillBeCreated {
            get {
                return ResourceManager.GetString("NoLayersWillBeCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No objects found no tables or layers created.
        /// </summary>
        public static string NoObjectsFoundNoTablesOrLayersCreated {
            get {
                return ResourceManager.GetString("NoObjectsFoundNoTablesOrLayersCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No objects found that matched the query.
        /// </summary>
        public static string NoObjectsFoundThatMatchedTheQuery {
            get {
                return ResourceManager.GetString("NoObjectsFoundThatMatchedTheQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No objects with any relation found.
        /// </summary>
        public static string NoObjectsWithAnyRelationFound {
            get {
                return ResourceManager.GetString("NoObjectsWithAnyRelationFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No old value.
        /// </summary>
        public static string NoOldValue {
            get {
                return ResourceManager.GetString("NoOldValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No printable content found.
        /// </summary>
        public static string NoPrintableContentFound {
            get {
                return ResourceManager.GetString("NoPrintableContentFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No printers was found.
        /// </summary>
        public static string NoPrintersWasFound {
            get {
                return ResourceManager.GetString("NoPrintersWasFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No relations.
        /// </summary>
        public static string NoRelations {
            get {
                return ResourceManager.GetString("NoRelations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No selected objects in selection node.
        /// </summary>
        public static string NoSelectedObjectsInSelectionNode {
            get {
                return ResourceManager.GetString("NoSelectedObjectsInSelectionNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No selection.
        /// </summary>
        public static string NoSelection {
            get {
                return ResourceManager.GetString("NoSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No signal.
        /// </summary>
        public static string NoSignal {
            get {
                return ResourceManager.GetString("NoSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No subclass.
        /// </summary>
        public static string NoSubclass {
            get {
                return ResourceManager.GetString("NoSubclass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;No subclass&gt;.
        /// </summary>
        public static string NoSubclass_brackets {
            get {
                return ResourceManager.GetString("NoSubclass_brackets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No thumbnails.
        /// </summary>
        public static string NoThumbnails {
            get {
                return ResourceManager.GetString("NoThumbnails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No trans available from GPS {0} to map {1} click to config.
        /// </summary>
        public static string NoTransAvailableFromGPS_0_toMap_1_ClickToConfig {
            get {
                return ResourceManager.GetString("NoTransAvailableFromGPS_0_toMap_1_ClickToConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No transformation available.
        /// </summary>
        public static string NoTransformationAvailable {
            get {
                return ResourceManager.GetString("NoTransformationAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;None&gt;.
        /// </summary>
        public static string None_Bracketed {
            get {
                return ResourceManager.GetString("None_Bracketed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to North east data from {0}.
        /// </summary>
        public static string NorthEastDataFrom_0 {
            get {
                return ResourceManager.GetString("NorthEastDataFrom_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Northing.
        /// </summary>
        public static string Northing {
            get {
                return ResourceManager.GetString("Northing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not an Zentafen backup file ({0}).
        /// </summary>
        public static string NotAnZentafenBackupFile {
            get {
                return ResourceManager.GetString("NotAnZentafenBackupFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not configured.
        /// </summary>
        public static string NotConfigured {
            get {
                return ResourceManager.GetString("NotConfigured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough vertices.
        /// </summary>
        public static string NotEnoughVertices {
            get {
                return ResourceManager.GetString("NotEnoughVertices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not grouped objects.
        /// </summary>
        public static string NotGroupedObjects {
            get {
                return ResourceManager.GetString("NotGroupedObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not logged in.
        /// </summary>
        public static string NotLoggedIn {
            get {
                return ResourceManager.GetString("NotLoggedIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not set.
        /// </summary>
        public static string NotSet {
            get {
                return ResourceManager.GetString("NotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not valid object id.
        /// </summary>
        public static string NotValidObjectId {
            get {
                return ResourceManager.GetString("NotValidObjectId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not valid relation for these objects.
        /// </summary>
        public static string NotValidRelationForTheseObjects {
            get {
                return ResourceManager.GetString("NotValidRelationForTheseObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object browser.
        /// </summary>
        public static string ObjectBrowser {
            get {
                return ResourceManager.GetString("ObjectBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object created by import of {0}.
        /// </summary>
        public static string ObjectCreatedByImportOf_0 {
            get {
                return ResourceManager.GetString("ObjectCreatedByImportOf_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object created during session {0} in {1}.
        /// </summary>
        public static string ObjectCreatedDuringSession_0_In_1 {
            get {
                return ResourceManager.GetString("ObjectCreatedDuringSession_0_In_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object created.
        /// </summary>
        public static string ObjectCreated_StartString {
            get {
                return ResourceManager.GetString("ObjectCreated_StartString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object files (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*.
        /// </summary>
        public static string ObjectFileFilter {
            get {
                return ResourceManager.GetString("ObjectFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object id.
        /// </summary>
        public static string ObjectId {
            get {
                return ResourceManager.GetString("ObjectId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object id must be numeric.
        /// </summary>
        public static string ObjectIdMustBeNumeric {
            get {
                return ResourceManager.GetString("ObjectIdMustBeNumeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object info attribute.
        /// </summary>
        public static string ObjectInfoAttribute {
            get {
                return ResourceManager.GetString("ObjectInfoAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object name.
        /// </summary>
        public static string ObjectName {
            get {
                return ResourceManager.GetString("ObjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object of type site must have id {0}.
        /// </summary>
        public static string ObjectOfTypeSiteMustHaveId0 {
            get {
                return ResourceManager.GetString("ObjectOfTypeSiteMustHaveId0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object table name already exist.
        /// </summary>
        public static string ObjectTableNameAlreadyExist {
            get {
                return ResourceManager.GetString("ObjectTableNameAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object with id already exists ({0}).
        /// </summary>
        public static string ObjectWithIdAlreadyExists {
            get {
                return ResourceManager.GetString("ObjectWithIdAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object with id does not exist ({0}).
        /// </summary>
        public static string ObjectWithIdDoesNotExist {
            get {
                return ResourceManager.GetString("ObjectWithIdDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object with same id but different class is present ({0}).
        /// </summary>
        public static string ObjectWithSameIdButDifferentClassIsPresent {
            get {
                return ResourceManager.GetString("ObjectWithSameIdButDifferentClassIsPresent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object with same id but different subclass is present ({0}).
        /// </summary>
        public static string ObjectWithSameIdButDifferentSubclassIsPresent {
            get {
                return ResourceManager.GetString("ObjectWithSameIdButDifferentSubclassIsPresent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object {0}.
        /// </summary>
        public static string Object_0 {
            get {
                return ResourceManager.GetString("Object_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object {0} is causing a relation loop please correct your data.
        /// </summary>
        public static string Object_0_IsCausing_a_RelationLoop_PleaseCorrectYourData {
            get {
                return ResourceManager.GetString("Object_0_IsCausing_a_RelationLoop_PleaseCorrectYourData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object deleted at {0}.
        /// </summary>
        public static string Object_Deleted_At_0 {
            get {
                return ResourceManager.GetString("Object_Deleted_At_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects.
        /// </summary>
        public static string Objects {
            get {
                return ResourceManager.GetString("Objects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects generated for {0}.
        /// </summary>
        public static string ObjectsGeneratedFor_0 {
            get {
                return ResourceManager.GetString("ObjectsGeneratedFor_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects in sum.
        /// </summary>
        public static string ObjectsInSum {
            get {
                return ResourceManager.GetString("ObjectsInSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects in the class has connected geo objects ({0}).
        /// </summary>
        public static string ObjectsInTheClassHasConnectedGeoObjects {
            get {
                return ResourceManager.GetString("ObjectsInTheClassHasConnectedGeoObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects not of same class review implog.
        /// </summary>
        public static string ObjectsNotOfSameClass_ReviewImplog {
            get {
                return ResourceManager.GetString("ObjectsNotOfSameClass_ReviewImplog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects not of same sub class review implog.
        /// </summary>
        public static string ObjectsNotOfSameSubClass_ReviewImplog {
            get {
                return ResourceManager.GetString("ObjectsNotOfSameSubClass_ReviewImplog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Old template files (*.mdb)|*.mdb|All files (*.*)|*.*.
        /// </summary>
        public static string OldTemplateFileFilter {
            get {
                return ResourceManager.GetString("OldTemplateFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Old value {0}.
        /// </summary>
        public static string OldValue_0 {
            get {
                return ResourceManager.GetString("OldValue_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more values could not be set due to datatype errors.
        /// </summary>
        public static string OneOrMoreValuesCouldNotBeSetDueToDatatypeErrors {
            get {
                return ResourceManager.GetString("OneOrMoreValuesCouldNotBeSetDueToDatatypeErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only available for Sweref99.
        /// </summary>
        public static string OnlyAvailableForSweref99 {
            get {
                return ResourceManager.GetString("OnlyAvailableForSweref99", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only external and editable tables can be added to the edit view.
        /// </summary>
        public static string OnlyExternalAndEditableTablesCanBeAddedToTheEditView {
            get {
                return ResourceManager.GetString("OnlyExternalAndEditableTablesCanBeAddedToTheEditView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only selected items ({0}).
        /// </summary>
        public static string OnlySelectedItems {
            get {
                return ResourceManager.GetString("OnlySelectedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open attribute table.
        /// </summary>
        public static string OpenAttributeTable {
            get {
                return ResourceManager.GetString("OpenAttributeTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening gis view.
        /// </summary>
        public static string OpeningGisView {
            get {
                return ResourceManager.GetString("OpeningGisView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation produced an empty geometry.
        /// </summary>
        public static string OperationProducedAnEmptyGeometry {
            get {
                return ResourceManager.GetString("OperationProducedAnEmptyGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Origin.
        /// </summary>
        public static string Origin {
            get {
                return ResourceManager.GetString("Origin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orthographic.
        /// </summary>
        public static string Orthographic {
            get {
                return ResourceManager.GetString("Orthographic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outdata filter:.
        /// </summary>
        public static string OutdataFilter_colon {
            get {
                return ResourceManager.GetString("OutdataFilter_colon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output options.
        /// </summary>
        public static string OutputOptions {
            get {
                return ResourceManager.GetString("OutputOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent Id(s).
        /// </summary>
        public static string ParentIdS {
            get {
                return ResourceManager.GetString("ParentIdS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent not existing.
        /// </summary>
        public static string ParentNotExisting {
            get {
                return ResourceManager.GetString("ParentNotExisting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent text.
        /// </summary>
        public static string ParentText {
            get {
                return ResourceManager.GetString("ParentText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string PasswordPublicName {
            get {
                return ResourceManager.GetString("PasswordPublicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste layers.
        /// </summary>
        public static string PasteLayers {
            get {
                return ResourceManager.GetString("PasteLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path.
        /// </summary>
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path.
        /// </summary>
        public static string PathPublicName {
            get {
                return ResourceManager.GetString("PathPublicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path {0}.
        /// </summary>
        public static string Path_0 {
            get {
                return ResourceManager.GetString("Path_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path:.
        /// </summary>
        public static string Path_colon {
            get {
                return ResourceManager.GetString("Path_colon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Personal geo database.
        /// </summary>
        public static string PersonalGeoDatabase {
            get {
                return ResourceManager.GetString("PersonalGeoDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perspective.
        /// </summary>
        public static string Perspective {
            get {
                return ResourceManager.GetString("Perspective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture fill symbol.
        /// </summary>
        public static string PictureFillSymbol {
            get {
                return ResourceManager.GetString("PictureFillSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture files (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All files (*.*)|*.*.
        /// </summary>
        public static string PictureFilter {
            get {
                return ResourceManager.GetString("PictureFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture marker symbol.
        /// </summary>
        public static string PictureMarkerSymbol {
            get {
                return ResourceManager.GetString("PictureMarkerSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plus.
        /// </summary>
        public static string Plus {
            get {
                return ResourceManager.GetString("Plus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PNG files (*.png)|*.png|All files (*.*)|*.*.
        /// </summary>
        public static string PngFileFilter {
            get {
                return ResourceManager.GetString("PngFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string Point {
            get {
                return ResourceManager.GetString("Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point cloud.
        /// </summary>
        public static string PointCloud {
            get {
                return ResourceManager.GetString("PointCloud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon.
        /// </summary>
        public static string Polygon {
            get {
                return ResourceManager.GetString("Polygon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polyline.
        /// </summary>
        public static string Polyline {
            get {
                return ResourceManager.GetString("Polyline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Poor signal.
        /// </summary>
        public static string PoorSignal {
            get {
                return ResourceManager.GetString("PoorSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pos_Id.
        /// </summary>
        public static string Pos_Id {
            get {
                return ResourceManager.GetString("Pos_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pos_class.
        /// </summary>
        public static string Pos_class {
            get {
                return ResourceManager.GetString("Pos_class", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pos_subclass.
        /// </summary>
        public static string Pos_subclass {
            get {
                return ResourceManager.GetString("Pos_subclass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PostgreSQL server version {0}.{1}.{2}.
        /// </summary>
        public static string PostgreSQLServerVersion_012 {
            get {
                return ResourceManager.GetString("PostgreSQLServerVersion_012", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predefined view.
        /// </summary>
        public static string PredefinedView {
            get {
                return ResourceManager.GetString("PredefinedView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preferred.
        /// </summary>
        public static string Preferred {
            get {
                return ResourceManager.GetString("Preferred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print preview.
        /// </summary>
        public static string PrintPreview {
            get {
                return ResourceManager.GetString("PrintPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print preview of {0}.
        /// </summary>
        public static string PrintPreviewOf_0 {
            get {
                return ResourceManager.GetString("PrintPreviewOf_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XPS files (*.xps)|*.xps|All files (*.*)|*.*.
        /// </summary>
        public static string PrintPreviewTableFilter {
            get {
                return ResourceManager.GetString("PrintPreviewTableFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Progress {0} of {1} objects.
        /// </summary>
        public static string Progress_0_of_1_objects {
            get {
                return ResourceManager.GetString("Progress_0_of_1_objects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project file conversion failed.
        /// </summary>
        public static string ProjectFileConversionFailed {
            get {
                return ResourceManager.GetString("ProjectFileConversionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project file conversion failed during mxd file conversion error {0}.
        /// </summary>
        public static string ProjectFileConversionFailedDuringMxdFileConversion_Error_0 {
            get {
                return ResourceManager.GetString("ProjectFileConversionFailedDuringMxdFileConversion_Error_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project window.
        /// </summary>
        public static string ProjectWindow {
            get {
                return ResourceManager.GetString("ProjectWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties for {0}.
        /// </summary>
        public static string PropertiesFor_0 {
            get {
                return ResourceManager.GetString("PropertiesFor_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Public name.
        /// </summary>
        public static string PublicName {
            get {
                return ResourceManager.GetString("PublicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid.
        /// </summary>
        public static string Pyramid {
            get {
                return ResourceManager.GetString("Pyramid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QGIS project files (*.qgs)|*.qgs|All files (*.*)|*.*.
        /// </summary>
        public static string QGISFileFilter {
            get {
                return ResourceManager.GetString("QGISFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query.
        /// </summary>
        public static string Query {
            get {
                return ResourceManager.GetString("Query", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query {0}.
        /// </summary>
        public static string Query_0 {
            get {
                return ResourceManager.GetString("Query_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query {0} {1}.
        /// </summary>
        public static string Query_0_1 {
            get {
                return ResourceManager.GetString("Query_0_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query.
        /// </summary>
        public static string Query_empty {
            get {
                return ResourceManager.GetString("Query_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RMS error.
        /// </summary>
        public static string RMSError {
            get {
                return ResourceManager.GetString("RMSError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster.
        /// </summary>
        public static string Raster {
            get {
                return ResourceManager.GetString("Raster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster files (*.tif;*.tiff;*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.ecw;*.sid)|*.tif;*.tiff;*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.ecw;*.sid|All files (*.*)|*.*.
        /// </summary>
        public static string RasterFileFilter {
            get {
                return ResourceManager.GetString("RasterFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster files with differrent coordinate systems cant be imported.
        /// </summary>
        public static string RasterFilesWithDifferrentCoordinateSystemsCantBeImported {
            get {
                return ResourceManager.GetString("RasterFilesWithDifferrentCoordinateSystemsCantBeImported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster geo objects cant be edited in edit view therefor no geo object with raster data was addedd.
        /// </summary>
        public static string RasterGeoObjectsCantBeEditedInEditView_ThereforNoGeoObjectWithRasterDataWasAddedd {
            get {
                return ResourceManager.GetString("RasterGeoObjectsCantBeEditedInEditView_ThereforNoGeoObjectWithRasterDataWasAddedd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster geo objects cant be edited in edit view therefor nothing could be added.
        /// </summary>
        public static string RasterGeoObjectsCantBeEditedInEditView_ThereforNothingCouldBeAdded {
            get {
                return ResourceManager.GetString("RasterGeoObjectsCantBeEditedInEditView_ThereforNothingCouldBeAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read {0} points in {1} measurements from file.
        /// </summary>
        public static string Read_0_PointsIn_1_MeasurementsFromFile {
            get {
                return ResourceManager.GetString("Read_0_PointsIn_1_MeasurementsFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read {0} rows {1} columns from file.
        /// </summary>
        public static string Read_0_Rows_1_ColumnsFromFile {
            get {
                return ResourceManager.GetString("Read_0_Rows_1_ColumnsFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receiving.
        /// </summary>
        public static string Receiving {
            get {
                return ResourceManager.GetString("Receiving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redo.
        /// </summary>
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RelLevel.
        /// </summary>
        public static string RelLevel {
            get {
                return ResourceManager.GetString("RelLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RelObjClass.
        /// </summary>
        public static string RelObjClass {
            get {
                return ResourceManager.GetString("RelObjClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RelObjName.
        /// </summary>
        public static string RelObjName {
            get {
                return ResourceManager.GetString("RelObjName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RelObjSubClass.
        /// </summary>
        public static string RelObjSubClass {
            get {
                return ResourceManager.GetString("RelObjSubClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RelParent.
        /// </summary>
        public static string RelParent {
            get {
                return ResourceManager.GetString("RelParent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RelText.
        /// </summary>
        public static string RelText {
            get {
                return ResourceManager.GetString("RelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rel_Class.
        /// </summary>
        public static string Rel_Class {
            get {
                return ResourceManager.GetString("Rel_Class", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rel_Id.
        /// </summary>
        public static string Rel_Id {
            get {
                return ResourceManager.GetString("Rel_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rel_Subclass.
        /// </summary>
        public static string Rel_Subclass {
            get {
                return ResourceManager.GetString("Rel_Subclass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rel_object_Id.
        /// </summary>
        public static string Rel_object_Id {
            get {
                return ResourceManager.GetString("Rel_object_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relate.
        /// </summary>
        public static string Relate {
            get {
                return ResourceManager.GetString("Relate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Related object id.
        /// </summary>
        public static string RelatedObjectId {
            get {
                return ResourceManager.GetString("RelatedObjectId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Related to.
        /// </summary>
        public static string RelatedTo {
            get {
                return ResourceManager.GetString("RelatedTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation.
        /// </summary>
        public static string Relation {
            get {
                return ResourceManager.GetString("Relation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation between this and {0} already exist.
        /// </summary>
        public static string RelationBetweenThisAnd_0_AlreadyExist {
            get {
                return ResourceManager.GetString("RelationBetweenThisAnd_0_AlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation between {0} and {1}.
        /// </summary>
        public static string RelationBetween_0_and_1 {
            get {
                return ResourceManager.GetString("RelationBetween_0_and_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation link.
        /// </summary>
        public static string RelationLink {
            get {
                return ResourceManager.GetString("RelationLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation loop detected.
        /// </summary>
        public static string RelationLoopDetected {
            get {
                return ResourceManager.GetString("RelationLoopDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation object.
        /// </summary>
        public static string RelationObject {
            get {
                return ResourceManager.GetString("RelationObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation object contains errors {0}.
        /// </summary>
        public static string RelationObjectContainsErrors_0 {
            get {
                return ResourceManager.GetString("RelationObjectContainsErrors_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation table.
        /// </summary>
        public static string RelationTable {
            get {
                return ResourceManager.GetString("RelationTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation type.
        /// </summary>
        public static string RelationType {
            get {
                return ResourceManager.GetString("RelationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation verb.
        /// </summary>
        public static string RelationVerb {
            get {
                return ResourceManager.GetString("RelationVerb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation with code {0} does not belong to class or subclass.
        /// </summary>
        public static string RelationWithCode_0_DoesNotBelongToClassOrSubclass {
            get {
                return ResourceManager.GetString("RelationWithCode_0_DoesNotBelongToClassOrSubclass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation with id {0} missing.
        /// </summary>
        public static string RelationWithId_0_Missing {
            get {
                return ResourceManager.GetString("RelationWithId_0_Missing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation {0} {1} deleted at {2}.
        /// </summary>
        public static string Relation_0_1_DeletedAt_2 {
            get {
                return ResourceManager.GetString("Relation_0_1_DeletedAt_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relations.
        /// </summary>
        public static string Relations {
            get {
                return ResourceManager.GetString("Relations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remarks ({0}).
        /// </summary>
        public static string Remarks {
            get {
                return ResourceManager.GetString("Remarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove alternative.
        /// </summary>
        public static string RemoveAlternative {
            get {
                return ResourceManager.GetString("RemoveAlternative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove disconnect.
        /// </summary>
        public static string RemoveDisconnect {
            get {
                return ResourceManager.GetString("RemoveDisconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove layer.
        /// </summary>
        public static string RemoveLayer {
            get {
                return ResourceManager.GetString("RemoveLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove model.
        /// </summary>
        public static string RemoveModel {
            get {
                return ResourceManager.GetString("RemoveModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename heading.
        /// </summary>
        public static string RenameHeading {
            get {
                return ResourceManager.GetString("RenameHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename layer.
        /// </summary>
        public static string RenameLayer {
            get {
                return ResourceManager.GetString("RenameLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair data source.
        /// </summary>
        public static string RepairDataSource {
            get {
                return ResourceManager.GetString("RepairDataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair data source for layer {0}.
        /// </summary>
        public static string RepairDataSourceForLayer_0 {
            get {
                return ResourceManager.GetString("RepairDataSourceForLayer_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair layer wizard.
        /// </summary>
        public static string RepairLayerWizard {
            get {
                return ResourceManager.GetString("RepairLayerWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace with value.
        /// </summary>
        public static string ReplaceWithValue {
            get {
                return ResourceManager.GetString("ReplaceWithValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required.
        /// </summary>
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required field {0} was not found in file {1}.
        /// </summary>
        public static string RequiredField_0_wasNotFoundInFile_1 {
            get {
                return ResourceManager.GetString("RequiredField_0_wasNotFoundInFile_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required field {0} was not of correct datatype in file {1}.
        /// </summary>
        public static string RequiredField_0_wasNotOfCorrectDatatypeInFile_1 {
            get {
                return ResourceManager.GetString("RequiredField_0_wasNotOfCorrectDatatypeInFile_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reserved id has invalid value in database {0}.
        /// </summary>
        public static string ReservedIdHasInvalidValueInDatabase_0 {
            get {
                return ResourceManager.GetString("ReservedIdHasInvalidValueInDatabase_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reserved measure id has invalid value in database {0}.
        /// </summary>
        public static string ReservedMeasureIdHasInvalidValueInDatabase_0 {
            get {
                return ResourceManager.GetString("ReservedMeasureIdHasInvalidValueInDatabase_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset transformation.
        /// </summary>
        public static string ResetTransformation {
            get {
                return ResourceManager.GetString("ResetTransformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore database.
        /// </summary>
        public static string RestoreDatabase {
            get {
                return ResourceManager.GetString("RestoreDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore database question.
        /// </summary>
        public static string RestoreDatabaseQuestion {
            get {
                return ResourceManager.GetString("RestoreDatabaseQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restoring.
        /// </summary>
        public static string Restoring {
            get {
                return ResourceManager.GetString("Restoring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restricted by attribute.
        /// </summary>
        public static string RestrictedByAttribute {
            get {
                return ResourceManager.GetString("RestrictedByAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result filtering.
        /// </summary>
        public static string ResultFiltering {
            get {
                return ResourceManager.GetString("ResultFiltering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result information.
        /// </summary>
        public static string ResultInformation {
            get {
                return ResourceManager.GetString("ResultInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review verify imported objects.
        /// </summary>
        public static string ReviewVerifyImportedObjects {
            get {
                return ResourceManager.GetString("ReviewVerifyImportedObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Root.
        /// </summary>
        public static string Root {
            get {
                return ResourceManager.GetString("Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Root object with id {0} missing.
        /// </summary>
        public static string RootObjectWithId_0_Missing {
            get {
                return ResourceManager.GetString("RootObjectWithId_0_Missing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Root of {0}.
        /// </summary>
        public static string RootOf_0 {
            get {
                return ResourceManager.GetString("RootOf_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate {0} degrees.
        /// </summary>
        public static string Rotate_0_degrees {
            get {
                return ResourceManager.GetString("Rotate_0_degrees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rich text files (*.rtf)|*.rtf|All files (*.*)|*.*.
        /// </summary>
        public static string RtfExportFilter {
            get {
                return ResourceManager.GetString("RtfExportFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running conversion.
        /// </summary>
        public static string RunningConversion {
            get {
                return ResourceManager.GetString("RunningConversion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running query against {0} databases.
        /// </summary>
        public static string RunningQueryAgainst_0_Databases {
            get {
                return ResourceManager.GetString("RunningQueryAgainst_0_Databases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running query against {0} databases {1} left.
        /// </summary>
        public static string RunningQueryAgainst_0_Databases_1_Left {
            get {
                return ResourceManager.GetString("RunningQueryAgainst_0_Databases_1_Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as file is the same as map document file.
        /// </summary>
        public static string SaveAsFileIsTheSameAsMapDocumentFile {
            get {
                return ResourceManager.GetString("SaveAsFileIsTheSameAsMapDocumentFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as Intrasis object model.
        /// </summary>
        public static string SaveAsIntrasisObjectModel {
            get {
                return ResourceManager.GetString("SaveAsIntrasisObjectModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as Intrasis tiled model.
        /// </summary>
        public static string SaveAsIntrasisTiledModel {
            get {
                return ResourceManager.GetString("SaveAsIntrasisTiledModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save changes.
        /// </summary>
        public static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save GIS view ({0}).
        /// </summary>
        public static string SaveGISView {
            get {
                return ResourceManager.GetString("SaveGISView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save pending attribute text changes.
        /// </summary>
        public static string SavePendingAttributeTextChanges {
            get {
                return ResourceManager.GetString("SavePendingAttributeTextChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save pending changes.
        /// </summary>
        public static string SavePendingChanges {
            get {
                return ResourceManager.GetString("SavePendingChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save to file.
        /// </summary>
        public static string SaveToFile {
            get {
                return ResourceManager.GetString("SaveToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving project.
        /// </summary>
        public static string SavingProject {
            get {
                return ResourceManager.GetString("SavingProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scene layers.
        /// </summary>
        public static string SceneLayers {
            get {
                return ResourceManager.GetString("SceneLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching....
        /// </summary>
        public static string SearchingDots {
            get {
                return ResourceManager.GetString("SearchingDots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching for objects.
        /// </summary>
        public static string SearchingForObjects {
            get {
                return ResourceManager.GetString("SearchingForObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching for parent object of give class sub class.
        /// </summary>
        public static string SearchingForParentObjectOfGiveClass_SubClass {
            get {
                return ResourceManager.GetString("SearchingForParentObjectOfGiveClass_SubClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching for parent object with geo object.
        /// </summary>
        public static string SearchingForParentObjectWithGeoObject {
            get {
                return ResourceManager.GetString("SearchingForParentObjectWithGeoObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching for parent object within given info group.
        /// </summary>
        public static string SearchingForParentObjectWithinGivenInfoGroup {
            get {
                return ResourceManager.GetString("SearchingForParentObjectWithinGivenInfoGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a class.
        /// </summary>
        public static string SelectAClass {
            get {
                return ResourceManager.GetString("SelectAClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select all.
        /// </summary>
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select attribute.
        /// </summary>
        public static string SelectAttribute {
            get {
                return ResourceManager.GetString("SelectAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select attribute and attribute values to filter which objects to sum.
        /// </summary>
        public static string SelectAttributeAndAttributeValuesToFilterWhichObjectsToSum {
            get {
                return ResourceManager.GetString("SelectAttributeAndAttributeValuesToFilterWhichObjectsToSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select class to create.
        /// </summary>
        public static string SelectClassToCreate {
            get {
                return ResourceManager.GetString("SelectClassToCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select color.
        /// </summary>
        public static string SelectColor {
            get {
                return ResourceManager.GetString("SelectColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select data.
        /// </summary>
        public static string SelectData {
            get {
                return ResourceManager.GetString("SelectData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select data folder.
        /// </summary>
        public static string SelectDataFolder {
            get {
                return ResourceManager.GetString("SelectDataFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select data source to add data from.
        /// </summary>
        public static string SelectDataSourceToAddDataFrom {
            get {
                return ResourceManager.GetString("SelectDataSourceToAddDataFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select data source to repair layer from.
        /// </summary>
        public static string SelectDataSourceToRepairLayerFrom {
            get {
                return ResourceManager.GetString("SelectDataSourceToRepairLayerFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select default layout template.
        /// </summary>
        public static string SelectDefaultLayoutTemplate {
            get {
                return ResourceManager.GetString("SelectDefaultLayoutTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select field.
        /// </summary>
        public static string SelectField {
            get {
                return ResourceManager.GetString("SelectField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select file or object type and type of relation.
        /// </summary>
        public static string SelectFileOrObjectTypeAndTypeOfRelation {
            get {
                return ResourceManager.GetString("SelectFileOrObjectTypeAndTypeOfRelation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select file to export graph to.
        /// </summary>
        public static string SelectFileToExportGraphTo {
            get {
                return ResourceManager.GetString("SelectFileToExportGraphTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select file to export layer to.
        /// </summary>
        public static string SelectFileToExportLayerTo {
            get {
                return ResourceManager.GetString("SelectFileToExportLayerTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select file to export table to.
        /// </summary>
        public static string SelectFileToExportTableTo {
            get {
                return ResourceManager.GetString("SelectFileToExportTableTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select folder for database restore.
        /// </summary>
        public static string SelectFolderForDatabaseRestore {
            get {
                return ResourceManager.GetString("SelectFolderForDatabaseRestore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select folder to create new geo database in.
        /// </summary>
        public static string SelectFolderToCreateNewGeoDatabaseIn {
            get {
                return ResourceManager.GetString("SelectFolderToCreateNewGeoDatabaseIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select folder to create the site in.
        /// </summary>
        public static string SelectFolderToCreateTheSiteIn {
            get {
                return ResourceManager.GetString("SelectFolderToCreateTheSiteIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select folder to store files in.
        /// </summary>
        public static string SelectFolderToStoreFilesIn {
            get {
                return ResourceManager.GetString("SelectFolderToStoreFilesIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select geographical representation.
        /// </summary>
        public static string SelectGeographicalRepresentation {
            get {
                return ResourceManager.GetString("SelectGeographicalRepresentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select how the summation shall be implemented and how to sum and group the result.
        /// </summary>
        public static string SelectHowTheSummationShallBeImplementedAndHowToSumAndGroupTheResult {
            get {
                return ResourceManager.GetString("SelectHowTheSummationShallBeImplementedAndHowToSumAndGroupTheResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select how to display the result.
        /// </summary>
        public static string SelectHowToDisplayTheResult {
            get {
                return ResourceManager.GetString("SelectHowToDisplayTheResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select how to display the result geographically.
        /// </summary>
        public static string SelectHowToDisplayTheResultGeographically {
            get {
                return ResourceManager.GetString("SelectHowToDisplayTheResultGeographically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select how to display the result of the summation.
        /// </summary>
        public static string SelectHowToDisplayTheResultOfTheSummation {
            get {
                return ResourceManager.GetString("SelectHowToDisplayTheResultOfTheSummation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select image to use as marker symbol.
        /// </summary>
        public static string SelectImageToUseAsMarkerSymbol {
            get {
                return ResourceManager.GetString("SelectImageToUseAsMarkerSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select import file.
        /// </summary>
        public static string SelectImportFile {
            get {
                return ResourceManager.GetString("SelectImportFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select in map.
        /// </summary>
        public static string SelectInMap {
            get {
                return ResourceManager.GetString("SelectInMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Zentafen database template file.
        /// </summary>
        public static string SelectZentafenDatabaseTemplateFile {
            get {
                return ResourceManager.GetString("SelectZentafenDatabaseTemplateFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Zentafen site database file.
        /// </summary>
        public static string SelectZentafenSiteDatabaseFile {
            get {
                return ResourceManager.GetString("SelectZentafenSiteDatabaseFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selectable layers.
        /// </summary>
        public static string SelectableLayers {
            get {
                return ResourceManager.GetString("SelectableLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected layer ({0}).
        /// </summary>
        public static string SelectedLayer {
            get {
                return ResourceManager.GetString("SelectedLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected table ({0}).
        /// </summary>
        public static string SelectedTable {
            get {
                return ResourceManager.GetString("SelectedTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected thumbnails {0} {1}.
        /// </summary>
        public static string SelectedThumbnails_0_1 {
            get {
                return ResourceManager.GetString("SelectedThumbnails_0_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected value is not alternative.
        /// </summary>
        public static string SelectedValueIsNotAlternative {
            get {
                return ResourceManager.GetString("SelectedValueIsNotAlternative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected {0} files with size {1} for import.
        /// </summary>
        public static string Selected_0_files_with_size_1_for_import {
            get {
                return ResourceManager.GetString("Selected_0_files_with_size_1_for_import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template files (*.db3)|*.db3|All files (*.*)|*.*.
        /// </summary>
        public static string TemplateFileFilter {
            get {
                return ResourceManager.GetString("TemplateFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template file {0} was not found.
        /// </summary>
        public static string TemplateFile_0_wasNotFound {
            get {
                return ResourceManager.GetString("TemplateFile_0_wasNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Testing database connection.
        /// </summary>
        public static string TestingDatabaseConnection {
            get {
                return ResourceManager.GetString("TestingDatabaseConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Testing gps com ports working....
        /// </summary>
        public static string TestingGpsComPorts_Working_dots {
            get {
                return ResourceManager.GetString("TestingGpsComPorts_Working_dots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string TextPublicName {
            get {
                return ResourceManager.GetString("TextPublicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Textured.
        /// </summary>
        public static string Textured {
            get {
                return ResourceManager.GetString("Textured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cloning operation will save your project.
        /// </summary>
        public static string TheCloningOperationWillSaveYourProject {
            get {
                return ResourceManager.GetString("TheCloningOperationWillSaveYourProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current datatype cannot have default value.
        /// </summary>
        public static string TheCurrentDatatypeCannotHaveDefaultValue {
            get {
                return ResourceManager.GetString("TheCurrentDatatypeCannotHaveDefaultValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current default value cannot be converted to boolean value.
        /// </summary>
        public static string TheCurrentDefaultValueCannotBeConvertedToBooleanValue {
            get {
                return ResourceManager.GetString("TheCurrentDefaultValueCannotBeConvertedToBooleanValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current default value cannot be converted to decimal value.
        /// </summary>
        public static string TheCurrentDefaultValueCannotBeConvertedToDecimalValue {
            get {
                return ResourceManager.GetString("TheCurrentDefaultValueCannotBeConvertedToDecimalValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current default value cannot be converted to integer value.
        /// </summary>
        public static string TheCurrentDefaultValueCannotBeConvertedToIntegerValue {
            get {
                return ResourceManager.GetString("TheCurrentDefaultValueCannotBeConvertedToIntegerValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current object has missing mandatory attributes.
        /// </summary>
        public static string TheCurrentObjectHasMissingMandatoryAttributes {
            get {
                return ResourceManager.GetString("TheCurrentObjectHasMissingMandatoryAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current user does not have de license privileges.
        /// </summary>
        public static string TheCurrentUserDoesNotHaveDeLicensePrivileges {
            get {
                return ResourceManager.GetString("TheCurrentUserDoesNotHaveDeLicensePrivileges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current user does not have license privileges.
        /// </summary>
        public static string TheCurrentUserDoesNotHaveLicensePrivileges {
            get {
                return ResourceManager.GetString("TheCurrentUserDoesNotHaveLicensePrivileges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The database contains object instances of class.
        /// </summary>
        public static string TheDatabaseContainsObjectInstancesOfClass {
            get {
                return ResourceManager.GetString("TheDatabaseContainsObjectInstancesOfClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The database contains object instances of sub class.
        /// </summary>
        public static string TheDatabaseContainsObjectInstancesOfSubClass {
            get {
                return ResourceManager.GetString("TheDatabaseContainsObjectInstancesOfSubClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The database is missing the function {0} and the current user does not have sufficient privileges to create it.
        /// </summary>
        public static string TheDatabaseIsMissingTheFunction_0_andTheCurrentUserDoesNotHaveSufficientPrivilegesToCreateIt {
            get {
                return ResourceManager.GetString("TheDatabaseIsMissingTheFunction_0_andTheCurrentUserDoesNotHaveSufficientPrivilegesToCreateIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The database login failed there is an error in the idf {0}.
        /// </summary>
        public static string TheDatabaseLoginFailed_ThereIsAnErrorInTheIdf_0 {
            get {
                return ResourceManager.GetString("TheDatabaseLoginFailed_ThereIsAnErrorInTheIdf_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The database {0} already exist in the database.
        /// </summary>
        public static string TheDatabase_0_AlreadyExistInTheDatabase {
            get {
                return ResourceManager.GetString("TheDatabase_0_AlreadyExistInTheDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The default location is alread filled in.
        /// </summary>
        public static string TheDefaultLocationIsAlreadFilledIn {
            get {
                return ResourceManager.GetString("TheDefaultLocationIsAlreadFilledIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The edit view window needs to be closed and reopened before we can run create donut on the selected geo objects.
        /// </summary>
        public static string TheEditViewWindowNeedsToBeClosedAndReopenedBeforeWeCanRun_CreateDonut_onTheSelectedGeoObjects {
            get {
                return ResourceManager.GetString("TheEditViewWindowNeedsToBeClosedAndReopenedBeforeWeCanRun_CreateDonut_onTheSelectedGeoObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file cannot be read either the format is not supported or the file is missing an Intrasis id field.
        /// </summary>
        public static string TheFileCannotBeReadEitherTheFormatIsNotSupportedOrTheFileIsMissingAnIntrasisIdField {
            get {
                return ResourceManager.GetString("TheFileCannotBeReadEitherTheFormatIsNotSupportedOrTheFileIsMissingAnIntrasisIdField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file {0} does not have a geo reference.
        /// </summary>
        public static string TheFile_0_DoesNotHaveAGeoReference {
            get {
                return ResourceManager.GetString("TheFile_0_DoesNotHaveAGeoReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The geometries you try to merge will create multi feature part geometries check that the geometries intersect with.
        /// </summary>
        public static string TheGeometriesYouTryToMergeWillCreateMultiFeaturePartGeometries_CheckThatTheGeometriesIntersectWith_ {
            get {
                return ResourceManager.GetString("TheGeometriesYouTryToMergeWillCreateMultiFeaturePartGeometries_CheckThatTheGeometriesIntersectWith_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The graph could not be exported {0}.
        /// </summary>
        public static string TheGraphCouldNotBeExported_0 {
            get {
                return ResourceManager.GetString("TheGraphCouldNotBeExported_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The import wisard cant be opened when the edit view is open close the edit view before using the import wizard.
        /// </summary>
        public static string TheImportWisardCantBeOpenedWhenTheEditViewIsOpen_CloseTheEditViewBeforeUsingTheImportWizard {
            get {
                return ResourceManager.GetString("TheImportWisardCantBeOpenedWhenTheEditViewIsOpen_CloseTheEditViewBeforeUsingTheImportWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The imported objects might contain errors.
        /// </summary>
        public static string TheImportedObjectsMightContainErrors {
            get {
                return ResourceManager.GetString("TheImportedObjectsMightContainErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license has been deactivated for your computer.
        /// </summary>
        public static string TheLicenseHasBeenDeactivatedForYourComputer {
            get {
                return ResourceManager.GetString("TheLicenseHasBeenDeactivatedForYourComputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license has expired.
        /// </summary>
        public static string TheLicenseHasExpired {
            get {
                return ResourceManager.GetString("TheLicenseHasExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license is not valid for registered email.
        /// </summary>
        public static string TheLicenseIsNotValidForRegisteredEmail {
            get {
                return ResourceManager.GetString("TheLicenseIsNotValidForRegisteredEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license is not valid for this hardware.
        /// </summary>
        public static string TheLicenseIsNotValidForThisHardware {
            get {
                return ResourceManager.GetString("TheLicenseIsNotValidForThisHardware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license is not valid for this version.
        /// </summary>
        public static string TheLicenseIsNotValidForThisVersion {
            get {
                return ResourceManager.GetString("TheLicenseIsNotValidForThisVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license key has expired.
        /// </summary>
        public static string TheLicenseKeyHasExpired {
            get {
                return ResourceManager.GetString("TheLicenseKeyHasExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The local license service is not available.
        /// </summary>
        public static string TheLocalLicenseServiceIsNotAvailable {
            get {
                return ResourceManager.GetString("TheLocalLicenseServiceIsNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The map needs map units set to enable scale.
        /// </summary>
        public static string TheMapNeedsMapUnitsSetToEnableScale {
            get {
                return ResourceManager.GetString("TheMapNeedsMapUnitsSetToEnableScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name is already in use ({0}).
        /// </summary>
        public static string TheNameIsAlreadyInUse {
            get {
                return ResourceManager.GetString("TheNameIsAlreadyInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name {0} already exist in the geodatabase.
        /// </summary>
        public static string TheName_0_AlreadyExistInTheGeodatabase {
            get {
                return ResourceManager.GetString("TheName_0_AlreadyExistInTheGeodatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name {0} already exist in the geodatabase do you want to override it.
        /// </summary>
        public static string TheName_0_AlreadyExistInTheGeodatabase_DoYouWantToOverrideIt {
            get {
                return ResourceManager.GetString("TheName_0_AlreadyExistInTheGeodatabase_DoYouWantToOverrideIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The object has no relations.
        /// </summary>
        public static string TheObjectHasNoRelations {
            get {
                return ResourceManager.GetString("TheObjectHasNoRelations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The objects in selection node are not of the same class.
        /// </summary>
        public static string TheObjectsInSelectionNodeAreNotOfTheSameClass {
            get {
                return ResourceManager.GetString("TheObjectsInSelectionNodeAreNotOfTheSameClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The passwords for the Zentafen database does not match.
        /// </summary>
        public static string ThePasswordsForTheZentafenDatabaseDoesNotMatch {
            get {
                return ResourceManager.GetString("ThePasswordsForTheZentafenDatabaseDoesNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The print preview could not be exported {0}.
        /// </summary>
        public static string ThePrintPreviewCouldNotBeExported_0 {
            get {
                return ResourceManager.GetString("ThePrintPreviewCouldNotBeExported_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project need to be saved prior to cloning.
        /// </summary>
        public static string TheProjectNeedToBeSavedPriorToCloning {
            get {
                return ResourceManager.GetString("TheProjectNeedToBeSavedPriorToCloning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected access file does not contain any tables.
        /// </summary>
        public static string TheSelectedAccessFileDoesNotContainAnyTables {
            get {
                return ResourceManager.GetString("TheSelectedAccessFileDoesNotContainAnyTables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server already have a tablespace named {0} pointing to {1} do you want to replace it.
        /// </summary>
        public static string TheServerAlreadyHave_a_TablespaceNamed_0_PointingTo_1_DoYouWantToReplaceIt {
            get {
                return ResourceManager.GetString("TheServerAlreadyHave_a_TablespaceNamed_0_PointingTo_1_DoYouWantToReplaceIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The site object is not deletable.
        /// </summary>
        public static string TheSiteObjectIsNotDeletable {
            get {
                return ResourceManager.GetString("TheSiteObjectIsNotDeletable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system object is not deletable.
        /// </summary>
        public static string TheSystemObjectIsNotDeletable {
            get {
                return ResourceManager.GetString("TheSystemObjectIsNotDeletable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The two geometries must be of the same geometry type to create a donut.
        /// </summary>
        public static string TheTwoGeometriesMustBeOfTheSameGeometryTypeToCreate_aDonut {
            get {
                return ResourceManager.GetString("TheTwoGeometriesMustBeOfTheSameGeometryTypeToCreate_aDonut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value {0} is invalid for datatype {1} this exp cant be added.
        /// </summary>
        public static string TheValue_0_IsInvalidForDatatype_1_ThisExpCantBeAdded {
            get {
                return ResourceManager.GetString("TheValue_0_IsInvalidForDatatype_1_ThisExpCantBeAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The version of meta data template does not match.
        /// </summary>
        public static string TheVersionOfMetaDataTemplateDoesNotMatch {
            get {
                return ResourceManager.GetString("TheVersionOfMetaDataTemplateDoesNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Zentafen database ora file is in use the database can not be deleted.
        /// </summary>
        public static string TheZentafenDatabaseOraFileIsInUse_TheDatabaseCanNotBeDeleted {
            get {
                return ResourceManager.GetString("TheZentafenDatabaseOraFileIsInUse_TheDatabaseCanNotBeDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Zentafen project has been converted the old project file has been saved with the prefix old added.
        /// </summary>
        public static string TheZentafenProjectHasBeenConverted_TheOldProjectFileHasBeenSavedWithThePrefix_old_Added {
            get {
                return ResourceManager.GetString("TheZentafenProjectHasBeenConverted_TheOldProjectFileHasBeenSavedWithThePrefix_old_Added", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are attribute def rows with no matching definition row.
        /// </summary>
        public static string ThereAreAttributeDefRowsWithNoMatchingDefinitionRow {
            get {
                return ResourceManager.GetString("ThereAreAttributeDefRowsWithNoMatchingDefinitionRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are attributes using this attribute definition.
        /// </summary>
        public static string ThereAreAttributesUsingThisAttributeDefinition {
            get {
                return ResourceManager.GetString("ThereAreAttributesUsingThisAttributeDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are classes connected to this info group.
        /// </summary>
        public static string ThereAreClassesConnectedToThisInfoGroup {
            get {
                return ResourceManager.GetString("ThereAreClassesConnectedToThisInfoGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are classes using this alternative.
        /// </summary>
        public static string ThereAreClassesUsingThisAlternative {
            get {
                return ResourceManager.GetString("ThereAreClassesUsingThisAlternative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are definitions connected to this version reference.
        /// </summary>
        public static string ThereAreDefinitionsConnectedToThisVersionReference {
            get {
                return ResourceManager.GetString("ThereAreDefinitionsConnectedToThisVersionReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are relation rules using this relation def.
        /// </summary>
        public static string ThereAreRelationRulesUsingThisRelationDef {
            get {
                return ResourceManager.GetString("ThereAreRelationRulesUsingThisRelationDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are relations of relation type.
        /// </summary>
        public static string ThereAreRelationsOfRelationType {
            get {
                return ResourceManager.GetString("ThereAreRelationsOfRelationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are relations using this relation def.
        /// </summary>
        public static string ThereAreRelationsUsingThisRelationDef {
            get {
                return ResourceManager.GetString("ThereAreRelationsUsingThisRelationDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is a class using this alternative.
        /// </summary>
        public static string ThereIsAClassUsingThisAlternative {
            get {
                return ResourceManager.GetString("ThereIsAClassUsingThisAlternative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is already an existing layer named {0} do you want to replace it.
        /// </summary>
        public static string ThereIsAlreadyAnExistingLayerNamed_0_DoYouWantToReplaceIt {
            get {
                return ResourceManager.GetString("ThereIsAlreadyAnExistingLayerNamed_0_DoYouWantToReplaceIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is already an existing table named {0} do you want to replace it.
        /// </summary>
        public static string ThereIsAlreadyAnExistingTableNamed_0_DoYouWantToReplaceIt {
            get {
                return ResourceManager.GetString("ThereIsAlreadyAnExistingTableNamed_0_DoYouWantToReplaceIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is at least one geo object using this symbol def.
        /// </summary>
        public static string ThereIsAtLeastOneGeoObjectUsingThisSymbolDef {
            get {
                return ResourceManager.GetString("ThereIsAtLeastOneGeoObjectUsingThisSymbolDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is class or subclass using this attribute def.
        /// </summary>
        public static string ThereIsClassOrSubclassUsingThisAttributeDef {
            get {
                return ResourceManager.GetString("ThereIsClassOrSubclassUsingThisAttributeDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no class that supports geo objects of type {0}.
        /// </summary>
        public static string ThereIsNoClassThatSupportsGeoObjectsOfType_0 {
            get {
                return ResourceManager.GetString("ThereIsNoClassThatSupportsGeoObjectsOfType_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no geo objects for class {0} to add to a GIS view.
        /// </summary>
        public static string ThereIsNoGeoObjectsForClass_0_ToAddTo_a_GISView {
            get {
                return ResourceManager.GetString("ThereIsNoGeoObjectsForClass_0_ToAddTo_a_GISView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This attribute controls visibility of alternatives.
        /// </summary>
        public static string ThisAttributeControlsVisibilityOfAlternatives {
            get {
                return ResourceManager.GetString("ThisAttributeControlsVisibilityOfAlternatives", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This class cannot have raster geo object.
        /// </summary>
        public static string ThisClassCannotHaveRasterGeoObject {
            get {
                return ResourceManager.GetString("ThisClassCannotHaveRasterGeoObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This directory already has a site called {0}.
        /// </summary>
        public static string ThisDirectoryAlreadyHasASiteCalled_0 {
            get {
                return ResourceManager.GetString("ThisDirectoryAlreadyHasASiteCalled_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This gis view contains 3D model and cannot be cloned.
        /// </summary>
        public static string ThisGisViewContains3DModelAndCannotBeCloned {
            get {
                return ResourceManager.GetString("ThisGisViewContains3DModelAndCannotBeCloned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Intrasis site database with id {0} already exist in the list.
        /// </summary>
        public static string ThisIntrasisSiteDatabaseWithId_AlreadyExistInTheList {
            get {
                return ResourceManager.GetString("ThisIntrasisSiteDatabaseWithId_AlreadyExistInTheList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is not a valid metadata template for Zentafen.
        /// </summary>
        public static string ThisIsNot_a_ValidMetadataTemplateForZentafen {
            get {
                return ResourceManager.GetString("ThisIsNot_a_ValidMetadataTemplateForZentafen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This object is the origin for other objects and can therefore not be removed.
        /// </summary>
        public static string ThisObjectIsTheOriginForOtherObjectsAndCanThereforeNotBeRemoved {
            get {
                return ResourceManager.GetString("ThisObjectIsTheOriginForOtherObjectsAndCanThereforeNotBeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This relation can not be set for current object.
        /// </summary>
        public static string ThisRelationCanNotBeSetForCurrentObject {
            get {
                return ResourceManager.GetString("ThisRelationCanNotBeSetForCurrentObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This relation is not valid.
        /// </summary>
        public static string ThisRelationIsNotValid {
            get {
                return ResourceManager.GetString("ThisRelationIsNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This staff object cant be removed because it has events connected with it.
        /// </summary>
        public static string ThisStaffObjectCantBeRemovedBecauseItHasEventsConnectedWithIt {
            get {
                return ResourceManager.GetString("ThisStaffObjectCantBeRemovedBecauseItHasEventsConnectedWithIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will change {0} selected values in column named {1} to {2}.
        /// </summary>
        public static string ThisWillChange_0_SelectedValuesInColumnNamed_1_to_2 {
            get {
                return ResourceManager.GetString("ThisWillChange_0_SelectedValuesInColumnNamed_1_to_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This wizard enables you convert an Zentafen database from version.
        /// </summary>
        public static string ThisWizardEnablesYouConvertAnZentafenDatabaseFromVersion {
            get {
                return ResourceManager.GetString("ThisWizardEnablesYouConvertAnZentafenDatabaseFromVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This wizard enables you to add data from various sources to your project.
        /// </summary>
        public static string ThisWizardEnablesYouToAddDataFromVariousSourcesToYourProject {
            get {
                return ResourceManager.GetString("ThisWizardEnablesYouToAddDataFromVariousSourcesToYourProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thumbnails.
        /// </summary>
        public static string Thumbnails {
            get {
                return ResourceManager.GetString("Thumbnails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To close the wizard and add the layers click finish.
        /// </summary>
        public static string ToCloseTheWizardAndAddTheLayersClickFinish {
            get {
                return ResourceManager.GetString("ToCloseTheWizardAndAddTheLayersClickFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To close the wizard and add the tables click finish.
        /// </summary>
        public static string ToCloseTheWizardAndAddTheTablesClickFinish {
            get {
                return ResourceManager.GetString("ToCloseTheWizardAndAddTheTablesClickFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To close the wizard and repair the layer with the selected data source click finish.
        /// </summary>
        public static string ToCloseTheWizardAndRepairTheLayerWithTheSelectedDataSourceClickFinish {
            get {
                return ResourceManager.GetString("ToCloseTheWizardAndRepairTheLayerWithTheSelectedDataSourceClickFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To close the wizard without adding any data click cancel.
        /// </summary>
        public static string ToCloseTheWizardWithoutAddingAnyDataClickCancel {
            get {
                return ResourceManager.GetString("ToCloseTheWizardWithoutAddingAnyDataClickCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To close the wizard without changing any data click cancel.
        /// </summary>
        public static string ToCloseTheWizardWithoutChangingAnyDataClickCancel {
            get {
                return ResourceManager.GetString("ToCloseTheWizardWithoutChangingAnyDataClickCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To hight value.
        /// </summary>
        public static string ToHightValue {
            get {
                return ResourceManager.GetString("ToHightValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To low value.
        /// </summary>
        public static string ToLowValue {
            get {
                return ResourceManager.GetString("ToLowValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tooltip.
        /// </summary>
        public static string Tooltip {
            get {
                return ResourceManager.GetString("Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top.
        /// </summary>
        public static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transformation.
        /// </summary>
        public static string Transformation {
            get {
                return ResourceManager.GetString("Transformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text files (*.txt)|*.txt|All files (*.*)|*.*.
        /// </summary>
        public static string TxtFileFilter {
            get {
                return ResourceManager.GetString("TxtFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UI component {0}.
        /// </summary>
        public static string UIComponent_0 {
            get {
                return ResourceManager.GetString("UIComponent_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to detect gps device on COM ports suported by the the hardware.
        /// </summary>
        public static string UnableToDetectGpsDeviceOnCOM_PortsSuportedByTheTheHardware {
            get {
                return ResourceManager.GetString("UnableToDetectGpsDeviceOnCOM_PortsSuportedByTheTheHardware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to parse survey file {0}.
        /// </summary>
        public static string UnableToParseSurveyFile_0 {
            get {
                return ResourceManager.GetString("UnableToParseSurveyFile_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unableto extract tabular data from file {0}.
        /// </summary>
        public static string UnabletoExtractTabularDataFromFile_0 {
            get {
                return ResourceManager.GetString("UnabletoExtractTabularDataFromFile_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo.
        /// </summary>
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unique value symbol.
        /// </summary>
        public static string UniqueValueSymbol {
            get {
                return ResourceManager.GetString("UniqueValueSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unique values.
        /// </summary>
        public static string UniqueValues {
            get {
                return ResourceManager.GetString("UniqueValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        public static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown class.
        /// </summary>
        public static string UnknownClass {
            get {
                return ResourceManager.GetString("UnknownClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown coordinate system with SRID {0}.
        /// </summary>
        public static string UnknownCoordinateSystemWithSRID_0 {
            get {
                return ResourceManager.GetString("UnknownCoordinateSystemWithSRID_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown error at validation.
        /// </summary>
        public static string UnknownErrorAtValidation {
            get {
                return ResourceManager.GetString("UnknownErrorAtValidation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown license.
        /// </summary>
        public static string UnknownLicense {
            get {
                return ResourceManager.GetString("UnknownLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown object.
        /// </summary>
        public static string UnknownObject {
            get {
                return ResourceManager.GetString("UnknownObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unrecoverable error in conversion the created database and files will be removed {0}.
        /// </summary>
        public static string UnrecoverableErrorInConversion_TheCreatedDatabaseAndFilesWillBeRemoved_0 {
            get {
                return ResourceManager.GetString("UnrecoverableErrorInConversion_TheCreatedDatabaseAndFilesWillBeRemoved_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unselect all.
        /// </summary>
        public static string UnselectAll {
            get {
                return ResourceManager.GetString("UnselectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported height unit {0}.
        /// </summary>
        public static string UnsupportedHeightUnit_0 {
            get {
                return ResourceManager.GetString("UnsupportedHeightUnit_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled.
        /// </summary>
        public static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update attributesfor already existing objects.
        /// </summary>
        public static string UpdateAttributesforAlreadyExistingObjects {
            get {
                return ResourceManager.GetString("UpdateAttributesforAlreadyExistingObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update database.
        /// </summary>
        public static string UpdateDatabase {
            get {
                return ResourceManager.GetString("UpdateDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update georeferencing.
        /// </summary>
        public static string UpdateGeoreferencing {
            get {
                return ResourceManager.GetString("UpdateGeoreferencing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update progress.
        /// </summary>
        public static string UpdateProgress {
            get {
                return ResourceManager.GetString("UpdateProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update z value.
        /// </summary>
        public static string UpdateZ_value {
            get {
                return ResourceManager.GetString("UpdateZ_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upward.
        /// </summary>
        public static string Upward {
            get {
                return ResourceManager.GetString("Upward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use arithmetic on fields.
        /// </summary>
        public static string UseArithmeticOnFields {
            get {
                return ResourceManager.GetString("UseArithmeticOnFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use arithmetic with value.
        /// </summary>
        public static string UseArithmeticWithValue {
            get {
                return ResourceManager.GetString("UseArithmeticWithValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use subclass designator properties to setup.
        /// </summary>
        public static string UseSubclassDesignatorPropertiesToSetup {
            get {
                return ResourceManager.GetString("UseSubclassDesignatorPropertiesToSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User {0} has not sufficient priviliges.
        /// </summary>
        public static string User0hasNotSufficientPriviliges {
            get {
                return ResourceManager.GetString("User0hasNotSufficientPriviliges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User editable.
        /// </summary>
        public static string UserEditable {
            get {
                return ResourceManager.GetString("UserEditable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User {0} dont have rights to edit this object.
        /// </summary>
        public static string User_0_DontHaveRightsToEditThisObject {
            get {
                return ResourceManager.GetString("User_0_DontHaveRightsToEditThisObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid for {0} app instances.
        /// </summary>
        public static string ValidFor_0_AppInstances {
            get {
                return ResourceManager.GetString("ValidFor_0_AppInstances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid for {0} app instances with 3D support.
        /// </summary>
        public static string ValidFor_0_AppInstancesWith3DSupport {
            get {
                return ResourceManager.GetString("ValidFor_0_AppInstancesWith3DSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value handling.
        /// </summary>
        public static string ValueHandling {
            get {
                return ResourceManager.GetString("ValueHandling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is too long.
        /// </summary>
        public static string ValueIsTooLong {
            get {
                return ResourceManager.GetString("ValueIsTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value missing.
        /// </summary>
        public static string ValueMissing {
            get {
                return ResourceManager.GetString("ValueMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version reference.
        /// </summary>
        public static string VersionReference {
            get {
                return ResourceManager.GetString("VersionReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version references.
        /// </summary>
        public static string VersionReferences {
            get {
                return ResourceManager.GetString("VersionReferences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version {0} revision {1} {2}.
        /// </summary>
        public static string Version_0_Revision_1_2 {
            get {
                return ResourceManager.GetString("Version_0_Revision_1_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View mode.
        /// </summary>
        public static string ViewMode {
            get {
                return ResourceManager.GetString("ViewMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible.
        /// </summary>
        public static string Visible {
            get {
                return ResourceManager.GetString("Visible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning the remote database server is not the same server the destination folder points to.
        /// </summary>
        public static string WarningTheRemoteDatabaseServerIsNotTheSameServerTheDestinationFolderPointsTo {
            get {
                return ResourceManager.GetString("WarningTheRemoteDatabaseServerIsNotTheSameServerTheDestinationFolderPointsTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the add data wizard.
        /// </summary>
        public static string WelcomeToTheAddDataWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheAddDataWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the database conversion wizard.
        /// </summary>
        public static string WelcomeToTheDatabaseConversionWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheDatabaseConversionWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the export wizard.
        /// </summary>
        public static string WelcomeToTheExportWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheExportWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the summation wizard.
        /// </summary>
        public static string WelcomeToTheSummationWizard {
            get {
                return ResourceManager.GetString("WelcomeToTheSummationWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireframe.
        /// </summary>
        public static string Wireframe {
            get {
                return ResourceManager.GetString("Wireframe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong password or username.
        /// </summary>
        public static string WrongPasswordOrUsername {
            get {
                return ResourceManager.GetString("WrongPasswordOrUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong target layer for tool.
        /// </summary>
        public static string WrongTargetLayerForTool {
            get {
                return ResourceManager.GetString("WrongTargetLayerForTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong tool used for create square.
        /// </summary>
        public static string WrongToolUsedForCreateSquare {
            get {
                return ResourceManager.GetString("WrongToolUsedForCreateSquare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected the layers listed below..
        /// </summary>
        public static string YouHaveSelectedTheLayersListedBelow_dot {
            get {
                return ResourceManager.GetString("YouHaveSelectedTheLayersListedBelow_dot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected the tables listed below..
        /// </summary>
        public static string YouHaveSelectedTheTablesListedBelow_dot {
            get {
                return ResourceManager.GetString("YouHaveSelectedTheTablesListedBelow_dot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected to store documents in database.
        /// </summary>
        public static string YouHaveSelectedToStoreDocumentsInDatabase {
            get {
                return ResourceManager.GetString("YouHaveSelectedToStoreDocumentsInDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected a remote database server but the destination folder appears to be a local path.
        /// </summary>
        public static string YouHaveSelected_aRemoteDatabaseServerButTheDestinationFolderAppearsToBe_a_LocalPath {
            get {
                return ResourceManager.GetString("YouHaveSelected_aRemoteDatabaseServerButTheDestinationFolderAppearsToBe_a_LocalPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have to test connection.
        /// </summary>
        public static string YouHaveToTestConnection {
            get {
                return ResourceManager.GetString("YouHaveToTestConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You need to select at least one geo object that repressent polylines that will be merged to a polygon.
        /// </summary>
        public static string YouNeedToSelectAtLeastOneGeoObjectThatRepressentPolylinesThatWillBeMergedTo_a_Polygon {
            get {
                return ResourceManager.GetString("YouNeedToSelectAtLeastOneGeoObjectThatRepressentPolylinesThatWillBeMergedTo_a_Polygon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You need to select at least two geo objects that you want to merge.
        /// </summary>
        public static string YouNeedToSelectAtLeastTwoGeoObjectsThatYouWantToMerge {
            get {
                return ResourceManager.GetString("YouNeedToSelectAtLeastTwoGeoObjectsThatYouWantToMerge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You need to select geo objects connected to the same object.
        /// </summary>
        public static string YouNeedToSelectGeoObjectsConnectedToTheSameObject {
            get {
                return ResourceManager.GetString("YouNeedToSelectGeoObjectsConnectedToTheSameObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your license expires soon.
        /// </summary>
        public static string YourLicenseExpiresSoon {
            get {
                return ResourceManager.GetString("YourLicenseExpiresSoon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your license expires {0}.
        /// </summary>
        public static string YourLicenseExpires_0 {
            get {
                return ResourceManager.GetString("YourLicenseExpires_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your selection has features selected in multiple layers select two or more features from the same layer and try again.
        /// </summary>
        public static string YourSelectionHasFeaturesSelectedInMultipleLayers_SelectTwoOrMoreFeaturesFromTheSameLayerAndTryAgain {
            get {
                return ResourceManager.GetString("YourSelectionHasFeaturesSelectedInMultipleLayers_SelectTwoOrMoreFeaturesFromTheSameLayerAndTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Zentafen license does not match the current version.
        /// </summary>
        public static string YourZentafenLicenseDoesNotMatchTheCurrentVersion {
            get {
                return ResourceManager.GetString("YourZentafenLicenseDoesNotMatchTheCurrentVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Zentafen license has expired and need to be renewed.
        /// </summary>
        public static string YourZentafenLicenseHasExpiredAndNeedToBeRenewed {
            get {
                return ResourceManager.GetString("YourZentafenLicenseHasExpiredAndNeedToBeRenewed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen.
        /// </summary>
        public static string Zentafen {
            get {
                return ResourceManager.GetString("Zentafen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen deactivation key.
        /// </summary>
        public static string ZentafenDeactivationKey {
            get {
                return ResourceManager.GetString("ZentafenDeactivationKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen id.
        /// </summary>
        public static string ZentafenId {
            get {
                return ResourceManager.GetString("ZentafenId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen installation key request.
        /// </summary>
        public static string ZentafenInstallationKeyRequest {
            get {
                return ResourceManager.GetString("ZentafenInstallationKeyRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen licensing.
        /// </summary>
        public static string ZentafenLicensing {
            get {
                return ResourceManager.GetString("ZentafenLicensing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen project has been converted.
        /// </summary>
        public static string ZentafenProjectHasBeenConverted {
            get {
                return ResourceManager.GetString("ZentafenProjectHasBeenConverted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zentafen server search.
        /// </summary>
        public static string ZentafenServerSearch {
            get {
                return ResourceManager.GetString("ZentafenServerSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zip files (*.zip)|*.zip|All files (*.*)|*.*.
        /// </summary>
        public static string ZipFilesFilter {
            get {
                return ResourceManager.GetString("ZipFilesFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom to layer.
        /// </summary>
        public static string ZoomToLayer {
            get {
                return ResourceManager.GetString("ZoomToLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom to model.
        /// </summary>
        public static string ZoomToModel {
            get {
                return ResourceManager.GetString("ZoomToModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} new {1} of total {2}.
        /// </summary>
        public static string _0New1OfTotal2 {
            get {
                return ResourceManager.GetString("_0New1OfTotal2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} Id(s).
        /// </summary>
        public static string _0_1_IdS {
            get {
                return ResourceManager.GetString("_0_1_IdS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} name.
        /// </summary>
        public static string _0_1_Name {
            get {
                return ResourceManager.GetString("_0_1_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} subclass.
        /// </summary>
        public static string _0_1_Subclass {
            get {
                return ResourceManager.GetString("_0_1_Subclass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was created.
        /// </summary>
        public static string _0_1_wasCreated {
            get {
                return ResourceManager.GetString("_0_1_wasCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was created by cloning.
        /// </summary>
        public static string _0_1_wasCreatedByCloning {
            get {
                return ResourceManager.GetString("_0_1_wasCreatedByCloning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was deleted.
        /// </summary>
        public static string _0_1_wasDeleted {
            get {
                return ResourceManager.GetString("_0_1_wasDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited.
        /// </summary>
        public static string _0_1_wasEdited {
            get {
                return ResourceManager.GetString("_0_1_wasEdited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited alternative {2} was connected.
        /// </summary>
        public static string _0_1_wasEditedAlternative_2_wasConnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAlternative_2_wasConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited alternative {2} was disconnected.
        /// </summary>
        public static string _0_1_wasEditedAlternative_2_wasDisconnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAlternative_2_wasDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited attribute order was modified.
        /// </summary>
        public static string _0_1_wasEditedAttributeOrderWasModified {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAttributeOrderWasModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited attribute {2} was connected.
        /// </summary>
        public static string _0_1_wasEditedAttribute_2_wasConnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAttribute_2_wasConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited attribute {2} was disconnected.
        /// </summary>
        public static string _0_1_wasEditedAttribute_2_wasDisconnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedAttribute_2_wasDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited geo object {2} was connected.
        /// </summary>
        public static string _0_1_wasEditedGeoObject_2_wasConnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedGeoObject_2_wasConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited geo object {2} was disconnected.
        /// </summary>
        public static string _0_1_wasEditedGeoObject_2_wasDisconnected {
            get {
                return ResourceManager.GetString("_0_1_wasEditedGeoObject_2_wasDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} was edited order was modified.
        /// </summary>
        public static string _0_1_wasEditedOrderWasModified {
            get {
                return ResourceManager.GetString("_0_1_wasEditedOrderWasModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} edited.
        /// </summary>
        public static string _0_Edited {
            get {
                return ResourceManager.GetString("_0_Edited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} edited binary value.
        /// </summary>
        public static string _0_EditedBinaryValue {
            get {
                return ResourceManager.GetString("_0_EditedBinaryValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} edited by import of {1}.
        /// </summary>
        public static string _0_EditedByImportOf_1 {
            get {
                return ResourceManager.GetString("_0_EditedByImportOf_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} edited long text value.
        /// </summary>
        public static string _0_EditedLongTextValue {
            get {
                return ResourceManager.GetString("_0_EditedLongTextValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} fields selected.
        /// </summary>
        public static string _0_FieldsSelected {
            get {
                return ResourceManager.GetString("_0_FieldsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} invalid root.
        /// </summary>
        public static string _0_InvalidRoot {
            get {
                return ResourceManager.GetString("_0_InvalidRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is not a valid image file.
        /// </summary>
        public static string _0_IsNotAValidImageFile {
            get {
                return ResourceManager.GetString("_0_IsNotAValidImageFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} objects found for summation.
        /// </summary>
        public static string _0_ObjectsFoundForSummation {
            get {
                return ResourceManager.GetString("_0_ObjectsFoundForSummation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} objects selected.
        /// </summary>
        public static string _0_ObjectsSelected {
            get {
                return ResourceManager.GetString("_0_ObjectsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} please try again later.
        /// </summary>
        public static string _0_PleaseTryAgainLater {
            get {
                return ResourceManager.GetString("_0_PleaseTryAgainLater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} removed new sub class binary value.
        /// </summary>
        public static string _0_RemovedNewSubClass_BinaryValue {
            get {
                return ResourceManager.GetString("_0_RemovedNewSubClass_BinaryValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} removed new sub class long text value.
        /// </summary>
        public static string _0_RemovedNewSubClass_LongTextValue {
            get {
                return ResourceManager.GetString("_0_RemovedNewSubClass_LongTextValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} removed new sub class value {1}.
        /// </summary>
        public static string _0_RemovedNewSubClass_Value_1 {
            get {
                return ResourceManager.GetString("_0_RemovedNewSubClass_Value_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} removed binary value.
        /// </summary>
        public static string _0_Removed_BinaryValue {
            get {
                return ResourceManager.GetString("_0_Removed_BinaryValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} removed long text value.
        /// </summary>
        public static string _0_Removed_LongTextValue {
            get {
                return ResourceManager.GetString("_0_Removed_LongTextValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} removed value {1}.
        /// </summary>
        public static string _0_Removed_Value_1 {
            get {
                return ResourceManager.GetString("_0_Removed_Value_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} features found.
        /// </summary>
        public static string _0_featuresFound {
            get {
                return ResourceManager.GetString("_0_featuresFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} objects.
        /// </summary>
        public static string _0_objects {
            get {
                return ResourceManager.GetString("_0_objects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} objects found.
        /// </summary>
        public static string _0_objectsFound {
            get {
                return ResourceManager.GetString("_0_objectsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} objects found in {1} levels.
        /// </summary>
        public static string _0_objectsFoundIn_1_levels {
            get {
                return ResourceManager.GetString("_0_objectsFoundIn_1_levels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} of {1}.
        /// </summary>
        public static string _0_of_1 {
            get {
                return ResourceManager.GetString("_0_of_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} of {1} tiles processed.
        /// </summary>
        public static string _0_of_1_tilesProcessed {
            get {
                return ResourceManager.GetString("_0_of_1_tilesProcessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} page {1} of {2}.
        /// </summary>
        public static string _0_page_1_of_2 {
            get {
                return ResourceManager.GetString("_0_page_1_of_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} points.
        /// </summary>
        public static string _0_points {
            get {
                return ResourceManager.GetString("_0_points", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} rows in {1} seconds.
        /// </summary>
        public static string _0_rowsIn_1_seconds {
            get {
                return ResourceManager.GetString("_0_rowsIn_1_seconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} selected of {1}.
        /// </summary>
        public static string _0_selected_of_1 {
            get {
                return ResourceManager.GetString("_0_selected_of_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} unique values in seleted column.
        /// </summary>
        public static string _0_uniqueValuesInSeletedColumn {
            get {
                return ResourceManager.GetString("_0_uniqueValuesInSeletedColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D layers.
        /// </summary>
        public static string _3DLayers {
            get {
                return ResourceManager.GetString("_3DLayers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D models.
        /// </summary>
        public static string _3DModels {
            get {
                return ResourceManager.GetString("_3DModels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D scene.
        /// </summary>
        public static string _3DScene {
            get {
                return ResourceManager.GetString("_3DScene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to in.
        /// </summary>
        public static string _in {
            get {
                return ResourceManager.GetString("_in", resourceCulture);
            }
        }
    }
}
