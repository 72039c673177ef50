/*
 * Keeps a two-root tree, Layers and Models, in step with the scene content of a GIS view and
 * passes user actions on its nodes to the 3D scene view model. SetDbSession stores the session,
 * creates the GisDb on the first call and fills the tree from the scene content's layer and model
 * lists. Nodes receive ContextMenuBuilder as a delegate. Each time it runs for a node, it builds
 * that node's menu and also subscribes Node_PropertyChanged, so selection and check changes come
 * back here. SelectedTreeItem holds the current selection, and every menu action and enable check
 * reads it. Edits, refreshes, property dialogs and repairs end by asking the 3D scene to restyle
 * or redraw. Removals update the tree, the 3D scene and the scene content list in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Common;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.Wizards.AddData;
using Zentafen.IntrasisApp.Wizards.AddData.ViewModels;
using Zentafen.LibSymbol.Data;
using Zentafen.Map;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs.Styles.ViewModels;
using MapWinGIS;
using Task = System.Threading.Tasks.Task;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

/// <summary>
/// Serves as an IDbSessionHolder by exposing, through DbSession, the session given to SetDbSession;
/// that session stays null until SetDbSession runs.
/// </summary>
public class GisViewSceneLayersViewModel : AnchorableViewModel, IDbSessionHolder
{
    #region Static Fields

    #region TreeItemsProperty

    public static string TreeItemsProperty { get; } = nameof(TreeItems);

    #endregion

    #region SelectedTreeItemProperty

    /// <summary>
    /// The SelectedTreeItem setter passes this name to OnPropertyChanged.
    /// </summary>
    public static string SelectedTreeItemProperty { get; } = nameof(SelectedTreeItem);

    #endregion

    #endregion

    #region Instance Fields

    #region _selectedTreeItem

    #region SelectedTreeItem

    /// <summary>
    /// One selection for the whole tree. The setter is private and is called only from
    /// Node_PropertyChanged. Menu commands test this property rather than the node their menu was
    /// built for, so it has to name the clicked node before they run.
    /// </summary>
    public SceneLayerTreeItemViewModel SelectedTreeItem
    {
        get => _selectedTreeItem;
        private set
        {
            // An equal value raises no notification, so when the same node reports again, bindings
            // are not triggered twice.
            if (_selectedTreeItem == value)
            {
                return;
            }

            _selectedTreeItem = value;
            OnPropertyChanged(SelectedTreeItemProperty);
        }
    }

    #endregion

    private SceneLayerTreeItemViewModel _selectedTreeItem;

    #endregion

    #region _layersNode

    #region LayersNode

    /// <summary>
    /// Fixed root built once in the constructor; AddLayerOrUpdate inserts layer nodes under it in
    /// sorted position.
    /// </summary>
    public SceneLayerTreeItemViewModel LayersNode
    {
        get => _layersNode;
    }

    #endregion

    private readonly SceneLayerTreeItemViewModel _layersNode;

    #endregion

    #region _modelsNode

    #region ModelsNode

    /// <summary>
    /// Fixed root built once in the constructor; AddModel appends model nodes under it in arrival
    /// order, without sorting.
    /// </summary>
    public SceneLayerTreeItemViewModel ModelsNode
    {
        get => _modelsNode;
    }

    #endregion

    private readonly SceneLayerTreeItemViewModel _modelsNode;

    #endregion

    #region _gisViewViewModel

    /// <summary>
    /// Owns GisViewContent.SceneContent, whose Layers and Models lists the tree mirrors, and also
    /// provides the status bar text and the query dialog.
    /// </summary>
    private readonly GISViewViewModel _gisViewViewModel;

    #endregion

    #region _gisView3DSceneViewModel

    /// <summary>
    /// The rendering side: visibility, style, zoom, removal and save-info requests are all sent
    /// here.
    /// </summary>
    private readonly GisView3DSceneViewModel _gisView3DSceneViewModel;

    #endregion

    #region _dbSession

    /// <summary>
    /// Null until SetDbSession runs. RepairDataSourceAction dereferences it directly, while the
    /// table, refresh and properties actions pass it on to other code.
    /// </summary>
    private SessionBase _dbSession;

    #endregion

    #region _gisDb

    /// <summary>
    /// Created only on the first SetDbSession and kept across later sessions; RefreshAction uses it
    /// to build unique value styles.
    /// </summary>
    private GisDb _gisDb;

    #endregion

    #endregion

    /// <summary>
    /// Both roots start expanded, with Layers added before Models. They take null for the two
    /// middle arguments because no layer or model stands behind a root.
    /// </summary>
    public GisViewSceneLayersViewModel(GISViewViewModel gisViewViewModel, GisView3DSceneViewModel gisView3DSceneViewModel, ICommand openTableCommand)
        : base(Strings.SceneLayers, null)
    {
        _gisViewViewModel = gisViewViewModel;
        _gisView3DSceneViewModel = gisView3DSceneViewModel;

        // Must exist before the roots are added to it just below.
        TreeItems = new ObservableCollectionEx<SceneLayerTreeItemViewModel>();

        // Build tree structure
        _layersNode = new SceneLayerTreeItemViewModel(SceneLayerTreeItemNodeType.Layers, null, null, ContextMenuBuilder);
        _layersNode.IsExpanded = true;
        TreeItems.Add(_layersNode);

        _modelsNode = new SceneLayerTreeItemViewModel(SceneLayerTreeItemNodeType.Models, null, null, ContextMenuBuilder);
        _modelsNode.IsExpanded = true;
        TreeItems.Add(_modelsNode);

        // Executed by OpenAttributeTableAction with the selected layer's GIS table as the
        // parameter.
        OpenTableCommand = openTableCommand;
    }

    #region TreeItems

    public ObservableCollection<SceneLayerTreeItemViewModel> TreeItems { get; }

    #endregion

    #region OpenTableCommand

    public ICommand OpenTableCommand { get; }

    #endregion

    #region Event handling

    #region SceneLayerAdded

    /// <summary>
    /// Called when a scene layer was added.
    /// </summary>
    public event EventHandler<SceneLayer> SceneLayerAdded;

    #endregion

    #region SceneLayerRemoved

    /// <summary>
    /// Called when a scene layer was removed.
    /// </summary>
    public event EventHandler<SceneLayer> SceneLayerRemoved;

    #endregion

    #endregion

    /// <summary>
    /// Any exception, whether from building the connection string or from loading the layers, goes
    /// to the debug log and is swallowed, so a failure part way can leave the tree partly filled.
    /// </summary>
    internal void SetDbSession(SessionBase dbSession)
    {
        try
        {
            _dbSession = dbSession;

            var connectionString = dbSession.IdfFile.BuildConnectionString();
            // Only the first call builds _gisDb; later calls replace _dbSession but keep the GisDb
            // from the first connection string.
            if (_gisDb == null)
            {
                _gisDb = GisDb.GetGisDbForConnectionString(connectionString);
            }

            LoadProjectSceneLayers();
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Layers go through AddLayerOrUpdate, so a second load only refreshes their symbols. Models go
    /// through AddModel, which does no lookup, so a second load adds every model node again.
    /// Exceptions are logged and swallowed, and the remaining items are skipped.
    /// </summary>
    internal void LoadProjectSceneLayers()
    {
        try
        {
            foreach (var sceneLayer in _gisViewViewModel.GisViewContent.SceneContent.Layers)
            {
                AddLayerOrUpdate(sceneLayer);
            }

            foreach (var sceneModel in _gisViewViewModel.GisViewContent.SceneContent.Models)
            {
                AddModel(sceneModel);
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    #region Add and update layers

    /// <summary>
    /// Looks the layer up by LayerId across the whole tree. If a node exists, only its symbol
    /// children are replaced: no new node, no new OnNeedRedraw subscription and no SceneLayerAdded.
    /// Otherwise a node is sorted into LayersNode, given its symbols, subscribed and announced.
    /// </summary>
    internal void AddLayerOrUpdate(SceneLayer sceneLayer)
    {
        // Symbol infos come from the layer's current LayerStyle, so they show whatever style was
        // set before this call, for example by RefreshAction.
        var newSymbolInfoList = sceneLayer.LayerStyle.MakeSceneSymbolInfos();

        var layerNode = FindNodeByLayerId(sceneLayer.LayerId);
        if (layerNode != null)
        {
            layerNode.SetSymbolInfos(newSymbolInfoList, ContextMenuBuilder);
            return;
        }

        layerNode = new SceneLayerTreeItemViewModel(sceneLayer, _layersNode, ContextMenuBuilder);
        _layersNode.SortedInsertChildNode(layerNode);

        layerNode.SetSymbolInfos(newSymbolInfoList, ContextMenuBuilder);

        // Lets the layer ask for a redraw itself; RemoveLayerAction removes this subscription
        // again.
        sceneLayer.OnNeedRedraw += SceneLayer_OnNeedRedraw;

        SceneLayerAdded?.Invoke(this, sceneLayer);
    }

    /// <summary>
    /// No duplicate check and no event: each call appends one more node at the end of ModelsNode.
    /// </summary>
    internal void AddModel(SceneModel sceneModel)
    {
        var modelNode = new SceneLayerTreeItemViewModel(sceneModel, _modelsNode, ContextMenuBuilder);
        _modelsNode.Children.Add(modelNode);
    }

    /// <summary>
    /// Does nothing for a layer that has no node. The symbol nodes are rebuilt on the UI dispatcher
    /// thread. The work runs directly when the caller is already on it; otherwise the call blocks
    /// in Dispatcher.Invoke until the UI thread has finished.
    /// </summary>
    internal void RefreshLayer(SceneLayer sceneLayer)
    {
        // The lookup runs on the calling thread; only the rebuild of the node's children is moved
        // to the dispatcher.
        var layerNode = FindNodeByLayerId(sceneLayer.LayerId);
        if (layerNode == null)
        {
            return;
        }

        if (System.Windows.Application.Current.Dispatcher.CheckAccess())
        {
            var newSymbolInfoList = sceneLayer.LayerStyle.MakeSceneSymbolInfos();
            layerNode.SetSymbolInfos(newSymbolInfoList, ContextMenuBuilder);
        }
        else
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var newSymbolInfoList = sceneLayer.LayerStyle.MakeSceneSymbolInfos();
                layerNode.SetSymbolInfos(newSymbolInfoList, ContextMenuBuilder);
            }));
        }
    }

    #endregion

    #region Event handling

    /// <summary>
    /// Only Symbol nodes react, and their parent must carry a SceneLayer. For example,
    /// double-clicking symbol 'Stone' under a layer whose value based style has a 'Stone' label
    /// replaces only that label's style. Under a single style, the whole LayerStyle is replaced. In
    /// both cases the 3D scene is told to restyle the layer.
    /// </summary>
    internal void LayerNodeDoubleClick(SceneLayerTreeItemViewModel treeItem)
    {
        if (treeItem.NodeType != SceneLayerTreeItemNodeType.Symbol)
        {
            return;
        }

        var sceneLayer = treeItem.Parent?.SceneLayer;
        if (sceneLayer == null)
        {
            return;
        }

        // Uses the layer definition's geometry type when there is one, and otherwise falls back to
        // the geometry type of the clicked symbol's own style.
        var geoObjectType = sceneLayer.LayerDef?.GeoObjectType ?? treeItem.Style.GeoObjectType;
        var style = StyleDialogUtils.StyleDialogEdit(this, treeItem.Style, geoObjectType);
        // A null result from the style dialog leaves the layer unchanged.
        if (style == null)
        {
            return;
        }

        var needsRedraw = false;
        // For point clouds, the layer style is always replaced and redrawn, whatever kind of style
        // came back.
        if (geoObjectType == GeoObjectType.PointCloud)
        {
            // Point cloud only need to update size in the overview point cloud
            if (sceneLayer.LayerStyle is ISinglePointStyle pointCloudPointStyle
                && style is ISinglePointStyle newPointStyle
                && pointCloudPointStyle.Color.Value == newPointStyle.Color.Value)
            {
                // Set only when old and new are both single point styles with the same colour
                // value. PropertiesAction later reads this flag to change just the point size.
                // This method never clears it.
                sceneLayer.PointCloudePointSizeOnly = true;
            }
            sceneLayer.LayerStyle = style;
            needsRedraw = true;
        }
        else
        {
            // The node's Name acts as the label. The branch is taken only when the layer's value
            // based style has a style for that label.
            if (treeItem.Parent?.SceneLayer?.LayerStyle is IValueBasedStyle valueBasedStyle
                && valueBasedStyle.GetStyleByLabel(treeItem.Name) != null)
            {
                // Change style for selected label
                valueBasedStyle.ReplaceStyle(treeItem.Name, style as ISingleStyle);
                needsRedraw = true;
            }
            else if (treeItem.Style is ISingleStyle)
            {
                sceneLayer.LayerStyle = style;
                needsRedraw = true;
            }
        }

        // No redraw happens when the style is neither a value based style with a matching label
        // nor a single style; that case is only logged.
        if (needsRedraw)
        {
            _gisView3DSceneViewModel.LayerStyleUpdated(sceneLayer);
        }
        else
        {
            Kernel32.DebugLog("Handle Style change!");
        }
    }
    #endregion

    #region Context menu handling

    /// <summary>
    /// Builds menu items by node type. Node types not listed, such as Symbol, get none, and an
    /// empty list is returned as null. Each call also subscribes Node_PropertyChanged to the node,
    /// so building a menu twice for one node subscribes the handler twice.
    /// </summary>
    private List<MenuItem> ContextMenuBuilder(SceneLayerTreeItemViewModel treeItem)
    {
        if (treeItem == null)
        {
            return null;
        }

        var items = new List<MenuItem>();

        switch (treeItem.NodeType)
        {
            case SceneLayerTreeItemNodeType.Layers:
                items.Add(new MenuItemCommand(
                    Strings.AddData,
                    ImageCacheMgr.GetImage("Add"),
                    new RelayCommand(AddDataAction, _ => SelectedTreeItem != null)));
                break;

            case SceneLayerTreeItemNodeType.Layer:
                items.Add(new MenuItemCommand(
                    Strings.OpenAttributeTable,
                    ImageCacheMgr.GetImage("Table"),
                    new RelayCommand(OpenAttributeTableAction, _ => SelectedTreeItem != null)));

                items.Add(new MenuItemCommand(
                    Strings.Refresh,
                    ImageCacheMgr.GetImage("Reset"),
                    new RelayCommand(RefreshAction, _ => SelectedTreeItem?.SceneLayer?.SceneTable != null)));

                items.Add(new MenuItemCommand(
                    Strings.ZoomToLayer,
                    ImageCacheMgr.GetImage("LayerZoomTo16"),
                    new RelayCommand(ZoomToLayerAction, _ => SelectedTreeItem != null)));

                items.Add(new MenuItemCommand(
                    Strings.RemoveLayer,
                    ImageCacheMgr.GetImage("Cross"),
                    new RelayCommand(RemoveLayerAction, _ => SelectedTreeItem != null)));

                items.Add(new MenuItemCommand(
                    Strings.LayerProperties,
                    ImageCacheMgr.GetImage("Properties"),
                    new RelayCommand(PropertiesAction, _ => SelectedTreeItem != null)));

                // Enabled only while the selected node reports a broken data source; see
                // RepairEnabled.
                items.Add(new MenuItemCommand(
                    Strings.RepairDataSource,
                    new RelayCommand(RepairDataSourceAction, _ => RepairEnabled()), false));

                items.Add(new MenuItemCommand(
                    Strings.Query,
                    ImageCacheMgr.GetImage("Query"),
                    new RelayCommand(QueryAction, _ => SelectedTreeItem?.SceneLayer?.SceneTable != null)));
                break;

            case SceneLayerTreeItemNodeType.Models:
                items.Add(new MenuItemCommand(
                    Strings.AddData,
                    ImageCacheMgr.GetImage("Add"),
                    new RelayCommand(AddDataAction, _ => SelectedTreeItem != null)));
                break;

            case SceneLayerTreeItemNodeType.Model:
                items.Add(new MenuItemCommand(
                    Strings.ZoomToModel,
                    ImageCacheMgr.GetImage("LayerZoomTo16"),
                    new RelayCommand(ZoomToLayerAction, _ => SelectedTreeItem?.SceneModel != null && !SelectedTreeItem.SceneModel.Extent3D.IsEmpty)));

                items.Add(new MenuItemCommand(
                    Strings.ModelProperties,
                    ImageCacheMgr.GetImage("Properties"),
                    new RelayCommand(PropertiesAction, _ => SelectedTreeItem != null)));

                items.Add(new MenuItemCommand(
                    Strings.RepairDataSource,
                    new RelayCommand(RepairDataSourceAction, _ => RepairEnabled()), false));

                items.Add(new MenuItemCommand(
                    Strings.RemoveModel,
                    ImageCacheMgr.GetImage("Cross"),
                    new RelayCommand(RemoveModelAction, _ => SelectedTreeItem != null)));

                items.Add(new MenuItemSeparator());

                // Which save entry is enabled depends on the model's source type: TiledModel
                // sources can be saved as .itm, and ObjFile sources as .iom.
                items.Add(new MenuItemCommand(
                    Strings.SaveAsIntrasisTiledModel,
                    ImageCacheMgr.GetImage("Disk"),
                    new RelayCommand(SaveToIntrasisTiledModelAction, _ => SelectedTreeItem?.SceneModel?.SourceType == ModelSourceType.TiledModel)));

                items.Add(new MenuItemCommand(
                    Strings.SaveAsIntrasisObjectModel,
                    ImageCacheMgr.GetImage("Disk"),
                    new RelayCommand(SaveToIntrasisObjectModelAction, _ => SelectedTreeItem?.SceneModel?.SourceType == ModelSourceType.ObjFile)));

                break;
        }

        // The subscription that drives SelectedTreeItem and visibility is set up here, not when
        // the node is created.
        treeItem.PropertyChanged += Node_PropertyChanged;

        return items.Count > 0 ? items : null;
    }

    #endregion

    #region PropertyChanged event handling

    /// <summary>
    /// Reacts only to two properties. A change of IsSelected, either way, makes the sender the new
    /// SelectedTreeItem after the previous one is deselected. A change of IsChecked is copied onto
    /// the layer's or model's Visible flag and sent to the 3D scene.
    /// </summary>
    private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (sender is not SceneLayerTreeItemViewModel treeItem)
        {
            return;
        }

        if (e.PropertyName == SceneLayerTreeItemViewModel.IsSelectedProperty)
        {
            if (SelectedTreeItem != null)
            {
                // Deselecting the previous node may raise this handler again with that node as
                // sender. The assignment just below then sets the new node as the selection.
                SelectedTreeItem.IsSelected = false;
            }
            SelectedTreeItem = treeItem;
            // Makes WPF re-evaluate every CanExecute predicate, because those predicates read
            // SelectedTreeItem and would otherwise show stale enabled states.
            CommandManager.InvalidateRequerySuggested();
        }
        else if (e.PropertyName == SceneLayerTreeItemViewModel.IsCheckedProperty)
        {
            // IsChecked value has changed
            if (treeItem.SceneLayer != null)
            {
                treeItem.SceneLayer.Visible = treeItem.IsChecked;
                _gisView3DSceneViewModel.UpdateLayerVisible(treeItem.SceneLayer);
            }
            else if (treeItem.SceneModel != null)
            {
                treeItem.SceneModel.Visible = treeItem.IsChecked;
                _gisView3DSceneViewModel.UpdateModelVisible(treeItem.SceneModel);
            }
        }
    }

    /// <summary>
    /// The sender is the SceneLayer that was subscribed in AddLayerOrUpdate; its current style is
    /// pushed to the 3D scene.
    /// </summary>
    private void SceneLayer_OnNeedRedraw(object sender, EventArgs e)
    {
        var layer = (SceneLayer)sender;
        _gisView3DSceneViewModel.LayerStyleUpdated(layer);
    }

    #endregion

    #region Private helper functions

    /// <summary>
    /// Depth-first, pre-order search starting from TreeItems; it returns the first node whose
    /// SceneLayer has the given LayerId, or null. Roots and model nodes have no SceneLayer and are
    /// never matched. For example, looking for layer 7 visits the Layers root, then each layer and
    /// its symbol nodes in order, and then the Models subtree.
    /// </summary>
    private SceneLayerTreeItemViewModel FindNodeByLayerId(int layerId, ObservableCollection<SceneLayerTreeItemViewModel> argChildren = null)
    {
        var children = argChildren ?? TreeItems;
        foreach (var child in children)
        {
            if (child.SceneLayer != null && child.SceneLayer.LayerId == layerId)
            {
                return child;
            }

            var childResult = FindNodeByLayerId(layerId, child.Children);
            if (childResult != null)
            {
                return childResult;
            }
        }

        return null;
    }

    #endregion

    #region Execute commands

    /// <summary>
    /// The flag tells the 3D scene view model whether the wizard was started from the Models root.
    /// It is reset once ShowDialog returns, so later wizard starts from elsewhere see false.
    /// </summary>
    private void AddDataAction(object param)
    {
        _gisView3DSceneViewModel.AddDataStartedForModel = SelectedTreeItem.NodeType == SceneLayerTreeItemNodeType.Models;
        var viewModel = new AddDataWizardViewModel(null, null, _gisView3DSceneViewModel, null, null);
        _ = DialogService.Instance.ShowDialog<AddDataWizard>(this, viewModel);
        _gisView3DSceneViewModel.AddDataStartedForModel = false;
    }

    /// <summary>
    /// Works only if the tiled model is still loaded under its LayerId; otherwise nothing happens.
    /// The default name takes the loaded file's name with the extension changed to .itm, and the
    /// dialog opens in the model file's folder. The build uses the loaded model's temp folder. The
    /// status bar changes only when a path comes back.
    /// </summary>
    private void SaveToIntrasisTiledModelAction(object param)
    {
        var loadedModel = ElementsResourceHandler.GetLoadedTiledModel(SelectedTreeItem.SceneModel.LayerId);
        if (loadedModel == null)
        {
            return;
        }

        var saveFileDialogViewModel = new SaveFileDialogViewModel
        {
            AddExtension = true,
            Title = Strings.SelectWhereToSaveTheIntrasisTiledModel,
            FileName = Path.GetFileNameWithoutExtension(loadedModel.FileName) + ".itm",
        };
        var filterBuilder = new FileDialogFilterBuilder();
        filterBuilder.Add("Intrasis Tiled Model", ".itm");
        saveFileDialogViewModel.Filter = filterBuilder.GetFilter(AllOptions.Disabled);
        saveFileDialogViewModel.DefaultExt = filterBuilder.GetDefaultExt();
        saveFileDialogViewModel.CheckPathExists = true;
        saveFileDialogViewModel.InitialDirectory = Path.GetDirectoryName(SelectedTreeItem.SceneModel.ModelFileName);

        var result = DialogService.Instance.ShowSaveFileDialog(this, saveFileDialogViewModel);
        // A null result or false means the dialog was closed without choosing a file.
        if (!result.HasValue || !result.Value)
        {
            return;
        }

        var tiledModelInfo = _gisView3DSceneViewModel.CreateItmInfo(SelectedTreeItem.SceneModel);
        var savedPath = Util3D.BuildIntrasisTiledModel(this, tiledModelInfo, saveFileDialogViewModel.FileName, loadedModel.TempFolder);
        if (savedPath != null)
        {
            _gisViewViewModel.StatusBarText = "Intrasis Tiled Model saved to: " + savedPath;
        }
    }

    /// <summary>
    /// Same flow as the tiled model save, but the name and folder come from ModelFileName, no
    /// loaded model is needed, and the source file and the model itself are passed to the .iom
    /// build.
    /// </summary>
    private void SaveToIntrasisObjectModelAction(object param)
    {
        var saveFileDialogViewModel = new SaveFileDialogViewModel
        {
            AddExtension = true,
            Title = Strings.SelectWhereToSaveTheIntrasisTiledModel,
            FileName = Path.GetFileNameWithoutExtension(SelectedTreeItem.SceneModel.ModelFileName) + ".iom",
        };
        var filterBuilder = new FileDialogFilterBuilder();
        filterBuilder.Add("Intrasis Object Model", ".iom");
        saveFileDialogViewModel.Filter = filterBuilder.GetFilter(AllOptions.Disabled);
        saveFileDialogViewModel.DefaultExt = filterBuilder.GetDefaultExt();
        saveFileDialogViewModel.CheckPathExists = true;
        saveFileDialogViewModel.InitialDirectory = Path.GetDirectoryName(SelectedTreeItem.SceneModel.ModelFileName);

        var result = DialogService.Instance.ShowSaveFileDialog(this, saveFileDialogViewModel);
        if (!result.HasValue || !result.Value)
        {
            return;
        }

        var iomInfo = _gisView3DSceneViewModel.CreateIomInfo(SelectedTreeItem.SceneModel);
        var savedPath = Util3D.BuildIntrasisObjectModel(this, SelectedTreeItem.SceneModel.ModelFileName,
                                saveFileDialogViewModel.FileName, iomInfo, SelectedTreeItem.SceneModel);
        if (savedPath != null)
        {
            _gisViewViewModel.StatusBarText = "Intrasis Object Model saved to: " + savedPath;
        }
    }

    /// <summary>
    /// The layer is initialized with the current session before it is asked for its GIS table. That
    /// table is passed as the parameter of OpenTableCommand.
    /// </summary>
    private void OpenAttributeTableAction(object param)
    {
        if (SelectedTreeItem?.SceneLayer?.SceneTable == null)
        {
            return;
        }

        SelectedTreeItem.SceneLayer.Initialize(DynamicFactory.Instance, _dbSession);
        OpenTableCommand.Execute(SelectedTreeItem.SceneLayer.GetGisTable());
    }

    /// <summary>
    /// Runs in a fixed order: drop the cached table data and DB cache, reload from source, rebuild
    /// the style for summation or child-relation tables, replace the symbol nodes, then redraw. If
    /// the caches were not cleared first, the reload could return the old rows.
    /// </summary>
    private void RefreshAction(object param)
    {
        if (SelectedTreeItem?.SceneLayer?.SceneTable == null)
        {
            return;
        }

        // Clear source and cache
        SelectedTreeItem.SceneLayer.SceneTable.GisTableData.Table = null;
        SelectedTreeItem.SceneLayer.SceneTable.DbSession.DbFacade.ClearCache();

        // Refresh from source
        SelectedTreeItem.SceneLayer.SceneTable.RefreshTableFromSource(false);

        if (SelectedTreeItem?.SceneLayer.SceneTable is SceneTable sceneTable)
        {
            // In case of class breaks, some data might have been removed or added
            if (sceneTable.ZentafenDataTable is SummationLayerTable summationLayerTable)
            {
                // Class breaks use the table's symbol field, or the Count field when none is set.
                // If no class break style results, a random style is used instead.
                var classbreakField = summationLayerTable.ClassBreakSymbolField ?? "Count";
                var layerDataSource = new LayerDataSource(SelectedTreeItem.SceneLayer);
                var style = StyleUtils.MakeClassBreaksStyle(classbreakField, layerDataSource, ClassBreakMethod.EqualInterval, 5, 2, 0, summationLayerTable.GeoObjectType);
                if (style != null)
                {
                    SelectedTreeItem.SceneLayer.LayerStyle = style as Zentafen.Project.Scene.Style.Style;
                }
                else
                {
                    SelectedTreeItem.SceneLayer.LayerStyle = StyleUtils.MakeRandomStyle(SelectedTreeItem.SceneLayer);
                }
            }

            // In case of uniquevalue, some new groups might have been added
            if (sceneTable.ZentafenDataTable is ChildRelationsLayerTable childRelationsLayerTable)
            {
                var table = childRelationsLayerTable.GetTable();
                // The table's GeoObjectType is converted through its integer form into the
                // GeometryType that MakeUniqueValueStyle expects.
                var geometryType = (GeometryType)childRelationsLayerTable.GeoObjectType.ToGeometryTypeInt();
                var style = StyleUtils.MakeUniqueValueStyle(table, _gisDb, _dbSession, geometryType, childRelationsLayerTable.GeoObjectType);
                SelectedTreeItem.SceneLayer.LayerStyle = style;
            }
        }

        // This will force new symbol nodes
        AddLayerOrUpdate(SelectedTreeItem?.SceneLayer);

        _gisView3DSceneViewModel.LayerStyleUpdated(SelectedTreeItem?.SceneLayer);
    }

    /// <summary>
    /// A node carries either a layer or a model, so at most one zoom runs.
    /// </summary>
    private void ZoomToLayerAction(object param)
    {
        if (SelectedTreeItem?.SceneLayer != null)
        {
            _gisView3DSceneViewModel.ZoomToLayer(SelectedTreeItem.SceneLayer);
        }

        if (SelectedTreeItem?.SceneModel != null)
        {
            _gisView3DSceneViewModel.ZoomToModel(SelectedTreeItem.SceneModel);
        }
    }

    /// <summary>
    /// Order: tree node, 3D scene, scene content list, then the redraw subscription is dropped and
    /// SceneLayerRemoved is raised for listeners.
    /// </summary>
    private void RemoveLayerAction(object param)
    {
        if (SelectedTreeItem?.SceneLayer == null)
        {
            return;
        }

        var sceneLayer = SelectedTreeItem.SceneLayer;

        var parent = SelectedTreeItem.Parent;
        parent?.Children.Remove(SelectedTreeItem);

        _gisView3DSceneViewModel.RemoveLayer(sceneLayer);

        _gisViewViewModel.GisViewContent.SceneContent.Layers.Remove(sceneLayer);

        sceneLayer.OnNeedRedraw -= SceneLayer_OnNeedRedraw;

        SceneLayerRemoved?.Invoke(this, sceneLayer);
    }

    /// <summary>
    /// Mirrors RemoveLayerAction without an unsubscribe or an event, because AddModel sets up
    /// neither.
    /// </summary>
    private void RemoveModelAction(object param)
    {
        if (SelectedTreeItem?.SceneModel == null)
        {
            return;
        }

        var sceneModel = SelectedTreeItem.SceneModel;

        var parent = SelectedTreeItem.Parent;
        parent?.Children.Remove(SelectedTreeItem);

        _gisView3DSceneViewModel.RemoveModel(sceneModel);

        _gisViewViewModel.GisViewContent.SceneContent.Models.Remove(sceneModel);
    }

    private void PropertiesAction(object param)
    {
        if (SelectedTreeItem == null || (SelectedTreeItem.NodeType != SceneLayerTreeItemNodeType.Layer && SelectedTreeItem.NodeType != SceneLayerTreeItemNodeType.Model))
        {
            return;
        }

        // Captured before the dialog can change it, so ModelStyleUpdated receives the style from
        // before the edit together with the model.
        var savedModelStyle = SelectedTreeItem.SceneModel?.ModelStyle;

        LayerPropertiesDialogViewModel viewModel = null;
        if (SelectedTreeItem.SceneLayer != null)
        {
            viewModel = new LayerPropertiesDialogViewModel(_dbSession, SelectedTreeItem.SceneLayer, SelectedTreeItem.SceneLayer.SceneTable, _gisViewViewModel.GisViewContent);
        }
        else if (SelectedTreeItem.SceneModel != null)
        {
            viewModel = new LayerPropertiesDialogViewModel(_dbSession, SelectedTreeItem.SceneModel);
        }
        if (viewModel == null)
        {
            return;
        }

        var result = DialogService.Instance.ShowDialog<LayerPropertiesDialog>(this, viewModel);
        if (!result.HasValue || !result.Value)
        {
            return;
        }

        if (SelectedTreeItem.SceneLayer != null)
        {
            // When only the point cloud point size changed, just the size is applied rather than a
            // full restyle.
            if (!SelectedTreeItem.SceneLayer.PointCloudePointSizeOnly)
            {
                _gisView3DSceneViewModel.LayerStyleUpdated(SelectedTreeItem.SceneLayer);
            }
            else if (SelectedTreeItem.SceneLayer.LayerStyle is ISinglePointStyle pointCloudPointStyle)
            {
                _gisView3DSceneViewModel.SetPointCloudPointSize(pointCloudPointStyle.Size);
            }
        }
        else if (SelectedTreeItem.SceneModel != null)
        {
            SelectedTreeItem.UpdateIcon();
            // When only face culling changed, just that setting is applied to the model's layer
            // rather than a full restyle.
            if (!SelectedTreeItem.SceneModel.LayerFaceCullingOnly)
            {
                _gisView3DSceneViewModel.ModelStyleUpdated(SelectedTreeItem.SceneModel, savedModelStyle);
            }
            else
            {
                _gisView3DSceneViewModel.SetLayerFaceCulling(SelectedTreeItem.SceneModel.LayerId, SelectedTreeItem.SceneModel.LayerFaceCulling);
            }
        }
    }

    /// <summary>
    /// Runs only for a broken node. After the wizard succeeds, the broken state is checked again,
    /// and the item is restyled only if it now works. The icon is refreshed either way, so it shows
    /// the new state.
    /// </summary>
    private void RepairDataSourceAction(object param)
    {
        if (!SelectedTreeItem.DataSourceBroken)
        {
            return;
        }

        SceneItemToRepair sceneItemToRepair = null;
        if (SelectedTreeItem.SceneLayer != null)
        {
            sceneItemToRepair = new SceneItemToRepair(_gisView3DSceneViewModel, SelectedTreeItem.SceneLayer);
        }
        // A node carries either a layer or a model, so at most one of these two assignments
        // applies.
        if (SelectedTreeItem.SceneModel != null)
        {
            sceneItemToRepair = new SceneItemToRepair(_gisView3DSceneViewModel, SelectedTreeItem.SceneModel);
        }

        if (sceneItemToRepair == null)
        {
            return;
        }

        // Dereferences _dbSession, so this requires SetDbSession to have run; the wizard gets the
        // IDF file name.
        var viewModel = new AddDataWizardViewModel(null, _gisView3DSceneViewModel.GisViewContent, sceneItemToRepair, null, _dbSession.IdfFile.FileName);
        var result = DialogService.Instance.ShowDialog<AddDataWizard>(this, viewModel);
        if (!result.HasValue || !result.Value)
        {
            return;
        }

        if (SelectedTreeItem.SceneLayer != null)
        {
            SelectedTreeItem.DataSourceBroken = SelectedTreeItem.SceneLayer.IsDataSourceBroken();
            if (!SelectedTreeItem.DataSourceBroken)
            {
                _gisView3DSceneViewModel.LayerStyleUpdated(SelectedTreeItem.SceneLayer);
            }
        }
        else if (SelectedTreeItem.SceneModel != null)
        {
            SelectedTreeItem.DataSourceBroken = SelectedTreeItem.SceneModel.IsDataSourceBroken();
            if (!SelectedTreeItem.DataSourceBroken)
            {
                _gisView3DSceneViewModel.ModelStyleUpdated(SelectedTreeItem.SceneModel, null);
            }
        }

        SelectedTreeItem.UpdateIcon();
    }

    /// <summary>
    /// Does nothing for model nodes; the query dialog takes only a layer.
    /// </summary>
    private void QueryAction(object param)
    {
        if (SelectedTreeItem.SceneLayer != null)
        {
            _gisViewViewModel.OpenQueryDialog(SelectedTreeItem.SceneLayer);
        }
    }

    /// <summary>
    /// False when nothing is selected, so the repair entries stay disabled.
    /// </summary>
    private bool RepairEnabled()
    {
        return SelectedTreeItem?.DataSourceBroken ?? false;
    }

    #endregion

    /// <summary>
    /// Adds no cleanup of its own beyond the base class.
    /// </summary>
    protected override void DisposeAndCleanUp()
    {
        base.DisposeAndCleanUp();
    }

    #region DbSession

    /// <summary>
    /// Implements IDbSessionHolder; returns null before SetDbSession.
    /// </summary>
    public SessionBase DbSession => _dbSession;

    #endregion
}
