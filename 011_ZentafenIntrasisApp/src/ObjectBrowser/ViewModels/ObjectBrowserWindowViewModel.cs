/*
 * Shows one database object at a time in a document with six tabs (attributes, text, relations,
 * geometry, documents, events), keeps a back/forward history of visited objects and reacts to
 * database change events. A constructor stores the session, parent view and commands, then Init
 * turns the given parameter into CurrentObject, builds the commands and calls Refresh, which
 * creates or reloads the tabs. Typing an id, picking a history entry or pressing Back/Forward
 * changes CurrentObject and calls Refresh again. The history lives in ObjectHistoryContextMenu
 * together with _objectHistoryIndex, and each entry's text "PublicId, Name, ClassName" is parsed
 * back to find its object, so that format is shared by several methods. Database events can move
 * back, close the document, prune the history or refresh labels. Closing first checks text and
 * mandatory attribute values and can stop the close.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Map;
using Zentafen.DataAccess.Entities;
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Imaging;
using Zentafen.Project;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;
using ObjectModel = System.Collections.ObjectModel;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    public class ObjectBrowserWindowViewModel : DocumentViewModel, IDropInfoBuilder
    {
        #region Readonly

        /// <summary>
        /// Gates the map and add-to tools, CanUseTools and the tools menu's add-to-selection entry,
        /// and is passed to every tab view model.
        /// </summary>
        private readonly bool _isReadOnly;
        /// <summary>
        /// Run from the tools menu with the current object's PublicId, and also handed to the
        /// relation and document tabs.
        /// </summary>
        private readonly ICommand _addToSelectionCommand;
        private readonly ICommand _refreshMapCommand;
        /// <summary>
        /// Run by CloseAction only after its validation passes; it may be null, and then nothing
        /// closes.
        /// </summary>
        private readonly ICommand _externalCloseCommand;

        #endregion Readonly

        #region Fields

        private SessionBase _session;
        /// <summary>
        /// Set by both constructors; supplies the map units for the geometry tab and carries out
        /// the select, flash and add-to actions.
        /// </summary>
        private IObjectParentView _objectParentView;   
        /// <summary>
        /// Set only by the database-view constructor; when it is null the relation-to-selection
        /// command built in Refresh does nothing.
        /// </summary>
        private DatabaseViewViewModel _databaseWindowViewModel;
        private IObject _currentObject;
        private string _objectName;
        private string _createdBy;
        private string _editedBy;
        private SolidColorBrush _backgroundColorBrush;
        /// <summary>
        /// Filled only when Init gets a list; each entry is keyed by PublicId and shows "PublicId,
        /// Name, ClassName".
        /// </summary>
        private ObjectModel.ObservableCollection<KeyValuePair<int, string>> _selectedObjects;
        /// <summary>
        /// Zero-based position of the checked history entry, or -1 while the history is empty. Back
        /// is enabled above 0, Forward while entries exist past it.
        /// </summary>
        private int _objectHistoryIndex;
        private DocumentViewModel _activeTab;
        private ICommand _selectObjectInMapCommand;
        private ICommand _flashObjectInMapCommand;
        private ICommand _addToGisViewCommand;
        private ICommand _addToEditViewCommand;
        private ICommand _addToGraphViewCommand;
        private DbEventListener _dbEventListener;
        /// <summary>
        /// Set when the attribute tab reports a change and cleared at the end of each Refresh;
        /// CloseAction checks attribute values only while it is set.
        /// </summary>
        private bool _valueChanged ;

        #endregion Fields

        #region Property names

        /// <summary>
        /// These static names are the strings passed to OnPropertyChanged, so each must match its
        /// bound property's name exactly.
        /// </summary>
        public static string ObjectNameProperty
        {
            get { return "ObjectName"; }
        }
        public static string BackgroundColorBrushProperty
        {
            get { return "BackgroundColorBrush"; }
        }
        public static string CreatedByProperty
        {
            get { return "CreatedBy"; }
        }
        public static string EditedByProperty
        {
            get { return "EditedBy"; }
        }
        public static string ObjectHistoryContextMenuProperty
        {
            get { return "ObjectHistoryContextMenu"; }
        }
        public static string TabsViewModelsProperty
        {
            get { return "TabsViewModels"; }
        }

        public static string ActiveTabViewModelProperty
        {
            get { return "ActiveTabViewModel"; }
        }

        public static string CurrentObjectProperty
        {
            get { return "CurrentObject"; }
        }
        public static string SelectedObjectsProperty
        {
            get { return "SelectedObjects"; }
        }

        public static string HasHistoryProperty
        {
            get { return "HasHistory"; }
        }
        public static string CanUseToolsProperty
        {
            get { return "CanUseTools"; }
        }

        #endregion Property names

        #region Construction

        /// <summary>
        /// Used when the browser opens from the database view. Storing that view lets the relation
        /// tab add its selected objects, and FromEditView false gives the tools menu its map and
        /// add-to entries.
        /// </summary>
        public ObjectBrowserWindowViewModel(SessionBase session, DatabaseViewViewModel databaseWindowViewModel,
            ICommand addToSelectionCommand, ICommand refreshMapCommand, ICommand closeCommand, bool isReadOnly, object param)
            : base(Strings.ObjectBrowser, null, ImageCacheMgr.GetImage("IntrasisIdentify"))               
        {
            _session = session;
            _isReadOnly = isReadOnly;
            _externalCloseCommand = closeCommand;
            _objectParentView = databaseWindowViewModel;
            _databaseWindowViewModel = databaseWindowViewModel;

            _addToSelectionCommand = addToSelectionCommand;
            _refreshMapCommand = refreshMapCommand;
            FromEditView = false;
            // Init runs last because it builds the tabs, and they use the session, parent view and
            // commands stored above.
            Init(session, param);
        }

        /// <summary>
        /// Used when the browser opens from an edit view. With no database view,
        /// relation-to-selection does nothing, and FromEditView true limits the tools menu to
        /// add-to-selection.
        /// </summary>
        public ObjectBrowserWindowViewModel(SessionBase session, IObjectParentView editViewMapDocumentViewModel,
            ICommand addToSelectionCommand, ICommand refreshMapCommand, ICommand closeCommand, bool isReadOnly, object param)
            : base(Strings.ObjectBrowser, null, ImageCacheMgr.GetImage("IntrasisIdentify"))              
        {
            _session = session;
            _isReadOnly = isReadOnly;
            _externalCloseCommand = closeCommand;

            _objectParentView = editViewMapDocumentViewModel;

            _addToSelectionCommand = addToSelectionCommand;
            _refreshMapCommand = refreshMapCommand;

            FromEditView = true;
            Init(session, param);
        }

        /// <summary>
        /// Resolves the parameter in order: an entity object is used as is, an IObject is loaded
        /// again by ObjectId, a list makes its first item current and lists all of them in
        /// SelectedObjects, and an int is taken as a PublicId. Any other type leaves CurrentObject
        /// null.
        /// </summary>
        private void Init(IDbSession session, object param)
        {
            // The listener collects database events for DbEventUpdateHandler; Activate and
            // Deactivate switch it, and DisposeAndCleanUp unregisters it.
            _dbEventListener = new DbEventListener(DbEventUpdateHandler);

            if (param is DataAccess.Entities.Object)
            {
                CurrentObject = param as DataAccess.Entities.Object;
            }
            else if (param is IObject)
            {
                CurrentObject = session.DbFacade.Get<IObject>((param as IObject).ObjectId);
            }
            else if (param is IList<DataAccess.Entities.Object>)
            {
                var selectedObject = param as IList<DataAccess.Entities.Object>;
                CurrentObject = selectedObject[0];
                _selectedObjects = new ObjectModel.ObservableCollection<KeyValuePair<int, string>>();
                foreach (var selectedIObject in selectedObject)
                {
                    _selectedObjects.Add(new KeyValuePair<int, string>(selectedIObject.PublicId, selectedIObject.PublicId + ", " + selectedIObject.Name + ", " + selectedIObject.Class.Name));
                }
            }
            else if (param is IList<IObject>)
            {
                var selectedObject = param as IList<IObject>;
                CurrentObject = session.DbFacade.Get<IObject>(selectedObject[0].ObjectId);
                _selectedObjects = new ObjectModel.ObservableCollection<KeyValuePair<int, string>>();
                foreach (var selectedIObject in selectedObject)
                {
                    _selectedObjects.Add(new KeyValuePair<int, string>(selectedIObject.PublicId, selectedIObject.PublicId + ", " + selectedIObject.Name + ", " + selectedIObject.Class.Name));
                }
            }
            else if (param is int)
            {
                var publicId = (int)param;
                CurrentObject = session.DbFacade.GetObjectByPublicId(publicId);
            }

            // History and commands must exist before Refresh, because Refresh passes the map and
            // add-to commands into the relation and geometry tabs.
            _objectHistoryIndex = -1;
            ObjectHistoryContextMenu = new ObjectModel.ObservableCollection<MenuItem>();
            RefreshCommand = new RelayCommand(RefreshAction);
            // Back needs an earlier entry. With three entries and index 1, both Back (1 > 0) and
            // Forward (2 > 1) are enabled.
            BackCommand = new RelayCommand(BackAction, _ => _objectHistoryIndex > 0);
            ForwardCommand = new RelayCommand(ForwardAction, _ => ObjectHistoryContextMenu.Count - 1 > _objectHistoryIndex);
            _selectObjectInMapCommand = new RelayCommand(SelectObjectInMapAction, _ => !_isReadOnly);
            _flashObjectInMapCommand = new RelayCommand(FlashObjectInMapAction, _ => !_isReadOnly);
            // The add-to commands are disabled when the parent view is null or does not support
            // adding, and in read-only mode.
            _addToGisViewCommand = new RelayCommand(AddToGisViewAction, _ => _objectParentView?.SupportAddTo == true && !_isReadOnly);
            _addToEditViewCommand = new RelayCommand(AddToEditViewAction, _ => _objectParentView?.SupportAddTo == true && !_isReadOnly);
            _addToGraphViewCommand = new RelayCommand(AddToGraphViewAction, _ => _objectParentView?.SupportAddTo == true && !_isReadOnly);

            // AttributeTabViewModel is still null here, so this call builds all tabs; with no
            // current object it returns early and no tab exists.
            Refresh(false);

            CloseCommand = new RelayCommand(CloseAction);
            ToolsContextMenu = new List<MenuItem>();
            ToolsContextMenu.Add(new MenuItemCommand(Strings.AddToSelectionFolder, new RelayCommand(_ => { _addToSelectionCommand.Execute(_currentObject.PublicId); }, _ => !_isReadOnly)));
            // A browser opened from an edit view gets only the add-to-selection entry.
            if (!FromEditView)
            {                

                ToolsContextMenu.Add(new MenuItemCommand(Strings.SelectInMap, _selectObjectInMapCommand));
                ToolsContextMenu.Add(new MenuItemCommand(Strings.FlashInMap, _flashObjectInMapCommand));
                ToolsContextMenu.Add(new MenuItemCommand(Strings.AddToGISView_dots, _addToGisViewCommand));
                ToolsContextMenu.Add(new MenuItemCommand(Strings.AddToEditView, _addToEditViewCommand));
                ToolsContextMenu.Add(new MenuItemCommand(Strings.AddToNewGraphView, _addToGraphViewCommand));
            }

            // The first visited object becomes history entry 0; without an object the history
            // stays empty at index -1.
            if (_currentObject != null)
            {
                AddHistoricalObject(_currentObject);
            }
        }

        #endregion // Construction

        #region Bindings

        #region Overridden

        /// <summary>
        /// Depends on CurrentObject, so the CurrentObject setter also raises this property's
        /// change.
        /// </summary>
        public bool CanUseTools
        {
            get { return !_isReadOnly && CurrentObject != null; }
        }

        public bool HasHistory
        {
            get { return ObjectHistoryContextMenu.Count != 0; }
        }

        #endregion Overridden

        public bool FromEditView { get; }

        public IObject CurrentObject
        {
            get { return _currentObject; }
            set
            {
                _currentObject = value;
                OnPropertyChanged(CurrentObjectProperty);
                OnPropertyChanged(CanUseToolsProperty);
            }
        }

        /// <summary>
        /// Accepts a bare id such as "42" or a display text such as "42, Pit, Feature", from which
        /// only the part before the first comma is parsed. Text that is not a number shows an
        /// error. An id that finds no object, or finds the current one, returns silently with no
        /// change.
        /// </summary>
        public string ObjectName
        {
            get { return _objectName; }
            set
            {
                int publicId;
                string id = value;
                if (value.Contains(","))
                {
                    id = value.Substring(0, value.IndexOf(",", StringComparison.Ordinal));
                }
                if (int.TryParse(id, out publicId)) // string is valid, try to load object
                {
                    var newObject = _session.DbFacade.GetObjectByPublicId(publicId);
                    if (newObject == _currentObject || newObject == null)
                    {
                        return;
                    }
                    CurrentObject = newObject;
                    // Entries past the current index are removed before the append, as in a
                    // browser. With history A, B, C and index 0, going to D leaves A, D with index
                    // 1.
                    if (ObjectHistoryContextMenu != null)
                    {
                        while (ObjectHistoryContextMenu.Count > _objectHistoryIndex + 1)
                            ObjectHistoryContextMenu.RemoveAt(ObjectHistoryContextMenu.Count - 1);
                    }
                    else
                    {
                        // With no history collection it starts again at -1, so the append below
                        // gives index 0.
                        _objectHistoryIndex = -1;
                        ObjectHistoryContextMenu = new ObjectModel.ObservableCollection<MenuItem>();
                    }

                    AddHistoricalObject(_currentObject);
                    Refresh(false);
                    OnPropertyChanged(ObjectHistoryContextMenuProperty);
                    OnPropertyChanged(ObjectNameProperty);
                    OnPropertyChanged(HasHistoryProperty);
                }
                else // string is not valid, show message box
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.NotValidObjectId, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        public string CreatedBy
        {
            get { return _createdBy; }
            set
            {
                _createdBy = value;
                OnPropertyChanged(CreatedByProperty);
            }
        }

        public string EditedBy
        {
            get { return _editedBy; }
            set
            {
                _editedBy = value;
                OnPropertyChanged(EditedByProperty);
            }
        }

        public SolidColorBrush BackgroundColorBrush
        {
            get { return _backgroundColorBrush; }

            set
            {
                _backgroundColorBrush = value;
                OnPropertyChanged(BackgroundColorBrushProperty);
            }
        }

        /// <summary>
        /// Deactivates the old tab before activating the new one, so one tab at most is active.
        /// Setting the same tab again does nothing.
        /// </summary>
        public DocumentViewModel ActiveTabViewModel
        {
            get
            {
                return _activeTab;
            }
            set
            {
                if (_activeTab == value)
                    return;

                _activeTab?.Deactivate();
                _activeTab = value;
                _activeTab?.Activate();
                OnPropertyChanged(ActiveTabViewModelProperty);
            }
        }

        /// <summary>
        /// Builds a new array in a fixed order on each read. Entries are null before the tabs
        /// exist, which is why Refresh and DisposeAndCleanUp skip nulls.
        /// </summary>
        public IEnumerable<DocumentViewModel> TabsViewModels
        {

            get
            {
                return new DocumentViewModel[] { AttributeTabViewModel,
                    TextTabViewModel,
                    RelationTabViewModel,
                    GeoObjectTabViewModel,
                    DocumentTabViewModel,
                    EventTabViewModel
                };
            }
        }
        public ObjectModel.ObservableCollection<KeyValuePair<int, string>> SelectedObjects
        {
            get
            {
                return _selectedObjects;
            }
            set
            {
                _selectedObjects = value;
                OnPropertyChanged(SelectedObjectsProperty);
            }
        }
        public AttributeTabViewModel AttributeTabViewModel { get; private set; }
        public TextTabViewModel TextTabViewModel { get; private set; }
        public RelationTabViewModel RelationTabViewModel { get; private set; }
        public GeoObjectTabViewModel GeoObjectTabViewModel { get; private set; }
        public DocumentTabViewModel DocumentTabViewModel { get; private set; }
        public EventTabViewModel EventTabViewModel { get; private set; }
        public ObjectModel.ObservableCollection<MenuItem> ObjectHistoryContextMenu { get; private set; }
        public List<MenuItem> ToolsContextMenu { get; private set; } 
        #endregion Bindings

        #region Command bindings

        public ICommand RefreshCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand ForwardCommand { get; private set; }

        #endregion Command bindings

        #region Public methods

        /// <summary>
        /// Runs the same checks as the close command, so an open text or mandatory-value problem
        /// can stop the close.
        /// </summary>
        public void Closing()
        {
            CloseAction(null);
        }

        /// <summary>
        /// With reloadButton true, or when no tabs exist yet, disposes and rebuilds every tab.
        /// Otherwise each tab reloads the current object in place. The active tab is then chosen
        /// again by its title.
        /// </summary>
        public void Refresh(bool reloadButton)
        {
            // With no object, the name is cleared without a change notice and the background turns
            // white. The tabs are left as they are.
            if (_currentObject == null)
            {
                _objectName = string.Empty;
                BackgroundColorBrush = new SolidColorBrush(Colors.White);
                return;
            }

            TextTabViewModel?.RTFBoxViewModel.ValidateModifications(false, false);
            // "PublicId, Name, ClassName", for example "42, Pit, Feature". The ObjectName setter,
            // SelectHistoricalObject and DbEventUpdateHandler all read the id back from the text
            // before the first comma.
            _objectName = _currentObject.PublicId + ", " + _currentObject.Name + ", " + _currentObject.Class.Name;
            OnPropertyChanged(ObjectNameProperty);

            // The background takes the colour of the object's class definition.
            var color = ImgUtils.DbColorToColor(_currentObject.Class.ObjectDef.Color);
            BackgroundColorBrush = new SolidColorBrush(color);

            // A null event is only logged; the query below leaves it out.
            if (_currentObject.ObjectEventRels.Any(oer => oer.Event == null))
            {
                Kernel32.DebugLog("Have null Event!");
            }            

            // Events are sorted by time, so the earliest one gives "created" and the latest gives
            // "last edited". A single event supplies both. Null events are left out.
            var eventList = _currentObject.ObjectEventRels.Select(rel=> rel.Event).Where(ev => ev != null).OrderBy(ev => ev.Time).ToList();

            if (eventList.Count > 0)
            {
                // The "by" part is the name of the event's own Object.
                CreatedBy = string.Format(Strings.Created_0_By_1, eventList.First().Time.ToShortDateString(),
                    eventList.First().Object.Name);
                EditedBy = string.Format(Strings.LastEdited_0_By_1, eventList.Last().Time.ToShortDateString(),
                    eventList.Last().Object.Name);
            }
            else
            {
                CreatedBy = string.Empty;
                EditedBy = string.Empty;
            }

            // The tab is remembered by title because a rebuild creates new tab instances; the one
            // with the same title is selected again at the end.
            string activeTabName = null;
            if (ActiveTabViewModel != null)
            {
                activeTabName = ActiveTabViewModel.Title;
            }

            if (AttributeTabViewModel == null || reloadButton)
            {
                foreach (var vm in TabsViewModels)
                {
                    vm?.Dispose();
                }
                // Adds every object from the database view's selection node to the first entry of
                // the relation tab's NewRelationList. RelationTabViewModel is read when the
                // command runs, so it always uses the current tab.
                var addRelationToSelectionCommand = new RelayCommand(p =>
                {
                    if (_databaseWindowViewModel == null)
                        return;
                    foreach (IObject iObject in _databaseWindowViewModel.ObjectTreeViewModel.SelectionNode.GetAllObjects())
                    {
                        RelationTabViewModel.NewRelationList.ElementAt(0).ObjectIds.Add(iObject);
                    }
                });

                EventTabViewModel = new EventTabViewModel(_currentObject);
                AttributeTabViewModel = new AttributeTabViewModel(_currentObject, _session, _isReadOnly);
                // This subscription feeds _valueChanged, which lets CloseAction check attribute
                // values.
                AttributeTabViewModel.OnValueChanged += AttributeTab_OnValueChanged;
                TextTabViewModel = new TextTabViewModel(_session, _currentObject, _isReadOnly);
                RelationTabViewModel = new RelationTabViewModel(_session, _isReadOnly, addRelationToSelectionCommand, _addToSelectionCommand,
                    _selectObjectInMapCommand, _flashObjectInMapCommand, _addToGraphViewCommand, _currentObject, this);
                // These calls need _objectParentView, which both constructors set.
                var mapUnit = _objectParentView.GetMapUnit();
                var mapHeightUnit = _objectParentView.GetMapHeightUnit();
                GeoObjectTabViewModel = new GeoObjectTabViewModel(_currentObject, _isReadOnly,
                    mapUnit, mapHeightUnit, _session, _objectParentView, _addToEditViewCommand, _refreshMapCommand, this);
                DocumentTabViewModel = new DocumentTabViewModel(_currentObject, _session, _isReadOnly, this, _addToSelectionCommand);
                // Raised once after all six tabs exist, so the tab strip binds to the new set.
                OnPropertyChanged(TabsViewModelsProperty);
            }
            else
            {
                AttributeTabViewModel.Reload(_currentObject);
                TextTabViewModel?.Reload(_currentObject);
                RelationTabViewModel.Reload(_currentObject);
                GeoObjectTabViewModel.Reload(_currentObject);
                DocumentTabViewModel.Reload(_currentObject, _session);
                EventTabViewModel.Reload(_currentObject);
            }
            // Cleared after each load, so the close check covers only changes made since this
            // refresh.
            _valueChanged = false;
            // If no rebuilt tab has the remembered title, FirstOrDefault yields null and no tab is
            // active. With no earlier tab, the attribute tab is chosen.
            ActiveTabViewModel = !string.IsNullOrEmpty(activeTabName) ? TabsViewModels.FirstOrDefault(vm => vm.Title == activeTabName) : AttributeTabViewModel;
        }

        private void AttributeTab_OnValueChanged(object sender, AttributeBaseItemViewModel attrItem)
        {
            _valueChanged = true;
        }


        #endregion Public methods

        /// <summary>
        /// Stops when the text tab's pending edit fails validation. After attribute changes, it
        /// ends each open edit so the check sees final values, then shows an error and selects the
        /// first attribute missing a required value. Only with no problem found does the external
        /// close command run.
        /// </summary>
        private void CloseAction(object param)
        {
            // Check mandatory
            if (TextTabViewModel != null && !TextTabViewModel.RTFBoxViewModel.ValidateModifications(true, true))
            {
                return;
            }
            if(_valueChanged)
            {
                foreach(var item in AttributeTabViewModel.AttributeItems)
                {
                    if(item.InTransaction)
                    {
                        item.EndEdit();
                    }
                }
                var itemWithMandatoryValue = AttributeTabViewModel.AttributeItems.FirstOrDefault(ai =>ai.MissingNotNullValue);
                if(itemWithMandatoryValue != null)
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.MandatoryValueIsMissing, Strings.ValueMissing, MessageBoxButton.OK, MessageBoxImage.Error);
                    AttributeTabViewModel.SelectAttribut(itemWithMandatoryValue.GetAttributeDefId());
                    return;
                }
            }
            _externalCloseCommand?.Execute(param);
        }

        #region Commands

        /// <summary>
        /// Rebuilds every tab instead of reloading them, so the refresh button always gives fresh
        /// tab instances.
        /// </summary>
        private void RefreshAction(object obj)
        {
            Refresh(true);
            OnPropertyChanged(ObjectNameProperty);
        }

        private void BackAction(object obj)
        {
            // The guard repeats the CanExecute test because Execute can also be called directly,
            // as DbEventUpdateHandler does.
            if (_objectHistoryIndex > 0)
            {
                SelectHistoricalObject(_objectHistoryIndex - 1);
            }
        }

        private void ForwardAction(object obj)
        {
            if (ObjectHistoryContextMenu.Count - 1 > _objectHistoryIndex)
            {
                SelectHistoricalObject(_objectHistoryIndex + 1);
            }
        }

        /// <summary>
        /// An int is one PublicId, a List&lt;int&gt; is a set of PublicIds, and anything else is
        /// taken as an entity object, with the current object used when the cast gives null.
        /// </summary>
        private void SelectObjectInMapAction(object param)
        {
            var objectIdsToSelect = new HashSet<int>();
            if (param is int)
            {
                var objectId = (int) param;
                objectIdsToSelect.Add(objectId);                
            }
            else if (param is List<int> )
            {
                objectIdsToSelect = (param as List<int>).ToHashSet(true);
            }
            else
            {
                var objectId = (param as DataAccess.Entities.Object ?? _currentObject).PublicId;
                objectIdsToSelect.Add(objectId);
            }

            _objectParentView.SelectInMapByPublicId(objectIdsToSelect, true);
        }

        private void FlashObjectInMapAction(object param)
        {
            // An int is looked up as a PublicId. With no int, or no object found, the current
            // object flashes.
            IObject currentObject =param is int objId ? _session.DbFacade.GetObjectByPublicId(objId) : null;
            _objectParentView.FlashObjectInMap(new List<IObject>() { currentObject ?? _currentObject });
        }

        private void AddToGisViewAction(object param)
        {
            _objectParentView.AddToGisView(_currentObject, GisViewContentType.ParentViewBrowser, this);
        }

        /// <summary>
        /// A failed text-tab validation stops the object from being added to the edit view.
        /// </summary>
        private void AddToEditViewAction(object param)
        {
            // Validate mandatory
            if (TextTabViewModel != null && !TextTabViewModel.RTFBoxViewModel.ValidateModifications(true, true))
            {
                return;
            }
            _objectParentView.AddToEditView(_currentObject);
        }

        private void AddToGraphViewAction(object param)
        {
            _objectParentView.AddToNewGraphView(_currentObject.PublicId);
        }
        #endregion // Commands
        #region Private methods

        /// <summary>
        /// Appends an entry at the next index and makes it the only checked entry. Its Tag holds its
        /// position, and its command reads the Tag at click time, so the entry goes to its own
        /// position also after a deletion has lowered it.
        /// </summary>
        private void AddHistoricalObject(IObject historicalObject)
        {
            // Appending at index + 1 relies on entries past the index being gone already. The
            // ObjectName setter removes them, and in Init the history is empty, so the first entry
            // gets index 0.
            _objectHistoryIndex++;
            foreach (MenuItem item in ObjectHistoryContextMenu)
            {
                (item as MenuItemCommand).IsChecked = false;
            }
            var menuItem = new MenuItemCommand(
                    historicalObject.PublicId + ", " + historicalObject.Name + ", " + historicalObject.Class.Name) { Tag = _objectHistoryIndex, IsChecked = true };
            menuItem.Command = new RelayCommand(p => { SelectHistoricalObject((int)menuItem.Tag); });
            ObjectHistoryContextMenu.Add(menuItem);
            // Back and Forward read the index and count, which WPF does not watch, so their
            // enabled state is re-queried here.
            CommandManager.InvalidateRequerySuggested();
            OnPropertyChanged(HasHistoryProperty);
        }

        /// <summary>
        /// Moves the index first, then walks every entry. The one whose Tag equals the new index is
        /// checked and its object loaded by the PublicId before the first comma of its text. If
        /// that object no longer loads, the index returns to its old value and the current object
        /// stays. Refresh runs in both cases.
        /// </summary>
        private void SelectHistoricalObject(int idx)
        {
            if (_objectHistoryIndex == idx)
                return;
            var oldIndex = _objectHistoryIndex;
            _objectHistoryIndex = idx;

            if (ObjectHistoryContextMenu == null)
                return;

            foreach (MenuItem menuItem in ObjectHistoryContextMenu)
            {
                var item = (MenuItemCommand)menuItem;
                if ((int)item.Tag == _objectHistoryIndex)
                {

                    int publicId = Int32.Parse(item.Name.Substring(0, item.Name.IndexOf(",", StringComparison.Ordinal)));
                    var newObject = _session.DbFacade.GetObjectByPublicId(publicId);
                    if (newObject != null)
                    {
                        item.IsChecked = true;
                        CurrentObject = newObject;
                    }
                    else
                    {
                        _objectHistoryIndex = oldIndex;
                    }
                }
                else
                {
                    item.IsChecked = false;
                }
            }
            Refresh(false);
            OnPropertyChanged(ObjectNameProperty);
        }
        #region Overrides

        /// <summary>
        /// Database events reach DbEventUpdateHandler only between Activate and Deactivate.
        /// </summary>
        public override void Activate()
        {
            _dbEventListener.Activate();
        }

        public override void Deactivate()
        {
            _dbEventListener.Deactivate();
        }

        /// <summary>
        /// Does nothing while the session is missing, idle or has no facade. If the current object
        /// is deleted, it goes back when Back is possible and otherwise closes the document and
        /// stops. A deleted object's history entry is removed. Then, for each edited object that is
        /// the current object or one of its parents or children, it updates the labels and
        /// relations.
        /// </summary>
        private void DbEventUpdateHandler(IList<DispatchedEvent> dispatchedEvents)
        {
            if (_session == null || _session.SessionState == SessionState.Idle || _session.DbFacade == null)
            {
                return;
            }
            var deletedObjects = _dbEventListener.GetDeletedObjectsFromQueue();
            if (deletedObjects.Any())
            {
                foreach (var deletedObject in deletedObjects)
                {
                    if (_currentObject != null && deletedObject.ObjectId == _currentObject.ObjectId)
                    {
                        if (BackCommand.CanExecute(null))
                        {
                            BackCommand.Execute(null);
                            continue;
                        }
                        CloseCommand.Execute(null);
                        return;
                    }

                    // The copy from ToList lets the loop remove entries from the collection it is
                    // reading.
                    foreach (var menuItem in ObjectHistoryContextMenu.Cast<MenuItemCommand>().ToList())
                    {
                        if (int.Parse(menuItem.Name.Substring(0, menuItem.Name.IndexOf(",", StringComparison.Ordinal)))
                            == deletedObject.PublicId)
                        {
                            // Example: tags 0 to 3 with index 2. Removing tag 1 lowers the index
                            // to 1, and tags 2 and 3 become 1 and 2. The break stops after the
                            // first matching entry.
                            var removedIdx = (int)menuItem.Tag;
                            ObjectHistoryContextMenu.Remove(menuItem);
                            // Only the entries after the removed one move down a place. The index
                            // follows its entry, and steps back when its own entry is removed.
                            if (removedIdx <= _objectHistoryIndex)
                                _objectHistoryIndex--;
                            foreach (var menuItemCommand in ObjectHistoryContextMenu.Where(m => (int)m.Tag > removedIdx))
                            {
                                menuItemCommand.Tag = (int)menuItemCommand.Tag - 1;
                            }
                            CommandManager.InvalidateRequerySuggested();
                            OnPropertyChanged(HasHistoryProperty);
                            break;
                        }
                    }
                }
            }
            if(_currentObject == null)
            {
                return;
            }
            // True when the edited id is neither a parent nor a child of the current object, so
            // the !CheckIfAffected test below picks the linked objects.
            bool CheckIfAffected(int editedObjectId) => _currentObject.Parent.All(or => or.ParentId != editedObjectId)
                                                        && _currentObject.Children.All(or => or.ChildId != editedObjectId);
                        
            var editedObjects = _dbEventListener.GetEditedObjectsFromQueue();
            foreach (var editedObjectId in editedObjects)
            {
                if (_currentObject.ObjectId == editedObjectId || !CheckIfAffected(editedObjectId))
                {
                    // The last dispatched event that edited this id gives the date and user. A
                    // DatabaseCreate event leaves EditedBy unchanged.
                    var relevantEvent = dispatchedEvents.Last(de => de.EditedObjectIds.Contains(editedObjectId));
                    if (relevantEvent.TypeOfEvent != Zentafen.Db.Common.EventType.DatabaseCreate)
                    {
                        EditedBy = string.Format(Strings.LastEdited_0_By_1, relevantEvent.TimeOfEvent.ToShortDateString(), relevantEvent.User.Name);
                    }
                    _objectName = _currentObject.PublicId + ", " + _currentObject.Name + ", " + _currentObject.Class.Name;
                    OnPropertyChanged(ObjectNameProperty);
                    RelationTabViewModel.RefreshRelations();
                    // Only the current object's own edits reload the text tab; edits to linked
                    // objects refresh the relations only.
                    if (_currentObject.ObjectId == editedObjectId)
                    {
                        TextTabViewModel.Refresh(_currentObject);
                    }
                }
            }
        }

        /// <summary>
        /// Calls the base cleanup first, then stops database events, drops the references and
        /// disposes each tab that exists. Finally it empties the history and tools menus.
        /// </summary>
        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();

            _dbEventListener.Unregister();
            _session = null;
            _objectParentView = null;
            _databaseWindowViewModel = null;
            _currentObject = null;
            _selectedObjects?.Clear();
            _activeTab = null;
            foreach (DocumentViewModel tabViewModel in TabsViewModels.Where(dvm => dvm != null))
            {
                tabViewModel.Dispose();
            }
            EventTabViewModel = null;
            RelationTabViewModel = null;
            TextTabViewModel = null;
            AttributeTabViewModel = null;
            GeoObjectTabViewModel = null;
            ObjectHistoryContextMenu.Clear();
            ToolsContextMenu.Clear();
        }

        #endregion Overrides
        /// <summary>
        /// Returns null for every drag event, so this view model builds no drop info.
        /// </summary>
        public IDropInfo CreateDropInfo(object sender, System.Windows.DragEventArgs e, DragInfo dragInfo, GongSolutions.Wpf.DragDrop.EventType eventType)
        {
            return null;
        }

        #endregion // Private methods

    }
}
