using System.Collections.ObjectModel;
using Zentafen.Map.Utils;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    /// <summary>
    /// A node of the layer tree of a WMS service: the service node holds the capabilities, the
    /// layer nodes their capability layer. A node made with a parent adds itself to its children.
    /// </summary>
    public class WmsLayerTreeItemViewModel : BaseViewModel
    {
        private bool _isChecked;

        public static string IsCheckedProperty => nameof(IsChecked);

        public WmsLayerTreeItemViewModel(WmsLayerTreeItemNodeType nodeType, string name, WmsCapabilities wmsCapabilities, WmsCapLayer layer, WmsLayerTreeItemViewModel parent)
        {
            NodeType = nodeType;
            Name = name;
            WmsCapabilities = wmsCapabilities;
            Layer = layer;
            Parent = parent;
            parent?.Children.Add(this);
        }

        public WmsLayerTreeItemNodeType NodeType { get; }

        public string Name { get; }

        public WmsCapabilities WmsCapabilities { get; }

        public WmsCapLayer Layer { get; }

        public WmsLayerTreeItemViewModel Parent { get; }

        public ObservableCollection<WmsLayerTreeItemViewModel> Children { get; } = new ObservableCollection<WmsLayerTreeItemViewModel>();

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

        public bool IsExpanded { get; set; } = true;
    }
}
