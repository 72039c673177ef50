/*
 * Backs the map identify dialog: it gathers identified features into a tree of headers and items,
 * shows the selected feature's attributes, category and source details, and flashes geometries on
 * the map. Features come either from the map control's IdentifiedShapes list or from scene-layer
 * rows whose object ids are listed in an event. After a batch is added, AddFeaturesDone selects
 * the first item. Node_PropertyChanged then makes that item the current selection, which rebuilds
 * the category and source texts and fills the attribute grid. Every added geometry is also kept so
 * that DoAnyDelayedFlash can flash them all once on a BackgroundWorker. Context-menu actions
 * append symbol and category dumps to the category text or change the layer's symbol.
 */
using GongSolutions.Wpf.DragDrop;
using Zentafen.Map;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Menus;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;





namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    public class MapIdentifyViewModel : BaseDialogViewModel
    {
        #region Fields
        private readonly IDbSession _dbSession;
		private readonly WpfMapControl _mapControl;
		private TreeItemViewModel _selectedTreeItem;
		private List<MapIdentifyAttributeItemViewModel> _gisObjectProperties;
		private readonly IdentifyTool _identifyTool;
		private GridLength _objectTreeViewHeight;
		private GridLength _attributeGridHeight;
		private double _categoryGridHeight;
		private readonly ICommand _browseObjectCommand;
		/// <summary>
		/// Holds the geometries of every feature added by AddFeature or AddSceneRow. They are
		/// flashed together and then cleared by the background worker.
		/// </summary>
		private readonly List<Geometry> _geometries;
		private bool _isGisChecked;
		private bool _isSelectable;
		private bool _showGisProperties;
		private int _selectedTabIndex;
		private string _categoryInfo;
		private string _sourceInfo;
		private int _nbrFeatures;
		/// <summary>
		/// Set by AddFeaturesDone so that DoAnyDelayedFlash knows a batch is waiting to be flashed.
		/// It is reset after that flash.
		/// </summary>
		private bool _flashOnWindowLoad;
		/// <summary>
		/// Makes ShowCategoryInfo switch to tab index 1 only the first time category details are
		/// shown, so the selected tab is not forced again on later selections.
		/// </summary>
		private bool _tabSelected;
		private BackgroundWorker _bgWorker;
		/// <summary>
		/// Stores the item whose attributes were last shown. PopulateGisObjectProperties compares
		/// against it so the same feature is not flashed again.
		/// </summary>
		private TreeItemViewModel _currentDisplayedObject;
        #endregion

		/// <summary>
		/// This constructor keeps the map control for flashing and fills the tree at once from the
		/// map's current identify results.
		/// </summary>
		public MapIdentifyViewModel(IDbSession dbSession, ICommand browseObjectCommand, 
			WpfMapControl mapControl, IdentifyTool identifyTool)
        {
			_dbSession = dbSession;
			_mapControl = mapControl;
			_browseObjectCommand = browseObjectCommand;
			_identifyTool = identifyTool;
			IdentifiedObjects = new ObservableCollection<TreeHeaderViewModel>();
			_tabSelected = false;
			_geometries = new List<Geometry>();
			ObjectTreeViewHeight = GridLength.Auto;
			AttributeGridHeight = GridLength.Auto;
			Update(mapControl);
			List<MenuItem> contextMenu = new List<MenuItem> {
				new MenuItemCommand("ApplyExpressions", new RelayCommand(ApplyExpressionsAction)),
				new MenuItemCommand("Dump Categories", new RelayCommand(DumpCategoriesAction)),
				new MenuItemCommand("Dump Symbol Info", new RelayCommand(DumpSymbolInfoAction)),
				new MenuItemCommand("Set to Simple Symbol", new RelayCommand(SetToSimpleSymbolAction)),
			};
			CategoryContextMenu = contextMenu;
		}

		/// <summary>
		/// Without a map control, the tree stays empty until an Update overload or AddFeature is
		/// called. PopulateGisObjectProperties also skips its single-feature flash.
		/// </summary>
		public MapIdentifyViewModel(IDbSession dbSession, ICommand browseObjectCommand,
			IdentifyTool identifyTool)
        {
			_dbSession = dbSession;
			_mapControl = null;
			_browseObjectCommand = browseObjectCommand;
			_identifyTool = identifyTool;
			IdentifiedObjects = new ObservableCollection<TreeHeaderViewModel>();
			_tabSelected = false;
			_geometries = new List<Geometry>();
			ObjectTreeViewHeight = GridLength.Auto;
			AttributeGridHeight = GridLength.Auto;

			List<MenuItem> contextMenu = new List<MenuItem> {
				new MenuItemCommand("ApplyExpressions", new RelayCommand(ApplyExpressionsAction)),
				new MenuItemCommand("Dump Categories", new RelayCommand(DumpCategoriesAction)),
				new MenuItemCommand("Dump Symbol Info", new RelayCommand(DumpSymbolInfoAction)),
				new MenuItemCommand("Set to Simple Symbol", new RelayCommand(SetToSimpleSymbolAction)),
			};
			CategoryContextMenu = contextMenu;
		}

		#region Properties
		public static string ObjectTreeViewHeightProperty => "ObjectTreeViewHeight";
		public GridLength ObjectTreeViewHeight
		{
			get => _objectTreeViewHeight;
			set
			{
				_objectTreeViewHeight = value;
				OnPropertyChanged(ObjectTreeViewHeightProperty);
			}
		}

		public static string AttributeGridHeightProperty => "AttributeGridHeight";
		public GridLength AttributeGridHeight
		{
			get => _attributeGridHeight;
			set
			{
				_attributeGridHeight = value;
				OnPropertyChanged(AttributeGridHeightProperty);
			}
		}

		public static string CategoryGridHeightProperty => "CategoryGridHeight";
		public double CategoryGridHeight
		{
			get => _categoryGridHeight;
			set
			{
				_categoryGridHeight = value;
				OnPropertyChanged(CategoryGridHeightProperty);
			}
		}

		public static string SelectedTreeItemProperty => "SelectedTreeItem";

		public static string ShowGisPropertiesProperty => "ShowGisProperties";

		public static string IsSelectableProperty => "IsSelectable";

		public static string IsGisCheckedProperty => "IsGisChecked";

		public static string GisObjectPropertiesProperty => "GisObjectProperties";

		public static string IdentifiedObjectsProperty => "IdentifiedObjects";

		public static string IdentifiedFeaturesProperty => "IdentifiedFeatures";

		public static string SelectedTabIndexProperty => "SelectedTabIndex";

		public static string CategoryInfoProperty => "CategoryInfo";

		public static string SourceInfoProperty => "SourceInfo";

		public List<MapIdentifyAttributeItemViewModel> GisObjectProperties
		{
			get => _gisObjectProperties;
			private set
			{
				if (_gisObjectProperties == value)
				{
					return;
				}

				_gisObjectProperties = value;
				OnPropertyChanged(GisObjectPropertiesProperty);
			}
		}

		/// <summary>
		/// Recounts the items under every header on each read and caches the total in _nbrFeatures.
		/// For example, headers with 2 and 3 items give 5. Callers raise IdentifiedFeaturesProperty
		/// to make bindings read it again.
		/// </summary>
		public string IdentifiedFeatures
		{
			get
			{
				_nbrFeatures = 0;
				foreach (TreeHeaderViewModel tv in IdentifiedObjects)
				{
					_nbrFeatures += tv.Items.Count;
				}

				return string.Format(Strings.Identified_0_Features, _nbrFeatures);
			}
		}

		public ObservableCollection<TreeHeaderViewModel> IdentifiedObjects { get; }

		/// <summary>
		/// The setter is private, and selection changes arrive through Node_PropertyChanged. A new
		/// value requeries command states and rebuilds both the category and source texts.
		/// </summary>
		public TreeItemViewModel SelectedTreeItem
		{
			get => _selectedTreeItem;
			private set
			{
				if (_selectedTreeItem == value)
				{
					return;
				}

				_selectedTreeItem = value;
				OnPropertyChanged(SelectedTreeItemProperty);
				CommandManager.InvalidateRequerySuggested();
				ShowCategoryInfo();
				ShowSourceInfo();
			}
		}

		/// <summary>
		/// Setting this to either true or false forces ShowGisProperties to true, which gives the
		/// attribute grid the star-sized row.
		/// </summary>
		public bool IsGisChecked
		{
			get => _isGisChecked;
			set
			{
				_isGisChecked = value;
				ShowGisProperties = true;
				OnPropertyChanged(IsGisCheckedProperty);
			}
		}

		public bool IsSelectable
		{
			get => _isSelectable;
			set
			{
				_isSelectable = value;
				OnPropertyChanged(IsSelectableProperty);
			}
		}

		/// <summary>
		/// Swaps which row gets star height. True lets the attribute grid fill the remaining space
		/// with the tree at auto size, and false does the reverse.
		/// </summary>
		public bool ShowGisProperties
		{
			get => _showGisProperties;
			set
			{
				_showGisProperties = value;
				if (_showGisProperties)
				{
					ObjectTreeViewHeight = GridLength.Auto;
					AttributeGridHeight = new GridLength(1, GridUnitType.Star);
				}
				else
				{
					ObjectTreeViewHeight = new GridLength(1, GridUnitType.Star);
					AttributeGridHeight = GridLength.Auto;
				}

				OnPropertyChanged(ShowGisPropertiesProperty);
			}
		}

		public int SelectedTabIndex
		{
			get => _selectedTabIndex;
			set
			{
				_selectedTabIndex = value;
				OnPropertyChanged(SelectedTabIndexProperty);
			}
		}

		public string CategoryInfo
		{
			get => _categoryInfo;
			set
			{
				_categoryInfo = value;
				OnPropertyChanged(CategoryInfoProperty);
			}
		}

		public string SourceInfo
		{
			get => _sourceInfo;
			set
			{
				_sourceInfo = value;
				OnPropertyChanged(SourceInfoProperty);
			}
		}

		public List<MenuItem> CategoryContextMenu { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the tree from the map's IdentifiedShapes entries. Entries whose layer handle or
        /// shape index is -1, or whose layer is not an IFeatureLayer, are skipped.
        /// </summary>
        internal void Update(WpfMapControl mapControl)
        {
			List<int> layerHandles = new List<int>();

			IdentifiedObjects.Clear();
			for (int i = 0; i < mapControl.Map.IdentifiedShapes.Count; i++)
			{
				int layerHandle = mapControl.Map.IdentifiedShapes.get_LayerHandle(i);
				layerHandles.Add(layerHandle);
				int shapeIndex = mapControl.Map.IdentifiedShapes.get_ShapeIndex(i);
				if (layerHandle != -1 && shapeIndex != -1)
				{
					IFeatureLayer layer = mapControl.GetLayer(layerHandle) as IFeatureLayer;
					if (layer != null)
					{
						IFeature ft = layer.GetFeature(shapeIndex);
						AddFeature(layer, ft);
					}
				}
			}
			// If every entry was skipped, AddFeaturesDone still runs. IsGisChecked turns
			// ShowGisProperties on, then PopulateGisObjects sets it back to false because the tree
			// is empty.
			if (mapControl.Map.IdentifiedShapes.Count > 0)
			{
				AddFeaturesDone();
			}

			OnPropertyChanged(IdentifiedObjectsProperty);

		}

		/// <summary>
		/// Rebuilds the tree from scene layers, taking only rows whose Oid appears in e.ObjectIds.
		/// Finishing runs whenever the event lists any ids, even if no row matched.
		/// </summary>
		public void Update(List<SceneLayer> sceneLayers, LayerFeaturesEventArgs e)
		{
			IdentifiedObjects.Clear();
			foreach (SceneLayer sceneLayer in sceneLayers)
			{
				foreach (TableRow tRow in sceneLayer.SceneTable.Rows.UnwrappedItems.Where(tRow => e.ObjectIds.Contains(tRow.Oid)))
				{
					AddSceneRow(sceneLayer, tRow);
				}
			}
			if (e.ObjectIds.Count > 0)
			{
				AddFeaturesDone();
			}
		}

		/// <summary>
		/// Puts the feature under an existing header whose Name equals the feature's ClassName, or
		/// else under a new header named from the layer. Any exception is written to the debug log
		/// and the feature is dropped.
		/// </summary>
		public void AddFeature(ILayer layer, IFeature ft)
		{
			try
			{
				// sorts features by category
				foreach (TreeHeaderViewModel tv in IdentifiedObjects)
				{
					// On a match the item is appended and the method returns early, so no
					// IdentifiedObjects change notification is raised in that case.
					if (tv.Name != null && tv.Name.Equals(ft.ClassName))
					{
						TreeItemViewModel treeItem = new TreeItemViewModel(layer, ft, _browseObjectCommand);
						treeItem.PropertyChanged += Node_PropertyChanged;
						tv.Add(treeItem);
						_geometries.Add(ft.Geometry);
						return;
					}
				}

				TreeHeaderViewModel newTv = new TreeHeaderViewModel();
				// Headers and items both report to Node_PropertyChanged, which reacts only to
				// changes of IsSelected.
				newTv.PropertyChanged += Node_PropertyChanged;
				// The GeoObjectType suffix is added only for feature layers. For example, layer
				// Roads with handle 3 gives "Roads  LayerHandle: 3 GeoObjectType: ...".
				string gObjType = layer is IFeatureLayer featureLayer ? $" GeoObjectType: {featureLayer.GeoObjectType}" : "";
				newTv.Name = $"{layer.Name}  LayerHandle: {layer.LayerHandle}{gObjType}";
				TreeItemViewModel newTreeItem = new TreeItemViewModel(layer, ft, _browseObjectCommand);
				newTreeItem.PropertyChanged += Node_PropertyChanged;
				newTv.Add(newTreeItem);
				IdentifiedObjects.Add(newTv);

				OnPropertyChanged(IdentifiedObjectsProperty);
				_geometries.Add(ft.Geometry);
			}
			catch (Exception exception)
			{
				Kernel32.DebugLog(exception.ToString());
			}
		}

		/// <summary>
		/// Call this once after a batch of adds. It shows the attribute panel, selects the first
		/// item, which fills its attributes and flashes it, and arms the delayed flash of all
		/// collected geometries.
		/// </summary>
		public void AddFeaturesDone()
		{
			IsGisChecked = true;
			PopulateGisObjects();
			OnPropertyChanged(IdentifiedFeaturesProperty);
			_flashOnWindowLoad = true;
		}

		/// <summary>
		/// Rows without a ZentafenObject are skipped. The row's Oid is passed to GetFeature to
		/// fetch the shape from the scene layer's shapefile.
		/// </summary>
		private void AddSceneRow(SceneLayer sceneLayer, TableRow row)
		{
			if (row.ZentafenObject == null)
			{
				return;
			}

			IFeature ft = sceneLayer.Shapefile.GetFeature(row.Oid);

			// Unlike AddFeature, each row gets its own header, even when several rows come from
			// the same scene layer.
			TreeHeaderViewModel tv = new TreeHeaderViewModel();
			tv.PropertyChanged += Node_PropertyChanged;
			string gObjType = $" GeoObjectType: {sceneLayer.GeoObjectType}";
			tv.Name = $"{sceneLayer.Name}  LayerId: {sceneLayer.LayerId}{gObjType}";
			TreeItemViewModel treeItem = new TreeItemViewModel(sceneLayer, ft, row, _browseObjectCommand);
			treeItem.PropertyChanged += Node_PropertyChanged;
			tv.Add(treeItem);
			IdentifiedObjects.Add(tv);

			OnPropertyChanged(IdentifiedObjectsProperty);
			_geometries.Add(ft.Geometry);
		}

		/// <summary>
		/// This method expects the first header to hold at least one item. Setting that item's
		/// IsSelected raises Node_PropertyChanged, which makes it SelectedTreeItem.
		/// </summary>
		private void PopulateGisObjects()
		{
			IsSelectable = false;
			ShowGisProperties = IdentifiedObjects.Count > 0;

			if (IdentifiedObjects != null && IdentifiedObjects.Any())
			{
				IdentifiedObjects[0].Items[0].IsSelected = true;
			}
			OnPropertyChanged(IdentifiedFeaturesProperty);
		}

		/// <summary>
		/// Empties only the tree. The selection, attribute rows, info texts and collected
		/// geometries keep their values.
		/// </summary>
		public void Clear()
		{
			IdentifiedObjects.Clear();
			OnPropertyChanged(IdentifiedObjectsProperty);
		}

		/// <summary>
		/// Re-evaluates the category expressions of the selected feature's shapefile, and does
		/// nothing when nothing is selected.
		/// </summary>
		private void ApplyExpressionsAction(object param)
		{
			if (SelectedTreeItem == null)
			{
				return;
			}
			SelectedTreeItem.Feature.GetShapefile().Categories.ApplyExpressions();
		}

		private void DumpCategoriesAction(object param)
		{
			if (SelectedTreeItem == null)
			{
				return;
			}
			// The dump is appended after a blank line, so repeated use accumulates in the category
			// text until the selection changes and ShowCategoryInfo resets it.
			string str = MapUtils.DumpShapeCategories(SelectedTreeItem.Feature.GetShapefile(), out int _, out bool _, "DumpCategoriesAction()", SelectedTreeItem.Feature);
			CategoryInfo = CategoryInfo + "\r\n\r\n" + str;
		}

		private void DumpSymbolInfoAction(object param)
		{
			if (!(SelectedTreeItem?.Layer is IFeatureLayer layer))
			{
				return;
			}

            // A rules symbol is used as set on the layer. Any other symbol is looked up again from
            // the map by layer handle.
            LibSymbol.Symbol.ISymbol symbol = layer.Symbol is LibSymbol.Symbol.IRulesSymbol ? layer.Symbol : SymbolsUtils.GetSymbol(layer.Map, layer.LayerHandle);
			string strA = MapUtils.DumpSymbolInfo(symbol, SelectedTreeItem.Feature);
			string strB = $"\r\nMinVisibleScale: {layer.MinVisibleScale}, MaxVisibleScale: {layer.MaxVisibleScale}";
			CategoryInfo = CategoryInfo + "\r\n\r\n" + strA + strB;
		}

		/// <summary>
		/// Replaces the layer's symbol with a random one for its geometry type and redraws the map.
		/// It does nothing unless the selection belongs to a feature layer.
		/// </summary>
		private void SetToSimpleSymbolAction(object param)
		{
			if (!(SelectedTreeItem?.Layer is IFeatureLayer layer))
			{
				return;
			}

			LibSymbol.Symbol.ISymbol symbol = SymbolsUtils.CreateRandomSymbol(layer.GeoObjectType);
			layer.Symbol = symbol;
			layer.Map.Refresh();
		}

		/// <summary>
		/// Builds the category text for the selection. Scene items show their layer definition. Map
		/// items show raw point drawing options if any exist; otherwise they show a symbol dump
		/// when the shapefile has no categories, or the feature's category info when it does.
		/// </summary>
		private void ShowCategoryInfo()
		{
			CategoryInfo = "";
			if (SelectedTreeItem == null)
			{
				return;
			}

			StringBuilder sb = new StringBuilder();
			if (SelectedTreeItem.SceneLayer == null)
			{
				IShapefile shapefile = SelectedTreeItem.Feature?.GetShapefile();
				if (shapefile != null)
				{
					if (shapefile.Categories.Count == 0)
					{
						// With no categories, the symbol is derived from the shapefile's default
						// drawing options.
						LibSymbol.Symbol.ISymbol symbol = SymbolsUtils.GetSymbol(shapefile.DefaultDrawingOptions, SelectedTreeItem.Feature.FeatureLayer.GeoObjectType);
						if (symbol == null)
						{
							sb.Append("Symbol is null");
						}
						else
						{
							string raw = GetRawSymbolInfo(SelectedTreeItem.Layer as IFeatureLayer, SelectedTreeItem.Feature);
							if (!string.IsNullOrWhiteSpace(raw))
							{
								sb.AppendLine($"RawInfo: {raw}");
							}
							else
							{
								sb.Append(MapUtils.DumpSymbolInfo(symbol, SelectedTreeItem.Feature));
							}
							if (!_tabSelected)
							{
								SelectedTabIndex = 1;
							}
							_tabSelected = true;
						}
					}
					else
					{
						// Here the raw info comes before the category info instead of replacing
						// it.
						string raw = GetRawSymbolInfo(SelectedTreeItem.Layer as IFeatureLayer, SelectedTreeItem.Feature);
						if (!string.IsNullOrWhiteSpace(raw))
                        {
							sb.AppendLine($"RawInfo: {raw}");
						}

						sb.Append(SelectedTreeItem.Feature.GetCategoryInfo(out int categoryIndex));
						// A full category dump is added when the feature matches no category
						// (index -1) or the shapefile has exactly one category.
						if ((categoryIndex == -1) || (shapefile.Categories.Count == 1))
                        {
							sb.AppendLine();
							sb.AppendLine();
							string str = MapUtils.DumpShapeCategories(SelectedTreeItem.Feature.GetShapefile(), out int _, out bool _, "ShowCategoryInfo()", SelectedTreeItem.Feature);
							sb.AppendLine(str);
							if (!_tabSelected)
							{
								SelectedTabIndex = 1;
							}
							_tabSelected = true;
						}
					}
				}
			}
			else
			{
				sb.AppendLine(SelectedTreeItem.SceneLayer.LayerDef.ToString());
			}

			CategoryInfo = sb.ToString();
		}

		/// <summary>
		/// Reads drawing options from the feature's category, or from the shapefile defaults when
		/// the feature has none. Only Point and gXPointZ layers are formatted; other types return
		/// an empty string, so callers fall back to the symbol dump.
		/// </summary>
		private string GetRawSymbolInfo(IFeatureLayer featureLayer, IFeature ft)
		{
			ShapeDrawingOptions opts;
			if (ft.Category != null)
			{
				opts = featureLayer.Shapefile.Categories[ft.CategoryIndex].DrawingOptions;
			}
			else
			{
				opts = featureLayer.Shapefile.DefaultDrawingOptions;
			}
			StringBuilder sb = new StringBuilder();
			switch (featureLayer.GeoObjectType)
			{
				case GeoObjectType.Point:
				case GeoObjectType.gXPointZ:
					sb.AppendLine($"PointSize: {opts.PointSize} PointType: {opts.PointType} PointShape: {opts.PointShape} PointRotation: {opts.PointRotation} " +
						$"PointSidesCount: {opts.PointSidesCount} PointSidesRatio: {opts.PointSidesRatio}");
					break;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Lists the parent group layer, the projection and the file name from the feature's layer.
		/// If the layer is missing or has no file name, it falls back to the shapefile: an
		/// in-memory note, its file name, or a debug log entry when neither applies.
		/// </summary>
		private void ShowSourceInfo()
		{
			SourceInfo = "";
			if (SelectedTreeItem == null)
			{
				return;
			}

			StringBuilder sb = new StringBuilder();
			bool infoFound = false;
			IFeatureLayer layer = SelectedTreeItem.Feature.FeatureLayer;
			if (layer != null)
			{
				if (layer.ParentGroupLayer != null)
				{
					sb.AppendLine($"Parent GroupLayer: {layer.ParentGroupLayer.Name}\r\n");
				}

				GeoProjection gproj = layer.Shapefile.GeoProjection;
				if (gproj != null && !gproj.IsEmpty)
                {
					sb.AppendLine($"GeoProjection: {layer.Shapefile.GeoProjection.Name}\r\n");
                }
				else
				{
					sb.AppendLine("GeoProjection is empty\r\n");
				}

				if (!string.IsNullOrWhiteSpace(layer.Filename))
				{
					sb.AppendLine($"Filename: {layer.Filename}\r\n");
					infoFound = true;
				}
			}
			if (!infoFound)
			{
				IShapefile shapefile = SelectedTreeItem.Feature?.GetShapefile();
				if (shapefile != null)
				{
					if (shapefile.SourceType == tkShapefileSourceType.sstInMemory)
						sb.AppendLine("shapefile.SourceType = InMemory");
					else if (!string.IsNullOrEmpty(shapefile.Filename))
					{
						sb.AppendLine($"Filename: {shapefile.Filename}");
					}
                    else
                    {
						Kernel32.DebugLog(SelectedTreeItem.ToString());
					}
				}
			}
			SourceInfo = sb.ToString();
		}

		/// <summary>
		/// Keeps a single selection across the tree. It ignores deselect events and re-selection of
		/// the current item, deselects the previous item, then makes the sender current. A sender
		/// that is not a TreeItemViewModel leaves selectedItem null, which clears SelectedTreeItem.
		/// </summary>
		private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == TreeItemViewModel.IsSelectedProperty)
			{
				TreeItemViewModel selectedItem = null;
				if (sender is TreeItemViewModel tsender)
				{
					selectedItem = tsender;
					if (!selectedItem.IsSelected || selectedItem == _selectedTreeItem)
					{
						return;
					}
				}

				if (SelectedTreeItem != null)
				{
					// Deselecting the previous item raises this handler again, and that call
					// returns at once because IsSelected is now false.
					SelectedTreeItem.IsSelected = false;
				}
				SelectedTreeItem = selectedItem;
				CommandManager.InvalidateRequerySuggested();

				if (_selectedTreeItem?.Feature != null)
				{
					PopulateGisObjectProperties();
				}
			}
		}

		/// <summary>
		/// Builds the attribute rows: a synthetic FID row from the feature index, then one row per
		/// field, with null values shown as empty text. The feature is flashed only when a map
		/// control exists and the item differs from the one displayed last.
		/// </summary>
		private void PopulateGisObjectProperties()
		{
			List<MapIdentifyAttributeItemViewModel> objectProperties = new List<MapIdentifyAttributeItemViewModel>();
			objectProperties.Add(new MapIdentifyAttributeItemViewModel("FID", FieldType.INTEGER_FIELD, _selectedTreeItem.Feature.Index.ToString()));

			for (int i = 0; i < _selectedTreeItem.Feature.NumFields; i++)
			{
				Field field = _selectedTreeItem.Feature.GetField(i);
				objectProperties.Add(new MapIdentifyAttributeItemViewModel(field, _selectedTreeItem.Feature.GetValue(i)?.ToString() ?? ""));
			}

			GisObjectProperties = objectProperties;
			if ((_mapControl != null) && (_currentDisplayedObject != _selectedTreeItem))
            {
				MapUtils.FlashInMap(_mapControl, new List<Geometry> { _selectedTreeItem.Feature.Geometry }, 1, false);
			}
			_currentDisplayedObject = _selectedTreeItem;
		}

		/// <summary>
		/// Called from BgWorker_DoWork, so it runs on the worker's thread.
		/// </summary>
		private void FlashGeometries()
		{
			MapUtils.FlashInMap(_mapControl, _geometries, 1, true);
		}
        #endregion

		#region Window Event Handlers
		internal void Loaded(object sender, RoutedEventArgs e)
		{
		}

		internal void Unloaded(object sender, RoutedEventArgs e)
		{
			// Tells the identify tool that the dialog closed, when a tool was supplied.
			_identifyTool?.DialogClosed();
		}

		/// <summary>
		/// Does nothing unless AddFeaturesDone armed the flash. Otherwise it starts a
		/// BackgroundWorker so the flash runs off the calling thread.
		/// </summary>
		internal void DoAnyDelayedFlash()
        {
			if (!_flashOnWindowLoad)
            {
				return;
            }

			// run in independent thread
			_bgWorker = new BackgroundWorker();
			_bgWorker.DoWork += BgWorker_DoWork;
			_bgWorker.RunWorkerCompleted += BgWorker_RunWorkerCompleted;
			_bgWorker.RunWorkerAsync();
		}

		private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
			FlashGeometries();
			// After flashing, the geometry list is emptied and the flag is reset, so a later call
			// flashes nothing until new features are added.
			_geometries.Clear();
			_flashOnWindowLoad = false;
		}

		private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Drops the finished worker so a new one can be created by the next delayed flash.
			_bgWorker = null;
		}
		#endregion
	}
}
