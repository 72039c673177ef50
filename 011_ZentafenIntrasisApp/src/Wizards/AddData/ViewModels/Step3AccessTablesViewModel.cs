/*
 * Shows the tables of an Access database file as a checkable tree and turns the checked nodes into
 * a text list of paths. The constructor builds the tree at once: one database root with a node for
 * each table, each wired to Node_PropertyChanged. That handler pushes a check down to the children
 * and recomputes IsComplete from GetSelectedNodes after every check change. GetLayersInformation
 * uses the same selection, keeping only the node types that match the requested input data type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Zentafen.Import.Utils;
using Zentafen.Imaging;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels;

public class Step3AccessTablesViewModel : WizardStepBaseViewModel
{
    private ObservableCollection<GdbLayerTreeItemViewModel> _treeItems;

    public Step3AccessTablesViewModel(string path, AddDataTargetType targetType) :
        base(Strings.Add, Strings.AddTable)
    {
        // The collection must exist before PopulateTreeView, which adds the root to TreeItems.
        _treeItems = [];
        Title = Strings.AddTable;
        PopulateTreeView(path);
        Source = path;
    }

    public static string TreeItemsProperty => "TreeItems";

    public ObservableCollection<GdbLayerTreeItemViewModel> TreeItems
    {
        get => _treeItems;
        set
        {
            _treeItems = value;
            OnPropertyChanged(TreeItemsProperty);
        }
    }

    public string Source { get; private set; }

    public List<GdbLayerTreeItemViewModel> GetSelectedNodes()
    {
        var nodes = new List<GdbLayerTreeItemViewModel>();

        foreach (var item in _treeItems)
        {
            // Each root's SelectedChildNodes result is appended. The constructor adds a single
            // root, so this is normally that root's selection.
            nodes.AddRange(item.SelectedChildNodes(true));
        }

        return nodes;
    }

    /// <summary>
    /// Any failure is logged and swallowed. If listing the tables throws, the tree keeps only the
    /// root node that was already added.
    /// </summary>
    private void PopulateTreeView(string path)
    {
        try
        {
            var ve = new GdbLayerTreeItemViewModel(path, GdbLayerTreeItemNodeType.AccessDatabaseNode,
                ImageCacheMgr.GetImage("Database"), false, null);
            ve.PropertyChanged += Node_PropertyChanged;
            ve.IsExpanded = true;
            TreeItems.Add(ve);

            var list = TableIO.AccdbListTables(path);
            foreach (var tblName in list)
            {
                // Each table node gets the root as its parent and is wired to the same handler as
                // the root.
                var te = new GdbLayerTreeItemViewModel(tblName, GdbLayerTreeItemNodeType.TableNode,
                    ImageCacheMgr.GetImage("Table"), parent: ve);
                te.PropertyChanged += Node_PropertyChanged;
            }
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
        }
    }

    private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only IsChecked changes on tree nodes matter; all other property changes are ignored.
        if (!(sender is GdbLayerTreeItemViewModel item) || e.PropertyName != GdbLayerTreeItemViewModel.IsCheckedProperty)
        {
            return;
        }

        // Checking a node checks each child. Each child's change re-enters this handler, so the
        // check spreads through the whole subtree.
        if (item.IsChecked)
        {
            // Set all children as selected.
            foreach (var child in item.Children)
            {
                child.IsChecked = true;
            }
        }
        else
        {
            // See if any of the siblings are selected.
            if (item.Parent != null && item.Parent.NodeType == GdbLayerTreeItemNodeType.FeatureDatasetNode)
            {
                if (!item.Parent.Children.Any(n => n.IsSelected))
                {
                    item.Parent.IsChecked = false;
                }
            }
        }

        // Completeness is recomputed after every check change. With zero selected nodes the step
        // is incomplete.
        var selNodes = GetSelectedNodes();
        IsComplete = selNodes is { Count: > 0 };
    }

    /// <summary>
    /// Builds one line per selected node path. Layer keeps only feature class node types, and Table
    /// keeps only table nodes; any other input type gives an empty string. For example, two checked
    /// tables give two lines with Table and "" with Layer.
    /// </summary>
    internal string GetLayersInformation(AddDataInputDataType inputDataType)
    {
        var selNodes = GetSelectedNodes();

        var sb = new StringBuilder();
        foreach (var node in selNodes)
        {
            switch (inputDataType)
            {
                case AddDataInputDataType.Layer:
                {
                    switch (node.NodeType)
                    {
                        case GdbLayerTreeItemNodeType.FeatureClassPointNode:
                        case GdbLayerTreeItemNodeType.FeatureClassMultiPointNode:
                        case GdbLayerTreeItemNodeType.FeatureClassLineNode:
                        case GdbLayerTreeItemNodeType.FeatureClassMultiLineNode:
                        case GdbLayerTreeItemNodeType.FeatureClassPolygonNode:
                        case GdbLayerTreeItemNodeType.FeatureClassMultiPolygonNode:
                        case GdbLayerTreeItemNodeType.FeatureClassUnknownNode:
                            sb.AppendLine(node.Path);
                            break;
                    }

                    break;
                }
                case AddDataInputDataType.Table:
                {
                    if (node.NodeType == GdbLayerTreeItemNodeType.TableNode)
                    {
                        sb.AppendLine(node.Path);
                    }

                    break;
                }
            }
        }

        return sb.ToString();
    }
}
