/*
 * Builds one node of the edit view's table-of-contents tree as a bindable view model with a
 * display name, an icon, checked, expanded and selected state, and a collection of child nodes.
 * Four constructors cover fixed group nodes, map layers (ILayer), scene layers and scene models.
 * Each one picks a name and icon from the node type, records the parent, applies the initial
 * visibility and then asks an optional ContextMenuBuilder callback for the node's menu items.
 * Checking a node writes the new visibility to its Layer or SceneLayer. A parent can push a
 * checked state down with SetIsCheckedOnAllChildren or take its state from its children with
 * UpdateCheckedStateBasedOnChildren. The SceneLayer, SceneModel and ClassDef accessors all read
 * one untyped node-data field, which SetSceneLayer and SetSceneModel can replace after
 * construction.
 */
namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using Zentafen.Map;
    using Zentafen.Map.Entities;
    using Zentafen.Db.Common;
    using Zentafen.Imaging;
    using Zentafen.Map.Interfaces;
    using Zentafen.Project.Scene;
    using Zentafen.SystemUtils;
    using Zentafen.Translations;
    using Zentafen.UIBase;
    using Zentafen.UIBase.Menus;

    public class EditTocTreeItemViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Starts false, so setting IsChecked to false during construction returns early: it raises
        /// no notification and writes nothing to a layer.
        /// </summary>
        private bool _isChecked;
        private bool _isSelected;
        private bool _isExpanded;
        private BitmapImage _icon;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private object _nodeData;
        /// <summary>
        /// These names are passed to OnPropertyChanged and must match the property names exactly,
        /// or bindings on those properties will not refresh.
        /// </summary>
        public static string IsCheckedProperty { get { return "IsChecked"; } }
        public static string IsExpandedProperty { get { return "IsExpanded"; } }
        public static string IsSelectedProperty { get { return "IsSelected"; } }
        public static string IconProperty { get { return "Icon"; } }
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor for fixed grouping and geometry-category nodes that have no backing layer.
        /// Any node type without a case in the switch below, for example GroupLayerNode or
        /// SceneModel, throws ApplicationException, so those types must use one of the other
        /// constructors.
        /// </summary>
        public EditTocTreeItemViewModel(EditTocTreeItemNodeType nodeType, bool isVisible, EditTocTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            Children = new ObservableCollection<EditTocTreeItemViewModel>();

            Parent = parent;
            bool isBackgroundLayer = false;

            switch (nodeType)
            {
                case EditTocTreeItemNodeType.DatabaseLayersNode:
                    Name = Strings.DatabaseLayers;
                    Icon = ImageCacheMgr.GetImage("Database");
                    break;
                case EditTocTreeItemNodeType.MapLayers:
                    Name = Strings.MapLayers;
                    Icon = ImageCacheMgr.GetImage("Map");
                    break;
                case EditTocTreeItemNodeType.SceneLayers:
                    Icon = ImageCacheMgr.GetImage("Color3DCube16");
                    Name = Strings.SceneLayers;
                    break;
                case EditTocTreeItemNodeType._3DLayers:
                    Icon = ImageCacheMgr.GetImage("_3DLayers");
                    Name = Strings._3DLayers;
                    break;
                case EditTocTreeItemNodeType._3DModels:
                    Icon = ImageCacheMgr.GetImage("Color3DCube16");
                    Name = Strings._3DModels;
                    break;
                case EditTocTreeItemNodeType.HistoricGeoObjectsNode:
                case EditTocTreeItemNodeType.HistoricSceneGeoObjectsNode:
                    Name = Strings.HistoricGeoObjects;
                    Icon = ImageCacheMgr.GetImage("LayerGroupHistoric");
                    break;
                case EditTocTreeItemNodeType.ExistingGeoObjectsNode:
                case EditTocTreeItemNodeType.ExistingSceneGeoObjectsNode:
                    Name = Strings.ExistingGeoObjects;
                    Icon = ImageCacheMgr.GetImage("LayerGroupOtherGeoObjects");
                    break;
                case EditTocTreeItemNodeType.BackgroundLayersNode:
                    Name = Strings.BackgroundLayers;
                    Icon = ImageCacheMgr.GetImage("BackgroundLayers");
                    break;
                case EditTocTreeItemNodeType.ObjectsNode:
                    Name = Strings.Objects;
                    Icon = ImageCacheMgr.GetImage("ObjectsFolder");
                    // The Objects group is the only case here that starts expanded. The remaining
                    // group nodes start collapsed until the user or a caller changes IsExpanded.
                    IsExpanded = true;
                    break;
                case EditTocTreeItemNodeType.SelectionNode:
                    Name = Strings.Selection;
                    Icon = ImageCacheMgr.GetImage("SelectionsFolder");
                    break;
                case EditTocTreeItemNodeType.PointNode:
                    Icon = ImageCacheMgr.GetImage("Point");
                    Name = Strings.Point;
                    break;
                case EditTocTreeItemNodeType.MultipointNode:
                     Icon = ImageCacheMgr.GetImage("Multipoint");
                    Name = Strings.Multipoint;
                    break;
                case EditTocTreeItemNodeType.LineNode:
                    Icon = ImageCacheMgr.GetImage("Polyline");
                    Name = Strings.Line;
                    break;
                case EditTocTreeItemNodeType.PolygonNode:
                    Icon = ImageCacheMgr.GetImage("Polygon");
                    Name = Strings.Polygon;
                    break;
                case EditTocTreeItemNodeType.SquareNode:
                    Icon = ImageCacheMgr.GetImage("Square");
                    Name = Strings.Square;
                    break;
                case EditTocTreeItemNodeType.RasterNode:
                    Icon = ImageCacheMgr.GetImage("Raster");
                    Name = Strings.Raster;
                    break;
                case EditTocTreeItemNodeType.MeshNode:
                     Icon = ImageCacheMgr.GetImage("Mesh");
                    Name = Strings.SceneLayers;
                    break;
                default:
                    throw new ApplicationException("Invalid NodeType: " + nodeType.ToString());
            }

            // This checks only the direct parent, not further ancestors. A node placed directly
            // under the background layers group gets isBackgroundLayer true, and that flag is
            // passed to the context menu builder.
            if (Parent?.NodeType == EditTocTreeItemNodeType.BackgroundLayersNode)
            {
                isBackgroundLayer = true;
            }

            _nodeData = null;
            NodeType = nodeType;

            // Layer and the node data are both null here, so this assignment only stores the flag
            // and raises the notification; it reaches no layer.
            IsChecked = isVisible;

            if (contextMenuBuilder != null)
            {
                // The builder runs last so it can read the final Name, Icon and NodeType of this
                // node.
                this.ContextMenu = contextMenuBuilder(this, isBackgroundLayer);
            }
        }

        /// <summary>
        /// Constructor for nodes backed by a map layer. Layer and Parent are assigned before
        /// IsChecked, so the setter can push the initial visibility to the layer. Example: when
        /// isVisible is true, Layer.Visible is set to true. When isVisible is false, the setter
        /// returns early and Layer.Visible is left as it was.
        /// </summary>
        public EditTocTreeItemViewModel(EditTocTreeItemNodeType nodeType, ILayer layer, string name, bool isVisible, EditTocTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            Children = new ObservableCollection<EditTocTreeItemViewModel>();

            NodeType = nodeType;
            Layer = layer;
            Parent = parent;

            bool isBackgroundLayer = false;

            IsChecked = isVisible;

            if (nodeType == EditTocTreeItemNodeType.HistoricGeoObjectsNode)
            {
                Icon = ImageCacheMgr.GetImage("LayerGroupHistoric");
                Name = Strings.HistoricGeoObjects;
            }
            else if (nodeType == EditTocTreeItemNodeType.PointNode)
            {
                Icon = ImageCacheMgr.GetImage("Point");
                // Searches all ancestors, not just the parent. Under the background layers group a
                // geometry node is labelled with the layer's own name; elsewhere it gets the
                // generic category label. In the background case, layer must be non-null.
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = layer.Name;
                }
                else
                {
                    Name = Strings.Point;
                }
            }
            else if (nodeType == EditTocTreeItemNodeType.MultipointNode)
            {
                Icon = ImageCacheMgr.GetImage("Multipoint");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = layer.Name;
                }
                else
                {
                    Name = Strings.Multipoint;
                }
            }
            else if (nodeType == EditTocTreeItemNodeType.LineNode)
            {
                Icon = ImageCacheMgr.GetImage("Polyline");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = layer.Name;
                }
                else
                {
                    Name = Strings.Line;
                }
            }
            else if (nodeType == EditTocTreeItemNodeType.PolygonNode)
            {
                Icon = ImageCacheMgr.GetImage("Polygon");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = layer.Name;
                }
                else
                {
                    Name = Strings.Polygon;
                }              
            }
             else if (nodeType == EditTocTreeItemNodeType.SquareNode)
            {
                Icon = ImageCacheMgr.GetImage("Square");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = layer.Name;
                }
                else
                {
                    Name = Strings.Square;
                }              
            }
            else if (nodeType == EditTocTreeItemNodeType.RasterNode)
            {
                Icon = ImageCacheMgr.GetImage("Raster");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = layer.Name;
                }
                else
                {
                    Name = Strings.Raster;
                }              
            }
            else if (nodeType == EditTocTreeItemNodeType.GroupLayerNode)
            {
                // Group, annotation, multipatch and broken-layer nodes are always treated as
                // background layers and always take the layer's name, so layer must be non-null
                // for these types.
                Icon = ImageCacheMgr.GetImage("LayerGroup16");
                isBackgroundLayer = true;

                Name = layer.Name;          
            }
            else if (nodeType == EditTocTreeItemNodeType.AnnotationNode)
            {
                Icon = ImageCacheMgr.GetImage("CADFeatureClassAnnotation16");
                isBackgroundLayer = true;

                Name = layer.Name;
            }
            else if (nodeType == EditTocTreeItemNodeType.MultiPatchNode)
            {
                Icon = ImageCacheMgr.GetImage("CADFeatureClassMultiPatch16"); 
                isBackgroundLayer = true;

                Name = layer.Name;               
            }
            else if (nodeType == EditTocTreeItemNodeType.LayerBroken)
            {
                Icon = ImageCacheMgr.GetImage("exclamation");
                isBackgroundLayer = true;

                Name = layer.Name;
            }

            // A caller-supplied name overrides whichever name the branch chose, unless that name
            // is null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(name))
                Name = name;

            if (contextMenuBuilder != null)
            {
                this.ContextMenu = contextMenuBuilder(this, isBackgroundLayer);
            }
        }

       /// <summary>
       /// Constructor for nodes backed by a scene layer. Node types outside the four geometry
       /// branches keep a null Icon and take their Name only from the name argument.
       /// </summary>
       public EditTocTreeItemViewModel(EditTocTreeItemNodeType nodeType, SceneLayer sceneLayer, string name, bool isVisible, EditTocTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
       {
                bool isBackgroundLayer = false;
            if (nodeType == EditTocTreeItemNodeType.PointNode)
            {
                Icon = ImageCacheMgr.GetImage("Point");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = sceneLayer.Name;
                }
                else
                {
                    Name = Strings.Point;
                }
            }
            else if (nodeType == EditTocTreeItemNodeType.MultipointNode)
            {
                Icon = ImageCacheMgr.GetImage("Multipoint");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name =  sceneLayer.Name;
                }
                else
                {
                    Name = Strings.Multipoint;
                }
            }
            else if (nodeType == EditTocTreeItemNodeType.LineNode)
            {
                Icon = ImageCacheMgr.GetImage("Polyline");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = sceneLayer.Name;
                }
                else
                {
                    Name = Strings.Line;
                }
            }
            else if (nodeType == EditTocTreeItemNodeType.PolygonNode)
            {
                Icon = ImageCacheMgr.GetImage("Polygon");
                if (IsInBackgroundLayerNode())
                {
                    isBackgroundLayer = true;

                    Name = sceneLayer.Name;
                }
                else
                {
                    Name = Strings.Polygon;
                }              
            }

            NodeType = nodeType;
            Children = new ObservableCollection<EditTocTreeItemViewModel>();

            if (!string.IsNullOrWhiteSpace(name))
                Name = name;

            // The node data must be stored before IsChecked is set, so that the setter sees a
            // non-null SceneLayer and applies the initial visibility to it.
            _nodeData = sceneLayer;
            Parent = parent;

            IsChecked = isVisible;

            // After the ancestor-based checks above, a direct parent that is the background layers
            // group also marks this node as a background layer.
            if (Parent?.NodeType == EditTocTreeItemNodeType.BackgroundLayersNode)
            {
                isBackgroundLayer = true;
            }

            if (contextMenuBuilder != null)
            {
                this.ContextMenu = contextMenuBuilder(this, isBackgroundLayer);
            }
        }

        /// <summary>
        /// Constructor for scene model nodes. The node data is stored before the icon is chosen,
        /// because UpdateSceneModelNodeIcon reads it. The checked state is not written to the
        /// model, because the IsChecked setter only touches Layer and SceneLayer.
        /// </summary>
        public EditTocTreeItemViewModel(SceneModel sceneModel, bool isVisible, EditTocTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            NodeType = EditTocTreeItemNodeType.SceneModel;
            Name = sceneModel.Name;
            Children = new ObservableCollection<EditTocTreeItemViewModel>();
            _nodeData = sceneModel;
            Parent = parent;
            IsChecked = isVisible;

            this.UpdateSceneModelNodeIcon();

            if (contextMenuBuilder != null)
            {
                // Scene model nodes are never passed to the menu builder as background layers.
                this.ContextMenu = contextMenuBuilder(this, false);
            }
        }
    
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Walks from the parent up to the root and returns true when any ancestor is the
        /// background layers group. It returns false when there is no parent.
        /// </summary>
        private bool IsInBackgroundLayerNode()
        {
            EditTocTreeItemViewModel testModItem = Parent;
            while (testModItem != null)
            {
                if (testModItem.NodeType == EditTocTreeItemNodeType.BackgroundLayersNode)
                {
                    return true;
                }
                testModItem = testModItem.Parent;
            }
            return false;
        }


        public EditTocTreeItemNodeType NodeType { get; }
        /// <summary>
        /// Exposes the enum as its underlying integer for consumers that compare or bind
        /// numerically.
        /// </summary>
        public int NodeTypeInt { get { return (int)NodeType; } }


        /// <summary>
        /// Besides raising the notification, a change writes the new value to whichever of Layer
        /// and SceneLayer is present. Setting the same value again does nothing at all.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;

                _isChecked = value;

                if (Layer != null)
                    Layer.Visible = _isChecked;

                if (SceneLayer != null)
                    SceneLayer.Visible = _isChecked;

                OnPropertyChanged(IsCheckedProperty);
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                    return;

                _isExpanded = value;

                OnPropertyChanged(IsExpandedProperty);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;

                OnPropertyChanged(IsSelectedProperty);
            }
        }

        /// <summary>
        /// Assigned only in the constructors; it cannot change afterwards.
        /// </summary>
        public string Name { get; }

        public BitmapImage Icon
        {
            get
            {
                return _icon;
            }
            // Unlike the other setters, this raises a notification even when the same image is
            // assigned again.
            private set
            {
                _icon = value;
                OnPropertyChanged(IconProperty);
            }
        }

        public ILayer Layer { get; }
        public Project.Scene.SceneLayer SceneLayer
        {
            get
            {
                return this._nodeData as Project.Scene.SceneLayer;
            }
        }
        public Project.Scene.SceneModel SceneModel
        {
            get
            {
                return this._nodeData as Project.Scene.SceneModel;
            }
        }
        public ObservableCollection<EditTocTreeItemViewModel> Children { get; }

        public EditTocTreeItemViewModel Parent { get; }
        public List<MenuItem> ContextMenu { get; }

        /// <summary>
        /// Returns non-null only when the stored node data implements IClassDef; otherwise it
        /// returns null.
        /// </summary>
        public IClassDef ClassDef
        {
            get
            {
                return this._nodeData as IClassDef;
            }
        }

        /// <summary>
        /// True only while UpdateCheckedStateBasedOnChildren is setting IsChecked. Property-changed
        /// handlers can read it to tell a change derived from children apart from one made directly
        /// on this node.
        /// </summary>
        internal bool IsCheckedEventFromChild { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Recurses depth-first through every descendant, setting each one's IsChecked so that each
        /// writes visibility to its own layer. This node's own IsChecked is left unchanged.
        /// </summary>
        public void SetIsCheckedOnAllChildren(bool isChecked)
        {
            foreach (var child in Children)
            {
                child.IsChecked = isChecked;
                child.SetIsCheckedOnAllChildren(isChecked);
            }
        }

        /// <summary>
        /// Replaces the node data without updating the icon or applying the current IsChecked value
        /// to the new layer.
        /// </summary>
        internal void SetSceneLayer(SceneLayer sceneLayer)
        {
            this._nodeData = sceneLayer;
        }

        /// <summary>
        /// Replaces the node data and then refreshes the icon to match the new model's style.
        /// </summary>
        internal void SetSceneModel(SceneModel sceneModel)
        {
            this._nodeData = sceneModel;

            this.UpdateSceneModelNodeIcon();
        }

        /// <summary>
        /// Does nothing when the node data is not a SceneModel. Each known ModelStyle maps to its
        /// own cached image.
        /// </summary>
        internal void UpdateSceneModelNodeIcon()
        {
            if (this.SceneModel == null)
            {
                return;
            }

            switch (this.SceneModel.ModelStyle)
            {
                case ModelStyle.PointCloud:
                    this.Icon = ImageCacheMgr.GetImage("PointCloud");
                    break;
                case ModelStyle.Mesh:
                    this.Icon = ImageCacheMgr.GetImage("Mesh");
                    break;
                case ModelStyle.ColorMesh:
                    this.Icon = ImageCacheMgr.GetImage("ColorMesh");
                    break;
                case ModelStyle.TexturedMesh:
                    this.Icon = ImageCacheMgr.GetImage("TexturedMesh");
                    break;
                default:
                    this.Icon = this.Icon;
                    break;
            }
        }

        /// <summary>
        /// Update state of IsChecked property
        /// 
        /// IsChecked can be used as a children manager meaning the state of its checked status can depend on checked status of its children
        /// </summary>
        internal void UpdateCheckedStateBasedOnChildren()
        {
            this.IsCheckedEventFromChild = true;
            // True when at least one child is checked, and false when none are or when there are
            // no children. Example: with children checked, unchecked and unchecked, the parent
            // becomes checked.
            IsChecked = Children.Any(n=> n.IsChecked);
            this.IsCheckedEventFromChild = false;
        }

        #endregion Methods

        #region Delegates

        /// <summary>
        /// Receives the node being built and whether it counts as a background layer. The returned
        /// list becomes the node's ContextMenu, which stays null when no builder is passed.
        /// </summary>
        public delegate List<MenuItem> ContextMenuBuilder(EditTocTreeItemViewModel sender, bool isBackgroundLayer);

        #endregion Delegates
    }
}
