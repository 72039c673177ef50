using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.IntrasisApp.TableWindow.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.IntrasisApp.Wizards.Export;
using Zentafen.IntrasisApp.Wizards.Export.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// One open GIS view: its map, its table windows and 3D scene as inner documents, and its
    /// table of contents, tables and selectable layers as panes around them.
    /// </summary>
    public class GISViewViewModel : DocumentViewModel, IDbSessionHolder, IMapViewModel
    {
        private readonly ProjectWindowViewModel _projectWindowViewModel;
        private readonly ICommand _browseObjectCommand;
        private readonly ICommand _queryDialogCommand;
        private readonly ICommand _addToSelectionCommand;
        private readonly ICommand _printPreviewCommand;
        private readonly ICommand _editViewCommand;
        private readonly ICommand _closeTableCommand;
        private DocumentViewModel _activeContentViewModel;
        private string _statusBarText;

        public GISViewViewModel(GisViewContent gisViewContent, ProjectWindowViewModel projectWindowViewModel,
            ICommand closeCommand, ICommand browseObjectCommand, ICommand queryDialogCommand,
            ICommand addToSelectionCommand, ICommand printPreviewCommand, ICommand editViewCommand)
            : base(gisViewContent.Name, closeCommand, ImageCacheMgr.GetImage("GISView"))
        {
            GisViewContent = gisViewContent;
            _projectWindowViewModel = projectWindowViewModel;
            _browseObjectCommand = browseObjectCommand;
            _queryDialogCommand = queryDialogCommand;
            _addToSelectionCommand = addToSelectionCommand;
            _printPreviewCommand = printPreviewCommand;
            _editViewCommand = editViewCommand;
            _closeTableCommand = new RelayCommand(p => CloseTableWindow(p as Table));

            GISViewMapViewModel = new GISViewMapViewModel(this, browseObjectCommand);
            GISViewTocViewModel = new GISViewTocViewModel(this);
            GISViewTablesViewModel = new GISViewTablesViewModel(this,
                new RelayCommand(p => OpenTableWindow(p as GISTable)),
                new RelayCommand(p => ExportTable(p as GISTable)),
                queryDialogCommand,
                new RelayCommand(AddToEditView));
            GisViewSelectableLayersViewModel = new GisViewSelectableLayersViewModel(this);

            Documents = new ObservableCollection<DocumentViewModel> { GISViewMapViewModel };
            Anchorables = new ObservableCollection<AnchorableViewModel>
            {
                GISViewTocViewModel, GISViewTablesViewModel, GisViewSelectableLayersViewModel
            };
            ActiveContentViewModel = GISViewMapViewModel;

            // With 3D licensed and switched on, the view shows its scene beside the map, and the
            // scene's layers and models in a pane.
            if (Use3D)
            {
                GisView3DSceneViewModel = new GisView3DSceneViewModel(gisViewContent, null);
                GisViewSceneLayersViewModel = new GisViewSceneLayersViewModel(this, GisView3DSceneViewModel,
                    new RelayCommand(p => OpenTableWindow(p as GISTable)));
                Documents.Add(GisView3DSceneViewModel);
                Anchorables.Add(GisViewSceneLayersViewModel);
                // Layers and models the scene takes later are shown in its pane as well.
                gisViewContent.SceneContent.Layers.CollectionChanged += (_, e) =>
                {
                    if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                        foreach (var sceneLayer in e.NewItems.OfType<SceneLayer>()) GisViewSceneLayersViewModel.AddLayerOrUpdate(sceneLayer);
                };
                gisViewContent.SceneContent.Models.CollectionChanged += (_, e) =>
                {
                    if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                        foreach (var sceneModel in e.NewItems.OfType<SceneModel>()) GisViewSceneLayersViewModel.AddModel(sceneModel);
                };
            }
        }

        #region Content
        public GisViewContent GisViewContent { get; }
        public SessionBase DbSession { get; private set; }
        public GISViewMapViewModel GISViewMapViewModel { get; }
        public GISViewTocViewModel GISViewTocViewModel { get; }
        public GISViewTablesViewModel GISViewTablesViewModel { get; }
        public GisViewSelectableLayersViewModel GisViewSelectableLayersViewModel { get; }
        public GisViewSceneLayersViewModel GisViewSceneLayersViewModel { get; private set; }
        public GisView3DSceneViewModel GisView3DSceneViewModel { get; private set; }
        public GISView GisView { get; private set; }

        /// <summary>The map, the open table windows and the 3D scene of this view.</summary>
        public ObservableCollection<DocumentViewModel> Documents { get; }
        public ObservableCollection<AnchorableViewModel> Anchorables { get; }

        public DocumentViewModel ActiveContentViewModel
        {
            get => _activeContentViewModel;
            set
            {
                if (_activeContentViewModel == value) return;
                _activeContentViewModel?.Deactivate();
                _activeContentViewModel = value;
                _activeContentViewModel?.Activate();
                OnPropertyChanged(nameof(ActiveContentViewModel));
            }
        }

        public MapToolsContainer MapToolsContainer => GISViewMapViewModel.MapToolsContainer;
        public WpfMapControl MapControl => GISViewMapViewModel.MapControl;

        /// <summary>True while ValidateGisView loads the view, so extent changes are not stored as the user's.</summary>
        public bool InValidateGisView { get; private set; }

        /// <summary>Whether the table of contents may start a drag; off while the 3D scene is active.</summary>
        public bool IsIsDragSourceEnabled { get; set; } = true;

        public string StatusBarText
        {
            get => _statusBarText;
            set { _statusBarText = value; OnPropertyChanged(nameof(StatusBarText)); }
        }

        /// <summary>Whether 3D is licensed and switched on in the options.</summary>
        public bool Use3D => Map3DEngine.Have3DSupport && ZentafenOptions.Instance.Use3D;

        public IList<ILayer> SelectableLayers => GisViewSelectableLayersViewModel.ListSelectedLayers();
        public IList<SceneLayer> SelectedSceneLayers => GisViewSelectableLayersViewModel.ListSelectedSceneLayers();
        #endregion

        #region Set-up
        public void SetGisView(GISView gisView)
        {
            GisView = gisView;
        }

        public void SetDbSession(SessionBase dbSession)
        {
            DbSession = dbSession;
            GISViewMapViewModel.SetDbSession(dbSession);
            GisViewSceneLayersViewModel?.SetDbSession(dbSession);
            OnPropertyChanged(nameof(DbSession));
        }

        /// <summary>The map control is created: the table of contents takes it.</summary>
        public void SetMapControl(WpfMapControl mapControl)
        {
            GISViewTocViewModel.SetMapControl(mapControl);
        }

        /// <summary>The table of contents has its layers: the selectable layers are built from the same map.</summary>
        public void ControlsLoaded(WpfMapControl mapControl)
        {
            GisViewSelectableLayersViewModel.ControlsLoaded(mapControl);
        }

        /// <summary>Returns whether the selectable layers could be loaded, which needs the map control.</summary>
        public bool LoadSelectableLayers()
        {
            if (MapControl == null) return false;
            GisViewSelectableLayersViewModel.ControlsLoaded(MapControl);
            return true;
        }

        /// <summary>
        /// Makes sure the view's layers are loaded into its map manager, also when the view was not
        /// shown, as export and layouts need.
        /// </summary>
        public void ValidateGisView()
        {
            InValidateGisView = true;
            try
            {
                MapControlManager.GetOrCreateGISViewManager(GisViewContent, MapControl, out _);
            }
            finally
            {
                InValidateGisView = false;
            }
        }

        /// <summary>Shows the map scale as the view's map state; force raises the change even when the text is the same.</summary>
        public void SignalMapState(bool force = false)
        {
            if (MapControl == null) return;
            if (force) MapState = null;
            MapState = "1 : " + Math.Round(MapControl.CurrentScale);
        }
        #endregion

        #region IMapViewModel: the view's map
        public double MapScale => GISViewMapViewModel.MapScale;
        /// <summary>The scene's tools while the view's 3D scene is the active document.</summary>
        public Engine3D.SceneToolsContainer SceneToolsContainer => (ActiveContentViewModel as GisView3DSceneViewModel)?.SceneToolsContainer;
        public IList<IGroupLayer> SelectableRasterGroupLayers => GISViewMapViewModel.SelectableRasterGroupLayers;
        IDbSession IMapViewModel.DbSession => DbSession;
        public void ClearSelectedFeatures() => GISViewMapViewModel.ClearSelectedFeatures();
        public void LayerRemoved(ILayer layer) => GISViewMapViewModel.LayerRemoved(layer);
        public void RefreshMap() => GISViewMapViewModel.RefreshMap();
        public IFeatureLayer GetDrawLayer(Zentafen.Map.Enums.DrawLayerType drawLayerType) => GISViewMapViewModel.GetDrawLayer(drawLayerType);
        public void DeleteButtonClick() => GISViewMapViewModel.DeleteButtonClick();
        #endregion

        #region Content actions
        /// <summary>
        /// Adds objects, tables, layers or files to this view: tables go to its table list, the
        /// rest to its map, and content asked for as table and layer to both.
        /// </summary>
        public void Add(object parameter, GisViewContentType contentType)
        {
            var dataInfo = AddToGisViewDataInfo.FromContent(parameter, contentType);
            if (dataInfo.ForTables)
                GISViewTablesViewModel.Add(dataInfo);
            if (dataInfo.ForMap)
                GISViewMapViewModel.Add(dataInfo);
        }

        public void AddToEditView(object parameter)
        {
            _editViewCommand?.Execute(parameter);
        }

        public void UpdateLayerRendering(ILayer layer)
        {
            GISViewMapViewModel.UpdateLayerRendering(layer);
        }

        public void OpenQueryDialog(ILayer layer)
        {
            _queryDialogCommand?.Execute(new GisViewParameter(layer, this));
        }

        public void OpenQueryDialog(SceneLayer sceneLayer)
        {
            _queryDialogCommand?.Execute(new GisViewParameter(sceneLayer, this));
        }

        public ILayer GetSelectedLayer() => GISViewTocViewModel.SelectedTreeItem?.Layer;

        public GISTable GetSelectedTable() => GISViewTablesViewModel.SelectedTreeItem?.Table;

        public DatabaseViewViewModel GetDatabaseViewViewModel() => _projectWindowViewModel.DatabaseViewViewModel;

        /// <summary>Opens the attribute table of a layer of this view.</summary>
        public void OpenLayerTable(IFeatureBasedLayer layer)
        {
            var gisLayer = GisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));
            if (gisLayer?.GISTable != null)
            {
                OpenTableWindow(gisLayer.GISTable);
            }
        }

        /// <summary>Shows the table in a window among the view's documents, or activates the one already open.</summary>
        public TableWindowViewModel OpenTableWindow(GISTable table)
        {
            if (table == null) return null;
            var open = Documents.OfType<TableWindowViewModel>().FirstOrDefault(t => t.Table == table);
            if (open == null)
            {
                open = new TableWindowViewModel(DbSession, table, true, _closeTableCommand, _addToSelectionCommand,
                    _browseObjectCommand, _queryDialogCommand,
                    t => GisContentPropertiesHelper.OpenPropertiesDialog(t, DbSession, GisViewContent, this, MapControl, GisView3DSceneViewModel),
                    new RelayCommand(p => OpenTableWindow(p as GISTable)),
                    new RelayCommand(GISViewMapViewModel.FlashInMap), _printPreviewCommand, GisViewContent, this,
                    GetDatabaseViewViewModel());
                Documents.Add(open);
            }
            ActiveContentViewModel = open;
            return open;
        }

        public void CloseTableWindow(Table table)
        {
            var open = Documents.OfType<TableWindowViewModel>().FirstOrDefault(t => t.Table == table);
            if (open == null) return;
            open.Table.OnRowSelectionChanged -= GISViewMapViewModel.GISTable_OnSelectionChanged;
            Documents.Remove(open);
            if (ActiveContentViewModel == open)
            {
                ActiveContentViewModel = GISViewMapViewModel;
            }
            open.Dispose();
        }

        /// <summary>A table window of this view shows its row selection in the map.</summary>
        public void Register_Table_OnRowSelectionChanged(TableWindowViewModel tableWindowViewModel)
        {
            tableWindowViewModel.Table.OnRowSelectionChanged -= GISViewMapViewModel.GISTable_OnSelectionChanged;
            tableWindowViewModel.Table.OnRowSelectionChanged += GISViewMapViewModel.GISTable_OnSelectionChanged;
        }

        public void UpdateTocControl() => GISViewTocViewModel.UpdateTocControl();

        public void DumpTocLayers() => GISViewTocViewModel.DumpTocLayers();

        public void ShowSceneDevTools() => GisView3DSceneViewModel?.ShowSceneDevTools();

        public void Show3DGpuInfoAction() => GisView3DSceneViewModel?.Show3DGpuInfoAction();

        public void OnKeyPress(Key key)
        {
            GISViewTocViewModel.OnKeyPress(key);
        }

        private void ExportTable(GISTable table)
        {
            var exportWizardViewModel = new ExportWizardViewModel(this, this);
            exportWizardViewModel.SetTableToExport(table);
            DialogService.Instance.ShowDialog<ExportWizard>(this, exportWizardViewModel);
        }
        #endregion

        protected override void DisposeAndCleanUp()
        {
            foreach (var table in Documents.OfType<TableWindowViewModel>().ToList())
            {
                table.Dispose();
            }
            GISViewMapViewModel.Dispose();
            base.DisposeAndCleanUp();
        }
    }
}
