/*
 * Builds the editable property rows for one selected metadata tree node and writes the user's
 * edits back to the database. The constructor and Save both call PopulateFromNode, which disposes
 * the old rows and then picks a Populate method by node type. Each Populate method adds rows in a
 * fixed order and stores a closure in PropertiesSaveAction that later reads those rows back,
 * mostly by position and for classes by field name. Save runs that closure inside a read-committed
 * transaction, commits, and then repopulates from the same tree node so the rows bind to the
 * stored entity. CurrentEntity stays null while the node describes an entity that does not exist
 * yet; the save closures use it to choose between creating and editing, and between a new and an
 * edited metadata event.
 */
namespace Zentafen.DatabaseAdmin.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using DbModel.Entities;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using UIComponents;
using Db.Common;
using SystemUtils;
using Translations;
using static DbModel.Entities.AttributeExtensions;

/// <summary>
/// ViewModel for the PropertyGridView
/// </summary>
public class PropertyGridViewModel : BaseViewModel, IValueModifierExectuor
{
    /// <summary>
    /// Session that supplies DbFacade and IdfFile details; every Populate method and every save
    /// closure reads through it, so it must stay open for the life of this view model.
    /// </summary>
    private readonly DbSession _dbSession;
    /// <summary>
    /// Node whose properties are shown. Save rebuilds the rows from it, and several methods walk
    /// its Parent chain to find the owning class, subclass, geo object or relation type, so the
    /// node must sit at the expected depth in the tree.
    /// </summary>
    private readonly TreeItemViewModel _treeItem;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyGridViewModel"/> class.
    /// </summary>
    /// <param name="dbSession">The DbSession</param>
    public PropertyGridViewModel(DbSession dbSession, TreeItemViewModel treeItem)
    {
        _dbSession = dbSession;
        _treeItem = treeItem;

        // The collection must exist before PopulateFromNode runs, because that method first
        // enumerates and clears MetaProperties.
        MetaProperties = new ObservableCollection<TablePropertyItem>();

        // Fills the rows and sets PropertiesSaveAction at once, so the view model can be used for
        // Save, IsValid and IsModified right after construction.
        this.PopulateFromNode(treeItem);
    }

    /// <summary>
    /// Gets the list of meta object properties
    /// </summary>
    public ICollection<TablePropertyItem> MetaProperties { get; private set; }

    /// <summary>
    /// Determines if any property of any item is invalid.
    /// </summary>
    /// <returns>True if valid, false if invalid.</returns>
    public bool IsValid()
    {
        // All returns true on an empty sequence, so a node that produced no rows (a null tree item
        // or an unhandled node type) counts as valid.
        return MetaProperties.All((propertyItem) => propertyItem.IsValid());
    }

    /// <summary>
    /// Preform save on the selected meta object.
    /// </summary>
    public void Save()
    {
        // The transaction is opened before the save closure runs, so every insert, entity change
        // and metadata event made by the closure is committed or rolled back together.
        var dbTrans = this._dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
        try
        {
            // With no save action (an empty row set) nothing is written, but the empty transaction
            // is still committed and the rows are rebuilt.
            this.PropertiesSaveAction?.Invoke();
            dbTrans.Commit();
        }
        catch (Exception ex)
        {
            // Rollback comes before the handler and the rethrow, so a failed save leaves no
            // partial metadata. Because the exception is rethrown, the tree item update and the
            // repopulation below are skipped and the rows keep the user's unsaved values.
            dbTrans.Rollback();
            this.HandleDbTransactionException(ex, this._dbSession);
            throw;
        }

        // Only fills Entity when the node had none, which is the create case. For example, a new
        // class node starts with Entity null; the save closure sets CurrentEntity to the created
        // ClassDef, and this line hands it to the tree node so the repopulation below runs in edit
        // mode.
        _treeItem.Entity ??= this.CurrentEntity;
        // Rebuilding binds the rows to the saved entity and resets their modified state. For a new
        // entity, CurrentEntity becomes non-null here, so a second Save takes the edit path
        // instead of creating a duplicate.
        this.PopulateFromNode(_treeItem);
        // Tells WPF to query the CanExecute of its commands again, since IsModified and IsValid
        // results change after a save.
        CommandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// Determines if any property of any item has been changed.
    /// </summary>
    /// <returns>True if changed, false if still unchanged.</returns>
    public bool IsModified()
    {
        // Any returns false on an empty sequence, so an empty row set never reports changes.
        return this.MetaProperties.Any((propertyItem) => propertyItem.IsModified());
    }

    /// <summary>
    /// Entity being edited, or null while the node describes one not yet created. The save closures
    /// test it to choose between SaveNewEntity with a new-event and an edited-event, and Save
    /// copies it into the tree node.
    /// </summary>
    private object? CurrentEntity { get; set; }

    /// <summary>
    /// An 'as' cast: if the session's facade is not this concrete type the property yields null,
    /// and the Populate and save code that goes through it would then fail.
    /// </summary>
    private DbFacade DbFacade => this._dbSession.DbFacade as DbFacade;

    /// <summary>
    /// Set by whichever Populate method ran last; it captures that method's locals, including the
    /// entity variable it replaces on creation.
    /// </summary>
    private Action? PropertiesSaveAction { get; set; }

    private void PopulateFromNode(TreeItemViewModel? treeItem)
    {
        // Since this procedure can be called multiple times (when various changes are made), we first clean up and re-populate
        foreach (TablePropertyItem propertyItem in MetaProperties)
        {
            // Old rows are disposed before the collection is cleared, because after Clear they can
            // no longer be reached from here.
            propertyItem.Dispose();
        }

        MetaProperties.Clear();
        // Both the save action and the entity are reset first, so a node type that matches no
        // branch below leaves neither a stale closure nor a stale entity.
        this.PropertiesSaveAction = null;

        this.CurrentEntity = null;

        if (treeItem == null)
        {
            // Should not be possible, but to check anyway as to avoid crashes
            return;
        }

        // Node types not covered by this chain leave MetaProperties empty and PropertiesSaveAction
        // null. A null Entity in any branch casts to null and puts that Populate method in create
        // mode.
        if (treeItem.NodeType == TreeItemNodeType.Database)
        {
            this.PopulateDatabaseProperties();
        }
        else if (treeItem.NodeType == TreeItemNodeType.InfoGroup)
        {
            this.PopulateInfoGroupProperties((InfoGroupDef)treeItem.Entity);
        }
        else if (treeItem.NodeType == TreeItemNodeType.Class)
        {
            this.PopulateClassProperties((ClassDef)treeItem.Entity);
        }
        else if (treeItem.NodeType == TreeItemNodeType.SubClass)
        {
            this.PopulateSubclassProperties((SubClassDef)treeItem.Entity);
        }
        else if (treeItem.NodeType == TreeItemNodeType.Attribute)
        {
            this.PopulateAttributeProperties((AttributeDef)treeItem.Entity, null);
        }
        else if (treeItem.NodeType == TreeItemNodeType.ClassAttribute)
        {
            // Under a class attribute node the entity is the membership, not the definition; the
            // null-conditional access lets a new node pass null for both, which selects create
            // mode.
            var attMem = (AttributeMember)treeItem.Entity;
            var attDef = attMem?.AttributeDef;
            this.PopulateAttributeProperties(attDef, attMem);
        }
        else if (treeItem.NodeType == TreeItemNodeType.ClassGeoObject)
        {
            var geoDef = (GeoObjectDef)treeItem.Entity;
            // True marks a geo object reached through a class; in that mode a version reference
            // row is added and the IsSystemDefinition row is left out.
            this.PopulateGeObjectTypeProperties(geoDef, true);
        }
        else if (treeItem.NodeType == TreeItemNodeType.ClassSymbol)
        {
            // A symbol node sits three levels below its class; the symbol is a default one when
            // that class lists it in DefaultSymbolDefs. A new symbol node (null Entity) is never
            // treated as default.
            var isDefaultSymbol = treeItem.Entity == null ? false : ((ClassDef)treeItem.Parent.Parent.Parent.Entity).DefaultSymbolDefs.Contains((SymbolDef)treeItem.Entity);

            this.PopulateSymbolProperties((SymbolDef)treeItem.Entity, isDefaultSymbol);
        }
        else if (treeItem.NodeType == TreeItemNodeType.RelationType)
        {
            this.PopulateRelationTypeProperties((RelationTypeDef)treeItem.Entity);
        }
        else if (treeItem.NodeType == TreeItemNodeType.Relation)
        {
            this.PopulateRelationProperties((RelationDef)treeItem.Entity);
        }
        else if (treeItem.NodeType == TreeItemNodeType.GeoObject)
        {
            // A geo object reached directly (not through a class) gets the system-definition row
            // and no version reference row.
            this.PopulateGeObjectTypeProperties((GeoObjectDef)treeItem.Entity, false);
        }
        else if (treeItem.NodeType == TreeItemNodeType.VersionRef)
        {
            this.PopulateVersionReferenceProperties((VersionReference)treeItem.Entity);
        }
    }

    /// <summary>
    /// Shows read-only facts about the open database plus one editable choice, where subclass types
    /// are placed, and stores a save action that writes only that choice.
    /// </summary>
    private void PopulateDatabaseProperties()
    {
        // The event with id 1 supplies the creation date row; its Time is read directly, so this
        // event must exist.
        var ev = this._dbSession.DbFacade.Get<Event>(1);

        // The path, creation date, DBMS and metadata template rows only display values; the save
        // action below never reads them.
        this.MetaProperties.Add(new StaticPropertyItem(Strings.Path, this._dbSession.IdfFile.DatabasePath));
        this.MetaProperties.Add(new StaticPropertyItem(Strings.CreationDate, ev.Time.ToString(CultureInfo.InvariantCulture)));
        this.MetaProperties.Add(new StaticPropertyItem(Strings.DBMS, this._dbSession.IdfFile.Server));

        // Metadatatemplate
        var messageTemplate = this.DbFacade.GetSystemObject()
            .GetStringAttributeValue(SystemDefinitions.AttributeMetadatatemplateMetaId, true);
        MetaProperties.Add(new StaticPropertyItem(Strings.MetadataTemplate, messageTemplate));

        // Subclass location
        var subClassLocEntries =
            ((SubClassLocation[])Enum.GetValues(typeof(SubClassLocation)))
            .Where(scl => scl != SubClassLocation.NoMatch).Select(enValue => enValue.ToTranslatedName()).ToList();

        // Null when the database has no stored placement definition yet; the save closure captures
        // this value to choose between insert and update.
        var scLocDef = this._dbSession.DbFacade.Get<IDefinition>(SystemDefinitions.SubClassTypeLocationId);

        // The last placement (after the class attributes) is shown when no location definition exists yet or the definition has no
        // ExternalId.
        var scLocValue = SubClassLocation.AfterClassAttributes.ToTranslatedName();

        if (scLocDef != null)
        { // We had an existing definition
            if (scLocDef.ExternalId.HasValue)
            { // Set to value
                // ExternalId holds the placement as the enum's integer value, so it is cast
                // straight back to SubClassLocation for display.
                scLocValue = ((SubClassLocation)scLocDef.ExternalId.Value).ToTranslatedName();
            }
        }

        // This is the only EnumAlternativePropertyItem in the database row set, which lets the
        // save action find it by type instead of by position.
        MetaProperties.Add(new EnumAlternativePropertyItem(
            Strings.SubclassTypePlacement, true, false, 30, subClassLocEntries, scLocValue));

        // Add the save action
        this.PropertiesSaveAction = () =>
        {
            try
            {
                // Subclass placement
                if (MetaProperties.FirstOrDefault(mp => mp is EnumAlternativePropertyItem) is not EnumAlternativePropertyItem subClassLocPropItem)
                {
                    return;
                }

                var subClassLocationEnum = subClassLocPropItem.Value.FromString();

                // The parsed value is only written to the debug log here; it does not affect what
                // is saved.
                Kernel32.DebugLog(subClassLocationEnum.ToString());

                // With no stored definition a new row is inserted directly with SQL, tagged with
                // the metadata version reference and marked as a system definition; the enum's
                // integer value becomes ExternalId.
                if (scLocDef == null)
                {
                    // We need to create new
                    var metadataVer = (VersionReference)this._dbSession.DbFacade.MetaDAO.GetMetadataVersionReference();

                    this._dbSession.DbFacade.ExecuteNonQuery("INSERT INTO \"Definition\" (\"MetaId\", \"ExternalId\", \"Name\", \"VersionReferenceId\", \"IsSystemDefinition\") VALUES({0}, {1}, 'SubClassLocation', {2}, 't')",
                        SystemDefinitions.SubClassTypeLocationId,
                        (int)subClassLocationEnum,
                        metadataVer.VersionReferenceId);
                }
                else
                {
                    // Just modify existing
                    scLocDef.ExternalId = (int)subClassLocationEnum;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so Save still commits the transaction and the
                // caller sees no failure for this row.
                Kernel32.DebugLog(ex.ToString());
            }
        };
    }

    /// <summary>
    /// Row order is Name 0, IsSystemDefinition 1, VersionReference 2, Tooltip 3, Help 4,
    /// Description 5, Visible 6, Id 7; the save closure relies on these positions.
    /// </summary>
    private void PopulateInfoGroupProperties(InfoGroupDef infoGroupDef)
    {
        Definition? definition = null;
        if (infoGroupDef != null)
        {
            definition = infoGroupDef.Definition;
            // CurrentEntity is set only for an existing group, so a new one stays null until its
            // first save creates it.
            this.CurrentEntity = infoGroupDef;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, true, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Name)));
        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.SystemMetaObject, true, false, definition, nameof(Definition.IsSystemDefinition)));
        this.AddVersionReferenceProperty(DbFacade, definition, true, false);
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Tooltip, false, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ToolTip)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.HelpText, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Help)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Description)));

        // Visible is bound to the info group itself, not to its Definition like the other rows.
        var isVisibleProp = new BooleanTablePropertyItem(Strings.Visible, false, false, infoGroupDef, nameof(InfoGroupDef.IsVisible));
        this.MetaProperties.Add(isVisibleProp);

        // A new info group is offered as visible by default.
        if (infoGroupDef == null)
        {
            isVisibleProp.Value = true;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.Numerical, definition, nameof(Definition.MetaId)));

        this.PropertiesSaveAction = () =>
        {
            if (infoGroupDef == null)
            {
                // In create mode the name and version reference are read from rows 0 and 2 and
                // passed to CreateInfoGroupDef instead of being applied afterwards. The
                // null-forgiving cast assumes the mandatory version row has a selection.
                var infoGroupName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(0)).Value;
                var versionRef = ((VersionReference)((AlternativeIdTablePropertyItem)this.MetaProperties.ElementAt(2)).Value!);

                infoGroupDef = this.DbFacade.MetaDAO.CreateInfoGroupDef(infoGroupName, versionRef) as InfoGroupDef;
            }
            else
            {
                // In edit mode name and version reference are copied onto the existing Definition;
                // in create mode CreateInfoGroupDef has already received them.
                this.MetaProperties.ElementAt(0).ApplyValue(infoGroupDef.Definition);            // Name Value
                this.MetaProperties.ElementAt(2).ApplyValue(infoGroupDef.Definition);            // VersionReference Value
            }

            // These rows are applied in both modes, after creation when the group is new.
            this.MetaProperties.ElementAt(1).ApplyValue(infoGroupDef.Definition);            // IsSystemDefinition
            this.MetaProperties.ElementAt(3).ApplyValue(infoGroupDef.Definition);            // Tooltip
            this.MetaProperties.ElementAt(4).ApplyValue(infoGroupDef.Definition);            // Help
            this.MetaProperties.ElementAt(5).ApplyValue(infoGroupDef.Definition);            // Description  
            this.MetaProperties.ElementAt(6).ApplyValue(infoGroupDef);                       // Is Visible  

            // CurrentEntity is set before SaveNewEntity, so Save can hand the created group to the
            // tree node once the transaction commits.
            if (this.CurrentEntity == null)
            {
                this.CurrentEntity = infoGroupDef;
                this._dbSession.DbFacade.SaveNewEntity(infoGroupDef);

                this._dbSession.DbFacade.MetaDAO.CreateNewMetadataEvent(infoGroupDef.Definition);
            }
            else
            {
                this._dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(infoGroupDef.Definition);
            }

            // The duplicate check runs after the group is saved and only shows an information box;
            // nothing is thrown, so Save still commits. The comparison is ordinal, so "Finds" and
            // "finds" count as different names.
            if (this._dbSession.DbFacade.ListEntitiesOfType<InfoGroupDef>().Any((igd) => string.CompareOrdinal(igd.Definition.Name, infoGroupDef.Definition.Name) == 0 && !ReferenceEquals(igd, infoGroupDef)))
            { // Check that there isn't allready a class with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.InfoGroup);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    /// <summary>
    /// Rows are found by field name in the save closure because the Object info row exists only for
    /// an existing class, which shifts every later position by one.
    /// </summary>
    private void PopulateClassProperties(ClassDef classDef)
    {
        Definition? definition = null;
        ObjectDef? objectDef = null;
        if (classDef != null)
        {
            // An existing class is assumed to have an ObjectDef; its Definition and the ObjectDef
            // are the binding targets for most rows.
            definition = classDef.ObjectDef.Definition;
            objectDef = classDef.ObjectDef;
            this.CurrentEntity = classDef;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, true, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Name)));

        var surveyCode = new TextTablePropertyItem(Strings.SurveyCode, false, false, 1, TextBoxMaskType.KnownCharacters, objectDef, nameof(ObjectDef.Code));
        // The survey code row is validated by ClassSurveyCodeValidator, which checks case and
        // uniqueness across all classes.
        surveyCode.ExternalErrorHandler = this.ClassSurveyCodeValidator;
        this.MetaProperties.Add(surveyCode);

        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.CanAddSubclasses, false, false, classDef, nameof(ClassDef.CanAddSubclass)));

        var subclassRecordingProp = new BooleanTablePropertyItem(Strings.SubclassRecordingActivated, false, false, classDef, nameof(ClassDef.SpecialRegIsActive));
        // Turning subclass recording on shows a hint about the subclass designator properties; see
        // SubClassRecording_PropertyChanged.
        subclassRecordingProp.PropertyChanged += this.SubClassRecording_PropertyChanged;
        this.MetaProperties.Add(subclassRecordingProp);

        var visibleProp = new BooleanTablePropertyItem(Strings.Visible, false, false, objectDef, nameof(ObjectDef.IsVisible));
        this.MetaProperties.Add(visibleProp);

        // A new class is offered as visible by default.
        if (objectDef == null)
        {
            visibleProp.Value = true;
        }

        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.UserEditable, false, false, classDef, nameof(ClassDef.IsUserEditable)));

        // Only an existing class gets the Object info row, since its choices are the class's own
        // attributes. Existing order: Name 0, Code 1, CanAddSubclass 2, SubclassRecording 3,
        // Visible 4, UserEditable 5, ObjectInfo 6, InfoGroup 7, VersionReference 8, Tooltip 9,
        // Help 10, Description 11, ExternalId 12, System 13, Id 14.
        if (classDef != null)
        {
            // Choices follow the class's attribute order and are keyed by AttributeDef, so the
            // selected value is an attribute definition.
            var attMembers = classDef.ObjectDef.AttributeMembers.OrderBy(x => x.AttributeOrder);
            var idxDispNames = new List<KeyValuePair<object?, string>>();

            foreach (var attMem in attMembers)
            {
                idxDispNames.Add(new KeyValuePair<object?, string>(attMem.AttributeDef, attMem.AttributeDef.Definition.Name));
            }

            this.MetaProperties.Add(
               new AlternativeIdTablePropertyItem(Strings.ObjectInfoAttribute, false, false, idxDispNames, classDef, nameof(ClassDef.ShowAsObjectInfo), "ClassDefs"));
        }

        // Every info group in the database is offered as a possible parent, keyed by the entity
        // and shown by its Definition name.
        var infoGroups = new List<KeyValuePair<object?, string>>();

        foreach (var infoGroup in this._dbSession.DbFacade.ListEntitiesOfType<InfoGroupDef>())
        {
            infoGroups.Add(new KeyValuePair<object?, string>(infoGroup, infoGroup.Definition.Name));
        }

        this.MetaProperties.Add(
           new AlternativeIdTablePropertyItem(Strings.InfoGroup, true, false, infoGroups, classDef, nameof(ClassDef.InfoGroupDef), "ClassDefs"));

        this.AddVersionReferenceProperty(this.DbFacade, definition, true, false);

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Tooltip, false, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ToolTip)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.HelpText, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Help)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Description)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.ExternalId, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ExternalId)));
        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.SystemClass, true, false, definition, nameof(Definition.IsSystemDefinition)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.MetaId)));

        this.PropertiesSaveAction = () =>
        {
            var newEntity = false;
            if (classDef == null)
            {
                // Lookups rely on the field names given to the row constructors;
                // "VersionReference" is the field name AddVersionReferenceProperty uses. First
                // throws if a row is missing.
                var className = ((TextTablePropertyItem)this.MetaProperties.First(p => p.Field == "Name")).Value;
                var classSurveyCode = ((TextTablePropertyItem)this.MetaProperties.First(p => p.Field == "Code")).Value;
                var parentInfoGroupDef = (InfoGroupDef)((AlternativeIdTablePropertyItem)this.MetaProperties.First(p => p.Field == "InfoGroupDef")).Value!;
                var versionRef = (VersionReference)((AlternativeIdTablePropertyItem)this.MetaProperties.First(p => p.Field == "VersionReference")).Value!;

                // The create call receives name, code, info group and version reference, so those
                // four rows are not applied again below.
                classDef = this.DbFacade.MetaDAO.CreateClassDef(className, classSurveyCode, parentInfoGroupDef, versionRef) as ClassDef;
                newEntity = true;
            }
            else
            {
                this.MetaProperties.First(p => p.Field == "Name").ApplyValue(classDef.ObjectDef.Definition);            // Name
                this.MetaProperties.First(p => p.Field == "Code").ApplyValue(classDef.ObjectDef);                 // Code
                this.MetaProperties.First(p => p.Field == "InfoGroupDef").ApplyValue(classDef);                 // InfoGroup
                this.MetaProperties.First(p => p.Field == "VersionReference").ApplyValue(classDef.ObjectDef.Definition);            // VersionReference
            }

            // Index 2 is the first row after Name and Code in both modes.
            var propIndex = 2;
            this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef);                   // Can have subclasses
            this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef);                   // Subclass recording
            this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef.ObjectDef);         // Visible
            this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef);                   // UserEditable

            // The Object info row exists only when the class existed at populate time, which
            // matches newEntity being false here.
            if (!newEntity)
            {
                this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef);                // ObjectInfoAttribute
            }

            // Skips the InfoGroup and VersionReference rows already applied above. Existing class:
            // index reaches 7 after ObjectInfo, plus 2 gives 9 (Tooltip). New class: index reaches
            // 6, plus 2 gives 8 (Tooltip).
            propIndex = propIndex + 2;

            this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef.ObjectDef.Definition);       // Tooltip
            this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef.ObjectDef.Definition);       // Help
            this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef.ObjectDef.Definition);       // Description
            this.MetaProperties.ElementAt(propIndex++).ApplyValue(classDef.ObjectDef.Definition);       // External Id
            // IsSystemDefinition ends up at 13 for an existing class and 12 for a new one; the Id
            // row that follows is never applied.
            this.MetaProperties.ElementAt(propIndex).ApplyValue(classDef.ObjectDef.Definition);         // IsSystemDefinition

            if (this.CurrentEntity == null)
            {
                this.CurrentEntity = classDef;
                this._dbSession.DbFacade.SaveNewEntity(classDef);

                this._dbSession.DbFacade.MetaDAO.CreateNewMetadataEvent(classDef.ObjectDef.Definition);
            }
            else
            {
                this._dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(classDef.ObjectDef.Definition);
            }

            // Validate that name is not allready in use
            if (this._dbSession.DbFacade.ListEntitiesOfType<ClassDef>().Any(cd => string.Compare(cd.Name, classDef.Name, StringComparison.CurrentCulture) == 0 && !ReferenceEquals(cd, classDef)))
            { // Check that there isn't allready a class with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.Class);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    /// <summary>
    /// Shows the designator hint each time the subclass recording row's Value changes to true;
    /// other property changes and a change to false show nothing.
    /// </summary>
    private void SubClassRecording_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == TablePropertyItem.ValueProperty)
        {
            if (sender is BooleanTablePropertyItem itemValue &&
                itemValue.Value == true)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.UseSubclassDesignatorPropertiesToSetup, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
    }

    /// <summary>
    /// Row order is Name 0, Code 1, VersionReference 2, Tooltip 3, Help 4, Description 5, Visible
    /// 6, ExternalId 7, System 8, Id 9; the save closure uses these positions.
    /// </summary>
    private void PopulateSubclassProperties(SubClassDef subClassDef)
    {
        Definition? definition = null;
        ObjectDef? objectDef = null;
        if (subClassDef != null)
        {
            definition = subClassDef.ObjectDef.Definition;
            objectDef = subClassDef.ObjectDef;
            this.CurrentEntity = subClassDef;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, true, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Name)));

        var surveyCode = new TextTablePropertyItem(Strings.SurveyCode, false, false, 1, TextBoxMaskType.KnownCharacters, objectDef, nameof(ObjectDef.Code));
        // SubClassSurveyCodeValidator checks case and uniqueness only among subclasses of the
        // parent class.
        surveyCode.ExternalErrorHandler = this.SubClassSurveyCodeValidator;
        this.MetaProperties.Add(surveyCode);

        this.AddVersionReferenceProperty(this.DbFacade, definition, true, false);

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Tooltip, false, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ToolTip)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.HelpText, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Help)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Description)));

        var visibleProp = new BooleanTablePropertyItem(Strings.Visible, false, false, objectDef, nameof(ObjectDef.IsVisible));
        this.MetaProperties.Add(visibleProp);

        if (objectDef == null)
        {
            visibleProp.Value = true;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.ExternalId, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ExternalId)));
        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.SystemSubClass, true, false, definition, nameof(Definition.IsSystemDefinition)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.MetaId)));

        this.PropertiesSaveAction = () =>
        {
            if (subClassDef == null)
            {
                // A new subclass node's parent node carries the owning ClassDef, which
                // CreateSubClassDef needs.
                var classDef = (ClassDef)this._treeItem.Parent.Entity;

                var subClassName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(0)).Value;
                var subClassSurveyCode = ((TextTablePropertyItem)this.MetaProperties.ElementAt(1)).Value;
                var versionRef = ((VersionReference)((AlternativeIdTablePropertyItem)this.MetaProperties.ElementAt(2)).Value!);

                subClassDef = this.DbFacade.MetaDAO.CreateSubClassDef(subClassName, subClassSurveyCode, classDef, versionRef) as SubClassDef;
            }
            else
            {
                this.MetaProperties.ElementAt(0).ApplyValue(subClassDef.ObjectDef.Definition);            // Name
                this.MetaProperties.ElementAt(1).ApplyValue(subClassDef.ObjectDef);                     // Code
                this.MetaProperties.ElementAt(2).ApplyValue(subClassDef.ObjectDef.Definition);            // VersionReference
            }

            this.MetaProperties.ElementAt(3).ApplyValue(subClassDef.ObjectDef.Definition);          // Tooltip
            this.MetaProperties.ElementAt(4).ApplyValue(subClassDef.ObjectDef.Definition);          // Help
            this.MetaProperties.ElementAt(5).ApplyValue(subClassDef.ObjectDef.Definition);          // Description
            this.MetaProperties.ElementAt(6).ApplyValue(subClassDef.ObjectDef);                     // Visible
            this.MetaProperties.ElementAt(7).ApplyValue(subClassDef.ObjectDef.Definition);          // External Id
            this.MetaProperties.ElementAt(8).ApplyValue(subClassDef.ObjectDef.Definition);          // IsSystemDefinition

            if (this.CurrentEntity == null)
            {
                this.CurrentEntity = subClassDef;
                this._dbSession.DbFacade.SaveNewEntity(subClassDef);

                // The event text uses the dotted full name; for a class named House and subclass
                // Room it reads House.Room.
                var subClassFullName = subClassDef.Class.Name + "." + subClassDef.Name;
                var eventMsg = string.Format(Strings._0_1_wasCreated, Strings.Subclass, subClassFullName);

                // The creation event references both the subclass and its class definitions,
                // unlike the single-definition events used elsewhere.
                this.DbFacade.MetaDAO.CreateMetadataEvent(eventMsg, [subClassDef.ObjectDef.Definition, subClassDef.Class.ObjectDef.Definition], EventType.EventInput_Create);
            }
            else
            {
                this._dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(subClassDef.ObjectDef.Definition);
            }

            // Validate that name is not allready in use
            if (this._dbSession.DbFacade.ListEntitiesOfType<SubClassDef>().Any(scd => string.CompareOrdinal(scd.Name, subClassDef.Name) == 0 && !ReferenceEquals(scd, subClassDef)))
            { // Check that there isn't already a subclass with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.Subclass);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    /// <summary>
    /// Serves both plain attribute nodes (attributeMember null) and class attribute nodes
    /// (membership given). Class attribute order: Name 0, PublicName 1, DataType 2, Length 3, Unit
    /// 4, Multiple 5, FreeValue 6, NotNull 7, Default 8, RestrictedBy 9, Version 10, Tooltip 11,
    /// Help 12, Description 13, Visible 14, ExternalId 15, System 16, Id 17. A plain attribute
    /// lacks rows 8, 9 and 14, so Version is 8.
    /// </summary>
    private void PopulateAttributeProperties(AttributeDef? attributeDef, AttributeMember? attributeMember)
    {
        Definition? definition = null;
        if (attributeDef != null)
        {
            definition = attributeDef.Definition;

            // Which entity becomes current depends on the node type: the definition for a plain
            // attribute, the membership for a class attribute.
            if (this._treeItem.NodeType == TreeItemNodeType.Attribute)
            {
                this.CurrentEntity = attributeDef;
            }
            else
            {
                this.CurrentEntity = attributeMember;
            }
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, true, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Name)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.PublicName, true, false, 30, TextBoxMaskType.KnownCharacters, attributeDef, nameof(AttributeDef.Label)));

        IList<string> dataTypes = new List<string>();

        var lengthEnabled = false;

        var publicName = Strings.DataType;
        // KnownCharacters is the starting type for a new attribute; it also decides whether the
        // Length row starts enabled.
        var dataType = ZentafenDataType.KnownCharacters;

        if (attributeDef != null)
        {
            dataType = attributeDef.ZentafenDataType;
        }

        // An existing attribute with stored values gets a restricted list. For example, an Integer
        // attribute with values offers only its own type and the string type; a Path attribute
        // with values offers only Path and sets lengthEnabled.
        if ((attributeDef != null && this._dbSession.DbFacade.AttributeCountForAttributeDef(attributeDef.MetaId) != 0))
        {
            publicName = Strings.DataTypeLimited;

            // When values exist, only boolean, decimal and integer types may be changed, and then only to string.
            dataTypes.Add(dataType.PublicName());

            if (dataType == ZentafenDataType.Boolean ||
                dataType == ZentafenDataType.Decimal ||
                dataType == ZentafenDataType.Integer)
            {
                dataTypes.Add(Strings.StringPublicName);
            }
            else
            {
                lengthEnabled = true;
            }
        }
        else
        {
            // In all other cases we allow all datatypes to be chosen
            foreach (ZentafenDataType typ in Enum.GetValues(typeof(ZentafenDataType)))
            {
                // NotSet, non-public types and the kinds appended after Path (none is stored) are
                // never offered.
                if (typ.IsPublic() && typ != ZentafenDataType.NotSet && typ <= ZentafenDataType.Path)
                {
                    dataTypes.Add(typ.PublicName());
                }
            }
        }

        // Data type
        var dataTypeProp = new AlternativeTablePropertyItem(
            publicName, true, lengthEnabled, false, 35, dataTypes, attributeDef, "PublicNameDataType");
        // Changing the data type updates the Length row and revalidates the default value; see
        // DataType_PropertyChanged.
        dataTypeProp.PropertyChanged += DataType_PropertyChanged;
        this.MetaProperties.Add(dataTypeProp);

        var lengthProp = new TextTablePropertyItem(Strings.Length, true, false, 0, TextBoxMaskType.PositiveNumerical, attributeDef, "Length");
        // Length starts enabled only for types where CanHaveLength is true;
        // DataType_PropertyChanged updates this later.
        lengthProp.IsEnabled = dataType.CanHaveLength();
        this.MetaProperties.Add(lengthProp);

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Unit, false, false, 20, TextBoxMaskType.KnownCharacters, attributeDef, nameof(AttributeDef.Unit)));

        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.MultiValueAttribute, false, false, attributeDef, nameof(AttributeDef.MultipleAllowed)));

        var freeValueProp = new BooleanTablePropertyItem(Strings.AllowUserValue, false, false, attributeDef, nameof(AttributeDef.FreeValueAllowed));
        // Toggling user values changes whether the default value row accepts free text; see
        // FreeValuePropItem_PropertyChanged.
        freeValueProp.PropertyChanged += this.FreeValuePropItem_PropertyChanged;
        this.MetaProperties.Add(freeValueProp);

        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.AllowNullValue, false, true, attributeDef, nameof(AttributeDef.NotNull)));

        // PopulateFromNode passes a membership only for class attribute nodes, so in practice
        // these rows appear only under a class or subclass.
        if (attributeMember != null || this._treeItem.NodeType == TreeItemNodeType.ClassAttribute)
        {
            ObjectDef objectDef;
            // A class attribute node's parent is either a class or a subclass; both expose the
            // ObjectDef whose attributes feed the restriction list.
            if (this._treeItem.Parent.Entity is ClassDef)
            {
                objectDef = ((ClassDef)this._treeItem.Parent.Entity).ObjectDef;
            }
            else
            {
                objectDef = ((SubClassDef)this._treeItem.Parent.Entity).ObjectDef;
            }

            // The default value choices are the values of the membership's alternatives; a new
            // membership has none.
            IList<string> defaultValues = [];
            if (attributeMember != null)
            {
                foreach (var altMember in attributeMember.AlternativeMembers)
                {
                    defaultValues.Add(altMember.AlternativeDef.Value!);
                }
            }

            // Free entry is allowed when users may enter their own values or when there are no
            // alternatives. For example, no alternatives gives true even if FreeValueAllowed is
            // false.
            var freeValue = freeValueProp.Value || !defaultValues.Any();

            var defaultValueProp = new AlternativeTablePropertyItem(
                Strings.DefaultValue, false, false, freeValue, 250, defaultValues, attributeMember, "DefaultValue");
            defaultValueProp.ExternalErrorHandler = this.DefaultValueDataTypeErrorHandler;
            this.MetaProperties.Add(defaultValueProp);

            // The attribute itself is removed so it cannot be chosen as its own restricting
            // attribute.
            var attMembers = objectDef.AttributeMembers.ToList();
            if (attributeMember != null)
            {
                attMembers.Remove(attributeMember);
            }

            var idxDispNames = new List<KeyValuePair<object?, string>>();

            foreach (var attMem in attMembers.OrderBy(x => x.AttributeOrder))
            {
                idxDispNames.Add(new KeyValuePair<object?, string>(attMem.AttributeDef, attMem.AttributeDef.Definition.Name));
            }

            // The selected restricting attribute is written to the membership's
            // ControlAttributeDef; the last argument names the definition's collection on the
            // other side of that link.
            this.MetaProperties.Add(
               new AlternativeIdTablePropertyItem(
               Strings.RestrictedByAttribute,
               false,
               false,
               idxDispNames,
               attributeMember,
               nameof(AttributeMember.ControlAttributeDef),
               nameof(AttributeDef.ControlAttributeMembers)));
        }

        this.AddVersionReferenceProperty(DbFacade, definition, true, false);
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Tooltip, false, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ToolTip)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.HelpText, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Help)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Description)));

        if (attributeMember != null || this._treeItem.NodeType == TreeItemNodeType.ClassAttribute)
        {
            var isVisibleProp = new BooleanTablePropertyItem(Strings.Visible, false, false, attributeMember, nameof(AttributeMember.IsVisible));
            this.MetaProperties.Add(isVisibleProp);

            if (attributeMember == null)
            {
                isVisibleProp.Value = true;
            }
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.ExternalId, false, false, 0, TextBoxMaskType.KnownCharactersCaseInsensitive, definition, nameof(Definition.ExternalId)));
        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.SystemAttribute, true, false, definition, nameof(Definition.IsSystemDefinition)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.Numerical, definition, nameof(Definition.MetaId)));

        this.PropertiesSaveAction = () =>
        {
            // The version reference row sits at 10 under a class attribute and at 8 for a plain
            // attribute, matching the populate order.
            var itemOffsetForParent = this._treeItem.NodeType == TreeItemNodeType.ClassAttribute ? 10 : 8;

            if (attributeDef == null)
            {
                var attrName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(0)).Value;
                var attrPublicName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(1)).Value;
                // Name, public name and version reference go to CreateAttributeDef, so in create
                // mode they are not applied again below.
                var versionRef = ((VersionReference)((AlternativeIdTablePropertyItem)this.MetaProperties.ElementAt(itemOffsetForParent)).Value!);

                attributeDef = this.DbFacade.MetaDAO.CreateAttributeDef(attrName, attrPublicName, versionRef) as AttributeDef;
                if (this._treeItem.NodeType == TreeItemNodeType.ClassAttribute)
                {
                    ObjectDef objectDef;
                    if (this._treeItem.Parent.Entity is ClassDef)
                    {
                        objectDef = ((ClassDef)this._treeItem.Parent.Entity).ObjectDef;
                    }
                    else
                    {
                        objectDef = ((SubClassDef)this._treeItem.Parent.Entity).ObjectDef;
                    }

                    // A new attribute created under a class or subclass is connected to that
                    // ObjectDef at once; the resulting membership receives the member-level rows
                    // below.
                    attributeMember = objectDef.ConnectAttributeDef(attributeDef, true);
                }
            }
            else
            {
                this.MetaProperties.ElementAt(0).ApplyValue(attributeDef.Definition);            // Name
                this.MetaProperties.ElementAt(1).ApplyValue(attributeDef);                     // Public name
                this.MetaProperties.ElementAt(itemOffsetForParent).ApplyValue(attributeDef.Definition);            // Version Reference
            }

            // Rows 2 to 7 sit at the same positions for both node types, so they are applied by
            // fixed index.
            this.MetaProperties.ElementAt(2).ApplyValue(attributeDef);                         // Data type
            this.MetaProperties.ElementAt(3).ApplyValue(attributeDef);                         // Length
            this.MetaProperties.ElementAt(4).ApplyValue(attributeDef);                         // Unit
            this.MetaProperties.ElementAt(5).ApplyValue(attributeDef);                         // MultipleAllowed
            this.MetaProperties.ElementAt(6).ApplyValue(attributeDef);                         // FreeValueAllowed
            this.MetaProperties.ElementAt(7).ApplyValue(attributeDef);                         // NotNull

            var itemIndex = 8;
            if (attributeMember != null)
            {
                this.MetaProperties.ElementAt(itemIndex++).ApplyValue(attributeMember);        // DefaultValue
                this.MetaProperties.ElementAt(itemIndex++).ApplyValue(attributeMember);        // AttributeMember.ControlAttributeGuid
            }

            // Skips the version reference row. Class attribute: 8 and 9 are applied, index 10 is
            // skipped, Tooltip is 11. Plain attribute: 8 is skipped and Tooltip is 9.
            itemIndex++;

            this.MetaProperties.ElementAt(itemIndex++).ApplyValue(attributeDef.Definition);         // Tooltip
            this.MetaProperties.ElementAt(itemIndex++).ApplyValue(attributeDef.Definition);         // Help
            this.MetaProperties.ElementAt(itemIndex++).ApplyValue(attributeDef.Definition);         // Description
            // The Visible row exists only under a class attribute, where attributeMember is set by
            // this point in both modes.
            if (attributeMember != null)
            {
                this.MetaProperties.ElementAt(itemIndex++).ApplyValue(attributeMember);             // Is visible
            }

            this.MetaProperties.ElementAt(itemIndex++).ApplyValue(attributeDef.Definition);         // External Id
            this.MetaProperties.ElementAt(itemIndex).ApplyValue(attributeDef.Definition);           // IsSystemDefinition      

            if (this.CurrentEntity == null)
            {
                this._dbSession.DbFacade.SaveNewEntity(attributeDef);
                this._dbSession.DbFacade.MetaDAO.CreateNewMetadataEvent(attributeDef.Definition);

                if (this._treeItem.NodeType == TreeItemNodeType.Attribute)
                {
                    this.CurrentEntity = attributeDef;
                }
                else
                {
                    // For a class attribute the membership becomes current, and an extra edit
                    // event is written on the owning class or subclass definition to record the
                    // connection.
                    this.CurrentEntity = attributeMember;

                    var relatedObjectDef = attributeMember.ObjectDef.Definition;
                    var metaEventText = string.Format(Strings._0_1_wasEditedAttribute_2_wasConnected, relatedObjectDef.GetTypeName(), relatedObjectDef.Name, attributeDef.Definition.Name);
                    this._dbSession.DbFacade.MetaDAO.CreateMetadataEvent(metaEventText, relatedObjectDef, EventType.EventInput_Edit);
                }
            }
            else
            {
                this._dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(attributeDef.Definition);
            }

            // Validate that name is not allready in use
            if (this._dbSession.DbFacade.ListEntitiesOfType<AttributeDef>().Any(ad => string.CompareOrdinal(ad.Definition.Name, attributeDef.Definition.Name) == 0 && !ReferenceEquals(ad, attributeDef)))
            { // Check that there isn't allready a class with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.Attribute);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    /// <summary>
    /// Keeps the default value row's free-entry flag consistent with the Allow user value checkbox.
    /// </summary>
    private void FreeValuePropItem_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        var allowUserValuesItem = sender as BooleanTablePropertyItem;
        // The default value row is found by its display label; plain attribute nodes have none, so
        // the handler does nothing there.
        var defaultValueProp = (AlternativeTablePropertyItem?)this.MetaProperties.FirstOrDefault(item => item.Name == Strings.DefaultValue);

        if (defaultValueProp == null)
        {
            return;
        }

        // A list that is empty or holds only the bracketed None entry counts as having nothing to
        // choose.
        var noValuesToChoose = !defaultValueProp.PossibleValues.Any() ||
                               (defaultValueProp.PossibleValues.Count == 1 &&
                               defaultValueProp.PossibleValues.Contains(Strings.None_Bracketed));

        // Non-short-circuit OR on two bools gives the same result as ||; free entry stays on
        // whenever there are no real choices.
        defaultValueProp.AllowUserValues = (allowUserValuesItem != null && allowUserValuesItem.Value) | noValuesToChoose;
    }

    /// <summary>
    /// Returns an error text for the default value row, or null when it is acceptable.
    /// </summary>
    private string? DefaultValueDataTypeErrorHandler(TablePropertyItem item)
    {
        if (item is not AlternativeTablePropertyItem defaultValueProp)
        {
            return null;
        }

        // An empty default value is always accepted.
        if (string.IsNullOrEmpty(defaultValueProp.Value))
        {
            return null;
        }

        // The data type row is found by either of its two labels, since an attribute with stored
        // values uses the limited label.
        var dataType = IntrasisDataTypeExtensions.IntrasisDataTypeFromPublicName(((AlternativeTablePropertyItem)this.MetaProperties.First(
            x => x.Name == Strings.DataType || x.Name == Strings.DataTypeLimited)).Value, true);

        // Data types not listed here, such as the text types, accept any default value.
        switch (dataType)
        {
            case ZentafenDataType.Enumerated:
            case ZentafenDataType.Path:
            case ZentafenDataType.Geometry:
            case ZentafenDataType.BLOB:
            case ZentafenDataType.Counter:
                return Strings.TheCurrentDatatypeCannotHaveDefaultValue;
            case ZentafenDataType.Boolean:
                // The conversion result is discarded; only whether StringToBool throws matters.
                try
                {
                    defaultValueProp.Value.StringToBool();
                }
                catch
                {
                    return Strings.TheCurrentDefaultValueCannotBeConvertedToBooleanValue;
                }

                break;
            case ZentafenDataType.Decimal:
                try
                {
                    // As with Boolean, only whether the decimal conversion throws matters.
                    defaultValueProp.Value.StringToDecimal();
                }
                catch
                {
                    return Strings.TheCurrentDefaultValueCannotBeConvertedToDecimalValue;
                }

                break;
            case ZentafenDataType.Integer:
                try
                {
                    // As with Boolean, only whether the integer conversion throws matters.
                    defaultValueProp.Value.StringToInt();
                }
                catch
                {
                    return Strings.TheCurrentDefaultValueCannotBeConvertedToIntegerValue;
                }

                break;
        }

        return null;
    }

    /// <summary>
    /// Handles a change of the selected data type.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
    private void DataType_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // The sender is the data type row this handler was attached to; its displayed public name
        // is converted back to the data type.
        var dataTypeItem = (AlternativeTablePropertyItem?)sender;

        var newDataType = IntrasisDataTypeExtensions.IntrasisDataTypeFromPublicName(dataTypeItem!.Value, true);

        var lengthItem = (TextTablePropertyItem)this.MetaProperties.First(item => item.Name == Strings.Length);
        lengthItem.IsEnabled = newDataType.CanHaveLength();
        // KnownCharacters gets a maximum length of 100; every other type gets NaN.
        lengthItem.MaxValue = newDataType == ZentafenDataType.KnownCharacters ? 100d : double.NaN;

        // Set default length for BLOB values
        if (string.IsNullOrWhiteSpace(lengthItem.Value) &&
            newDataType == ZentafenDataType.BLOB)
        {
            lengthItem.Value = "15";
        }

        // Set default length for file values
        if (string.IsNullOrWhiteSpace(lengthItem.Value) &&
            newDataType == ZentafenDataType.Path)
        {
            lengthItem.Value = "8";
        }

        // The BLOB hint is chosen by comparing the displayed public name, not the converted type.
        if (string.CompareOrdinal(dataTypeItem.Value, Strings.BLOBPublicName) == 0)
        {
            DialogService.Instance.ShowMessageBox(this, Strings.InOrderToHandleBlobDataCorrectly, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        var defaultValueItem = (AlternativeTablePropertyItem?)this.MetaProperties.FirstOrDefault(item => item.Name == Strings.DefaultValue);
        // The default value's validity depends on the data type, so it is checked again after each
        // change.
        defaultValueItem?.ForceValidation();
    }

    /// <summary>
    /// Class mode order: Name 0, Type 1, Code 2, VersionReference 3, Tooltip 4, Help 5, Description
    /// 6, Visible 7, Id 8. Plain mode has no version row and adds System after Visible: Tooltip 3
    /// to Visible 6, System 7, Id 8.
    /// </summary>
    private void PopulateGeObjectTypeProperties(GeoObjectDef? geoObjectDef, bool forClass)
    {
        Definition? definition = null;
        if (geoObjectDef != null)
        {
            definition = geoObjectDef.Definition;
            this.CurrentEntity = geoObjectDef;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, false, forClass, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Name)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Type, true, true, 25, TextBoxMaskType.KnownCharacters, geoObjectDef, nameof(GeoObjectDef.Type)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Code, false, forClass, 1, TextBoxMaskType.KnownCharacters, geoObjectDef, nameof(GeoObjectDef.Code)));

        if (forClass)
        {
            this.AddVersionReferenceProperty(DbFacade, definition, false, true);
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Tooltip, false, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ToolTip)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.HelpText, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Help)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Description)));
        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.Visible, false, false, geoObjectDef, nameof(GeoObjectDef.IsVisible)));

        if (!forClass)
        {
            this.MetaProperties.Add(
                new BooleanTablePropertyItem(Strings.SystemObject, true, false, definition, nameof(Definition.IsSystemDefinition)));
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.Numerical, definition, nameof(Definition.MetaId)));

        this.PropertiesSaveAction = () =>
        {
            if (geoObjectDef == null)
            {
                var objectDefName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(0)).Value;
                var code = ((TextTablePropertyItem)this.MetaProperties.ElementAt(2)).Value;

                VersionReference? versionRef;

                if (forClass)
                {
                    versionRef = (VersionReference)((AlternativeIdTablePropertyItem)this.MetaProperties.ElementAt(3)).Value!;
                }
                else
                {
                    // Without a version row the metadata version reference from MetaDAO is used.
                    versionRef = this.DbFacade.MetaDAO.GetMetadataVersionReference() as VersionReference;
                }

                // A new geo object is created with GeoObjectType.NotSet; the Type row is then
                // applied to it.
                geoObjectDef = this.DbFacade.MetaDAO.CreateGeoObjectDef(objectDefName, code, GeoObjectType.NotSet, versionRef) as GeoObjectDef;
            }
            else
            {
                this.MetaProperties.ElementAt(0).ApplyValue(geoObjectDef.Definition);            // Name
                this.MetaProperties.ElementAt(2).ApplyValue(geoObjectDef);                     // Code
                if (forClass)
                {
                    this.MetaProperties.ElementAt(3).ApplyValue(geoObjectDef.Definition);        // VersionReference
                }
            }

            this.MetaProperties.ElementAt(1).ApplyValue(geoObjectDef);                         // Type
            // Example: in class mode Tooltip is at 4; in plain mode it is at 3.
            var itemOffset = forClass ? 4 : 3;                                              // To handle the position of version ref

            this.MetaProperties.ElementAt(itemOffset++).ApplyValue(geoObjectDef.Definition);         // Tooltip
            this.MetaProperties.ElementAt(itemOffset++).ApplyValue(geoObjectDef.Definition);         // Help
            this.MetaProperties.ElementAt(itemOffset++).ApplyValue(geoObjectDef.Definition);         // Description
            this.MetaProperties.ElementAt(itemOffset++).ApplyValue(geoObjectDef);                    // Visible
            if (!forClass)
            {
                // No metadata version ref, if forClass
                this.MetaProperties.ElementAt(itemOffset).ApplyValue(geoObjectDef.Definition);           // IsSystemDefinition
            }

            if (this.CurrentEntity == null)
            {
                this.CurrentEntity = geoObjectDef;
                this._dbSession.DbFacade.SaveNewEntity(geoObjectDef);

                this._dbSession.DbFacade.MetaDAO.CreateNewMetadataEvent(geoObjectDef.Definition);
            }
            else
            {
                this._dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(geoObjectDef.Definition);
            }

            // Validate that name is not allready in use
            if (this._dbSession.DbFacade.ListEntitiesOfType<GeoObjectDef>().Any(god => string.CompareOrdinal(god.Definition.Name, geoObjectDef.Definition.Name) == 0 && !ReferenceEquals(god, geoObjectDef)))
            { // Check that there isn't allready a geo object with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.GeoObject);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    // Actually it's always a class symbol but the parameter clarifies that it is the default for the class
    private void PopulateSymbolProperties(SymbolDef? symbolDef, bool isDefaultSymbol)
    {
        // The symbol node's parent carries the GeoObjectDef; the class is three levels up.
        // Non-default order: Name 0, Code 1, Version 2, optional SquareSize 3, then Tooltip, Help,
        // Description, Id. Default symbols have no Code row, so each later row moves down by one.
        var geoDef = (GeoObjectDef)this._treeItem.Parent.Entity;

        Definition? definition = null;
        if (symbolDef != null)
        {
            definition = symbolDef.Definition;
            this.CurrentEntity = symbolDef;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, true, isDefaultSymbol, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Name)));
        if (!isDefaultSymbol)
        {
            var symbolCode = new TextTablePropertyItem(
                Strings.SymbolCode,
                true,
                false,
                1,
                TextBoxMaskType.Numerical,
                symbolDef,
                nameof(SymbolDef.Code));
            symbolCode.ExternalErrorHandler = this.SymbolCodeValidator;

            this.MetaProperties.Add(symbolCode);
        }

        // For default symbols the version row is passed as read-only, like the Name and text rows.
        this.AddVersionReferenceProperty(DbFacade, definition, true, isDefaultSymbol);
        // The square size row exists only for point geo objects, which shifts the later text rows
        // by one.
        if (geoDef.GeoObjectType == GeoObjectType.Point)
        {
            this.MetaProperties.Add(
                new TextTablePropertyItem(Strings.SquareSize, true, false, 8, TextBoxMaskType.RealNumber, symbolDef, nameof(SymbolDef.SymbolSize)));
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Tooltip, false, isDefaultSymbol, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ToolTip)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.HelpText, false, isDefaultSymbol, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Help)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, isDefaultSymbol, 100, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Description)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.Numerical, definition, nameof(Definition.MetaId)));

        this.PropertiesSaveAction = () =>
        {
            if (symbolDef == null)
            {
                var symbolName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(0)).Value;
                var classDef = (ClassDef)this._treeItem.Parent.Parent.Parent.Entity;

                VersionReference? versionRef;
                if (!isDefaultSymbol)
                {
                    versionRef = ((VersionReference)((AlternativeIdTablePropertyItem)this.MetaProperties.ElementAt(2)).Value!);
                }
                else
                {
                    // A default symbol has no editable version row, so a new one uses the metadata
                    // version reference.
                    versionRef = this.DbFacade.MetaDAO.GetMetadataVersionReference() as VersionReference;
                }

                // A new symbol is created for the class and the geo object found from the tree
                // node.
                symbolDef = this.DbFacade.MetaDAO.CreateSymbolDef(classDef, geoDef, symbolName, versionRef) as SymbolDef;
            }
            else
            {
                this.MetaProperties.ElementAt(0).ApplyValue(symbolDef.Definition);            // Name
                if (isDefaultSymbol)
                {
                    this.MetaProperties.ElementAt(1).ApplyValue(symbolDef.Definition);           // VersionReference
                }
                else
                {
                    this.MetaProperties.ElementAt(2).ApplyValue(symbolDef.Definition);           // VersionReference
                }
            }

            if (!isDefaultSymbol)
            {
                this.MetaProperties.ElementAt(1).ApplyValue(symbolDef);                        // Code
            }

            // Example: a non-default point symbol has size at 3 and Tooltip 4, Help 5, Description
            // 6; a default non-point symbol has Tooltip at 2.
            var itemOffset = isDefaultSymbol ? 2 : 3;                                          // To handle the position of version ref

            if (geoDef.GeoObjectType == GeoObjectType.Point)
            {
                this.MetaProperties.ElementAt(itemOffset++).ApplyValue(symbolDef);               // Symbol size
            }

            this.MetaProperties.ElementAt(itemOffset++).ApplyValue(symbolDef.Definition);         // Tooltip
            this.MetaProperties.ElementAt(itemOffset++).ApplyValue(symbolDef.Definition);         // Help
            this.MetaProperties.ElementAt(itemOffset).ApplyValue(symbolDef.Definition);          // Description

            if (this.CurrentEntity == null)
            {
                this.CurrentEntity = symbolDef;
                this._dbSession.DbFacade.SaveNewEntity(symbolDef);

                this._dbSession.DbFacade.MetaDAO.CreateNewMetadataEvent(symbolDef.Definition);
            }
            else
            {
                this._dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(symbolDef.Definition);
            }

            // Validate that name is not allready in use
            if (this._dbSession.DbFacade.ListEntitiesOfType<SymbolDef>().Any(sd => string.CompareOrdinal(sd.Definition.Name, symbolDef.Definition.Name) == 0 && !ReferenceEquals(sd, symbolDef)))
            { // Check that there isn't allready a symbol with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.Symbol);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    /// <summary>
    /// Row order is Name 0, PublicName 1, VersionReference 2, Tooltip 3, Help 4, Description 5, Id
    /// 6; the save closure uses these positions.
    /// </summary>
    private void PopulateRelationTypeProperties(RelationTypeDef? relationTypeDef)
    {
        Definition? definition = null;
        if (relationTypeDef != null)
        {
            definition = relationTypeDef.Definition;
            this.CurrentEntity = relationTypeDef;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, true, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Name)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.PublicName, true, false, 30, TextBoxMaskType.KnownCharacters, relationTypeDef, nameof(RelationTypeDef.Label)));
        this.AddVersionReferenceProperty(DbFacade, definition, true, false);
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Tooltip, false, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ToolTip)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.HelpText, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Help)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Description)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.Numerical, definition, nameof(Definition.MetaId)));

        this.PropertiesSaveAction = () =>
        {
            if (relationTypeDef == null)
            {
                var relationTypeName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(0)).Value;
                var publicName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(1)).Value;
                var versionRef = ((VersionReference)((AlternativeIdTablePropertyItem)this.MetaProperties.ElementAt(2)).Value!);

                relationTypeDef = this.DbFacade.MetaDAO.CreateRelationTypeDef(relationTypeName, publicName, versionRef) as RelationTypeDef;
            }
            else
            {
                this.MetaProperties.ElementAt(0).ApplyValue(relationTypeDef.Definition);           // Name
                this.MetaProperties.ElementAt(1).ApplyValue(relationTypeDef);                      // Public name
                this.MetaProperties.ElementAt(2).ApplyValue(relationTypeDef.Definition);           // VersionReference
            }

            this.MetaProperties.ElementAt(3).ApplyValue(relationTypeDef.Definition);               // Tooltip
            this.MetaProperties.ElementAt(4).ApplyValue(relationTypeDef.Definition);               // Help
            this.MetaProperties.ElementAt(5).ApplyValue(relationTypeDef.Definition);               // Description

            if (this.CurrentEntity == null)
            {
                this.CurrentEntity = relationTypeDef;
                this._dbSession.DbFacade.SaveNewEntity(relationTypeDef);

                this._dbSession.DbFacade.MetaDAO.CreateNewMetadataEvent(relationTypeDef.Definition);
            }
            else
            {
                this._dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(relationTypeDef.Definition);
            }

            // Validate that name is not allready in use
            if (this._dbSession.DbFacade.ListEntitiesOfType<RelationTypeDef>().Any(rtd => string.CompareOrdinal(rtd.Definition.Name, relationTypeDef.Definition.Name) == 0 && !ReferenceEquals(rtd, relationTypeDef)))
            { // Check that there isn't allready a class with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.Relation);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    /// <summary>
    /// Row order is Name 0, ParentText 1, ChildText 2, Equal 3, VersionReference 4, Tooltip 5, Help
    /// 6, Description 7, Id 8; the save closure uses these positions.
    /// </summary>
    private void PopulateRelationProperties(RelationDef? relationDef)
    {
        Definition? definition = null;
        if (relationDef != null)
        {
            definition = relationDef.Definition;
            this.CurrentEntity = relationDef;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, true, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Name)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.ParentText, true, false, 30, TextBoxMaskType.KnownCharacters, relationDef, nameof(RelationDef.ParentText)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.ChildText, true, false, 30, TextBoxMaskType.KnownCharacters, relationDef, nameof(RelationDef.ChildText)));
        this.MetaProperties.Add(
            new BooleanTablePropertyItem(Strings.Equal, false, false, relationDef, nameof(RelationDef.Equal)));
        this.AddVersionReferenceProperty(DbFacade, definition, true, false);
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Tooltip, false, false, 50, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.ToolTip)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.HelpText, false, false, 0, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Help)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.KnownCharacters, definition, nameof(Definition.Description)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.Numerical, definition, nameof(Definition.MetaId)));

        this.PropertiesSaveAction = () =>
        {
            if (relationDef == null)
            {
                var relationName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(0)).Value;
                var parentText = ((TextTablePropertyItem)this.MetaProperties.ElementAt(1)).Value;
                var childText = ((TextTablePropertyItem)this.MetaProperties.ElementAt(2)).Value;
                var versionRef = ((VersionReference)((AlternativeIdTablePropertyItem)this.MetaProperties.ElementAt(4)).Value!);

                // A new relation node's parent carries the RelationTypeDef that the new relation
                // belongs to.
                relationDef = this.DbFacade.MetaDAO.CreateRelationDef((RelationTypeDef)this._treeItem.Parent.Entity, relationName, parentText, childText, versionRef) as RelationDef;
            }
            else
            {
                this.MetaProperties.ElementAt(0).ApplyValue(relationDef.Definition);               // Name
                this.MetaProperties.ElementAt(1).ApplyValue(relationDef);                          // Parent text
                this.MetaProperties.ElementAt(2).ApplyValue(relationDef);                          // Child text
                this.MetaProperties.ElementAt(4).ApplyValue(relationDef.Definition);               // VersionReference
            }

            this.MetaProperties.ElementAt(3).ApplyValue(relationDef);                              // Equal
            this.MetaProperties.ElementAt(5).ApplyValue(relationDef.Definition);                   // Tooltip
            this.MetaProperties.ElementAt(6).ApplyValue(relationDef.Definition);                   // Help
            this.MetaProperties.ElementAt(7).ApplyValue(relationDef.Definition);                   // Description

            if (this.CurrentEntity == null)
            {
                this.CurrentEntity = relationDef;
                this._dbSession.DbFacade.SaveNewEntity(relationDef);

                this._dbSession.DbFacade.MetaDAO.CreateNewMetadataEvent(relationDef.Definition);
            }
            else
            {
                this._dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(relationDef.Definition);
            }

            // Validate that name is not allready in use
            if (this._dbSession.DbFacade.ListEntitiesOfType<RelationDef>().Any(rd => string.CompareOrdinal(rd.Definition.Name, relationDef.Definition.Name) == 0 && !ReferenceEquals(rd, relationDef)))
            { // Check that there isn't allready a relation with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.Relation);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    /// <summary>
    /// Row order is Name 0, Description 1, Type 2, Id 3. Unlike the definition-based nodes, no
    /// metadata event is written on save.
    /// </summary>
    private void PopulateVersionReferenceProperties(VersionReference? versionRef)
    {
        if (versionRef != null)
        {
            this.CurrentEntity = versionRef;
        }

        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Name, true, false, 50, TextBoxMaskType.KnownCharacters, versionRef, nameof(VersionReference.Name)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.KnownCharacters, versionRef, nameof(VersionReference.Description)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Type, false, false, 20, TextBoxMaskType.KnownCharacters, versionRef, nameof(VersionReference.Type)));
        this.MetaProperties.Add(
            new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.Numerical, versionRef, nameof(VersionReference.VersionReferenceId)));
        this.PropertiesSaveAction = () =>
        {
            if (versionRef == null)
            {
                var dicName = ((TextTablePropertyItem)this.MetaProperties.ElementAt(0)).Value;

                // Only the name goes to CreateVersionReference; Description and Type are applied
                // afterwards in both modes.
                versionRef = this.DbFacade.MetaDAO.CreateVersionReference(dicName) as VersionReference;
            }
            else
            {
                this.MetaProperties.ElementAt(0).ApplyValue(versionRef);             // Name
            }

            this.MetaProperties.ElementAt(1).ApplyValue(versionRef);                     // Description
            this.MetaProperties.ElementAt(2).ApplyValue(versionRef);                     // Type

            if (this.CurrentEntity == null)
            {
                this.CurrentEntity = versionRef;
                this._dbSession.DbFacade.SaveNewEntity(versionRef);
            }

            // Validate that name is not allready in use
            if (this._dbSession.DbFacade.ListEntitiesOfType<VersionReference>().Any(vr => string.CompareOrdinal(vr.Name, versionRef.Name) == 0 && !ReferenceEquals(vr, versionRef)))
            { // Check that there isn't allready a version reference with the given name, we give a prompt if there is
                var errorMsg = string.Format(Strings.TheNameIsAlreadyInUse, Strings.VersionReference);
                DialogService.Instance.ShowMessageBox(this, errorMsg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        };
    }

    /// <summary>
    /// Offers every version reference in the database, keyed by the entity and shown by its name,
    /// and binds the choice to the Definition's VersionReference, which is also the field name the
    /// class save closure looks up.
    /// </summary>
    private void AddVersionReferenceProperty(DbFacade dbFacade, Definition? definition, bool isMandatory, bool isReadonly)
    {
        IList<KeyValuePair<object?, string>> versionRefs = new List<KeyValuePair<object?, string>>();

        foreach (var versionRef in dbFacade.ListEntitiesOfType<VersionReference>())
        {
            versionRefs.Add(new KeyValuePair<object?, string>(versionRef, versionRef.Name));
        }

        this.MetaProperties.Add(
           new AlternativeIdTablePropertyItem(Strings.VersionReference, isMandatory, isReadonly, versionRefs, definition, nameof(Definition.VersionReference), "Definitions"));
    }

    /// <summary>
    /// Symbol codes must be unique among the class's symbols of the same geometry type. Example: if
    /// a point symbol in the class already has code 3, entering 3 for another point symbol returns
    /// a message naming it. Returns an empty string when the code is free.
    /// </summary>
    private string? SymbolCodeValidator(TablePropertyItem item)
    {
        var geoDef = (GeoObjectDef)this._treeItem.Parent.Entity;
        var classDef = (ClassDef)this._treeItem.Parent.Parent.Parent.Entity;
        var code = ((TextTablePropertyItem)item).Value;

        IList<SymbolDef> existingSymbols = classDef.SymbolDefs
            .Where(p => geoDef.GeoObjectType == p.GeoDef.GeoObjectType)
            .Where(sd => string.CompareOrdinal(sd.Code.ToString(), code) == 0).ToList();

        // A row without an entity belongs to a new symbol, so any match is a conflict; for an
        // existing symbol its own code is not a conflict.
        var newEntity = item.Entity == null;
        if (newEntity && existingSymbols.Any())
        {
            return string.Format(Strings.CodeAlreadyInUseForSymbol_0, existingSymbols[0].Definition.Name);
        }

        // This means we changed
        if (!newEntity && existingSymbols.Any(sd => sd != item.Entity))
        {
            return string.Format(Strings.CodeAlreadyInUseForSymbol_0, existingSymbols.FirstOrDefault(sd => sd != item.Entity)!.Definition.Name);
        }

        return string.Empty;
    }

    /// <summary>
    /// An empty code is accepted. Otherwise a code that equals its own lowercase form is rejected,
    /// so "a" and "1" fail while "A" passes. It must also not match another class's code.
    /// </summary>
    private string? ClassSurveyCodeValidator(TablePropertyItem item)
    {
        var surveyCode = ((TextTablePropertyItem)item).Value;
        if (string.IsNullOrEmpty(surveyCode))
        { // We have an empty surface code, which is allowed
            return string.Empty;
        }

        // Test that it is a single uppercase character
        if (!string.IsNullOrWhiteSpace(surveyCode) && string.CompareOrdinal(surveyCode.ToLower(), surveyCode) == 0)
        {
            return Strings.SurveyCodeCanOnlyConstistOfSingleUpperChar;
        }

        var objectDef = (ObjectDef?)item.Entity;
        // Other classes are compared by MetaId, so the class being edited never conflicts with its
        // own code.
        if (this._dbSession.DbFacade.ListEntitiesOfType<ClassDef>().Any(cd => string.CompareOrdinal(cd.ObjectDef.Code, surveyCode) == 0 &&
            (objectDef == null || cd.MetaId != objectDef.MetaId)))
        {
            return Strings.SurveyCodeAlreadyInUseForAnotherClass;
        }

        return string.Empty;
    }

    /// <summary>
    /// Same case rule as the class validator, but uniqueness is only checked among subclasses of
    /// the parent class.
    /// </summary>
    private string? SubClassSurveyCodeValidator(TablePropertyItem item)
    {
        var surveyCode = ((TextTablePropertyItem)item).Value;

        if (string.IsNullOrEmpty(surveyCode))
        { // We have an empty surface code, which is allowed
            return string.Empty;
        }

        // Test that it is a single uppercase character
        if (!string.IsNullOrWhiteSpace(surveyCode) && string.CompareOrdinal(surveyCode.ToLower(), surveyCode) == 0)
        {
            return Strings.SurveyCodeCanOnlyConstistOfSingleUpperChar;
        }

        // The parent tree node supplies the class whose subclasses are checked.
        var classDef = (ClassDef)this._treeItem.Parent.Entity;
        var objectDef = (ObjectDef?)item.Entity;

        if (classDef.SubClassDefs.Any(scd => (objectDef == null || scd.MetaId != objectDef.MetaId) && string.CompareOrdinal(scd.ObjectDef.Code, surveyCode) == 0))
        {
            return Strings.SurveyCodeAlreadyInUseInThisClass;
        }

        return string.Empty;
    }

    /// <summary>
    /// After the rows are disposed, MetaProperties is set to null, so IsValid, IsModified and Save
    /// must not be called after this.
    /// </summary>
    protected override void DisposeAndCleanUp()
    {
        base.DisposeAndCleanUp();

        foreach (TablePropertyItem propItem in this.MetaProperties)
        {
            propItem.Dispose();
        }

        this.MetaProperties.Clear();
        this.MetaProperties = null;
        this.CurrentEntity = null;
        this.PropertiesSaveAction = null;
    }
}
