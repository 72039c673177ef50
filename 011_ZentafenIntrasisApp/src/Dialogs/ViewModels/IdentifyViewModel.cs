/*
 * Backs an identify dialog. It takes the shapes the map reports as identified, or scene table rows
 * when built with the 3D constructor, and looks up those that carry a public or object id in the
 * database. The results are grouped into two trees of headers: database objects by class name,
 * other features by layer or class name. Selecting a tree item goes through Node_PropertyChanged
 * into SelectedTreeItem, which flashes the item's geometry on the map and fills the attribute
 * grid. SelectedIdentifyType chooses which tree is exposed and resizes the grid rows. A lone
 * database object is browsed at once; otherwise flashing waits until the window calls
 * DoAnyDelayedFlash.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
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
using NetTopologySuite.Geometries;
using Field = MapWinGIS.Field;
using WpfMapControl = Zentafen.Map.Map.WpfMapControl;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
	using Geometry = NetTopologySuite.Geometries.Geometry;

	public class IdentifyViewModel : BaseDialogViewModel
	{
		readonly IDbSession _dbSession;
		/// <summary>
		/// Obtained from the session's connection string and IDF file name; AddFeature uses it to
		/// resolve ids found in feature fields into objects.
		/// </summary>
		readonly DbaSession _dbaSession;
		readonly WpfMapControl _mapControl;

		TreeItemViewModel _selectedTreeItem;
		IdentifyType _selectedIdentifyType;

		readonly ICommand _browseObjectCommand;

		GridLength _objectTreeViewHeight;
		GridLength _attributeGridHeight;

		bool _showGisProperties;
		bool _isSelectable;

		List<IdentifyAttributeItemViewModel> _gisObjectProperties;
		/// <summary>
		/// Geometries gathered by Update. They are flashed together, either at once in the
		/// single-object case or after load through DoAnyDelayedFlash, which then clears the list.
		/// </summary>
		List<Geometry> _flashShapes;

		/// <summary>
		/// Receives the layer handle and shape index of every identified shape that Update resolves
		/// to a feature.
		/// </summary>
		readonly MapWinGIS.SelectionList _selectionList;

		/// <summary>
		/// Null when built with the 3D constructor; Unloaded only notifies it when present.
		/// </summary>
		readonly IntrasisIdentifyTool _intrasisIdentifyTool;

		GisView3DSceneViewModel _gisView3DSceneViewModel;

		/// <summary>
		/// Not readonly because Clear swaps in a fresh collection instead of emptying it.
		/// </summary>
		ObservableCollection<TreeHeaderViewModel> _intrasisObjects;
		readonly ObservableCollection<TreeHeaderViewModel> _gisObjects;
		int _nbrFeatures;

		/// <summary>
		/// Set by AddFeaturesDone when several results are shown, so the shapes are flashed only
		/// after the window has loaded.
		/// </summary>
		bool _flashOnWindowLoad;
		BackgroundWorker _bgWorker;
		/// <summary>
		/// Captured in Loaded so work started off the UI thread can be sent back to the window's
		/// dispatcher.
		/// </summary>
		Dispatcher _dispatcher;

		public IdentifyViewModel(IDbSession dbSession, ICommand browseObjectCommand, WpfMapControl mapControl,
			IntrasisIdentifyTool intrasisIdentifyTool)
		{
			_dbSession = dbSession;
			_dbaSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
			_mapControl = mapControl;

			_browseObjectCommand = browseObjectCommand;
			_intrasisIdentifyTool = intrasisIdentifyTool;

			_selectionList = new MapWinGIS.SelectionList();

			IntrasisObjectsCommand = new RelayCommand(IntrasisObjectsAction);
			GisObjectsCommand = new RelayCommand(GisObjectsAction);
			// Browse is enabled only while the selected item carries a database object; items
			// built from a plain layer feature have no Object.
			BrowseCommand = new RelayCommand(BrowseAction, _ => _selectedTreeItem != null && _selectedTreeItem.Object != null);

			_intrasisObjects = [];
			_gisObjects = [];

			ObjectTreeViewHeight = GridLength.Auto;
			AttributeGridHeight = GridLength.Auto;

			// Runs before the dialog is shown. In the single-object case AddFeaturesDone has
			// already set DialogResult and started browsing by the time this constructor returns.
			Update(mapControl);
		}

		/// <summary>
		/// 3D variant: _mapControl and the identify tool stay null, and results arrive later
		/// through SetSceneFeatures.
		/// </summary>
		public IdentifyViewModel(IDbSession dbSession, ICommand browseObjectCommand, GisView3DSceneViewModel gisView3DSceneViewModel)
		{
			_dbSession = dbSession;
			_dbaSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);

			_browseObjectCommand = browseObjectCommand;
			_gisView3DSceneViewModel = gisView3DSceneViewModel;

			IntrasisObjectsCommand = new RelayCommand(IntrasisObjectsAction);
			GisObjectsCommand = new RelayCommand(GisObjectsAction);
			BrowseCommand = new RelayCommand(BrowseAction, _ => _selectedTreeItem != null && _selectedTreeItem.Object != null);

			_intrasisObjects = [];
			_gisObjects = [];

			ObjectTreeViewHeight = GridLength.Auto;
			AttributeGridHeight = GridLength.Auto;

			// Update is not called on this path, so the flash list must be created here for
			// DoWork's Clear to work.
			_flashShapes = [];
		}

		public static string ObjectTreeViewHeightProperty => "ObjectTreeViewHeight";

		public static string AttributeGridHeightProperty => "AttributeGridHeight";

		public static string SelectedTreeItemProperty => "SelectedTreeItem";

		public static string SelectedIdentifyTypeProperty => "SelectedIdentifyType";

		public static string ShowGisPropertiesProperty => "ShowGisProperties";

		public static string IsSelectableProperty => "IsSelectable";

		public static string IsIntrasisCheckedProperty => "IsIntrasisChecked";

		public static string IsGisCheckedProperty => "IsGisChecked";

		public static string GisObjectPropertiesProperty => "GisObjectProperties";

		public static string IdentifiedObjectsProperty => "IdentifiedObjects";

		public static string IdentifiedFeaturesProperty => "IdentifiedFeatures";

		/******************************************************************************
		* Commands region
		* - Actions that are called when a button in the dialog is clicked
		******************************************************************************/

		public ICommand IntrasisObjectsCommand { get; }

		public ICommand GisObjectsCommand { get; }

		public ICommand BrowseCommand { get; }

		public GridLength ObjectTreeViewHeight
		{
			get => _objectTreeViewHeight;
			set
			{
				_objectTreeViewHeight = value;
				OnPropertyChanged(ObjectTreeViewHeightProperty);
			}
		}

		public GridLength AttributeGridHeight
		{
			get => _attributeGridHeight;
			set
			{
				_attributeGridHeight = value;
				OnPropertyChanged(AttributeGridHeightProperty);
			}
		}

		/// <summary>
		/// Changing SelectedIdentifyType changes what this returns, so code that changes it must
		/// also raise IdentifiedObjectsProperty for bindings to refresh.
		/// </summary>
		public ObservableCollection<TreeHeaderViewModel> IdentifiedObjects =>
				SelectedIdentifyType == IdentifyType.IntrasisObjects ? _intrasisObjects : _gisObjects;

		public List<IdentifyAttributeItemViewModel> GisObjectProperties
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
		/// Counts the leaf items across all headers of the current tree and recomputes on every
		/// read. Example: headers holding 3 and 1 items give 4.
		/// </summary>
		public string IdentifiedFeatures
		{
			get
			{
				_nbrFeatures = 0;
				foreach (TreeHeaderViewModel topItem in IdentifiedObjects)
				{
					_nbrFeatures += topItem.Items.Count;
				}
				return string.Format(Strings.Identified_0_Features, _nbrFeatures);
			}
		}

		/// <summary>
		/// Only Node_PropertyChanged sets this. Each change re-evaluates command availability (the
		/// Browse guard) and flashes the new item on the map.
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
				FlashSelectedTreeItem();
			}
		}

		/// <summary>
		/// PopulateIntrasisObjects sets this property again. That nested call hits the equality
		/// guard and returns, so there is no recursion.
		/// </summary>
		public IdentifyType SelectedIdentifyType
		{
			get => _selectedIdentifyType;
			set
			{
				if (_selectedIdentifyType == value)
				{
					return;
				}
				_selectedIdentifyType = value;
				OnPropertyChanged(SelectedIdentifyTypeProperty);
				if (_selectedIdentifyType == IdentifyType.IntrasisObjects)
				{
					PopulateIntrasisObjects();
				}
				// The attribute grid is shown only for the GIS tree; the ShowGisProperties setter
				// also resizes the rows.
				ShowGisProperties = _selectedIdentifyType == IdentifyType.GisObjects;
				OnPropertyChanged(IdentifiedObjectsProperty);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is selectable.
		/// </summary>
		/// <value><c>true</c> if this instance is selectable; otherwise, <c>false</c>.</value>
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
		/// Swaps which row fills the remaining space: the attribute grid when shown, otherwise the
		/// object tree; the other row sizes to content.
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

		/******************************************************************************
		* Methods region
		* - Methods are called from the dialog window for work that must be done when
		*   the dialog is shown
		******************************************************************************/

		internal void Update(WpfMapControl mapControl)
		{
			HashSet<int> layers = [];
			_flashShapes = [];
			_gisObjects.Clear();

			// Entries whose layer handle or shape index is -1 are skipped, and so are layers that
			// are not feature layers.
			for (int i = 0; i < mapControl.Map.IdentifiedShapes.Count; i++)
			{
				int layerHandle = mapControl.Map.IdentifiedShapes.LayerHandle[i];
				if (!layers.Contains(layerHandle))
				{
					layers.Add(layerHandle);
				}

				int shapeIndex = mapControl.Map.IdentifiedShapes.ShapeIndex[i];
				if (layerHandle != -1 && shapeIndex != -1)
				{
					IFeatureLayer layer = mapControl.GetLayer(layerHandle) as IFeatureLayer;
					if (layer != null)
					{
						IFeature ft = layer.GetFeature(shapeIndex);
						// AddFeature treats -1 from these lookups as "column absent" and then
						// searches the fields itself.
						int idxPublicId = layer.FindField(TableFieldKeys.PublicId);
						int idxObjectId = layer.FindField(TableFieldKeys.ObjectId);

						_selectionList.AddShape(layerHandle, shapeIndex);
						_flashShapes.Add(ft.Geometry);

						// The layer's ZentafenLayer flag tells AddFeature whether to try resolving
						// a database object.
						AddFeature(layer, ft, layer.ZentafenLayer, idxPublicId, idxObjectId);
					}
				}
			}

			// Runs whenever the map reported anything, even if every entry was skipped; with both
			// trees empty it falls into the GIS branch.
			if (mapControl.Map.IdentifiedShapes.Count > 0)
			{
				AddFeaturesDone();
			}
		}

		/// <summary>
		/// Sorts one feature into a tree. If the layer is not flagged, or is flagged but lacks both
		/// id columns, fields from index 2 onward are scanned for one named or aliased "IntrasisId"
		/// or the public id key. A match makes the feature a database object. Otherwise it becomes
		/// a plain GIS item grouped under its class name.
		/// </summary>
		public void AddFeature(ILayer layer, IFeature ft, bool isIntrasisLayer, int idxPublicId, int idxObjectId)
		{
			try
			{
				if (!isIntrasisLayer || idxPublicId == -1 && idxObjectId == -1)
				{
					for (int i = 2; i < ft.NumFields; ++i)
					{
						Field ogFld = ft.GetField(i);
						if (ogFld.Alias == "IntrasisId" || ogFld.Name == "IntrasisId" ||
							ogFld.Alias == TableFieldKeys.PublicId || ogFld.Name == TableFieldKeys.PublicId)
						{
							idxPublicId = i;
							isIntrasisLayer = true;
							break;
						}
					}
				}

				if (isIntrasisLayer)
				{
					bool foundInHeader = false;
					IObject obj = null;

					// The public id wins when both columns were found; the object id is used only
					// without it.
					if (idxPublicId != -1)
					{
						int publicId = ft.GetInt32(idxPublicId);
						obj = _dbaSession.DbFacade.GetObjectByPublicId(publicId);
					}
					else if (idxObjectId != -1)
					{
						int objectId = ft.GetInt32(idxObjectId);
						obj = _dbaSession.DbFacade.GetObjectByObjectId(objectId);
					}

					// An id that resolves to no object drops the feature; no plain GIS item is
					// made for it.
					if (obj == null)
					{
						return;
					}

					// Every header named after the object's class receives the item. Header.Add
					// ignores a name it already holds, so the same object identified through two
					// layers shows once.
					foreach (TreeHeaderViewModel node in _intrasisObjects)
					{
						if (node.Name.Equals(obj.Class.Name))
						{
							TreeItemViewModel subNode = new TreeItemViewModel(obj, layer, ft, _browseObjectCommand);
							subNode.PropertyChanged += Node_PropertyChanged;
							node.Add(subNode);
							foundInHeader = true;
						}
					}

					if (!foundInHeader)
					{
						TreeItemViewModel subNode = new TreeItemViewModel(obj, layer, ft, _browseObjectCommand);
						TreeHeaderViewModel newItem = new TreeHeaderViewModel();
						newItem.PropertyChanged += Node_PropertyChanged;
						subNode.PropertyChanged += Node_PropertyChanged;

						newItem.Name = subNode.Class;
						newItem.Add(subNode);

						_intrasisObjects.Add(newItem);
					}
				}
				else
				{
					// Existing headers are matched by the feature's ClassName. A new header takes
					// its name from the item's Class, which for this constructor is the layer
					// name.
					foreach (TreeHeaderViewModel node in _gisObjects)
					{
						if (node.Name != null && node.Name.Equals(ft.ClassName))
						{
							TreeItemViewModel subNode = new TreeItemViewModel(layer, ft, _browseObjectCommand);
							subNode.PropertyChanged += Node_PropertyChanged;
							node.Add(subNode);
							return;
						}
					}

					TreeItemViewModel subNode2 = new TreeItemViewModel(layer, ft, _browseObjectCommand);
					TreeHeaderViewModel newItem2 = new TreeHeaderViewModel();
					newItem2.PropertyChanged += Node_PropertyChanged;
					subNode2.PropertyChanged += Node_PropertyChanged;

					newItem2.Name = subNode2.Class;
					newItem2.Add(subNode2);

					_gisObjects.Add(newItem2);
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
			}
		}

		/// <summary>
		/// When there is exactly one database object and no GIS features, it sets DialogResult,
		/// flashes at once and browses that object. Otherwise it picks the tree to show and marks
		/// the shapes to flash after load.
		/// </summary>
		public void AddFeaturesDone()
		{
			if (_intrasisObjects.Count == 1 && _intrasisObjects[0].Items.Count == 1 && _gisObjects.Count == 0)
			{
				DialogResult = true;
				FlashShapesInList();
				// The object is fetched again through _dbSession by its ObjectId, not taken from
				// the tree item.
				IObject obj = _dbSession.DbFacade.Get<IObject>(_intrasisObjects[0].Items[0].Object.ObjectId);
				_browseObjectCommand.Execute(obj);
			}
			else
			{
				if (_intrasisObjects.Any())
				{
					SelectedIdentifyType = IdentifyType.IntrasisObjects;
					OnPropertyChanged(IdentifiedObjectsProperty);
				}
				else
				{
					SelectedIdentifyType = IdentifyType.GisObjects;
					PopulateGisObjects();
				}
				OnPropertyChanged(IdentifiedFeaturesProperty);
				_flashOnWindowLoad = true;
			}
		}

		/// <summary>
		/// Adds every scene table row whose Oid is in objectIds as a database object. Rows without
		/// an object are dropped. Passing clearIntrasisObjects replaces earlier results instead of
		/// adding to them.
		/// </summary>
		public void SetSceneFeatures(SceneLayer sceneLayer, List<int> objectIds, bool clearIntrasisObjects = false)
		{
			if (clearIntrasisObjects)
			{
				_intrasisObjects.Clear();
			}

			foreach (TableRow tRow in sceneLayer.SceneTable.Rows.UnwrappedItems.Where(tRow => objectIds.Contains(tRow.Oid)))
			{
				AddSceneRow(sceneLayer, tRow, true);
			}
			if (_intrasisObjects.Any())
			{
				SelectedIdentifyType = IdentifyType.IntrasisObjects;
			}
			else
			{
				SelectedIdentifyType = IdentifyType.GisObjects;
				PopulateGisObjects();
			}
			OnPropertyChanged(IdentifiedFeaturesProperty);
		}

		/// <summary>
		/// Only the database branch exists; when isIntrasisLayer is false the row is ignored.
		/// </summary>
		private void AddSceneRow(SceneLayer sceneLayer, TableRow row, bool isIntrasisLayer)
		{
			if (isIntrasisLayer)
			{
				bool foundInHeader = false;
				IObject obj = row.ZentafenObject;

				if (obj == null)
				{
					return;
				}
				foreach (TreeHeaderViewModel node in _intrasisObjects)
				{
					if (node.Name.Equals(obj.Class.Name))
					{
						// Scene items carry a row but no Feature, so selecting one neither fills
						// the attribute grid nor flashes on the map.
						TreeItemViewModel subNode = new TreeItemViewModel(obj, row, _browseObjectCommand);
						subNode.PropertyChanged += Node_PropertyChanged;
						node.Add(subNode);
						foundInHeader = true;
					}
				}

				if (!foundInHeader)
				{
					TreeItemViewModel subNode = new TreeItemViewModel(obj, row, _browseObjectCommand);
					TreeHeaderViewModel newItem = new TreeHeaderViewModel();
					newItem.PropertyChanged += Node_PropertyChanged;
					subNode.PropertyChanged += Node_PropertyChanged;

					newItem.Name = subNode.Class;
					newItem.Add(subNode);

					_intrasisObjects.Add(newItem);
				}
			}
		}

		/// <summary>
		/// The list is copied because BgWorker_DoWork clears _flashShapes right after queuing this
		/// flash. The captured dispatcher puts the map call on the window's thread even when called
		/// from the worker.
		/// </summary>
		private void FlashShapesInList()
		{
			List<Geometry> shapes = new List<Geometry>(_flashShapes);
			Dispatcher dispatcher = _dispatcher ?? Dispatcher.CurrentDispatcher;
			dispatcher.BeginInvoke(() => { MapUtils.FlashInMap(_mapControl, shapes); }, DispatcherPriority.Send);
		}

		/// <summary>
		/// IdentifiedObjects then returns the fresh collection, but no change notification is
		/// raised here.
		/// </summary>
		public void Clear()
		{
			GisObjectProperties?.Clear();
			GisObjectProperties = [];
			_intrasisObjects = [];
			_gisObjects.Clear();
		}

		private void IntrasisObjectsAction(object param)
		{
			PopulateIntrasisObjects();
		}

		private void GisObjectsAction(object param)
		{
			PopulateGisObjects();
		}

		private void PopulateIntrasisObjects()
		{
			IsSelectable = true;
			ShowGisProperties = false;
			SelectedIdentifyType = IdentifyType.IntrasisObjects;
			OnPropertyChanged(IdentifiedFeaturesProperty);
		}

		/// <summary>
		/// Selecting the first item of the first header goes through Node_PropertyChanged, which
		/// fills the attribute grid and flashes that feature. Each header is created holding one
		/// item, so Items[0] exists.
		/// </summary>
		private void PopulateGisObjects()
		{
			IsSelectable = false;
			ShowGisProperties = _gisObjects.Count > 0;
			if (IdentifiedObjects != null && IdentifiedObjects.Any())
			{
				IdentifiedObjects[0].Items[0].IsSelected = true;
			}
			OnPropertyChanged(IdentifiedFeaturesProperty);
		}

		/// <summary>
		/// Builds a list with the selected object first, then each distinct object from the current
		/// tree. Example: A selected in a tree holding A and B gives [A, B] and executes with the
		/// list; if only A is present, A alone is passed.
		/// </summary>
		private void BrowseAction(object param)
		{
			try
			{
				if (_selectedTreeItem != null)
				{
					if (_browseObjectCommand != null)
					{
						IObject current = _selectedTreeItem.Object;
						IList<IObject> objects = [current];

						foreach (TreeHeaderViewModel topItem in IdentifiedObjects)
						{
							foreach (TreeItemViewModel treeItem in topItem.Items)
							{
								if (!objects.Contains(treeItem.Object))
								{
									objects.Add(treeItem.Object);
								}
							}
						}

						if (objects.Count == 1)
						{
							_browseObjectCommand.Execute(current);
						}
						else if (objects.Count > 1)
						{
							_browseObjectCommand.Execute(objects);
						}
					}
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
			}
		}

		/// <summary>
		/// Handles IsSelected changes from items and headers. Deselection events and re-selecting
		/// the current item are ignored. A header's event has no item sender, so selecting a header
		/// clears the selection. Clearing the old item's IsSelected raises this handler again, and
		/// the first early return stops it.
		/// </summary>
		private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == TreeItemViewModel.IsSelectedProperty)
			{
				TreeItemViewModel newSelected = null;
				if (sender is TreeItemViewModel item)
				{
					newSelected = item;
					if (!newSelected.IsSelected || newSelected == _selectedTreeItem)
					{
						return;
					}
				}
				if (SelectedTreeItem != null)
				{
					SelectedTreeItem.IsSelected = false;
				}
				SelectedTreeItem = newSelected;
				CommandManager.InvalidateRequerySuggested();
				// Items from map layers carry a Feature even when they are database objects; their
				// grid is filled but stays hidden unless ShowGisProperties is on.
				if (_selectedTreeItem is { Feature: not null })
				{
					PopulateGisObjectProperties();
				}
			}
		}

		/// <summary>
		/// The first row is "FID" with the feature index; each field follows by its alias, with a
		/// null value shown as an empty string.
		/// </summary>
		private void PopulateGisObjectProperties()
		{
			List<IdentifyAttributeItemViewModel> items = [];
			items.Add(new IdentifyAttributeItemViewModel("FID", _selectedTreeItem.Feature.Index.ToString()));
			for (int i = 0; i < _selectedTreeItem.Feature.NumFields; i++)
			{
				Field curField = _selectedTreeItem.Feature.GetField(i);
				items.Add(new IdentifyAttributeItemViewModel(curField.Alias, _selectedTreeItem.Feature.GetValue(i)?.ToString() ?? ""));
			}

			GisObjectProperties = items;
		}

		private void FlashSelectedTreeItem()
		{
			// The feature's geometry is preferred; a raster item without a feature flashes its
			// image extents turned into a shape.
			if (_selectedTreeItem == null || (_selectedTreeItem.Feature == null && _selectedTreeItem.Image == null))
			{
				return;
			}

			Geometry geom = null;
			if (SelectedTreeItem.Feature != null)
			{
				geom = SelectedTreeItem.Feature.Geometry;
			}
			else if (SelectedTreeItem.Image != null)
			{
				geom = SelectedTreeItem.Image.Extents.ToShape().ToGeometry();
			}

			if (geom == null)
			{
				return;
			}

			MapUtils.FlashInMap(_mapControl, [geom]);
		}

		/******************************************************************************
		 * Event implementations region
		 ******************************************************************************/

		internal void Loaded(object sender, RoutedEventArgs e, Dispatcher dispatcher)
		{
			// Stored for FlashShapesInList, which needs the window's dispatcher when called from
			// the background worker.
			_dispatcher = dispatcher;
		}

		internal void Unloaded(object sender, RoutedEventArgs e)
		{
			_intrasisIdentifyTool?.DialogClosed();
		}

		internal void DoAnyDelayedFlash()
		{
			// Does nothing unless AddFeaturesDone left the flag set.
			if (_flashOnWindowLoad)
			{
				_bgWorker = new BackgroundWorker();
				_bgWorker.DoWork += BgWorker_DoWork;
				_bgWorker.RunWorkerCompleted += BgWorker_RunWorkerCompleted;
				_bgWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Runs on a worker thread; the flash itself is queued to the dispatcher. Resetting the
		/// flag makes a second call do nothing.
		/// </summary>
		private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			FlashShapesInList();
			_flashShapes.Clear();
			_flashOnWindowLoad = false;
		}

		private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			_bgWorker = null;
		}

	}

	/// <summary>
	/// Leaf of the identify trees, made from a map database object, a plain map feature, a scene
	/// feature, or a scene database object. Only the plain-feature constructor binds the shared
	/// browse command directly to its menu; the others browse their own Object.
	/// </summary>
	public class TreeItemViewModel:BaseViewModel
	{
		public static string IsExpandedProperty => "IsExpanded";

		public static string IsSelectedProperty => "IsSelected";

		bool _isExpanded;
		bool _isSelected;
		readonly ICommand _browseObjectCommand;

		public TreeItemViewModel(IObject obj, ILayer layer, IFeature ft, ICommand browseObjectCommand)
		{
			Name = obj.DisplayName();
			Class = obj.Class.Name;
			Object = obj;
			Layer = layer;
			Feature = ft;

			// A raster layer supplies the image whose extents FlashSelectedTreeItem flashes when
			// there is no feature.
			if (layer is IRasterLayer rasterLayer)
			{
				Image = rasterLayer.Image;
			}
			_browseObjectCommand = browseObjectCommand;
			List<MenuItem> contextMenu = [new MenuItemCommand(Strings.Browse, new RelayCommand(BrowseAction))];
			ContextMenu = contextMenu;
		}

		public TreeItemViewModel(ILayer layer, IFeature ft, ICommand browseObjectCommand)
		{
			Layer = layer;
			Feature = ft;

			// Example: feature index 7 that is selected is named "7  Selected: True"; unselected
			// it is just "7".
			Name = ft.Selected ? $"{ft.Index}  Selected: {ft.Selected}" : ft.Index.ToString();
			Class = layer.Name;
			List<MenuItem> contextMenu = [new MenuItemCommand(Strings.Browse, browseObjectCommand)];
			ContextMenu = contextMenu;
		}

		public TreeItemViewModel(SceneLayer sceneLayer, IFeature ft, TableRow row, ICommand browseObjectCommand)
		{
			Name = ft.Selected ? $"{ft.Index}  Selected: {ft.Selected}" : ft.Index.ToString();
			Class = "";
			// Object stays null here, so this item's Browse menu passes null to the browse
			// command.
			Object = null;
			Feature = ft;
			SceneLayer = sceneLayer;
			Row = row;
			_browseObjectCommand = browseObjectCommand;
			List<MenuItem> contextMenu = [new MenuItemCommand(Strings.Browse, new RelayCommand(BrowseAction))];
			ContextMenu = contextMenu;
		}

		public TreeItemViewModel(IObject obj, TableRow row, ICommand browseObjectCommand)
		{
			Name = obj.DisplayName();
			Class = obj.Class.Name;
			Object = obj;
			Row = row;
			_browseObjectCommand = browseObjectCommand;
			List<MenuItem> contextMenu = [new MenuItemCommand(Strings.Browse, new RelayCommand(BrowseAction))];
			ContextMenu = contextMenu;
		}

		public string Name { get; set; }

		public string Class { get; }

		public IObject Object { get; }

		public IFeature Feature { get; }

		public MapWinGIS.IImage Image { get; }

		public ILayer Layer { get; }

		public SceneLayer SceneLayer { get; }

		public TableRow Row { get; }

		public ObservableCollection<KeyValuePair<string, string>> Properties { get; set; }

		public List<MenuItem> ContextMenu { get; }

		public bool IsExpanded
		{
			get => _isExpanded;
			set
			{
				if (_isExpanded == value)
				{
					return;
				}
				_isExpanded = value;
				OnPropertyChanged(IsExpandedProperty);
			}
		}

		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				if (_isSelected == value)
				{
					return;
				}
				_isSelected = value;
				OnPropertyChanged(IsSelectedProperty);
			}
		}

		private void BrowseAction(object param)
		{
			_browseObjectCommand.Execute(Object);
		}
	}

	/// <summary>
	/// Group node in the identify trees; it starts expanded and holds items with distinct names.
	/// </summary>
	public class TreeHeaderViewModel : BaseViewModel
	{
		public static string IsExpandedProperty => "IsExpanded";

		public static string IsSelectedProperty => "IsSelected";

		readonly HashSet<string> _hsSubItemNames;
		bool _isExpanded;
		bool _isSelected;

		public TreeHeaderViewModel()
		{
			Items = [];
			_hsSubItemNames = [];

			IsExpanded = true;
		}

		public string Name { get; set; }

		public ObservableCollection<TreeItemViewModel> Items { get; set; }

		public bool IsExpanded
		{
			get => _isExpanded;
			set
			{
				if (_isExpanded == value)
				{
					return;
				}
				_isExpanded = value;
				OnPropertyChanged(IsExpandedProperty);
			}
		}

		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				if (_isSelected == value)
				{
					return;
				}
				_isSelected = value;
				OnPropertyChanged(IsSelectedProperty);
			}
		}

		/// <summary>
		/// Duplicates are decided by Name at the time of adding. Example: adding two items named
		/// "12" keeps only the first, and renaming an item later is not re-checked.
		/// </summary>
		public void Add(TreeItemViewModel item)
		{
			if (!_hsSubItemNames.Contains(item.Name))
			{
				Items.Add(item);
			}

			_hsSubItemNames.Add(item.Name);
		}
	}

	/// <summary>
	/// One field/value row in the attribute grid, filled by PopulateGisObjectProperties.
	/// </summary>
	public class IdentifyAttributeItemViewModel: BaseViewModel
	{
		public IdentifyAttributeItemViewModel(string field, string value)
		{
			Field = field;
			Value = value;
		}

		public string Field { get; }

		public string Value { get; }
	}
}
