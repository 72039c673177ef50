/*
 * Backs a find dialog. A phrase is searched through the session's database facade, each match
 * becomes a ResultRow in GridResult, and commands act on the rows selected in the grid. Most
 * commands resolve a selected row's public Id back to a database object. They then hand it to the
 * DatabaseViewViewModel or to the browse and add-to-selection commands supplied to the
 * constructor. A DbEventListener reports database changes. When a deleted or updated object is in
 * the current results, the result is flagged stale until the next search replaces GridResult. The
 * search runs synchronously on the thread that calls OnSearch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using System.Collections.Concurrent;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

public class FindDialogViewModel : BaseDialogViewModel
    {
        #region Fields

        private readonly SessionBase _dbSession;
        private readonly DatabaseViewViewModel _databaseViewViewModel;
        private readonly ObservableCollection<string> _searchPhraseList = new ObservableCollection<string>();
        private string _searchResultText;
        private ObservableCollection<ResultRow> _gridResult;
        private string _searchPhrase;
        /// <summary>
        /// Supplied by the creator. BrowseAction passes it one resolved object, and
        /// AddToSelectionFolderAction passes it a list of public Ids.
        /// </summary>
        private readonly ICommand _browseObjectCommand;
        private readonly ICommand _addToSelectionCommand;
        private ObservableCollection<ResultRow> _selectedDataGridItems;
        private readonly DbEventListener _dbEventListener;
        /// <summary>
        /// True only while OnSearch runs; SearchCommand's CanExecute checks it so a second search
        /// cannot start meanwhile.
        /// </summary>
        private bool _isSearching;
        /// <summary>
        /// Starts true and goes false when a database event makes the shown result stale. Replacing
        /// GridResult sets it back to true.
        /// </summary>
        private bool _isResultOk = true;

        #endregion

        #region Bindings
        
        public static string SearchResultTextProperty
        {
            get { return "SearchResultText"; }
        }

        public static string SelectedDataGridItemsProperty
        {
            get { return "SelectedDataGridItems"; }
        }

        public static string SearchPhraseListProperty
        {
            get { return "SearchPhraseList"; }
        }

        public static string SearchPhraseProperty
        {
            get { return "SearchPhrase"; }
        }

        public static string GridResultProperty
        {
            get { return "GridResult"; }
        }

        public static string IsResultOkProperty
        {
            get { return "IsResultOk"; }
        }
        #endregion

        public FindDialogViewModel(SessionBase dbSession, DatabaseViewViewModel databaseViewViewModel, ICommand browseObjectCommand, ICommand addToSelectionCommand)
        {
            _dbSession = dbSession;
            _databaseViewViewModel = databaseViewViewModel;
            _browseObjectCommand = browseObjectCommand;
            _addToSelectionCommand = addToSelectionCommand;
            SearchResultText = " ";
            GridResult = new ObservableCollection<ResultRow>();
            SelectedDataGridItems = new ObservableCollection<ResultRow>();
            
            // Enabled only when no search is running and the phrase is not null, empty or
            // whitespace.
            SearchCommand = new RelayCommand(OnSearch, _ => !this._isSearching && !string.IsNullOrWhiteSpace(this.SearchPhrase));
            // Browse, GIS view and new graph view need exactly one selected row; the other row
            // commands need at least one.
            BrowseCommand = new RelayCommand(BrowseAction, _ => SelectedDataGridItems.Count == 1);
            AddToSelectionCommand = new RelayCommand(AddToSelectionFolderAction, _ => SelectedDataGridItems.Count > 0);
            SelectInMapCommand = new RelayCommand(SelectInMapAction, _ => SelectedDataGridItems.Count > 0);
            AddToGISViewCommand = new RelayCommand(AddToGISViewAction, _ => SelectedDataGridItems.Count == 1);
            AddToEditViewCommand = new RelayCommand(AddToEditViewAction, _ => SelectedDataGridItems.Count > 0);
            AddToNewGraphViewCommand = new RelayCommand(AddToNewGraphViewAction, _ => SelectedDataGridItems.Count == 1);
            ZoomToObjectCommand = new RelayCommand(ZoomToObjectAction, _ => SelectedDataGridItems.Count > 0);
            SelectParentInMapCommand = new RelayCommand(SelectParentInMapAction, _ => SelectedDataGridItems.Count > 0);
            SelectChildrenInMapCommand = new RelayCommand(SelectChildrenInMapAction, _ => SelectedDataGridItems.Count > 0);

            // The listener is given DbEventUpdateHandler as its callback. The handler also reads
            // this field to drain the deleted and edited objects from the listener's queues.
            _dbEventListener = new DbEventListener(DbEventUpdateHandler);
        }
        
        #region Commands

        public ICommand SearchCommand { get; }
        public ICommand BrowseCommand { get; }
        public ICommand AddToSelectionCommand { get; }
        public ICommand SelectInMapCommand { get; }
        public ICommand AddToGISViewCommand { get; }
        public ICommand AddToEditViewCommand { get; }
        public ICommand AddToNewGraphViewCommand { get; }
        public ICommand ZoomToObjectCommand { get; }
        public ICommand SelectParentInMapCommand { get; }
        public ICommand SelectChildrenInMapCommand { get; }

        #endregion
        
        #region Properties

        public string SearchResultText
        {
            get { return this._searchResultText; }
            set
            {
                this._searchResultText = value;
                this.OnPropertyChanged(SearchResultTextProperty);
            }
        }

        public ObservableCollection<ResultRow> SelectedDataGridItems
        {
            get { return this._selectedDataGridItems; }
            set
            {
                this._selectedDataGridItems = value; 
                this.OnPropertyChanged(SelectedDataGridItemsProperty);
                // Replacing the selection collection asks WPF to re-query every command's
                // CanExecute, since most depend on the selection count.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public IEnumerable<string> SearchPhraseList
        {
            get { return this._searchPhraseList; }
        }
        
        public string SearchPhrase
        {
            get { return this._searchPhrase; }
            set
            {
                this._searchPhrase = value;
                this.OnPropertyChanged(SearchPhraseProperty);
                // Re-query so SearchCommand enables or disables as the phrase becomes blank or
                // not.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public bool IsResultOk
        {
            get { return this._isResultOk; }
            set
            {
                this._isResultOk = value;
                this.OnPropertyChanged(IsResultOkProperty);
            }
        }

        /// <summary>
        /// The getter returns the current phrase. The setter takes effect only while SearchPhrase
        /// is null and the value is non-empty. For example, "wall" set with no phrase yet is added
        /// to the history and becomes SearchPhrase, while a later "walls" is ignored because a
        /// phrase is already set.
        /// </summary>
        public string NewSearchPhrase
        {
            get { return this._searchPhrase; }
            set
            {
                if (SearchPhrase != null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                    return;

                this._searchPhraseList.Add(value);
                this.SearchPhrase = value;
            }
        }

        /// <summary>
        /// One grid row copied from a DbaFacade.FindDialogRow. Id holds the PublicId, which is used
        /// for object lookups and for matching deletions. ObjectId is matched against the keys of
        /// edited objects.
        /// </summary>
        public class ResultRow
        {
            public int Id { get; set; }

            public int ObjectId { get; set; }

            public string Name { get; set; }

            public string Class { get; set; }

            public string Subclass { get; set; }
            
            public string AttributeName { get; set; }
            
            public string AttributeValue { get; set; }

            public string ToolTipText { get; set; }
        }

        public ObservableCollection<ResultRow> GridResult
        {
            get { return this._gridResult; }
            private set
            {
                this._gridResult = value;
                // A new result set counts as current, so any stale flag left by
                // DbEventUpdateHandler is cleared.
                this.IsResultOk = true;
                this.OnPropertyChanged(GridResultProperty);
            }
        }
        
        #endregion

        #region Private methods

        private void DbEventUpdateHandler(IList<DispatchedEvent> dispatchedEvents)
        {
            // There is nothing to check when no results are shown or when the session is missing,
            // disposed or has no facade.
            if (this.GridResult.Count == 0 || this._dbSession == null || this._dbSession.SessionState == SessionState.Disposed || this._dbSession.DbFacade == null)
            {
                return;
            }

            // A deleted object whose public Id is in the grid marks the result stale. The handler
            // returns at the first hit, so the edited-object check does not run.
            foreach (var deletedObject in _dbEventListener.GetDeletedObjectsFromQueue())
            {
                var objInGrid = this.GridResult.FirstOrDefault(rr => rr.Id == deletedObject.PublicId); 
                if (objInGrid != null)
                {
                    this.SearchResultText = Strings.StaleResult;
                    this.IsResultOk = false;
                    return;
                }
            }

            foreach (var editedObject in _dbEventListener.GetEditedObjectsWithTypeFromQueue())
            {
                // Edited objects are matched by ObjectId rather than by public Id.
                var objInGrid = this.GridResult.FirstOrDefault(rr => rr.ObjectId == editedObject.Key);
                if (objInGrid != null)
                {
                    // The result is marked stale only when every event type recorded for the
                    // object is an update or relation change. For example, a list of Update and
                    // Relation qualifies, but one that also holds another type does not. An empty
                    // list also passes All.
                    if (editedObject.Value.All(et => et == EventType.Update || et == EventType.Updated || et == EventType.UpdateFast || et == EventType.UpdatedFast || et == EventType.Relation || et == EventType.RemoveRelation))
                    {
                        this.SearchResultText = Strings.StaleResult;
                        this.IsResultOk = false;
                        return;
                    }
                }
            }
        }

        private ObservableCollection<ResultRow> GetResultRows()
        {
            // Requires the session facade to be a DbaFacade, otherwise the cast throws. The query
            // runs synchronously with the current SearchPhrase.
            IList<DbaFacade.FindDialogRow> sqlFinds = ((DbaFacade)this._dbSession.DbFacade).FindDialogSearch(this.SearchPhrase);
            var gridResult = new ObservableCollection<ResultRow>();
            // A null result yields an empty grid, and the text reports zero matches.
            if (sqlFinds != null)
            {
                foreach (var sqlFind in sqlFinds)
                {
                    ResultRow resultRow = new ResultRow()
                    {
                        Id = sqlFind.PublicId,
                        ObjectId = sqlFind.ObjectId,
                        Name = sqlFind.Name,
                        Class = sqlFind.Class,
                        Subclass = sqlFind.SubClass,
                        AttributeName = sqlFind.AttributeName,
                        AttributeValue = sqlFind.AttributeValue,
                        ToolTipText = sqlFind.ToolTipText
                    };
                    gridResult.Add(resultRow);
                }
            }

            // For example, 12 rows put the count 12 into the localized Found message.
            this.SearchResultText = string.Format(Strings.Found_0_matchingObjects, gridResult.Count);

            return gridResult;
        }

        #endregion

        #region Action methods


        private void OnSearch(object p)
        {
            // The phrase history keeps each phrase once, in the order of first use.
            if (!this._searchPhraseList.Contains(this._searchPhrase))
            {
                this._searchPhraseList.Add(this._searchPhrase);
            }

            // Blocks a second search and refreshes command states before the possibly slow query.
            _isSearching = true;
            CommandManager.InvalidateRequerySuggested();
            
            // Clearing the grid first also resets IsResultOk to true, so no stale message outlives
            // the new search.
            GridResult = new ObservableCollection<ResultRow>();
            SearchResultText = Strings.SearchingDots;
            
            // This will already be done when GridResult is updated, but since the search might take time this is needed to tell the user that the application is actually doing something
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
            
            // The query runs here on the calling thread. Its rows replace the grid, and the result
            // text becomes the match count.
            GridResult = this.GetResultRows(); 
            
            _isSearching = false;
            CommandManager.InvalidateRequerySuggested();
        }

        private void BrowseAction(object param)
        {
            if (SelectedDataGridItems.Count == 1)
            {
                // Resolves the single row's public Id to an object and passes that object to the
                // injected browse command.
                _browseObjectCommand.Execute(this._dbSession.DbFacade.GetObjectByPublicId(SelectedDataGridItems[0].Id));
            }
        }
        
        private void AddToSelectionFolderAction(object param)
        {
            if (SelectedDataGridItems.Count > 0)
            {
                // Passes the public Ids of all selected rows, in selection order, as a List<int>.
                _addToSelectionCommand.Execute(SelectedDataGridItems.Select(r => r.Id).ToList());
            }
        }

        private void SelectInMapAction(object parameter)
        {
            // The set removes duplicate Ids before the map selection.
            HashSet<int> objPublicIds = SelectedDataGridItems.Select(dgItem => dgItem.Id).ToHashSet();
            this._databaseViewViewModel.SelectInMapByPublicId(objPublicIds);
        }

        private void AddToGISViewAction(object parameter)
        {
            // The command parameter must be a GisViewContentType; any other value, including null,
            // does nothing.
            if (!(parameter is GisViewContentType contentType))
                return;
            
            // Uses the first row; CanExecute allows this command only when exactly one row is
            // selected.
            IObject obj = this._dbSession.DbFacade.GetObjectByPublicId(SelectedDataGridItems[0].Id);
            this._databaseViewViewModel.AddToGisView(obj, contentType);
        }
        
        private void AddToEditViewAction(object parameter)
        {
            List<IObject> objects = new List<IObject>();
            foreach (ResultRow resultRow in SelectedDataGridItems)
            {
                // Each row is looked up separately, so the list keeps the selection order.
                IObject obj = this._dbSession.DbFacade.GetObjectByPublicId(resultRow.Id);
                objects.Add(obj);
            }
            this._databaseViewViewModel.AddToEditView(objects);
        }

        private void AddToNewGraphViewAction(object parameter)
        {
            if (SelectedDataGridItems.Any())
            {
                // Only the first row's public Id is used; CanExecute requires exactly one selected
                // row.
                this._databaseViewViewModel.AddToNewGraphView(SelectedDataGridItems[0].Id);
            }
        }

        private void ZoomToObjectAction(object parameter)
        {
            // Public Ids are collected as a set and class Ids without repeats, so each class's
            // layers are fetched once. For example, three rows in classes 5, 5 and 7 give classIds
            // [5, 7].
            var publicIds = new HashSet<int>();
            var classIds = new List<int>();
            foreach (ResultRow resultRow in SelectedDataGridItems)
            {
                IObject obj = this._dbSession.DbFacade.GetObjectByPublicId(resultRow.Id);
                publicIds.Add(obj.PublicId);
                if (!classIds.Contains(obj.ClassId))
                {
                    classIds.Add(obj.ClassId);
                }
            }

            var layers = new List<Zentafen.Map.Interfaces.ILayer>();
            foreach (int classId in classIds)
            {
                var classLayers = this._databaseViewViewModel.GetLayersForClassId(classId);
                layers.AddRange(classLayers);
            }
            // The existing selection is cleared before the found objects are selected on those
            // layers and the map zooms to the new selection.
            this._databaseViewViewModel.ClearSelectedFeatures();
            Zentafen.Map.Utils.MapUtils.SelectByPublicId(this._dbSession, layers, publicIds, true);
            this._databaseViewViewModel.MapToolsContainer.ZoomToSelection();
        }

        private void SelectParentInMapAction(object parameter)
        {
            // A parent shared by several rows appears once in the set.
            var publicIds = new HashSet<int>();
            foreach (ResultRow resultRow in SelectedDataGridItems)
            {
                // Each parent relation is resolved to its parent object through ParentId to get
                // that object's public Id.
                foreach (IObjectRel objectRel in this._dbSession.DbFacade.GetObjectByPublicId(resultRow.Id).Parent)
                {
                    IObject parentObj = this._dbSession.DbFacade.Get<IObject>(objectRel.ParentId);
                    publicIds.Add(parentObj.PublicId);
                }
            }

            // The map selection is replaced rather than extended, and then SelectionChanged is
            // raised.
            this._databaseViewViewModel.ClearSelectedFeatures();
            this._databaseViewViewModel.SelectInMapByPublicId(publicIds);
            this._databaseViewViewModel.SelectionChanged();
        }

        private void SelectChildrenInMapAction(object parameter)
        {
            // Same flow as SelectParentInMapAction, but it follows Children relations and ChildId.
            var publicIds = new HashSet<int>();
            foreach (ResultRow resultRow in SelectedDataGridItems)
            {
                foreach (IObjectRel objectRel in this._dbSession.DbFacade.GetObjectByPublicId(resultRow.Id).Children)
                {
                    IObject childObj = this._dbSession.DbFacade.Get<IObject>(objectRel.ChildId);
                    publicIds.Add(childObj.PublicId);
                }
            }

            this._databaseViewViewModel.ClearSelectedFeatures();
            this._databaseViewViewModel.SelectInMapByPublicId(publicIds);
            this._databaseViewViewModel.SelectionChanged();
        }
        #endregion
    }
