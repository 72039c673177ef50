using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Translations;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.EditView.Components;
using Zentafen.UIBase;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Input;
using System.Windows;
using System.ComponentModel;
using Zentafen.Map;
using Zentafen.UIBase.Menus;
using Zentafen.UIBase.Commands;
using Zentafen.IntrasisApp.Wizards.Import;
using Zentafen.Imaging;
using NetTopologySuite.Geometries;
using MenuItem = Zentafen.UIBase.Menus.MenuItem;


namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView
{
    /// <summary>
    /// This class represents the TOC (Table of Contents) tree view model for the import edit view.
    /// It manages the tree structure and nodes within the TOC.
    /// </summary>
    public class ImportTocTreeViewModel : BaseViewModel
    {
        private readonly IDbSession _dbSession;
        private WpfMapControl _mapControl;
        private BoundApp _boundApp;
        private ImportEditViewTocViewModel _editViewTOCViewModel;

        EditTocTreeItemViewModel _selectedTreeItem;
        private EditTocTreeItemViewModel _dbLayersNode;
        private EditTocTreeItemViewModel _existingGeoObjectsNode;
        private EditTocTreeItemViewModel _bgLayersNode;

        /// <summary>
        /// Initializes a new instance of the ImportTocTreeViewModel class.
        /// </summary>
        /// <param name="dbSession">Database session for accessing project data.</param>
        /// <param name="importEditViewTOCViewModel">The parent ImportEditViewTocViewModel.</param>
        public ImportTocTreeViewModel(IDbSession dbSession, ImportEditViewTocViewModel importEditViewTOCViewModel)
        {
            _dbSession = dbSession;
            _editViewTOCViewModel = importEditViewTOCViewModel;
            TreeItems = new ObservableCollection<EditTocTreeItemViewModel>();

            // Populate the tree with nodes and layers.
            PopulateTree();
        }

        public static string SelectedTreeItemProperty => "SelectedTreeItem";
        public static string TreeItemsProperty => "TreeItems";

        /// <summary>
        /// Gets the observable collection of TreeItems for the tree view.
        /// </summary>
        public ObservableCollection<EditTocTreeItemViewModel> TreeItems { get; }

        /// <summary>
        /// Gets the currently selected tree item.
        /// </summary>
        public EditTocTreeItemViewModel SelectedTreeItem
        {
            get { return _selectedTreeItem; }
            private set
            {
                if (ReferenceEquals(_selectedTreeItem, value))
                {
                    return;
                }
                _selectedTreeItem = value;
                OnPropertyChanged(SelectedTreeItemProperty);
            }
        }

        public bool BackgroundLayerLoaded
        {
            // True only once at least one background layer has been added; false before
            // PopulateTree has created the node.
            get { return (_bgLayersNode is object && _bgLayersNode.Children.Count > 0); }
        }


        /// <summary>
        /// Populates the tree with nodes, based on the database.
        /// </summary>
        public void PopulateTree()
        {
            // Clearing first means a repeated call rebuilds the tree instead of appending
            // duplicate root nodes.
            TreeItems.Clear();

            // Without a session the tree stays empty and the node fields keep whatever they held
            // before, which may be null for a fresh instance.
            if (_dbSession is null)
            {
                return;
            }

            // The database layers node is added before the background node, so it always sits at
            // index 0 after population.
            _dbLayersNode = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.DatabaseLayersNode, true, null, ContextMenuBuilder);
            // Every node is hooked to Node_PropertyChanged; a node added without this handler
            // would not update the selection or pass check changes down.
            _dbLayersNode.PropertyChanged += Node_PropertyChanged;
            _dbLayersNode.IsExpanded = true;
            TreeItems.Add(_dbLayersNode);

            _bgLayersNode = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.BackgroundLayersNode, true, null, ContextMenuBuilder);
            _bgLayersNode.PropertyChanged += Node_PropertyChanged;
            TreeItems.Add(_bgLayersNode);

            OnPropertyChanged(TreeItemsProperty);
        }

        /// <summary>
        /// Adds a background layer to the specified parent node or the background layers node.
        /// </summary>
        /// <param name="bgLayer">The background layer to add.</param>
        /// <param name="layer">The layer associated with the background layer.</param>
        /// <param name="ogcGeometryType">The type of OGC geometry.</param>
        /// <param name="parentNode">The optional parent node to add the layer under.</param>
        public void AddBackgroundLayer(IBackgroundLayer bgLayer, ILayer layer, OgcGeometryType? ogcGeometryType, EditTocTreeItemViewModel parentNode)
        {
            // A null parent files the layer directly under the background layers node, which must
            // already exist from PopulateTree.
            if (parentNode is null)
            {
                parentNode = _bgLayersNode;
            }
            EditTocTreeItemNodeType nodeType;

            // A null geometry type means a non-vector layer, so the node type comes from the
            // layer's runtime type instead.
            if (ogcGeometryType is null)
            {
                if (layer is Zentafen.Map.Interfaces.IRasterLayer)
                {
                    nodeType = EditTocTreeItemNodeType.RasterNode;
                }
                else if (layer is Zentafen.Map.Interfaces.IGroupLayer)
                {
                    nodeType = EditTocTreeItemNodeType.GroupLayerNode;
                }
                else
                {
                    nodeType = EditTocTreeItemNodeType.BackgroundLayerNode;
                }
            }
            else if (ogcGeometryType.Value == OgcGeometryType.Point)
            {
                nodeType = EditTocTreeItemNodeType.PointNode;
            }
            else if (ogcGeometryType.Value == OgcGeometryType.MultiPoint)
            {
                nodeType = EditTocTreeItemNodeType.MultipointNode;
            }
            else if (ogcGeometryType.Value.IsPolyline())
            {
                nodeType = EditTocTreeItemNodeType.LineNode;
            }
            else if (ogcGeometryType.Value.IsPolygon())
            {
                nodeType = EditTocTreeItemNodeType.PolygonNode;
            }
            else if (ogcGeometryType.Value == OgcGeometryType.MultiSurface)
            {
                nodeType = EditTocTreeItemNodeType.MultiPatchNode;
            }
            else
            {
                // Any geometry type not listed above, such as a geometry collection, is rejected
                // rather than shown with a default icon.
                throw new ApplicationException($"Unsupported OgcGeometryType: {ogcGeometryType}");
            }

            // The check box starts from the background layer's own visibility, unlike database
            // layers, which always start checked.
            var item = new EditTocTreeItemViewModel(nodeType, layer, null, bgLayer.Visible, parentNode, ContextMenuBuilder);
            item.PropertyChanged += Node_PropertyChanged;

            parentNode.Children.Add(item);
            OnPropertyChanged(TreeItemsProperty);

        }

        /// <summary>
        /// Adds a layer above the DB-styled layers to the TOC
        /// </summary>
        /// <param name="featureLayer">The feature layer holding the existing geo objects.</param>
        internal void AddExistingGeoObjectsLayer(IFeatureLayer featureLayer)
        {
            EditTocTreeItemNodeType nodeType;

            var geoObjectType = featureLayer.GeoObjectType;

            if (geoObjectType == GeoObjectType.Point)
            {
                nodeType = EditTocTreeItemNodeType.PointNode;
            }
            else if (geoObjectType == GeoObjectType.Multipoint)
            {
                nodeType = EditTocTreeItemNodeType.MultipointNode;
            }
            else if (geoObjectType == GeoObjectType.Polyline)
            {
                nodeType = EditTocTreeItemNodeType.LineNode;
            }
            else if (geoObjectType == GeoObjectType.Polygon)
            {
                nodeType = EditTocTreeItemNodeType.PolygonNode;
            }
            else
            {
                // Only point, multipoint, line and polygon layers can be shown as existing
                // objects; anything else throws.
                throw new ApplicationException("Unsupported GeometryType: " + geoObjectType.ToString());
            }

            // The existing objects node is created lazily on the first call and reused by later
            // calls.
            if (_existingGeoObjectsNode is null)
            {
                _existingGeoObjectsNode = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.ExistingGeoObjectsNode, true, null, ContextMenuBuilder);
                _existingGeoObjectsNode.PropertyChanged += Node_PropertyChanged;
                // Inserting at the background node's index places the existing objects between the
                // database and background nodes, e.g. with two roots it goes to index 1; without a
                // background node it is appended.
                int idx = (_bgLayersNode is object) ? TreeItems.IndexOf(_bgLayersNode) : TreeItems.Count;
                TreeItems.Insert(idx, _existingGeoObjectsNode);
            }

            var item = new EditTocTreeItemViewModel(nodeType, featureLayer, null, true, _existingGeoObjectsNode, ContextMenuBuilder);
            item.PropertyChanged += Node_PropertyChanged;

            _existingGeoObjectsNode.Children.Add(item);
            OnPropertyChanged(TreeItemsProperty);
        }

        /// <summary>
        /// Sets the map control for the import tree view.
        /// </summary>
        /// <param name="mapControl">The map control to set.</param>
        public void SetMapControl(WpfMapControl mapControl)
        {
            _mapControl = mapControl;
        }

        /// <summary>
        /// Sets the bound application for the import tree view.
        /// </summary>
        /// <param name="boundApp">The bound application to set.</param>
        public void SetBoundApp(BoundApp boundApp)
        {
            _boundApp = boundApp;
        }

        /// <summary>
        /// Adds a layer under the database layers node, typed by its geometry.
        /// </summary>
        /// <param name="layer">The layer to add.</param>
        /// <param name="geometryType">The geometry type of the layer.</param>
        /// <param name="slTreeNodeItems">The object tree items of the layer.</param>
        internal void AddToToc(ILayer layer, GeoObjectType geometryType, SortedList<int, EditObjectTreeItemViewModel> slTreeNodeItems)
        {
            // Geometry types without a case leave this null, and such layers are silently skipped.
            EditTocTreeItemViewModel? item = null;
            var layerName = layer.Name;

            switch (geometryType)
            {
                case GeoObjectType.Point:
                    item = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.PointNode, layer, layerName, true, _dbLayersNode, ContextMenuBuilder);
                    break;
                case GeoObjectType.Multipoint:
                    item = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.MultipointNode, layer, layerName, true, _dbLayersNode, ContextMenuBuilder);
                    break;
                case GeoObjectType.Polyline:
                    item = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.LineNode, layer, layerName, true, _dbLayersNode, ContextMenuBuilder);
                    break;
                case GeoObjectType.Polygon:
                    item = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.PolygonNode, layer, layerName, true, _dbLayersNode, ContextMenuBuilder);
                    break;
                case GeoObjectType.Square:
                    item = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.SquareNode, layer, layerName, true, _dbLayersNode, ContextMenuBuilder);
                    break;
                case GeoObjectType.Raster:
                    item = new EditTocTreeItemViewModel(EditTocTreeItemNodeType.RasterNode, layer, layerName, true, _dbLayersNode, ContextMenuBuilder);
                    break;
            }

            if (item is null)
            {
                return;
            }

            item.PropertyChanged += Node_PropertyChanged;
            _dbLayersNode.Children.Add(item);
            // Expanding on every add keeps newly added layers visible even if the user collapsed
            // the node.
            _dbLayersNode.IsExpanded = true;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the nodes.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Node_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // This flag is local to each call, so it is always false when the check branch tests
            // it.
            var isUpdating = false;

            if (e.PropertyName == EditTocTreeItemViewModel.IsSelectedProperty)
            {
                var node = (EditTocTreeItemViewModel)sender;
                // Deselection events and reselection of the current item are ignored, so only a
                // newly selected node changes SelectedTreeItem.
                if (!node.IsSelected || ReferenceEquals(node, _selectedTreeItem))
                {
                    return;
                }

                if (SelectedTreeItem is object)
                {
                    // Clearing the previous item's flag keeps a single selected node; the
                    // resulting event returns early because IsSelected is false.
                    SelectedTreeItem.IsSelected = false;
                }
                SelectedTreeItem = node;

                // Makes WPF re-evaluate command CanExecute.
                CommandManager.InvalidateRequerySuggested();                
            }
            else if (e.PropertyName == EditTocTreeItemViewModel.IsCheckedProperty)
            {
                if (!isUpdating)
                {
                    var checkBox = (EditTocTreeItemViewModel)sender;
                    if (checkBox is object)
                    {
                        isUpdating = true;
                        // A checked state set on a group or root node is pushed to all its
                        // children.
                        checkBox.SetIsCheckedOnAllChildren(checkBox.IsChecked);
                        isUpdating = false;
                    }

                    // The map control must be set through SetMapControl before any check box
                    // changes.
                    _mapControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Shortcut menu for the selected object
        /// </summary>
        private List<MenuItem>? ContextMenuBuilder(EditTocTreeItemViewModel? treeItem, bool isBackgroundLayer)
        {
            if(treeItem == null)
            {
                return null;
            }

            var items = new List<MenuItem>();

            switch(treeItem.NodeType)
            {
                case EditTocTreeItemNodeType.PointNode:
                case EditTocTreeItemNodeType.MultipointNode:
                case EditTocTreeItemNodeType.LineNode:
                case EditTocTreeItemNodeType.PolygonNode:
                case EditTocTreeItemNodeType.MultiPatchNode:
                case EditTocTreeItemNodeType.RasterNode:
                case EditTocTreeItemNodeType.SquareNode:
                    // The menu is built per node, and the command acts on the node passed in here.
                    items.Add(new MenuItemCommand(Strings.ZoomToLayer, ImageCacheMgr.GetImage("LayerZoomTo16"), new RelayCommand(p => ZoomToLayerAction(treeItem), p => treeItem.Layer != null)));
                    break;
                default:
                    break;
            }

            // Returning null instead of an empty list means root and group nodes get no context
            // menu.
            return items.Count == 0 ? null : items;
        }
        private void ZoomToLayerAction(object param)
        {
            // Setting the map extents to the layer's extents zooms to the whole layer; the refresh
            // redraws it.
            var item = param as EditTocTreeItemViewModel ?? SelectedTreeItem;
            _mapControl.Extents = item.Layer.Extents;
            _mapControl.Refresh();
        }
    }

}
