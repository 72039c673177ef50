/*
 * Wraps a tree node in the edit view, built from one of several payloads: a stored object, a
 * session, a feature layer, a geo-object or its historic version, a coordinate, an import file or
 * an imported coded object. Each constructor stores the payload in NodeData and then runs Init, or
 * repeats its steps inline. Init picks the icon and display name from the node type, builds the
 * context menu and creates the node's error list. Later, the Update methods swap the payload and
 * refresh the icon and name. Name is mostly rebuilt from the current payload by GetName, and error
 * levels are combined up the tree from the children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Import.FileImport;
using Zentafen.Imaging;
using Zentafen.Map.Interfaces;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;
using NetTopologySuite.Geometries;
using Zentafen.Db.Common.DAO;
using Zentafen.Db.Common.Interfaces;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    public class EditObjectTreeItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Property names passed to OnPropertyChanged; each must match the real property name
        /// exactly, or bound views will not refresh.
        /// </summary>
        public static string IsCheckedProperty { get { return "IsChecked"; } }
        public static string IsExpandedProperty { get { return "IsExpanded"; } }
        public static string IsSelectedProperty { get { return "IsSelected"; } }
        public static string ImportErrorLevelProperty { get { return "ImportErrorLevel"; } }
        public static string ErrorMessageProperty { get { return "ErrorMessage"; } }
        public static string NameProperty { get { return "Name"; } }
        public static string IconProperty { get { return "Icon"; } }

        #region Constructors

        /// <summary>
        /// The node becomes a SessionNode when the object's class id equals the import-file meta
        /// id, and an ObjectNode otherwise. NodeData and _sysDefs are assigned before Init because
        /// Init reads Object and _sysDefs to build the name.
        /// </summary>
        public EditObjectTreeItemViewModel(ISysDefs sysDefs, IObject obj, EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder, bool displayErrors = false, bool isEditable = true)
        {
            DisplayErrors = displayErrors;
            IsEditable = isEditable;
            NodeData = obj;
            EditObjectTreeItemNodeType nodeType = EditObjectTreeItemNodeType.ObjectNode;
            if (obj.ClassId == sysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId))
                nodeType = EditObjectTreeItemNodeType.SessionNode;
            _sysDefs = sysDefs;
            Init(nodeType, parent, contextMenuBuilder);
        }

        /// <summary>
        /// DisplayErrors and IsEditable are not set here, so a feature-layer node keeps both at
        /// false. Init chooses the icon from the layer's shapefile type through GeoObjectType.
        /// </summary>
        public EditObjectTreeItemViewModel(ISysDefs sysDefs, IFeatureLayer featureLayer, EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            NodeData = featureLayer;
            _sysDefs = sysDefs;
            Init(EditObjectTreeItemNodeType.FeatureLayerNode, featureLayer.Name, parent, contextMenuBuilder);
        }

        /// <summary>
        /// The geometry type from the object's meta picks the node type before Init runs. An
        /// unsupported type throws before any children, icon or menu exist.
        /// </summary>
        public EditObjectTreeItemViewModel(ISysDefs sysDefs, IGeoObject geoObject, Geometry geometry, EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder, bool displayErrors = false, bool isEditable = true)
        {
            DisplayErrors = displayErrors;
            IsEditable = isEditable;
            NodeData = geoObject;
            Geometry = geometry;
            EditObjectTreeItemNodeType nodeType;
            switch (geoObject.Meta.GeoObjectType)
            {
                case GeoObjectType.Point: nodeType = EditObjectTreeItemNodeType.PointNode; break;
                case GeoObjectType.Multipoint: nodeType = EditObjectTreeItemNodeType.MultipointNode; break;
                case GeoObjectType.Polyline: nodeType = EditObjectTreeItemNodeType.LineNode; break;
                case GeoObjectType.Polygon: nodeType = EditObjectTreeItemNodeType.PolygonNode; break;
                case GeoObjectType.Raster: nodeType = EditObjectTreeItemNodeType.RasterNode; break;
                case GeoObjectType.Square: nodeType = EditObjectTreeItemNodeType.SquareNode; break;
                default: throw new ApplicationException($"Unsupported GeoObjectType: {geoObject.Meta.GeoObjectType}");
            }
            _sysDefs = sysDefs;
            Init(nodeType, parent, contextMenuBuilder);
        }

        /// <summary>
        /// Does the work of Init inline, because no ISysDefs is supplied and _sysDefs stays null.
        /// The type comes from the passed definition, not from the object. Each name gets the
        /// History prefix. GetName returns this stored name for these node types only when NodeData
        /// is not also an IGeoObject.
        /// </summary>
        public EditObjectTreeItemViewModel(IHistoricGeoObject histGeoObject, 
            IGeoObjectDef geoObjectDef, Geometry geometry, 
            EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder, 
            bool displayErrors = false, bool isEditable = true)
        {
            DisplayErrors = displayErrors;
            IsEditable = isEditable;
            NodeData = histGeoObject;
            Geometry = geometry;
            Parent = parent;
            Children = new ObservableCollection<EditObjectTreeItemViewModel>();
            switch (geoObjectDef.GeoObjectType)
            {
                case GeoObjectType.Point:
                    NodeType = EditObjectTreeItemNodeType.PointNode;
                    Icon = ImageCacheMgr.GetImage("Point");
                    Name = $"{Strings.History} {Strings.Point}, {geoObjectDef.Definition.Name}";
                    break;
                case GeoObjectType.Multipoint:
                    NodeType = EditObjectTreeItemNodeType.MultipointNode;
                    Icon = ImageCacheMgr.GetImage("Multipoint");
                    Name = $"{Strings.History} {Strings.Multipoint}, {geoObjectDef.Definition.Name}";
                    break;
                case GeoObjectType.Polyline:
                    NodeType = EditObjectTreeItemNodeType.LineNode;
                    Icon = ImageCacheMgr.GetImage("Polyline");
                    Name = $"{Strings.History} {Strings.Polyline}, {geoObjectDef.Definition.Name}";
                    break;
                case GeoObjectType.Polygon:
                    NodeType = EditObjectTreeItemNodeType.PolygonNode;
                    Icon = ImageCacheMgr.GetImage("Polygon");
                    Name = $"{Strings.History} {Strings.Polygon}, {geoObjectDef.Definition.Name}";
                    break;
                case GeoObjectType.Raster:
                    NodeType = EditObjectTreeItemNodeType.RasterNode;
                    Icon = ImageCacheMgr.GetImage("Raster");
                    Name = $"{Strings.History} {Strings.Raster}, {geoObjectDef.Definition.Name}";
                    break;
                case GeoObjectType.Square:
                    NodeType = EditObjectTreeItemNodeType.SquareNode;
                    Icon = ImageCacheMgr.GetImage("Square");
                    Name = $"{Strings.History} {Strings.Square}, {geoObjectDef.Definition.Name}";
                    break;
                default: throw new ApplicationException($"Unsupported GeoObjectType: {geoObjectDef.GeoObjectType}");
            }

            // The builder runs after NodeType, Icon and Name are set, so it sees a fully described
            // node.
            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
            _importErrors = new ImportErrorList();
        }

        /// <summary>
        /// Name is set before Init, and Init does not overwrite it for CoordinateNode. North shows
        /// Y and East shows X, each to three decimals. For example, X=1234.5 and Y=6789.12345 give
        /// "N 6789.123; E 1234.500; ...".
        /// </summary>
        public EditObjectTreeItemViewModel(ISysDefs sysDefs, int index, CoordinateZM coord, EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            NodeData = coord;
            Name = $"N {coord.Y:0.000}; E {coord.X:0.000}; Z {coord.Z:0.000}; M {coord.M:0.000}";
            _sysDefs = sysDefs;
            Init(EditObjectTreeItemNodeType.CoordinateNode, parent, contextMenuBuilder);
        }

        /// <summary>
        /// Generic node with no payload. NodeData stays null, and the name comes from the caller
        /// through customName.
        /// </summary>
        public EditObjectTreeItemViewModel(ISysDefs sysDefs, EditObjectTreeItemNodeType nodeType, string name, 
            EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder, 
            bool displayErrors = false, bool isEditable = true)
        {
            DisplayErrors = displayErrors;
            IsEditable = isEditable;
            _sysDefs = sysDefs;
            Init(nodeType, name, parent, contextMenuBuilder);
        }

        public EditObjectTreeItemViewModel(ISysDefs sysDefs, IImportFile file, string name, 
            EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder, 
            bool displayErrors = false, bool isEditable = true)
        {
            DisplayErrors = displayErrors;
            IsEditable = isEditable;
            NodeData = file;
            _sysDefs = sysDefs;
            Init(EditObjectTreeItemNodeType.ImportFile, name, parent, contextMenuBuilder);
        }

        /// <summary>
        /// Nodes for imported coded objects always display errors, whatever the caller wants.
        /// </summary>
        public EditObjectTreeItemViewModel(ISysDefs sysDefs, ZentafenCodedObject obj, EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder, bool isEditable = true)
        {
            DisplayErrors = true;
            IsEditable = isEditable;
            NodeData = obj;
            _sysDefs = sysDefs;
            Init(EditObjectTreeItemNodeType.ImportObject, parent, contextMenuBuilder);
        }

        #endregion

        #region Public Declarations

        /// <summary>
        /// Called once per node at the end of construction, with the new node as argument. The
        /// returned list is kept as ContextMenu.
        /// </summary>
        public delegate List<MenuItem> ContextMenuBuilder(EditObjectTreeItemViewModel sender);

        #endregion

        #region Public Properties

        public EditObjectTreeItemNodeType NodeType { get; private set; }

        /// <summary>
        /// Integer form of NodeType, used by the range checks in GeoObjectType and
        /// UpdateNodeObject.
        /// </summary>
        public int NodeTypeInt { get { return (int)NodeType; } }

        public bool IsEditable { get; set; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // The equality guard raises a change only on a real transition, so setting the
                // same value again does not trigger a refresh of the bound view.
                if (_isExpanded == value) return;
                _isExpanded = value;
                OnPropertyChanged(IsExpandedProperty); 
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }

        /// <summary>
        /// Combines levels recursively. The result is the highest of this node's own errors and
        /// every child's combined level, compared by enum order. A node with an empty list and no
        /// children returns whatever HighestErrorLevel reports for an empty list.
        /// </summary>
        public ImportErrorLevel ImportErrorLevel
        {
            get
            {
                var errorLevel = _importErrors.HighestErrorLevel;
                foreach (var child in Children)
                {
                    if (child.ImportErrorLevel > errorLevel)
                        errorLevel = child.ImportErrorLevel;
                }
                return errorLevel;
            }
        }

        public string ErrorMessage { get { return _importErrors.BundledErrorMessage; } }
        public bool DisplayErrors { get; }

        /// <summary>
        /// The getter ignores _name for most node types and rebuilds the text from the current
        /// payload through GetName. The setter always stores the value and raises a change, even
        /// when the value has not changed.
        /// </summary>
        public string Name
        {
            get => GetName();
            private set
            {
                _name = value;
                OnPropertyChanged(NameProperty);
            }
        }

        public BitmapImage Icon
        {
            get => _icon;
            private set
            {
                // Compares references, so a different BitmapImage instance counts as a change even
                // if it shows the same picture.
                if (_icon == value) return;
                _icon = value;
                OnPropertyChanged(IconProperty);
            }
        }

        public ObservableCollection<EditObjectTreeItemViewModel> Children { get; private set; }

        public EditObjectTreeItemViewModel Parent { get; private set; }

        public List<MenuItem> ContextMenu { get; private set; }

        /// <summary>
        /// The payload whose runtime type depends on the constructor used. The typed properties
        /// below cast it with "as", so a property gives null when the payload is some other kind.
        /// </summary>
        public object NodeData { get; private set; }

        public IObject Object { get { return NodeData as IObject; } }

        public IGeoObject GeoObject { get { return NodeData as IGeoObject; } }

        public IHistoricGeoObject HistoricGeoObject { get { return NodeData as IHistoricGeoObject; } }

        public IFeatureLayer FeatureLayer { get { return NodeData as IFeatureLayer; } }

        public CoordinateZM Coordinate { get { return NodeData as CoordinateZM; } }

        public Geometry Geometry { get; private set; }

        public DocumentImportFile DocumentImportFile { get { return NodeData as DocumentImportFile; } }

        public IRasterImportFile RasterImportFile { get { return NodeData as IRasterImportFile; } }

        public ZentafenCodedObject ImportObject { get { return NodeData as ZentafenCodedObject; } }

        /// <summary>
        /// Feature-layer nodes map their shapefile type. Other nodes report a geometry type only
        /// when the integer node type is between 3 and 7 inclusive and the payload is an
        /// IGeoObject. Otherwise the result is NotSet.
        /// </summary>
        public GeoObjectType GeoObjectType
        {
            get
            {
                if (FeatureLayer == null)
                {
                    if (NodeTypeInt < 3 || NodeTypeInt > 7)
                        return GeoObjectType.NotSet;
                    if (GeoObject == null)
                        return GeoObjectType.NotSet;
                    return GeoObject.Meta.GeoObjectType;
                }
                return FeatureLayer.Shapefile.ShapefileType.ToGeoObjectType();
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// These backing fields are hidden in the debugger, so only the public properties appear
        /// when inspecting a node.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _name;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isSelected;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isExpanded;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private BitmapImage _icon;
        /// <summary>
        /// Read by Init and GetName to recognise session sub-classes. It stays null for nodes built
        /// from a historic geo-object.
        /// </summary>
        private readonly ISysDefs _sysDefs;

        /// <summary>
        /// Created at the end of Init, or by the historic constructor. AddImportError, ClearErrors,
        /// ErrorMessage and ImportErrorLevel all depend on it.
        /// </summary>
        ImportErrorList _importErrors;

        #endregion

        #region Public Methods

        /// <summary>
        /// Inserts before the first child that wraps a historic geo-object, so historic entries
        /// stay after the others. With children [A, B, H1, H2], the new node goes to index 2; with
        /// no historic child it is appended. Parent is not set by this method.
        /// </summary>
        public void SortedInsertChildNode(EditObjectTreeItemViewModel node)
        {
            for (var i = 0; i < Children.Count; i++)
            {
                if (Children[i].HistoricGeoObject != null)
                {
                    Children.Insert(i, node);
                    return;
                }
            }
            Children.Add(node);
        }

        public void AddImportError(ImportError error)
        {
            // A duplicate, as judged by HasError, is dropped silently without raising any
            // notification.
            if (_importErrors.HasError(error))
                return;            
            _importErrors.Add(error);
            // Raises changes only on this node; the combined level of each ancestor is recomputed
            // only when that ancestor is read again.
            OnPropertyChanged(ErrorMessageProperty);
            OnPropertyChanged(ImportErrorLevelProperty);
        }

        public void ClearErrors()
        {
            _importErrors.Clear();
            OnPropertyChanged(ErrorMessageProperty);
            OnPropertyChanged(ImportErrorLevelProperty);
        }

        /// <summary>
        /// Replaces the payload and refreshes icon and name. A coded object without a class gets
        /// colour 0 for its icon.
        /// </summary>
        public void UpdateImportObjectNode(ZentafenCodedObject importObj)
        {
            NodeData = importObj;
            Icon = ImageCacheMgr.GetObjectColorImage(importObj.Class?.ObjectDef.Color ?? 0, ImgUtils.ObjectColorImageType.TreeView);
            Name = importObj.DisplayName();
        }

        public void UpdateNodeObject(IObject obj)
        {
            // Accepts only a newer instance of the same object: the current payload must be an
            // IObject with the same ObjectId, otherwise ArgumentException is thrown. No change
            // notification is raised.
            if (Object == null || Object.ObjectId != obj.ObjectId)
                throw new ArgumentException("The object is not an updated instance of the same object!");
            NodeData = obj;
        }

        public void UpdateNodeObject(IGeoObject geoObject)
        {
            // Checks only that this node's type falls in the geometry range 3–7, not that the new
            // geo-object matches the old one.
            if (NodeTypeInt < 3 || NodeTypeInt > 7)
                throw new ArgumentException("The object is not an updated instance of the same object!");
            NodeData = geoObject;
        }

        public void UpdateGeoObjectNode(IGeoObject geoObj)
        {
            // NodeData is assigned first, so the switch reads the new geo-object's meta. The
            // written _name is a type-plus-definition form. While GeoObject is non-null, however,
            // the getter returns the definition-plus-symbol form from GetName.
            NodeData = geoObj;
            Geometry = geoObj.Geometry;
            switch (GeoObject.Meta.GeoObjectType)
            {
                case GeoObjectType.Point:
                    NodeType = EditObjectTreeItemNodeType.PointNode;
                    Icon = ImageCacheMgr.GetImage("Point");
                    Name = Strings.Point + ", " + GeoObject.Meta.Definition.Name;
                    break;
                case GeoObjectType.Multipoint:
                    NodeType = EditObjectTreeItemNodeType.MultipointNode;
                    Icon = ImageCacheMgr.GetImage("Multipoint");
                    Name = Strings.Multipoint + ", " + GeoObject.Meta.Definition.Name;
                    break;
                case GeoObjectType.Polyline:
                    NodeType = EditObjectTreeItemNodeType.LineNode;
                    Icon = ImageCacheMgr.GetImage("Polyline");
                    Name = Strings.Polyline + ", " + GeoObject.Meta.Definition.Name;
                    break;
                case GeoObjectType.Polygon:
                    NodeType = EditObjectTreeItemNodeType.PolygonNode;
                    Icon = ImageCacheMgr.GetImage("Polygon");
                    Name = Strings.Polygon + ", " + GeoObject.Meta.Definition.Name;
                    break;
                case GeoObjectType.Raster:
                    NodeType = EditObjectTreeItemNodeType.RasterNode;
                    Icon = ImageCacheMgr.GetImage("Raster");
                    Name = Strings.Raster + ", " + GeoObject.Meta.Definition.Name;
                    break;
                case GeoObjectType.Square:
                    NodeType = EditObjectTreeItemNodeType.SquareNode;
                    Icon = ImageCacheMgr.GetImage("Square");
                    Name = Strings.Square + ", " + GeoObject.Meta.Definition.Name;
                    break;
                default: throw new ApplicationException($"Unsupported GeoObjectType: {GeoObject.Meta.GeoObjectType}");
            }
            OnPropertyChanged(NameProperty);
        }

        /// <summary>
        /// Checks this node first and then walks up through Parent. It returns null when neither
        /// this node nor any ancestor has the requested type.
        /// </summary>
        public EditObjectTreeItemViewModel FindParentNodeOfType(EditObjectTreeItemNodeType nodeType)
        {
            if (NodeType == nodeType)
                return this;
            return Parent?.FindParentNodeOfType(nodeType);
        }

        #endregion

        #region Private Methods

        private void Init(EditObjectTreeItemNodeType nodeType, EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            // Nodes without a caller-supplied name pass an empty string. The switch in the next
            // overload either ignores it or replaces it with a derived name.
            Init(nodeType, string.Empty, parent, contextMenuBuilder);
        }

        private void Init(EditObjectTreeItemNodeType nodeType, string customName, EditObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            // A new, empty child collection is made here, so Init must run only during
            // construction or it would drop existing children.
            Children = new ObservableCollection<EditObjectTreeItemViewModel>();
            Parent = parent;
            NodeType = nodeType;
            switch (nodeType)
            {
                case EditObjectTreeItemNodeType.SessionNode:
                    Icon = ImageCacheMgr.GetImage("PageWhite");
                    // A session whose object has no sub-class, or has the session sub-class, gets
                    // the Session prefix; any other sub-class shows the bare object name. GetName
                    // applies the same rule.
                    if (Object.SubClass == null || Object.SubClassId == _sysDefs.GetMetaId(SystemDefinitions.SubClassSessionMetaId))
                        Name = Strings.Session + " " + Object.Name;                    
                    else
                        Name = Object.Name;
                    break;
                case EditObjectTreeItemNodeType.ObjectNode:
                    // Unlike ImportObject below, this reads Object.Class without a null check, so
                    // an object node needs a class.
                    Icon = ImageCacheMgr.GetObjectColorImage(Object.Class.ObjectDef.Color, ImgUtils.ObjectColorImageType.TreeView);
                    Name = Object.DisplayName();
                    break;
                case EditObjectTreeItemNodeType.PointNode:
                    Icon = ImageCacheMgr.GetImage("Point");
                    // Every geometry node is named "definition, symbol", with Strings.NotSet when
                    // the object has no symbol. The same form is repeated in GetName.
                    Name = GeoObject.Meta.Definition.Name + ", " + (GeoObject.Symbol != null ? GeoObject.Symbol.Definition.Name : Strings.NotSet);
                    break;
                case EditObjectTreeItemNodeType.MultipointNode:
                    Icon = ImageCacheMgr.GetImage("Multipoint");
                    Name = GeoObject.Meta.Definition.Name + ", " + (GeoObject.Symbol != null ? GeoObject.Symbol.Definition.Name : Strings.NotSet);
                    break;
                case EditObjectTreeItemNodeType.LineNode:
                    Icon = ImageCacheMgr.GetImage("Polyline");
                    Name = GeoObject.Meta.Definition.Name + ", " + (GeoObject.Symbol != null ? GeoObject.Symbol.Definition.Name : Strings.NotSet);
                    break;
                case EditObjectTreeItemNodeType.PolygonNode:
                    Icon = ImageCacheMgr.GetImage("Polygon");
                    Name = GeoObject.Meta.Definition.Name + ", " + (GeoObject.Symbol != null ? GeoObject.Symbol.Definition.Name : Strings.NotSet);
                    break;
                case EditObjectTreeItemNodeType.SquareNode:
                    Icon = ImageCacheMgr.GetImage("Square");
                    Name = GeoObject.Meta.Definition.Name + ", " + (GeoObject.Symbol != null ? GeoObject.Symbol.Definition.Name : Strings.NotSet);
                    break;
                case EditObjectTreeItemNodeType.RasterNode:
                    Icon = ImageCacheMgr.GetImage("Raster");
                    Name = GeoObject.Meta.Definition.Name + ", " + (GeoObject.Symbol != null ? GeoObject.Symbol.Definition.Name : Strings.NotSet);
                    break;
                // No name is assigned here; the coordinate text set by the constructor is kept.
                case EditObjectTreeItemNodeType.CoordinateNode:
                    Icon = ImageCacheMgr.GetImage("Point");
                    break;
                case EditObjectTreeItemNodeType.ImportFileObject:
                    Icon = ImageCacheMgr.GetImage("PageWhite");
                    Name = customName;
                    break;
                case EditObjectTreeItemNodeType.ImportFile:
                    Icon = ImageCacheMgr.GetImage("PageWhite");
                    Name = customName;
                    break;
                case EditObjectTreeItemNodeType.ImportRaster:
                    Icon = ImageCacheMgr.GetImage("Raster");
                    Name = customName;
                    break;
                case EditObjectTreeItemNodeType.FeatureLayerNode:
                    // GeoObjectType reads FeatureLayer, which is already set because NodeData is
                    // assigned before Init. Shapefile types that map to neither points,
                    // multipoints, lines nor polygons get the "Error" icon.
                    if (GeoObjectType == GeoObjectType.Point)
                        Icon = ImageCacheMgr.GetImage("Point");
                    else if (GeoObjectType == GeoObjectType.Multipoint)
                        Icon = ImageCacheMgr.GetImage("Multipoint");
                    else if (GeoObjectType == GeoObjectType.Polyline)
                        Icon = ImageCacheMgr.GetImage("Polyline");
                    else if (GeoObjectType == GeoObjectType.Polygon)
                        Icon = ImageCacheMgr.GetImage("Polygon");
                    else
                        Icon = ImageCacheMgr.GetImage("Error");
                    Name = customName;
                    break;
                case EditObjectTreeItemNodeType.ImportObject:
                    // A coded object without a class falls back to colour 0.
                    var objCol = ImportObject.Class?.ObjectDef.Color ?? 0;
                    Icon = ImageCacheMgr.GetObjectColorImage(objCol, ImgUtils.ObjectColorImageType.TreeView);
                    Name = ImportObject.DisplayName();
                    break;
            }
            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
            // The error list is created last, so errors cannot be recorded during construction.
            _importErrors = new ImportErrorList();
        }

        internal void InsertGeoObjectNode(EditObjectTreeItemViewModel geoObjectNode)
        {
            // Finds the first child that is not a geo-object and inserts before it, keeping
            // geo-object nodes grouped at the front. With [G1, G2, O1], the index is 2. When no
            // such child exists, including an empty list, the index stays 0 and the node goes
            // first.
            var insertIndex = 0;
            for (var i = 0; i < Children.Count; i++)
            {
                if (Children[i].GeoObject == null)
                {
                    insertIndex = i;
                    break;
                }
            }
            Children.Insert(insertIndex, geoObjectNode);
            // Re-parents the inserted node so that FindParentNodeOfType from it walks up through
            // this node.
            geoObjectNode.Parent = this;
        }

        internal void UpdateIntrasisSession(ZentafenSession iSession)
        {
            // Allowed only on session nodes; any other type throws ApplicationException.
            if (NodeType != EditObjectTreeItemNodeType.SessionNode)
                throw new ApplicationException("UpdateIntrasisSession() called on node not of type SessionNode!");            
            NodeData = iSession.SessionObject;
            // The setter stores the prefixed form and raises a change, but the getter still
            // applies the sub-class rule through GetName.
            Name = Strings.Session + " " + Object.Name;
        }

        /// <summary>
        /// Builds the displayed name from the current payload for object, session, geometry and
        /// import-object nodes, so edits to those payloads show up after a change notification.
        /// Coordinate, file, feature-layer and unknown types return the stored _name.
        /// </summary>
        internal string GetName()
        {
            switch (NodeType)
            {
                case EditObjectTreeItemNodeType.SessionNode:
                    if (Object.SubClass == null || Object.SubClassId == _sysDefs.GetMetaId(SystemDefinitions.SubClassSessionMetaId))
                        return Strings.Session + " " + Object.Name;
                    else
                        return Object.Name;
                case EditObjectTreeItemNodeType.ObjectNode:
                    return Object.DisplayName();
                case EditObjectTreeItemNodeType.PointNode:
                case EditObjectTreeItemNodeType.MultipointNode:
                case EditObjectTreeItemNodeType.LineNode:
                case EditObjectTreeItemNodeType.PolygonNode:
                case EditObjectTreeItemNodeType.SquareNode:
                case EditObjectTreeItemNodeType.RasterNode:
                    // Geometry-typed nodes whose payload is not an IGeoObject fall back to the
                    // stored name.
                    if (GeoObject == null)
                        return _name;
                    return GeoObject.Meta.Definition.Name + ", " + (GeoObject.Symbol != null ? GeoObject.Symbol.Definition.Name : Strings.NotSet);
                case EditObjectTreeItemNodeType.CoordinateNode:
                    return _name;
                case EditObjectTreeItemNodeType.ImportFileObject:
                case EditObjectTreeItemNodeType.ImportFile:
                case EditObjectTreeItemNodeType.FeatureLayerNode:
                    return _name;
                case EditObjectTreeItemNodeType.ImportObject:
                    return ImportObject.DisplayName();
            }
            return _name;
        }

        /// <summary>
        /// Raises only the notification, so views call GetName again after the payload has been
        /// changed in place.
        /// </summary>
        internal void UpdateName()
        {
            OnPropertyChanged(NameProperty);
        }

        internal void UpdateSymbolByClassDef(IClassDef classDef)
        {
            // Changes only the icon colour from the given class definition. The name and payload
            // stay as they are.
            Icon = ImageCacheMgr.GetObjectColorImage(classDef.ObjectDef.Color, ImgUtils.ObjectColorImageType.TreeView);
        }

        #endregion

    }
}
