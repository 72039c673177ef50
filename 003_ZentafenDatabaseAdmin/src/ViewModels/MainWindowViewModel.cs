/*
 * Drives the main window of the database admin tool. It holds the database session, a tree of
 * metadata nodes, a settings list for the selected node, and one editor panel chosen from that
 * list. Selecting a tree node rebuilds the settings list. Selecting a list entry sets
 * PropertyAreaContent, whose setter disposes the current editors and builds the one that matches
 * the entry and the selected tree node, then exposes it as CurrentValueModifier. Before either
 * list or tree changes its selection, pending edits in that modifier are checked: an invalid edit
 * blocks the change, and a modified one is saved or discarded. Saving and exporting need the
 * session's user to be a database administrator, and the session is dropped when its state returns
 * to Uninitialized.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.DatabaseAdmin.Dialogs.ViewModels;
using Zentafen.DbModel.Entities;
using Zentafen.Imaging;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Raises change notifications through BaseViewModel's OnPropertyChanged, using the string
/// constants below, so bindings see editor swaps and title changes.
/// </summary>
internal class MainWindowViewModel : BaseViewModel
{
    #region --- Members ---

    /// <summary>
    /// Null until a connect dialog or a file-based constructor supplies a session, and reset to
    /// null when the session reports Uninitialized. Most editor constructors receive it with the
    /// null-forgiving operator, so they expect it to be set.
    /// </summary>
    private DbSession? _dbSession;
    /// <summary>
    /// Last content chosen for the property area. It is compared only after the editors are
    /// rebuilt, so it decides whether a change notification is raised, not whether a rebuild
    /// happens.
    /// </summary>
    private PropertyAreaContent _propertyAreaContent;
    /// <summary>
    /// Editor panels for the property area. The PropertyAreaContent setter sets all of them to null
    /// and then assigns at most one.
    /// </summary>
    private PropertyGridViewModel? _propertyGridViewModel;
    private ColourViewModel? _colourViewModel;
    private GeoObjectAndSymbolsViewModel? _geoObjectAndSymbolsViewModel;
    private LegendViewModel? _legendViewModel;
    private AttributeOrderViewModel? _attributeOrderViewModel;
    private ChangeClassOrderViewModel? _changeClassOrderViewModel;
    private ChangeInfoGroupOrderViewModel? _changeInfoGroupOrderViewModel;
    private AlternativesViewModel? _alternativesViewModel;
    private SymbolPaletteViewModel? _symbolPaletteViewModel;
    private AttributeConnectionsViewModel? _attributeConnectionsViewModel;
    private ClassConnectionsViewModel? _classConnectionsViewModel;
    private SubclassDesignatorViewModel? _subClassDesignatorViewModel;
    #endregion --- Members ---

    #region --- Property string constants ---

    /// <summary>
    /// Property names passed to OnPropertyChanged; nameof keeps them in step if a property is
    /// renamed.
    /// </summary>
    public static string PropertyAreaContentProperty => nameof(PropertyAreaContent);
    public static string PropertyGridViewModelProperty => nameof(PropertyGridViewModel);
    public static string ColourViewModelProperty => nameof(ColourViewModel);
    public static string GeoObjectAndSymbolsViewModelProperty => nameof(GeoObjectAndSymbolsViewModel);
    public static string LegendViewModelProperty => nameof(LegendViewModel);
    public static string ChangeClassOrderViewModelProperty => nameof(ChangeClassOrderViewModel);
    public static string AttributeOrderViewModelProperty => nameof(AttributeOrderViewModel);
    public static string AttributeConnectionsViewModelProperty => nameof(AttributeConnectionsViewModel);
    public static string ChangeInfoGroupOrderViewModelProperty => nameof(ChangeInfoGroupOrderViewModel);
    public static string AlternativesViewModelProperty => nameof(AlternativesViewModel);
    public static string SymbolPaletteViewModelProperty => nameof(SymbolPaletteViewModel);
    /// <summary>
    /// A plain literal rather than nameof, so the compiler does not tie it to any member of this
    /// class.
    /// </summary>
    public static string FontSymbolPaletteViewModelProperty => "FontSymbolPaletteViewModel";
    public static string ClassConnectionsViewModelProperty => nameof(ClassConnectionsViewModel);
    public static string SubclassDesignatorViewModelProperty => nameof(SubclassDesignatorViewModel);
    public static string TitleProperty => nameof(Title);
    #endregion --- Property string constants ---

    /// <summary>
    /// Loads the settings file, creates a session with the shared dialog service and logs in as
    /// guest. The parameterless constructor runs first, so MetaTreeViewModel already exists when
    /// SetDbSession hands it the session.
    /// </summary>
    public MainWindowViewModel(string fileName)
        :this()
    {
        var idfFile = IdfFile.Load(fileName);
        var dbSession = DbSession.CreateNewSession(DialogService.Instance, idfFile);
        dbSession.ZentafenGuestLogin();
        SetDbSession(dbSession);
    }

    /// <summary>
    /// Same path as the guest constructor, but logs in with the given credentials before the
    /// session is attached.
    /// </summary>
    public MainWindowViewModel(string fileName, string username, string password)
        : this()
    {
        var idfFile = IdfFile.Load(fileName);
        var dbSession = DbSession.CreateNewSession(DialogService.Instance, idfFile);
        dbSession.ZentafenLogin(username, password);
        SetDbSession(dbSession);
    }

    /// <summary>
    /// Creates both child view models, wires their selection and property events to this class, and
    /// builds the commands. Can-execute predicates run later, so they read _dbSession as it is when
    /// the query happens.
    /// </summary>
    public MainWindowViewModel() 
    {
        MetaSettingsListViewModel = new MetaSettingsListViewModel();
        MetaTreeViewModel = new MetaTreeViewModel();
        MetaSettingsListViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MetaSettingsListViewModel_PropertyChanged);
        MetaSettingsListViewModel.OnPreviewSelectionChange += MetaViewModel_OnPreviewSelectionChange;
        MetaTreeViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MetaTreeViewModel_PropertyChanged);
        MetaTreeViewModel.OnPreviewSelectionChange += MetaViewModel_OnPreviewSelectionChange;
        ConnectToDBCommand = new RelayCommand(ConnectToDBAction);
        // Enabled only once a session exists. LoginToDBAction still throws if it is reached
        // without one.
        LoginToDBCommand = new RelayCommand(LoginToDBAction, _ => _dbSession != null);
        NewDBCommand = new RelayCommand(NewDBAction);
		RestoreDBCommand = new RelayCommand(RestoreDBAction);
		// Its can-execute predicate returns false for every input, so the bound control stays
		// disabled; the same holds for ImportMetaCommand below.
		ArchiveDBCommand = new RelayCommand(ArchiveDBAction, _ => false);
		DeleteDBCommand = new RelayCommand(DeleteDBAction);		
		// Delegates straight to the tree view model. A null anywhere in the chain (no session or
		// no user) makes the comparison false, so export and save stay disabled until an
		// administrator is logged in.
		ExportMetaCommand = new RelayCommand(MetaTreeViewModel.ExportMetaAction, _ => _dbSession?.DbUser?.UserType == ZentafenUserType.DatabaseAdministrator);
        ImportMetaCommand = new RelayCommand(ImportMetaAction, _ => false);
        AboutCommand = new RelayCommand(ShowAboutAction);
        SaveCommand = new RelayCommand(SaveAction, _ => _dbSession?.DbUser?.UserType == ZentafenUserType.DatabaseAdministrator);
    }

    public DbSession? DbSession => _dbSession;
    public MetaSettingsListViewModel MetaSettingsListViewModel { get; }
    public MetaTreeViewModel MetaTreeViewModel { get; }
    /// <summary>
    /// The editor currently shown, or null when the property area is empty. The selection guard,
    /// saving and the exit check all act on this one object.
    /// </summary>
    public IValueModifierExectuor? CurrentValueModifier { get; private set; }

    /// <summary>
    /// Returns true to allow exit. Exit is refused only when the open editor holds an invalid edit
    /// and the user answers No.
    /// </summary>
    public bool ConfirmExitApplication()
    {
        // A critical exception skips every check so the application can close.
        if (HasCriticalException) return true;
        if (CurrentValueModifier != null)
        {
            if (CurrentValueModifier.IsModified() && CurrentValueModifier.IsValid())
            {
                // Selects the first root item of the tree before exit is allowed. ElementAt(0)
                // throws if the tree has no items.
                MetaTreeViewModel.MetaDataTreeItems.ElementAt(0).IsSelected = true;
                return true;
            }
            // This is reached when nothing is modified or the edit is invalid. An invalid edit asks
            // for confirmation, and answering No keeps the application open.
            if (!CurrentValueModifier.IsValid())
            {
                if (DialogService.Instance.ShowMessageBox(this, Strings.ChangesHaveBeenMadeCannotBeSaved, Strings.Zentafen, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Besides disposing the old editor, this setter unhooks the old editor's OnAttributeConnected
    /// handler and hooks the new one, so only the editor on screen can refresh tree nodes.
    /// Assigning the same instance returns before any notification.
    /// </summary>
    public AttributeConnectionsViewModel? AttributeConnectionsViewModel
    {
        get => _attributeConnectionsViewModel;
        private set
        {
            if (_attributeConnectionsViewModel == value) return;
            if (_attributeConnectionsViewModel != null)
            {
                _attributeConnectionsViewModel.OnAttributeConnected -= ConnectAttribute_OnAttributeConnected;
                _attributeConnectionsViewModel.Dispose();
            }
            _attributeConnectionsViewModel = value;
            if (_attributeConnectionsViewModel != null)
            {
                _attributeConnectionsViewModel.OnAttributeConnected += ConnectAttribute_OnAttributeConnected;
            }
            OnPropertyChanged(AttributeConnectionsViewModelProperty);
        }
    }

    /// <summary>
    /// Like the other editor properties, disposes the replaced instance before storing the new one,
    /// so assigning null both disposes and clears it.
    /// </summary>
    public AttributeOrderViewModel? AttributeOrderViewModel
    {
        get => _attributeOrderViewModel;
        private set
        {
            if (_attributeOrderViewModel == value) return;
            _attributeOrderViewModel?.Dispose();
            _attributeOrderViewModel = value;
            OnPropertyChanged(AttributeOrderViewModelProperty);
        }
    }

    public ClassConnectionsViewModel? ClassConnectionsViewModel
    {
        get => _classConnectionsViewModel;
        private set
        {
            if (_classConnectionsViewModel == value) return;
            _classConnectionsViewModel?.Dispose();
            _classConnectionsViewModel = value;
            OnPropertyChanged(ClassConnectionsViewModelProperty);
        }
    }

    public ChangeClassOrderViewModel? ChangeClassOrderViewModel
    {
        get => _changeClassOrderViewModel;
        private set
        {
            if (_changeClassOrderViewModel == value) return;
            _changeClassOrderViewModel?.Dispose();
            _changeClassOrderViewModel = value;
            OnPropertyChanged(ChangeClassOrderViewModelProperty);
        }
    }
    public ChangeInfoGroupOrderViewModel? ChangeInfoGroupOrderViewModel
    {
        get => _changeInfoGroupOrderViewModel;
        private set
        {
            if (_changeInfoGroupOrderViewModel == value) return;
            _changeInfoGroupOrderViewModel?.Dispose();
            _changeInfoGroupOrderViewModel = value;
            OnPropertyChanged(ChangeInfoGroupOrderViewModelProperty);
        }
    }

    public AlternativesViewModel? AlternativesViewModel
    {
        get => _alternativesViewModel;
        private set
        {
            if (_alternativesViewModel == value) return;
            _alternativesViewModel?.Dispose();
            _alternativesViewModel = value;
            OnPropertyChanged(AlternativesViewModelProperty);
        }
    }
    public SymbolPaletteViewModel? SymbolPaletteViewModel
    {
        get => _symbolPaletteViewModel;
        private set
        {
            if (_symbolPaletteViewModel == value) return;
            _symbolPaletteViewModel?.Dispose();
            _symbolPaletteViewModel = value;
            OnPropertyChanged(SymbolPaletteViewModelProperty);
        }
    }
    public SubclassDesignatorViewModel? SubclassDesignatorViewModel
    {
        get => _subClassDesignatorViewModel;
        private set
        {
            if (_subClassDesignatorViewModel == value) return;
            _subClassDesignatorViewModel?.Dispose();
            _subClassDesignatorViewModel = value;
            OnPropertyChanged(SubclassDesignatorViewModelProperty);
        }
    }
    public PropertyGridViewModel? PropertyGridViewModel
    {
        get => _propertyGridViewModel;
        private set
        {
            if (_propertyGridViewModel == value) return;
            _propertyGridViewModel?.Dispose();
            _propertyGridViewModel = value;
            OnPropertyChanged(PropertyGridViewModelProperty);
        }
    }
    public ColourViewModel? ColourViewModel
    {
        get => _colourViewModel;
        private set
        {
            if (_colourViewModel == value) return;
            _colourViewModel?.Dispose();
            _colourViewModel = value;
            OnPropertyChanged(ColourViewModelProperty);
        }
    }

    /// <summary>
    /// Unlike the editor properties above, this setter does not call Dispose on the instance it
    /// replaces; the same holds for LegendViewModel.
    /// </summary>
    public GeoObjectAndSymbolsViewModel? GeoObjectAndSymbolsViewModel 
    {
        get => _geoObjectAndSymbolsViewModel;
        private set
        {
            if (_geoObjectAndSymbolsViewModel == value) return;
            _geoObjectAndSymbolsViewModel = value;
            OnPropertyChanged(GeoObjectAndSymbolsViewModelProperty);
        }
    }

    public LegendViewModel? LegendViewModel
    {
        get => _legendViewModel;
        private set
        {
            if (_legendViewModel == value) return;
            _legendViewModel = value;
            OnPropertyChanged(LegendViewModelProperty);
        }
    }

    /// <summary>
    /// Every assignment tears down and rebuilds, even when value equals the current content. All
    /// editor properties are set to null first, which disposes those that dispose on replacement,
    /// and then one editor is built from the selected tree node.
    /// </summary>
    public PropertyAreaContent PropertyAreaContent
    {
        get => _propertyAreaContent;
        private set
        {
            // Clearing all twelve properties before the switch means at most one editor is left
            // afterwards, and the one built below is always a new instance.
            AttributeConnectionsViewModel = null;
            AttributeOrderViewModel = null;
            ClassConnectionsViewModel = null;
            ChangeClassOrderViewModel = null;
            ChangeInfoGroupOrderViewModel = null;
            AlternativesViewModel = null;
            SymbolPaletteViewModel = null;
            SubclassDesignatorViewModel = null;
            PropertyGridViewModel = null;
            ColourViewModel = null;
            GeoObjectAndSymbolsViewModel = null;
            LegendViewModel = null;
            // Each branch reads the entity of MetaTreeViewModel.SelectedTreeItem. The direct casts
            // throw InvalidCastException if this content is chosen for a node whose entity has
            // another type, so the settings list and these casts must agree.
            switch (value)
            {
                case PropertyAreaContent.Alternatives:
                    // A class attribute node holds an AttributeMember and a plain attribute node
                    // holds an AttributeDef. Any other node leaves the area empty and
                    // CurrentValueModifier null.
                    if (MetaTreeViewModel.SelectedTreeItem.NodeType == TreeItemNodeType.ClassAttribute)
                    {
                        var item = (AttributeMember)MetaTreeViewModel.SelectedTreeItem.Entity;
                        AlternativesViewModel = new AlternativesViewModel(_dbSession!, item);
                    }
                    else if (MetaTreeViewModel.SelectedTreeItem.NodeType == TreeItemNodeType.Attribute)
                    {
                        var item = (AttributeDef)MetaTreeViewModel.SelectedTreeItem.Entity;
                        AlternativesViewModel = new AlternativesViewModel(_dbSession!, item);
                    }
                    else
                    {
                        AlternativesViewModel = null;
                    }
                    CurrentValueModifier = AlternativesViewModel;
                    break;
                case PropertyAreaContent.AttributeConnections:
                    if (MetaTreeViewModel.SelectedTreeItem.NodeType == TreeItemNodeType.ClassAttribute)
                    {
                        var item = (AttributeMember)MetaTreeViewModel.SelectedTreeItem.Entity;
                        // For a class attribute, its underlying AttributeDef is passed with the
                        // flag true. A plain attribute node passes its own AttributeDef with
                        // false.
                        AttributeConnectionsViewModel = new AttributeConnectionsViewModel(item.AttributeDef, _dbSession!, true);
                    }
                    else if (MetaTreeViewModel.SelectedTreeItem.NodeType == TreeItemNodeType.Attribute)
                    {
                        var item = (AttributeDef)MetaTreeViewModel.SelectedTreeItem.Entity;
                        AttributeConnectionsViewModel = new AttributeConnectionsViewModel(item, _dbSession!, false);
                    }
                    else
                    {
                        AttributeConnectionsViewModel = null;
                    }
                    CurrentValueModifier = AttributeConnectionsViewModel;
                    break;
                case PropertyAreaContent.AttributeOrder:
                    // Handles both classes and subclasses; any other node type gets no editor.
                    if (MetaTreeViewModel.SelectedTreeItem.NodeType == TreeItemNodeType.Class)
                    {
                        var item = (ClassDef)MetaTreeViewModel.SelectedTreeItem.Entity;
                        AttributeOrderViewModel = new AttributeOrderViewModel(_dbSession!, item);
                    }
                    else if (MetaTreeViewModel.SelectedTreeItem.NodeType == TreeItemNodeType.SubClass)
                    {
                        var item = (SubClassDef)MetaTreeViewModel.SelectedTreeItem.Entity;
                        AttributeOrderViewModel = new AttributeOrderViewModel(_dbSession!, item);
                    }
                    else
                    {
                        AttributeOrderViewModel = null;
                    }
                    CurrentValueModifier = AttributeOrderViewModel;
                    break;
                case PropertyAreaContent.ChangeClassOrder:
                    {
                        var item = (InfoGroupDef)MetaTreeViewModel.SelectedTreeItem.Entity;
                        ChangeClassOrderViewModel = new ChangeClassOrderViewModel(_dbSession!, item);
                        CurrentValueModifier = ChangeClassOrderViewModel;
                    }
                    break;
                case PropertyAreaContent.ChangeInfoGroupOrder:
                    // Needs no tree entity. MetaTreeViewModel_PropertyChanged selects this content
                    // when the tree sets ChangeOrder.
                    ChangeInfoGroupOrderViewModel = new ChangeInfoGroupOrderViewModel(_dbSession!);
                    CurrentValueModifier = ChangeInfoGroupOrderViewModel;
                    break;
                // Two contents share one editor type: this one starts from a RelationDef node, and
                // ClassConnectionsRelations below starts from a ClassDef node.
                case PropertyAreaContent.ClassConnections:
                    {
                        var item = (RelationDef)MetaTreeViewModel.SelectedTreeItem.Entity;

                        ClassConnectionsViewModel = new ClassConnectionsViewModel(item, _dbSession!);
                        CurrentValueModifier = ClassConnectionsViewModel;
                    }
                    break;
                case PropertyAreaContent.ClassConnectionsRelations:
                    {
                        var item = (ClassDef)MetaTreeViewModel.SelectedTreeItem.Entity;

                        ClassConnectionsViewModel = new ClassConnectionsViewModel(item, _dbSession!);
                        CurrentValueModifier = ClassConnectionsViewModel;
                    }
                    break;

                case PropertyAreaContent.Colour:
                    {
                        // Uses as casts, so an entity that doesn't match yields null instead of
                        // throwing, and the editor gets whichever of the two matched.
                        var classDef = MetaTreeViewModel.SelectedTreeItem.Entity as ClassDef;
                        var subClass = MetaTreeViewModel.SelectedTreeItem.Entity as SubClassDef;
                        ColourViewModel = new ColourViewModel(_dbSession!, classDef, subClass);
                        CurrentValueModifier = ColourViewModel;
                    }
                    break;

                case PropertyAreaContent.GeoObjectAndSymbols:
                    {
                        var item = (ClassDef)MetaTreeViewModel.SelectedTreeItem.Entity;
                        GeoObjectAndSymbolsViewModel = new GeoObjectAndSymbolsViewModel(item);
                        CurrentValueModifier = GeoObjectAndSymbolsViewModel;
                    }
                    break;

                case PropertyAreaContent.Legend:
                    // A geo object node edits its own GeoObjectDef. A class geo object node edits
                    // the ClassDef of its parent node, which must exist. Any other node gets a
                    // legend built from the whole session, so every branch sets
                    // CurrentValueModifier.
                    if (MetaTreeViewModel.SelectedTreeItem.NodeType == TreeItemNodeType.GeoObject)
                    {
                        var item = (GeoObjectDef)MetaTreeViewModel.SelectedTreeItem.Entity;
                        LegendViewModel = new LegendViewModel(item);
                        CurrentValueModifier = LegendViewModel;
                    }
                    else if (MetaTreeViewModel.SelectedTreeItem.NodeType == TreeItemNodeType.ClassGeoObject)
                    {
                        var item = (ClassDef)MetaTreeViewModel.SelectedTreeItem.Parent!.Entity;
                        LegendViewModel = new LegendViewModel(item);
                        CurrentValueModifier = LegendViewModel;
                    }
                    else
                    {
                        LegendViewModel = new LegendViewModel(_dbSession!);
                        CurrentValueModifier = LegendViewModel;
                    }
                    break;
                case PropertyAreaContent.PropertyGrid:
                    // Receives the whole tree item rather than its entity, so it accepts any node
                    // type.
                    PropertyGridViewModel = new PropertyGridViewModel(_dbSession!, MetaTreeViewModel.SelectedTreeItem);
                    CurrentValueModifier = PropertyGridViewModel;
                    break;
                case PropertyAreaContent.SymbolPalette:
                    // symbolDef is null when the selected entity is not a SymbolDef, and the
                    // editor receives that null.
                    var symbolDef = MetaTreeViewModel.SelectedTreeItem.Entity as SymbolDef;
                    SymbolPaletteViewModel = new SymbolPaletteViewModel(_dbSession!, symbolDef);
                    CurrentValueModifier = SymbolPaletteViewModel;
                    break;
                case PropertyAreaContent.SubclassDesignator:
                    {
                        var item = (ClassDef)MetaTreeViewModel.SelectedTreeItem.Entity;
                        SubclassDesignatorViewModel = new SubclassDesignatorViewModel(_dbSession!, item);
                        CurrentValueModifier = SubclassDesignatorViewModel;
                    }
                    break;
                    // None and any value not listed leave all editors cleared and no modifier.
                    // This is how a new tree selection empties the area.
                    case PropertyAreaContent.None:
                default:
                    CurrentValueModifier = null;
                    break;
            }
            // Reached only after the rebuild. Setting the same content again replaces the editor
            // but raises no notification; for example, None to None clears the editors silently.
            if (_propertyAreaContent == value) return;
            _propertyAreaContent = value;
            OnPropertyChanged(PropertyAreaContentProperty);
        }
    }

    /// <summary>
    /// Recomputed on each read. Callers raise TitleProperty after connecting or logging in so the
    /// binding reads it again.
    /// </summary>
    public String Title => 
        _dbSession?.DbUser != null ? String.Format(Strings.DatabaseAdminLoggedInAs_0, _dbSession.DbUser.UserType.GetName()) : Strings.DatabaseAdmin;

    #region --- Command Properties ---
    public ICommand ConnectToDBCommand { get; }
    public ICommand LoginToDBCommand { get; }
    public ICommand NewDBCommand { get; }
    public ICommand RestoreDBCommand { get; }
    public ICommand ArchiveDBCommand { get; }
    public ICommand DeleteDBCommand { get; }
    public ICommand ExportMetaCommand { get; }
    public ICommand ImportMetaCommand { get; }
    public ICommand AboutCommand { get; }
    public ICommand SaveCommand { get; }
    public ICommand? ConfirmExitCommand { get; private set; }
    #endregion --- Command Properties ---
    /// <summary>
    /// Raised by the attribute connections editor after a connection is made. If the selected
    /// subclass has an ObjectDef, the node of its first SubClassDef is refreshed. Otherwise the
    /// first ClassDef of the selected class is refreshed, and that class must then be set. Index 0
    /// expects each list to have at least one entry.
    /// </summary>
    private void ConnectAttribute_OnAttributeConnected(object? sender, EventArgs e)
    {
        var connectVM = (AttributeConnectionsViewModel)sender!;
        if (connectVM.SelectedSubclass?.ObjectDef != null)
        {
            var subClassDef = connectVM.SelectedSubclass.ObjectDef.SubClassDefs[0];
            MetaTreeViewModel.RefreshSubClassNode(subClassDef);
        }
        else
        {
            var classDef = connectVM.SelectedClass!.ObjectDef!.ClassDefs[0];
            MetaTreeViewModel.RefreshClassNode(classDef);
        }
    }

    /// <summary>
    /// Shared guard for both the tree and the settings list, called before their selection changes.
    /// An invalid edit cancels the change outright. For a modified valid edit, non-administrators
    /// get a notice and the edit is discarded; administrators answer Yes to save or No to discard.
    /// In those cases e.Cancel stays unset.
    /// </summary>
    private void MetaViewModel_OnPreviewSelectionChange(object? sender, PreviewSelectionChangeEventArgs e)
    {
		if (CurrentValueModifier != null)
		{
            if (!CurrentValueModifier.IsValid())
            {
                e.Cancel = true;
                return;
            }

			if (CurrentValueModifier.IsModified())
			{
                // Non-administrators cannot save, so their edits are dropped without a Yes/No
                // prompt.
                if (_dbSession!.DbUser?.UserType != ZentafenUserType.DatabaseAdministrator)
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.CurrentModificationsWillNotBeSaved, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
                    DiscardSaveAction();
                    return;
                }
				if (DialogService.Instance.ShowMessageBox(this, Strings.SavePendingChanges, Strings.Zentafen, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
				{
					// SaveAction repeats the administrator check, and it passes here because the
					// user type was already checked above.
					SaveAction(null);
                    return;
				}
				DiscardSaveAction();
			}
		}
    }

    /// <summary>
    /// A new tree selection first empties the property area, which disposes the editor. It then
    /// rebuilds the settings list for the new node, passing the type of the previously selected
    /// node as well.
    /// </summary>
    private void MetaTreeViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == Zentafen.DatabaseAdmin.ViewModels.MetaTreeViewModel.SelectedTreeItemProperty)
        {
            PropertyAreaContent = PropertyAreaContent.None;
            // relationId is 1 while the tree is connecting a new geo object and null otherwise; it
            // is passed on unchanged.
            int? relationId = MetaTreeViewModel.IsConnectingNewGeObject ? 1 : null;
            MetaSettingsListViewModel.PopulateSettingsListFromNode(MetaTreeViewModel.SelectedTreeItem, MetaTreeViewModel.LastSelectedNodeType, relationId);
        }
        // Checked on every tree notification, not only selection changes. Resetting the flag stops
        // a later notification from reopening the order editor.
        if (MetaTreeViewModel.ChangeOrder)
        {
            PropertyAreaContent = PropertyAreaContent.ChangeInfoGroupOrder;
            MetaTreeViewModel.ChangeOrder = false;
        }
    }

    /// <summary>
    /// Only changes to SelectedListItem matter. A cleared selection empties the area; otherwise the
    /// item's own PropertyAreaContent picks the editor.
    /// </summary>
    private void MetaSettingsListViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == Zentafen.DatabaseAdmin.ViewModels.MetaSettingsListViewModel.SelectedListItemProperty)
        {
            if (MetaSettingsListViewModel.SelectedListItem != null)
            {
                PropertyAreaContent = MetaSettingsListViewModel.SelectedListItem.PropertyAreaContent;
            }
            else
            {
                PropertyAreaContent = PropertyAreaContent.None;
            }
        }
    }

    /// <summary>
    /// Moves the PropertyChanged subscription from the old session to the new one, so only the
    /// current session is observed. Clearing the property area before the tree receives the new
    /// session drops editors that were built with the old one. Accepts null to detach.
    /// </summary>
    private void SetDbSession(DbSession? dbSession)
    {
        if (_dbSession != null)
            _dbSession.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(DbSession_PropertyChanged);
        _dbSession = dbSession;
        if (_dbSession != null)
            _dbSession.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DbSession_PropertyChanged);
        PropertyAreaContent = PropertyAreaContent.None;
        MetaTreeViewModel.SetDbSession(dbSession);
    }

    /// <summary>
    /// When the observed session falls back to Uninitialized, the window detaches it, which clears
    /// the editors and hands null to the tree.
    /// </summary>
    private void DbSession_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == DbSession.SessionStateProperty)
        {
            if (_dbSession!.SessionState == SessionState.Uninitialized)
            {
                SetDbSession(null);
            }
        }
    }

    /// <summary>
    /// Shows the connect dialog modally. A returned session replaces the current one, and
    /// cancelling keeps the current one. The as cast turns a session of any other type into null,
    /// which detaches. The title is refreshed either way.
    /// </summary>
    private void ConnectToDBAction(object? param)
    {
        var dialog = new ConnectToDbViewModel(false);
        DialogService.Instance.ShowDialog<ConnectToDbDialog>(this, dialog);
        if (dialog.DbSession != null)
        {
            SetDbSession(dialog.DbSession as DbSession);
        }
        OnPropertyChanged(TitleProperty);
    }

    /// <summary>
    /// Logs in on the existing session. Afterwards the title and every can-execute predicate are
    /// queried again, so export and save reflect the new user type.
    /// </summary>
    private void LoginToDBAction(object? param)
    {
        if (_dbSession == null) throw new NotSupportedException();
        var dialog = new LoginViewModel(_dbSession, true);
        DialogService.Instance.ShowDialog<LoginDialog>(this, dialog);

        OnPropertyChanged(TitleProperty);
        CommandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// Runs the creation dialog modally; nothing it produces is read back, and the current session
    /// stays attached.
    /// </summary>
    private void NewDBAction(object? param)
    {
		var dialog = new CreateNewDatabaseViewModel();
		DialogService.Instance.ShowDialog<Dialogs.CreateNewDatabaseDialog>(this, dialog);
	}

    private void ArchiveDBAction(object? param)
    {
		DialogService.Instance.ShowMessageBox(this, "This is an option, and is not implemented.", Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
    }
    private void RestoreDBAction(object? param)
    {
		var dialog = new RestoreDbViewModel();
		DialogService.Instance.ShowDialog<RestoreDbDialog>(this, dialog);
	}
	private void DeleteDBAction(object? param)
    {
        // Passes the current session with the null-forgiving operator, so it expects a connection
        // to exist.
        var dialog = new DeleteDatabaseViewModel(_dbSession!);
        DialogService.Instance.ShowDialog<Dialogs.DeleteDatabaseDialog>(this, dialog);
    }

    private void ImportMetaAction(object? param)
    {
		DialogService.Instance.ShowMessageBox(this, "This is an option, and is not implemented.", Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
	}

	/// <summary>
	/// Uses the session-aware About dialog when connected and the plain one otherwise.
	/// </summary>
	private void ShowAboutAction(object? param)
    {
		var image = ImageCacheMgr.GetImage("ZentafenDb");
		
        var dialogViewModel = _dbSession != null
            ? new AboutDialogViewModel(_dbSession, Strings.DatabaseAdmin, image)
			: new AboutDialogViewModel(Strings.DatabaseAdmin, image);
		DialogService.Instance.ShowDialog<AboutDialog>(this, dialogViewModel);
    }

    /// <summary>
    /// Does nothing unless an editor holds a modification. Non-administrators get a notice and the
    /// tree's unsaved nodes are discarded. For administrators the editor saves, the tree reloads
    /// from the save, and commands are queried again so their enabled state updates.
    /// </summary>
    private void SaveAction(object? param)
    {
        if (CurrentValueModifier == null || !CurrentValueModifier.IsModified()) 
            return;
        if (_dbSession!.DbUser.UserType != ZentafenUserType.DatabaseAdministrator)
        {
            DialogService.Instance.ShowMessageBox(this, Strings.CurrentModificationsWillNotBeSaved, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            DiscardSaveAction();
            return;
        }
        CurrentValueModifier.Save();
        MetaTreeViewModel.RefreshFromSave();
        CommandManager.InvalidateRequerySuggested();
    }
    /// <summary>
    /// Discards only the tree's unsaved nodes; this method leaves the editor object untouched.
    /// </summary>
    private void DiscardSaveAction()
    {
        MetaTreeViewModel.DiscardUnsavedNodes();
    }
}
