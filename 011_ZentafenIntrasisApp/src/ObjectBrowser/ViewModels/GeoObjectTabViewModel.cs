/*
 * Backs the object browser tab that lists the geo objects of one object: its own first, then those
 * reached through its geo relations. The map commands act on the SelectedGeoObjects collection,
 * while deletion acts on rows whose IsSelected flag is set. The tab follows the options singleton
 * for text size changes. While activated, it also follows database events and reloads when the
 * current object was edited. DisposeAndCleanUp detaches both. Reload rebuilds the rows and the
 * delete command for a given object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents;
using MapWinGIS;
using NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    public class GeoObjectTabViewModel :ObjectBrowserTabItemViewModel
    {
        /// <summary>
        /// These property names are passed to OnPropertyChanged, so notifications and bindings
        /// share the same strings.
        /// </summary>
        public static string FontSizeProperty => nameof(FontSize);

        public static string SelectedGeoObjectProperty => nameof(SelectedGeoObject);
        public static string SelectedGeoObjectsProperty => nameof(SelectedGeoObjects);
        public static string GeoObjectsProperty => nameof(GeoObjects);

        /// <summary>
        /// This class itself assigns ObservableCollection instances here, so rows added in Reload
        /// and removed in DeleteAction raise collection change notifications.
        /// </summary>
        private IList<GeoObjectItemViewModel> _geoObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GeoObjectItemViewModel _selectedGeoObject;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<GeoObjectItemViewModel> _selectedGeoObjects;

        private readonly SessionBase _session;
        private readonly bool _isReadOnly;
        private readonly ObjectBrowserWindowViewModel _parentVm;
        private readonly ICommand _refreshMapCommand;
        private readonly int _classId;
        private readonly tkUnitsOfMeasure _mapUnit;
        private readonly tkUnitsOfMeasure _mapHeightUnit;
        private readonly IObject _currentObject;
        private readonly IObjectParentView _objectParentView;
        private readonly DbEventListener _dbEventListener;


        public GeoObjectTabViewModel(IObject currentObject, bool isReadOnly,  tkUnitsOfMeasure mapUnit, tkUnitsOfMeasure mapHeightUnit, SessionBase session, IObjectParentView objectParentView, ICommand addToEditViewCommand, ICommand refreshMapCommand, ObjectBrowserWindowViewModel parentVm) : base(Strings.GeoObjects)
        {
            _isReadOnly = isReadOnly;
            _objectParentView = objectParentView;
            _mapUnit = mapUnit;
            _mapHeightUnit = mapHeightUnit;
            _session = session;
            _geoObjects = new ObservableCollection<GeoObjectItemViewModel>();
            _parentVm = parentVm;
            _refreshMapCommand = refreshMapCommand;
            _currentObject = currentObject;
            SelectedGeoObjects = new ObservableCollection<GeoObjectItemViewModel>();
            _classId = currentObject.ClassId;
            // The object's own GeoObject entries are listed first, then related geo objects, as in
            // Reload.
            foreach (var geoObject in currentObject.GeoObject)
            {
                _geoObjects.Add(new GeoObjectItemViewModel(geoObject, _mapUnit, _mapHeightUnit));
            }
            foreach (var geoRel in currentObject.GeoRels)
            {
                _geoObjects.Add(new GeoObjectItemViewModel(geoRel.GeoObject, _mapUnit, _mapHeightUnit));
            }
            HasContent = _geoObjects.Count != 0;
            // The map commands are enabled whenever the tab is writable. An empty selection is
            // handled inside the actions as a no-op.
            SelectInMapCommand = new RelayCommand(SelectGeoObjectInMapAction, _ => !_isReadOnly);
            FlashInMapCommand = new RelayCommand(FlashGeoObjectInMapAction, _ => !_isReadOnly);
            AddToEditViewCommand = addToEditViewCommand;
            // Deletion needs a writable tab, a logged-in user who is not an Observator, and a
            // class marked user-editable. A null Class fails the property pattern and disables the
            // command. The lambda captures the constructor's currentObject, which is why Reload
            // builds a new command for its object.
            DeleteCommand = new RelayCommand(DeleteAction, _ =>
            {
                return !_isReadOnly && _session.DbUser != null && _session.DbUser.UserType != ZentafenUserType.Observator &&  currentObject.Class is { IsUserEditable: true };
            });
            // The singleton holds a reference to this view model through the handler until
            // DisposeAndCleanUp removes it.
            ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_PropertyChanged;
            // The listener is created here but only started in Activate.
            _dbEventListener = new DbEventListener(DbEventUpdateHandler);
        }



        public int FontSize => ZentafenOptions.Instance.WindowTextSize;

        public IList<GeoObjectItemViewModel> GeoObjects
        {
            get => _geoObjects;
            set
            {
                _geoObjects = value;
                OnPropertyChanged(GeoObjectsProperty);
            }
        }
        public GeoObjectItemViewModel SelectedGeoObject
        {
            get => _selectedGeoObject;
            set
            {
                _selectedGeoObject = value;
                OnPropertyChanged(SelectedGeoObjectProperty);
            }
        }
        public ObservableCollection<GeoObjectItemViewModel> SelectedGeoObjects
        {
            get => _selectedGeoObjects;
            set
            {
                _selectedGeoObjects = value;
                OnPropertyChanged(SelectedGeoObjectsProperty);
                // Notify that the command can now be executed if new items
                //are selected in the list
                CommandManager.InvalidateRequerySuggested();
            }
        }
        public ICommand SelectInMapCommand { get; }
        public ICommand FlashInMapCommand { get; }
        public ICommand AddToEditViewCommand { get; }
        public ICommand DeleteCommand { get; private set; }



        /// <summary>
        /// The GeoObjects setter replaces the whole collection and raises one property change. The
        /// new collection is then filled in the same order as the constructor.
        /// </summary>
        public void Reload(IObject currentObject)
        {
            GeoObjects = new ObservableCollection<GeoObjectItemViewModel>();
            foreach (var geoObject in currentObject.GeoObject)
            {
                GeoObjects.Add(new GeoObjectItemViewModel(geoObject, _mapUnit, _mapHeightUnit));
            }
            foreach (var geoRel in currentObject.GeoRels)
            {
                GeoObjects.Add(new GeoObjectItemViewModel(geoRel.GeoObject, _mapUnit, _mapHeightUnit));
            }
            // _geoObjects is the collection just assigned through GeoObjects, so the count
            // reflects the rebuilt list.
            HasContent = _geoObjects.Count != 0;
            DeleteCommand = new RelayCommand(DeleteAction, _ =>
            {
                return !_isReadOnly && _session.DbUser != null && _session.DbUser.UserType != ZentafenUserType.Observator && currentObject.Class is { IsUserEditable: true };
            });
        }



        private void SelectGeoObjectInMapAction(object obj)
        {
            if (SelectedGeoObjects == null || SelectedGeoObjects.Count == 0)
                return;
            // Collects the PublicId of each selected row's owning object. The HashSet keeps one
            // entry when several rows share that object.
            HashSet<int> ids = SelectedGeoObjects.Select(goItem => goItem.GeoObject.Object.PublicId).ToHashSet();
            _objectParentView.SelectInMapByGeoObjectId(ids);
        }
        private void FlashGeoObjectInMapAction(object obj)
        {
            if (SelectedGeoObjects == null || SelectedGeoObjects.Count == 0)
                return;
            foreach (var goViewModel in SelectedGeoObjects)
            {
                // Makes one flash call per selected row, in collection order.
                _objectParentView.FlashGeoObjectInMap(goViewModel.GeoObject);
            }
        }


        /// <summary>
        /// After a Yes answer, deletes each row with IsSelected set, each in its own ReadCommitted
        /// transaction. Deletions committed before a failing one stay in the database. The failing
        /// one is rolled back, reported through HandleDbTransactionException and rethrown.
        /// </summary>
        private void DeleteAction(object obj)
        {
            IList<GeoObjectItemViewModel> toRemove = new List<GeoObjectItemViewModel>();
            MessageBoxResult queryResult = DialogService.Instance.ShowMessageBox(this, Strings.DeleteSelectedGeoobjects, Strings.Intrasis, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (queryResult != MessageBoxResult.Yes)
                return;
            foreach (var geoObjectItemViewModel in _geoObjects)
            {
                if (!geoObjectItemViewModel.IsSelected)
                    continue;
                var transaction = _session.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                try
                {
                    _session.DbFacade.DataDAO.DeleteGeoObject(geoObjectItemViewModel.GeoObject, Strings.ObjectBrowser);
                    transaction.Commit();
                    // Executes the map refresh once per deleted row, passing this object's class
                    // id.
                    _refreshMapCommand.Execute(_classId);
                }
                catch (Exception err)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(err, _session);
                    throw;
                }

                // Rows are gathered here and removed after the loop, because changing _geoObjects
                // while enumerating it makes the enumerator throw InvalidOperationException.
                toRemove.Add(geoObjectItemViewModel);
            }
            foreach (GeoObjectItemViewModel geoObject in toRemove)
                _geoObjects.Remove(geoObject);

            OnPropertyChanged(GeoObjectsProperty);
            HasContent = _geoObjects.Count != 0;
            // Refreshes the parent's current object and reloads its event tab after the rows are
            // removed.
            _session.DbFacade.Refresh(_parentVm.CurrentObject);
            _parentVm.EventTabViewModel.Reload(_parentVm.CurrentObject);
        }
        /// <summary>
        /// Relays WindowTextSize changes as a FontSize change, since FontSize reads the option on
        /// every get.
        /// </summary>
        private void IntrasisOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ZentafenOptions.WindowTextSizeProperty)
            {
                OnPropertyChanged(FontSizeProperty);
            }
        }
        public override void Activate()
        {
            _dbEventListener.Activate();
        }
        public override void Deactivate()
        {
            _dbEventListener.Deactivate();
        }
        /// <summary>
        /// Whether to reload is decided from the listener's queue of edited object ids, compared
        /// with the current object's ObjectId.
        /// </summary>
        private void DbEventUpdateHandler(IList<DispatchedEvent> dispatchedEvents)
        {
            // Ready is another name of Closed (no database open), so this returns while the session
            // is closed and proceeds while it is open.
            if (_session == null || _session.SessionState == SessionState.Ready || _session.DbFacade == null)
                return;

            //If none of the edited objects in the queue is the current object, we skip refreshing
            if (_dbEventListener.GetEditedObjectsFromQueue().All(editedObjectId => editedObjectId != _currentObject.ObjectId))
                return;

            // Refresh runs before Reload, which reads currentObject.GeoObject and GeoRels to
            // rebuild the rows.
            _session.DbFacade!.Refresh(_currentObject);
            Reload(_currentObject);
        }

        /// <summary>
        /// Clears references, detaches from the options singleton and unregisters the database
        /// listener. After this call, GeoObjects returns null.
        /// </summary>
        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            _geoObjects = null;
            _selectedGeoObject = null;
            ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_PropertyChanged;
            _dbEventListener.Unregister();
        }
    }
}
