/*
 * Opens a GeoPackage or GDB path through MapWinGIS's OGR data source and builds a tree of its
 * layers for a wizard step. The tree has one root node for the data source. The constructor sets
 * the step's title and whether tables are allowed, then fills the tree. Every node made here
 * routes its IsChecked changes to Node_PropertyChanged. That handler cascades or clears checks and
 * recomputes IsComplete from GetSelectedNodes. GetLayersInformation and GetNodeByPath read the
 * finished tree afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using MapWinGIS;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.UIBase.Components;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Map.Interfaces;
using Zentafen.Translations;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    public class Step3GdbLayersViewModel : WizardStepBaseViewModel
    {
        /// <summary>
        /// The base header reads RepairDataSource whenever layerToRepair is non-null, even if
        /// repairMode is false. In repair mode the title names layerToRepair, else bgLayerNode,
        /// else nothing.
        /// </summary>
        public Step3GdbLayersViewModel(string path, IDbSession dbSession, AddDataTargetType targetType, bool repairMode, ILayer layerToRepair, MapLayerTreeItemViewModel bgLayerNode, bool forLayer = true)
            : base(Strings.Add, layerToRepair != null ? Strings.RepairDataSource : Strings.AddData)
        {
            _dbSession = dbSession;
            _repairMode = repairMode;
            _ignoreIsCheckedChange = false;
            // Must exist before PopulateTreeView, which adds the root node to it.
            _treeItems = new ObservableCollection<GdbLayerTreeItemViewModel>();
            if (repairMode)
                Title = string.Format(Strings.RepairDataSourceForLayer_0, layerToRepair != null ? layerToRepair.Name : bgLayerNode != null ? bgLayerNode.Name : string.Empty);
            else
                Title = forLayer ? Strings.AddLayer : Strings.AddTable;
            AllowTables = targetType == AddDataTargetType.GisView;
            // The suffix test is case-sensitive, so a path ending in ".GPKG" is treated as Gdb.
            var sourceType = path.EndsWith(".gpkg") ? SourceType.Gpkg : SourceType.Gdb;
            PopulateTreeView(sourceType, path);
            // Source is assigned even when opening failed and the tree stayed empty.
            Source = path;
        }

        public static string TreeItemsProperty { get { return "TreeItems"; } }

        ObservableCollection<GdbLayerTreeItemViewModel> _treeItems;
        public ObservableCollection<GdbLayerTreeItemViewModel> TreeItems { get { return _treeItems; } set { _treeItems = value; OnPropertyChanged(TreeItemsProperty); } }

        public string Source { get; private set; }
        public bool AllowTables { get; private set; }

        readonly IDbSession _dbSession;
        readonly bool _repairMode;
        /// <summary>
        /// Only consulted when a node becomes checked. It is raised while repair mode unchecks
        /// other branches, so checks made during that sweep are not handled again.
        /// </summary>
        bool _ignoreIsCheckedChange;

        /// <summary>
        /// Collects SelectedChildNodes(true) from each root. The result is never null and is empty
        /// when nothing is selected.
        /// </summary>
        public List<GdbLayerTreeItemViewModel> GetSelectedNodes()
        {
            var selectedNodes = new List<GdbLayerTreeItemViewModel>();
            foreach (var item in _treeItems)
            {
                selectedNodes.AddRange(item.SelectedChildNodes(true));
            }
            return selectedNodes;
        }

        void PopulateTreeView(SourceType sourceType, string path)
        {
            IOgrDatasource gdb = null;
            try
            {
                gdb = new OgrDatasourceClass();
                // On failure the error is shown and the tree stays empty. The finally block still
                // closes the source.
                if (!gdb.Open(path))
                {
                    DialogService.Instance.ShowMessageBox(this, "Failed to open GDB " + path + " error: " + gdb.GdalLastErrorMsg, "open Gdb error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                var rootNode = new GdbLayerTreeItemViewModel(gdb, path, false, null, null);//Root is anything in the GDB which is valid like a FDS or ShapeFile!
                rootNode.PropertyChanged += Node_PropertyChanged;
                rootNode.IsExpanded = true;
                _treeItems.Add(rootNode);
                // Layer nodes are not added to _treeItems. They only receive rootNode as their
                // parent.
                int layerCount = gdb.LayerCount;
                for (int i = 0; i < layerCount; i++)
                {
                    var lyr = gdb.GetLayer(i, false);
                    // Layers with SHP_NULLSHAPE geometry are skipped regardless of AllowTables.
                    if (lyr.ShapeType == ShpfileType.SHP_NULLSHAPE)
                        continue;
                    var node = new GdbLayerTreeItemViewModel(lyr, sourceType, false, rootNode, null);
                    node.PropertyChanged += Node_PropertyChanged;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the tree keeps whatever nodes were built
                // before the failure.
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                if (gdb != null)
                {
                    // Closed on every path once construction ends, including after an exception.
                    gdb.Close();
                }
            }
        }

        void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GdbLayerTreeItemViewModel.IsCheckedProperty)
            {
                var currentNode = sender as GdbLayerTreeItemViewModel;
                if (currentNode != null)
                {
                    if (currentNode.IsChecked)
                    {
                        if (_ignoreIsCheckedChange)
                            return;
                        if(_repairMode)
                        {
                            try
                            {
                                _ignoreIsCheckedChange = true;
                                // Unchecks every other direct child of the root, along with its
                                // selected descendants. The current node and its own parent are
                                // spared, which leaves a single branch selected in repair mode.
                                foreach (var node in _treeItems[0].Children.Where(node => currentNode != node && currentNode.Parent != node))
                                {
                                    var nodeList = node.SelectedChildNodes(false);
                                    foreach (var checkNodes in nodeList)
                                    {
                                        checkNodes.IsChecked = false;
                                    }
                                    node.IsChecked = false;
                                }
                            }
                            finally
                            {
                                _ignoreIsCheckedChange = false;
                            }
                        }
                        else
                        {
                            // Checks only the direct children. Deeper levels are reached only if
                            // those children's own change events come back here.
                            foreach (var childNode in currentNode.Children)
                            {
                                childNode.IsChecked = true;
                            }
                        }
                    }
                    else
                    {
                        // Unchecking a child inside a feature dataset unchecks the dataset too,
                        // once no sibling reports IsSelected.
                        if (currentNode.Parent != null && currentNode.Parent.NodeType == GdbLayerTreeItemNodeType.FeatureDatasetNode)
                        {
                            if (!currentNode.Parent.Children.Any(n => n.IsSelected))
                                currentNode.Parent.IsChecked = false;
                        }
                    }
                    // Runs after every check change except the early return above.
                    var nodes = GetSelectedNodes();
                    IsComplete = nodes != null && nodes.Count > 0;
                }
            }
        }

        /// <summary>
        /// Joins selected node paths one per line with no trailing newline. For paths "a" and "b"
        /// it returns "a", a newline, then "b". It returns an empty string when nothing is
        /// selected.
        /// </summary>
        internal string GetLayersInformation()
        {
            var nodes = GetSelectedNodes();
            var sb = new StringBuilder();
            foreach (var node in nodes)
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(node.Path);
            }
            return sb.ToString();
        }

        internal GdbLayerTreeItemViewModel GetNodeByPath(string path)
        {
            // Searches only below the first root and takes the first exact path match. It returns
            // null when none matches.
            return TreeItems[0].GetSubNodes().FirstOrDefault(n => n.Path == path);
        }
    }
}
