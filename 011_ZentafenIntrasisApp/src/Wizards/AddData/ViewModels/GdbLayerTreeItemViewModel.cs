using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using MapWinGIS;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    /// <summary>
    /// A node of the layer tree of a geodatabase, GeoPackage or Access database. A node made with a
    /// parent adds itself to the parent's children. Paths of child nodes have the form
    /// "container|name".
    /// </summary>
    public class GdbLayerTreeItemViewModel : BaseViewModel
    {
        private bool _isChecked;
        private bool _isExpanded;

        public static string IsCheckedProperty => nameof(IsChecked);

        public static string IsExpandedProperty => nameof(IsExpanded);

        /// <summary>
        /// The root node of an open datasource: the .gdb folder or .gpkg file.
        /// </summary>
        public GdbLayerTreeItemViewModel(IOgrDatasource gdb, string path, bool isChecked, GdbLayerTreeItemViewModel parent, ImageSource image)
            : this(System.IO.Path.GetFileName(path), GdbLayerTreeItemNodeType.GdbDatabaseNode, image, isChecked, parent)
        {
            Path = path;
            SourceType = path.EndsWith(".gpkg") ? SourceType.GPKG : SourceType.Gdb;
        }

        /// <summary>
        /// A vector layer of a datasource; its node type follows the layer's shape type.
        /// </summary>
        public GdbLayerTreeItemViewModel(IOgrLayer layer, SourceType sourceType, bool isChecked, GdbLayerTreeItemViewModel parent, ImageSource image)
            : this(layer.Name, GetNodeType(layer.ShapeType), image, isChecked, parent)
        {
            SourceType = sourceType;
        }

        public GdbLayerTreeItemViewModel(string name, GdbLayerTreeItemNodeType nodeType, ImageSource image, bool isChecked = false, GdbLayerTreeItemViewModel parent = null)
        {
            Name = name;
            NodeType = nodeType;
            Image = image;
            _isChecked = isChecked;
            Parent = parent;
            Path = parent == null ? name : parent.Path + "|" + name;
            SourceType = parent?.SourceType ?? SourceType.Gdb;
            parent?.Children.Add(this);
        }

        public string Name { get; }

        public string Path { get; }

        public GdbLayerTreeItemNodeType NodeType { get; }

        public int NodeTypeInt => (int)NodeType;

        public SourceType SourceType { get; }

        public ImageSource Image { get; }

        public GdbLayerTreeItemViewModel Parent { get; }

        public ObservableCollection<GdbLayerTreeItemViewModel> Children { get; } = new ObservableCollection<GdbLayerTreeItemViewModel>();

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                OnPropertyChanged(IsCheckedProperty);
            }
        }

        /// <summary>
        /// Whether the node is chosen for adding; the same as its check mark.
        /// </summary>
        public bool IsSelected => IsChecked;

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged(IsExpandedProperty);
            }
        }

        /// <summary>
        /// The checked children; recursive gives the checked nodes at the ends of all branches
        /// below this one instead.
        /// </summary>
        public List<GdbLayerTreeItemViewModel> SelectedChildNodes(bool recursive)
        {
            var nodes = new List<GdbLayerTreeItemViewModel>();
            foreach (var child in Children)
            {
                if (child.IsChecked && (!recursive || child.Children.Count == 0))
                    nodes.Add(child);
                if (recursive)
                    nodes.AddRange(child.SelectedChildNodes(true));
            }
            return nodes;
        }

        /// <summary>
        /// Every node below this one.
        /// </summary>
        public IEnumerable<GdbLayerTreeItemViewModel> GetSubNodes()
        {
            return Children.SelectMany(child => new[] { child }.Concat(child.GetSubNodes()));
        }

        private static GdbLayerTreeItemNodeType GetNodeType(ShpfileType shapeType)
        {
            switch (shapeType)
            {
                case ShpfileType.SHP_POINT:
                case ShpfileType.SHP_POINTZ:
                case ShpfileType.SHP_POINTM:
                    return GdbLayerTreeItemNodeType.PointNode;
                case ShpfileType.SHP_MULTIPOINT:
                case ShpfileType.SHP_MULTIPOINTZ:
                case ShpfileType.SHP_MULTIPOINTM:
                    return GdbLayerTreeItemNodeType.MultipointNode;
                case ShpfileType.SHP_POLYLINE:
                case ShpfileType.SHP_POLYLINEZ:
                case ShpfileType.SHP_POLYLINEM:
                    return GdbLayerTreeItemNodeType.LineNode;
                case ShpfileType.SHP_POLYGON:
                case ShpfileType.SHP_POLYGONZ:
                case ShpfileType.SHP_POLYGONM:
                    return GdbLayerTreeItemNodeType.PolygonNode;
                default:
                    return GdbLayerTreeItemNodeType.NotSet;
            }
        }
    }
}
