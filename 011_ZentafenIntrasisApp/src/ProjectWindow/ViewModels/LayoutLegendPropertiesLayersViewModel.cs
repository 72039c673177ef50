using System.Collections.ObjectModel;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// The layers page of the legend properties: the entries shown in the legend and those only
    /// offered, moved between the two lists of the legend itself.
    /// </summary>
    public class LayoutLegendPropertiesLayersViewModel : BaseViewModel
    {
        private readonly LayoutLegendViewModel _layoutLegendVm;
        private LayerContainer _selectedAvailableLayer;
        private LayerContainer _selectedActiveLayer;

        public LayoutLegendPropertiesLayersViewModel(LayoutLegendViewModel layoutLegendVm)
        {
            _layoutLegendVm = layoutLegendVm;
        }

        /// <summary>The entries offered but not shown.</summary>
        public ObservableCollection<LayerContainer> AvailableLayers => _layoutLegendVm.AvailableLayers;

        /// <summary>The entries shown in the legend, in their order.</summary>
        public ObservableCollection<LayerContainer> FilteredActiveLayers => _layoutLegendVm.Layers;

        public LayerContainer SelectedAvailableLayer
        {
            get => _selectedAvailableLayer;
            set
            {
                _selectedAvailableLayer = value;
                OnPropertyChanged(nameof(SelectedAvailableLayer));
                OnPropertyChanged(nameof(AddLayerToActiveLayersButtonIsEnabled));
            }
        }

        public LayerContainer SelectedActiveLayer
        {
            get => _selectedActiveLayer;
            set
            {
                _selectedActiveLayer = value;
                OnPropertyChanged(nameof(SelectedActiveLayer));
                OnPropertyChanged(nameof(AddLayerToAvailableLayersButtonIsEnabled));
            }
        }

        public bool AddLayerToActiveLayersButtonIsEnabled => SelectedAvailableLayer != null;
        public bool AddLayerToAvailableLayersButtonIsEnabled => SelectedActiveLayer != null;

        /// <summary>Shows the selected offered entry in the legend, as added by hand.</summary>
        public void AddLayerToActiveLayers()
        {
            var layer = SelectedAvailableLayer;
            layer.Symbol.ManuallyAddToLegend = true;
            AvailableLayers.Remove(layer);
            FilteredActiveLayers.Add(layer);
            SelectedAvailableLayer = null;
            _layoutLegendVm.RefreshLegend(FilteredActiveLayers);
        }

        /// <summary>Takes the selected entry out of the legend and offers it again.</summary>
        public void AddLayerToAvailableLayers()
        {
            var layer = SelectedActiveLayer;
            layer.Symbol.ManuallyAddToLegend = false;
            FilteredActiveLayers.Remove(layer);
            AvailableLayers.Add(layer);
            SelectedActiveLayer = null;
            _layoutLegendVm.RefreshLegend(FilteredActiveLayers);
        }
    }
}
