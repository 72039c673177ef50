/*
 * Holds the dynamic-visibility settings of a feature layer (an on/off switch plus minimum and
 * maximum scale) for a layer-properties tab. The constructor copies the current values from the
 * layer through LoadInfo and then clears Dirty. Each property setter raises a change notification
 * and marks the tab Dirty. Nothing in this class writes the values back to the layer.
 */
using Zentafen.Map.Interfaces;
using Zentafen.Project;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Dialogs.LayerPropertiesTabs.ViewModels {
    public class LayerDynamicVisibilityTabViewModel : BaseViewModel {
        private readonly GisViewContent _gisViewContent;
        private readonly IFeatureLayer _featureLayer;
        private bool _dynamicVisibility;
        private double _minimumScale;
        private double _maximumScale;
        public static string DynamicVisibilityProperty => "DynamicVisibility";
        public static string MinimumScaleProperty => "MinimumScale";
        public static string MaximumScaleProperty => "MaximumScale";
        public LayerDynamicVisibilityTabViewModel(ILayer layer, GisViewContent gisViewContent) {
            _gisViewContent = gisViewContent;
            // The "as" cast gives null for a layer that is not an IFeatureLayer, and LoadInfo then
            // keeps the defaults false, 0 and 0.
            _featureLayer = layer as IFeatureLayer;
            LoadInfo();
            // LoadInfo writes the backing fields directly, so no setter runs; the reset keeps a
            // freshly opened tab unmodified.
            Dirty = false;
        }
        public bool DynamicVisibility {
            get { return _dynamicVisibility; }
            set {
                _dynamicVisibility = value;
                OnPropertyChanged(DynamicVisibilityProperty);
                // Dirty is set even when the new value equals the old one.
                Dirty = true;
            }
        }
        public double MinimumScale {
            get { return _minimumScale; }
            set {
                _minimumScale = value;
                OnPropertyChanged(MinimumScaleProperty);
                Dirty = true;
            }
        }
        public double MaximumScale {
            get { return _maximumScale; }
            set {
                _maximumScale = value;
                OnPropertyChanged(MaximumScaleProperty);
                Dirty = true;
            }
        }
        public bool Dirty { get; private set; }
        private void LoadInfo() {
            try {
                // A layer without a shapefile keeps the default values.
                if (_featureLayer?.Shapefile == null) {
                    return;
                }
                _dynamicVisibility = _featureLayer.DynamicVisibility;
                _minimumScale = _featureLayer.MinVisibleScale;
                _maximumScale = _featureLayer.MaxVisibleScale;
            }
            catch (System.Exception e) {
                Zentafen.SystemUtils.Kernel32.DebugLog(e.ToString());
            }
        }
    }
}
