/*
 * Asks a WMS server for its capabilities and turns them into a checkable tree: one service node
 * wrapping the root layer, with nested layer nodes under it that follow the capabilities' nesting.
 * Every node's PropertyChanged is wired to one handler, so the step's IsComplete tracks whether
 * anything is checked. GetLayersCommand must run before GetSelectedLayers, GetLayersInformation or
 * MakeBaseUrl have nodes or a url to work with.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIComponents.Dialogs;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    /// <summary>
    /// Wizard step that asks a WMS server (url and optional login) for its capabilities and lists
    /// the service and its layers as a tree to check.
    /// </summary>
    public class Step3WmsLayersViewModel : WizardStepBaseViewModel
    {
        private string _wmsUrl;

        public static string WmsUrlProperty => nameof(WmsUrl);

        public Step3WmsLayersViewModel()
            : base(Strings.AddLayer, Strings.AddData)
        {
            // The command stays disabled while the url is empty or only whitespace.
            GetLayersCommand = new RelayCommand(GetLayersAction, _ => !string.IsNullOrWhiteSpace(WmsUrl));
        }

        public ObservableCollection<WmsLayerTreeItemViewModel> TreeItems { get; } = new ObservableCollection<WmsLayerTreeItemViewModel>();

        public ICommand GetLayersCommand { get; }

        public string WmsUrl
        {
            get => _wmsUrl;
            set
            {
                _wmsUrl = value;
                OnPropertyChanged(WmsUrlProperty);
            }
        }

        public string User { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The checked nodes, the service node first.
        /// </summary>
        public List<WmsLayerTreeItemViewModel> GetSelectedLayers()
        {
            // AllNodes walks depth first and puts each node before its children, so for a service
            // S holding group G with layer L the order is S, G, L.
            return AllNodes(TreeItems).Where(node => node.IsChecked).ToList();
        }

        /// <summary>
        /// The base url the capabilities name for map requests, else the one of the given url.
        /// </summary>
        public string MakeBaseUrl(string baseUrl)
        {
            // A blank baseUrl from the capabilities falls back to one derived from the url the
            // user typed.
            return string.IsNullOrWhiteSpace(baseUrl) ? WmsCapabilities.ToBaseUrl(WmsUrl) : baseUrl;
        }

        /// <summary>
        /// The names of the checked nodes, one per line.
        /// </summary>
        internal string GetLayersInformation()
        {
            var sb = new StringBuilder();
            foreach (var node in GetSelectedLayers())
            {
                // The newline goes only between names, so there is no trailing newline, and no
                // checked nodes give an empty string.
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(node.Name);
            }
            return sb.ToString();
        }

        private void GetLayersAction(object param)
        {
            // Clearing the tree and the completion flag first means a failed load leaves an empty
            // tree and a step that cannot go on.
            TreeItems.Clear();
            IsComplete = false;
            // The url is passed by ref, so only this local copy can be changed by the load; WmsUrl
            // keeps the text the user typed.
            string url = WmsUrl;
            WmsCapabilities capabilities;
            using (new BusySection())
            {
                capabilities = MapUtils.LoadWmsCapabilities(ref url, User, Password);
            }
            // A failed load and capabilities without a root layer both show an error box whose
            // message is the url itself.
            if (capabilities?.Layer == null)
            {
                DialogService.Instance.ShowMessageBox(this, WmsUrl, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var serviceNode = new WmsLayerTreeItemViewModel(WmsLayerTreeItemNodeType.WmsService, capabilities.Title ?? WmsUrl, capabilities, capabilities.Layer, null);
            serviceNode.PropertyChanged += Node_PropertyChanged;
            TreeItems.Add(serviceNode);
            AddLayerNodes(capabilities.Layer.Layers, serviceNode);
        }

        private void AddLayerNodes(IEnumerable<WmsCapLayer> layers, WmsLayerTreeItemViewModel parent)
        {
            foreach (var layer in layers)
            {
                // A layer with sublayers becomes a group node. The constructor adds each node to
                // its parent's Children, so only the service node is added to TreeItems directly.
                var nodeType = layer.Layers.Count > 0 ? WmsLayerTreeItemNodeType.WmsGroupLayer : WmsLayerTreeItemNodeType.WmsLayer;
                var node = new WmsLayerTreeItemViewModel(nodeType, string.IsNullOrEmpty(layer.Title) ? layer.Name : layer.Title, null, layer, parent);
                node.PropertyChanged += Node_PropertyChanged;
                AddLayerNodes(layer.Layers, node);
            }
        }

        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The step is complete while any node is checked.
            if (e.PropertyName == WmsLayerTreeItemViewModel.IsCheckedProperty)
                IsComplete = GetSelectedLayers().Count > 0;
        }

        private static IEnumerable<WmsLayerTreeItemViewModel> AllNodes(IEnumerable<WmsLayerTreeItemViewModel> nodes)
        {
            return nodes.SelectMany(node => new[] { node }.Concat(AllNodes(node.Children)));
        }
    }
}
