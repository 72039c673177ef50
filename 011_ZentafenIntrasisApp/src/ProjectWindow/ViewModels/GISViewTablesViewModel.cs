/*
 * Keeps a tree of GIS tables in step with the Tables collection of a GIS view's content: a single
 * "Tables" root node whose children each wrap one GISTable. Add turns one of many parameter kinds
 * into a GISTable and puts it into Tables. These kinds include class and subclass definitions,
 * object tree nodes, map layer nodes, objects, external tables, DataTables, AddDataInfo, wizard
 * results and ready tables. The CollectionChanged handler then creates or removes the matching
 * child node. Until SetDbSession is called, requests that need a database session are queued;
 * SetDbSession replays them, refreshes summarize tables after their base tables, and adds nodes
 * for tables not yet shown. Node IsSelected changes are routed through one handler so that only
 * one node stays selected.
 */
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.Map;
using Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;
using Zentafen.IntrasisApp.Wizards.Summation.ViewModels;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs;
using MapWinGIS;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// Docked pane view model; the constructor puts one root node into TreeItems, and the other
    /// members reach table nodes through the children of TreeItems[0].
    /// </summary>
    public class GISViewTablesViewModel : Docking.AnchorableViewModel
    {
        #region Fields
        /// <summary>
        /// Null until SetDbSession; while it is null, Add queues every parameter kind except
        /// ITable, AddDataInfo and DataTable.
        /// </summary>
        private SessionBase _dbSession;
        /// <summary>
        /// Its Tables collection drives the tree: nodes are added or removed in response to its
        /// change events, not directly by Add.
        /// </summary>
        private readonly GisViewContent _gisViewContent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<GisViewTablesTreeItemViewModel> _treeItems;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GisViewTablesTreeItemViewModel _selectedTreeItem;
        /// <summary>
        /// These three commands and AddToEditViewCommand are handed unchanged to each table node
        /// that is created.
        /// </summary>
        private readonly ICommand _openTableViewCommand;
        private readonly ICommand _exportTableCommand;
        private readonly ICommand _queryCommand;
        private readonly GISViewViewModel _gisViewViewModel;
        /// <summary>
        /// Add requests that arrived before the session was set, replayed first-in first-out by
        /// SetDbSession.
        /// </summary>
        private readonly Queue<AddToGisViewDataInfo> _toBeAddedQueue;
        #endregion
        #region Properties
        public static string TreeItemsProperty => nameof(TreeItems);

        public static string SelectedTreeItemProperty => nameof(SelectedTreeItem);

        public ICommand RenameTableCommand { get; }
        public ICommand AddToEditViewCommand { get; }
        public ICommand AllParentRelationsCommand { get; }

        public ObservableCollection<GisViewTablesTreeItemViewModel> TreeItems
        {
            get => _treeItems;
            set
            {
                _treeItems = value;
                OnPropertyChanged(TreeItemsProperty);
            }
        }

        /// <summary>
        /// Currently selected node, kept in step with the nodes' IsSelected flags by
        /// Node_PropertyChanged.
        /// </summary>
        public GisViewTablesTreeItemViewModel SelectedTreeItem
        {
            get => _selectedTreeItem;
            internal set
            {
                // Assigning the same node again raises no notification and no command requery.
                if (_selectedTreeItem == value) return;
                _selectedTreeItem = value;
                OnPropertyChanged(SelectedTreeItemProperty);
                // Makes WPF re-evaluate CanExecute, for example RenameTableCommand, which depends
                // on the selected node having a table.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public GISViewViewModel GisViewViewModel => _gisViewViewModel;
        #endregion

        #region Constructors
        public GISViewTablesViewModel(GISViewViewModel gisViewViewModel,
            ICommand openTableViewCommand,
            ICommand exportTableCommand,
            ICommand queryCommand,
            ICommand addToEditViewCommand)
            : base(Strings.Tables, null)
        {
            _gisViewContent = gisViewViewModel.GisViewContent;
            _gisViewViewModel = gisViewViewModel;
            _openTableViewCommand = openTableViewCommand;
            _exportTableCommand = exportTableCommand;
            _queryCommand = queryCommand;
            // Enabled only while the selected node carries a table.
            RenameTableCommand = new RelayCommand(RenameTableAction,
                (p) => SelectedTreeItem?.Table != null);
            AddToEditViewCommand = addToEditViewCommand;
            AllParentRelationsCommand = new RelayCommand(AllParentRelationsAction);
            _toBeAddedQueue = new Queue<AddToGisViewDataInfo>();

            // Assigned to the field, not the property, so no change notification is raised during
            // construction.
            _treeItems = new ObservableCollection<GisViewTablesTreeItemViewModel>();

            // Table node
            var node = new GisViewTablesTreeItemViewModel("Tables");
            // The root node is subscribed as well, so selecting it also takes part in the
            // single-selection handling.
            node.PropertyChanged += Node_PropertyChanged;
            _treeItems.Add(node);
            // From here on each add to or removal from Tables updates the root's children; tables
            // already in Tables at this point get nodes only in SetDbSession.
            _gisViewContent.Tables.CollectionChanged += Tables_CollectionChanged;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Sets the DB session and updates nodes to view. This function should only be called once
        /// and whenever initialization has been completed.
        /// </summary>
        /// <param name="dbSession"></param>
        internal void SetDbSession(SessionBase dbSession)
        {
            _dbSession = dbSession;
            // Now that the session is set, Add no longer requeues these items; each one ends in an
            // add to Tables, whose change event creates its node.
            while (_toBeAddedQueue.Count > 0)
            {
                var queueItem = _toBeAddedQueue.Dequeue();
                Add(queueItem);
            }

            // This is needed so that any table attached to a Summarize table refreshes
            // before the summary table (which is the dependent table)
            foreach (var table in _gisViewContent.Tables)
            {
                // The base table is found by matching TableId against the GISTable of each layer.
                // The base is refreshed first, then reassigned so the summarize table uses the
                // layer's instance, then the summarize table is refreshed and its data reloaded. A
                // summarize table with no matching layer is left as it is.
                if (table is SummarizeTable summarizeTable)
                {
                    var layer = _gisViewContent.Layers.FirstOrDefault(t => t.GISTable?.TableId == summarizeTable.BaseTable?.TableId);
                    if (layer != null)
                    {
                        layer.GISTable.RefreshTableFromSource(false);
                        summarizeTable.BaseTable = layer.GISTable;
                        summarizeTable.RefreshTableFromSource(false);
                        table.GisTableData.Table = summarizeTable.ReloadSource(false);
                    }
                }

                // Built for every table, but added only when no child already has the same
                // TableId; tables added by the replayed queue already got nodes from the change
                // handler.
                var node = new GisViewTablesTreeItemViewModel(table, _openTableViewCommand, _exportTableCommand, _queryCommand, AddToEditViewCommand, _gisViewViewModel, _dbSession);
                node.PropertyChanged += Node_PropertyChanged;

                // All returns true on an empty child list, so the first table is always added.
                if (TreeItems[0].Children.All(n => n.Table.TableId != node.Table.TableId))
                {
                    TreeItems[0].Children.Add(node);
                }
            }
        }

        /// <summary>
        /// Maps the parameter to table metadata (table type, object IDs, display name, optional
        /// GisSource) through an else-if chain in which only the first matching branch runs. It
        /// then builds a GISTable from that metadata, or takes a ready one, and adds it to Tables.
        /// </summary>
        internal void Add(AddToGisViewDataInfo dataInfo)
        {
            // Set by the branches that add their own tables to Tables, so that the single add at
            // the end is skipped.
            bool extAdded = false;
            // Every other parameter kind needs the session, for example for the root table name,
            // so it waits in the queue until SetDbSession.
            if (_dbSession == null
                && !(dataInfo.Parameter is ITable || dataInfo.Parameter is AddDataInfo || dataInfo.Parameter is DataTable))
            {
                _toBeAddedQueue.Enqueue(dataInfo);
                return;
            }
            GisSource gisSource = null;

            // The busy section covers the whole build and is disposed even when an exception is
            // thrown.
            using (new BusySection())
            {
                GISTable table = null;
                string name = string.Empty;
                List<int> intrasisObjectIDs = null;
                // Stays Root unless a branch sets another type.
                IntrasisObjectTableType gisObjectTableType = IntrasisObjectTableType.Root;
                // One cast per possible parameter kind; the order of the branches below decides
                // which wins, so a class definition is handled before any tree node check.
                var obj = dataInfo.Parameter as IObject;
                var dataTable = dataInfo.Parameter as DataTable;
                var objectNode = dataInfo.Parameter as ObjectTreeItemViewModel;
                var mapLayerNode = dataInfo.Parameter as MapLayerTreeItemViewModel;
                var paramClassDef = dataInfo.Parameter as IClassDef;

                if (paramClassDef != null)
                {
                    gisObjectTableType = IntrasisObjectTableType.Class;
                    intrasisObjectIDs = [paramClassDef.MetaId];
                    name = string.Format(Strings.Class_0, paramClassDef.Name);
                }
                else if (dataInfo.Parameter is ISubClassDef paramSubClassDef)
                {
                    gisObjectTableType = IntrasisObjectTableType.SubClass;
                    intrasisObjectIDs = [paramSubClassDef.MetaId];
                    name = string.Format(Strings.Subclass_0, paramSubClassDef.Name);
                }
                else if (objectNode != null && objectNode.NodeType == TreeItemNodeType.ClassNode)
                {
                    var sourceClass = objectNode.GetSourceClass();
                    gisObjectTableType = IntrasisObjectTableType.Class;
                    intrasisObjectIDs = [sourceClass.MetaId];
                    name = string.Format(Strings.Class_0, sourceClass.Name);
                }
                else if (objectNode != null && objectNode.NodeType == TreeItemNodeType.DatabaseNode
                    || mapLayerNode != null && mapLayerNode.NodeType == MapLayerTreeItemNodeType.DatabaseLayersNode
                    || objectNode != null && objectNode.NodeType == TreeItemNodeType.ObjectsNode)
                {
                    gisObjectTableType = IntrasisObjectTableType.Root;
                    // Root table of the current session's file; intrasisObjectIDs stays null.
                    name = string.Format(Strings.RootOf_0, _dbSession.IdfFile.Name);
                }
                else if (objectNode != null && objectNode.NodeType == TreeItemNodeType.GroupNode)
                {
                    // A group node that maps to a subclass becomes a subclass table; otherwise it
                    // becomes a group table listing object IDs.
                    var sourceSubClass = objectNode.GetSourceSubClass();
                    if (sourceSubClass != null)
                    {
                        gisObjectTableType = IntrasisObjectTableType.SubClass;
                        intrasisObjectIDs = [sourceSubClass.MetaId];
                        name = string.Format(Strings.Subclass_0, sourceSubClass.Name);
                    }
                    else
                    {
                        gisObjectTableType = IntrasisObjectTableType.Group;
                        name = string.Format(Strings.Group_0, objectNode.Name);
                        // The class of the nearest ancestor that is not a group becomes the
                        // source, when one exists.
                        paramClassDef = objectNode.GetParentNodeNotOfType(TreeItemNodeType.GroupNode)?.GetSourceClass();
                        if (paramClassDef != null)
                        {
                            gisSource = new GisSource(paramClassDef);
                        }
                        intrasisObjectIDs = [];
                        // Collects IDs one level into nested groups: a group holding object 5 and
                        // a subgroup with objects 7 and 8 gives [5, 7, 8]; deeper levels are not
                        // read.
                        foreach (ObjectTreeItemViewModel child in objectNode.Children)
                        {
                            if (child.NodeType == TreeItemNodeType.GroupNode)
                            {
                                intrasisObjectIDs.AddRange(child.Children.Select(item => item.NodeDataId));
                            }
                            else
                            {
                                intrasisObjectIDs.Add(child.NodeDataId);
                            }
                        }
                    }
                }
                else if (objectNode != null && objectNode.NodeType == TreeItemNodeType.SelectionNode)
                {
                    gisObjectTableType = IntrasisObjectTableType.Selection;
                    name = Strings.Selection;
                    // Picks a free name: "Selection" first, then "Selection 2", then
                    // UtilFunctions.IncrementEndNumber on each further clash with an existing node
                    // name.
                    while (TableNameExists(name))
                    {
                        name = name == Strings.Selection ? Strings.Selection + " 2" : UtilFunctions.IncrementEndNumber(name);
                    }
                    intrasisObjectIDs = objectNode.Children.Select(item => item.NodeDataId).ToList();
                    var sourceObjects = objectNode.Children.Select(item => item.GetSourceObject()).ToList();
                    // Objects without a subclass are left out of this count, so one distinct
                    // subclass among the rest gives a subclass source taken from the first object
                    // that has one. If no object has a subclass, a single shared class gives a
                    // class source instead. Both need at least one child node.
                    if (sourceObjects.Where(item => item.SubClassId.HasValue).Select(item => item.SubClassId).Distinct().Count() == 1)
                    {
                        gisObjectTableType = IntrasisObjectTableType.SubClass;
                        gisSource = new GisSource(sourceObjects.First(item => item.SubClassId.HasValue).SubClass);
                    }
                    else if (sourceObjects.Select(item => item.ClassId).Distinct().Count() == 1)
                    {
                        gisObjectTableType = IntrasisObjectTableType.Class;
                        gisSource = new GisSource(sourceObjects[0].Class);
                    }
                }
                else if (objectNode != null && objectNode.NodeType == TreeItemNodeType.ObjectNode)
                {
                    // The node's source object replaces obj, so the name and ID come from the
                    // object behind the node.
                    obj = objectNode.GetSourceObject();
                    gisObjectTableType = IntrasisObjectTableType.Object;
                    name = string.Format(Strings.Object_0, obj.DisplayName());
                    intrasisObjectIDs = [obj.PublicId];
                }
                else if (mapLayerNode != null)
                {
                    // The class comes from the layer node's parent, not from the layer node
                    // itself.
                    ClassDef layerClassDef = mapLayerNode.Parent.ClassDef;
                    gisObjectTableType = IntrasisObjectTableType.Class;
                    intrasisObjectIDs = [layerClassDef.MetaId];
                    name = string.Format(Strings.Class_0, layerClassDef.Name);
                }
                else if (obj != null)
                {
                    gisObjectTableType = IntrasisObjectTableType.Object;
                    name = string.Format(Strings.Object_0, obj.DisplayName());
                    intrasisObjectIDs = [obj.PublicId];
                }
                else if (dataInfo.Parameter is ITable externalTable)
                {
                    var addDataInfo = dataInfo.ExtraParameter as AddDataInfo;
                    // Without AddDataInfo, ExtraParameter must be non-null, because its ToString
                    // result is used as the file name.
                    var fileName = addDataInfo != null ? addDataInfo.FileName : dataInfo.ExtraParameter.ToString();
                    table = new ExternalTable(DynamicFactory.Instance, _dbSession, fileName, externalTable);
                    // A table name from AddDataInfo overrides the default only when it is not
                    // blank.
                    if (addDataInfo != null && !string.IsNullOrWhiteSpace(addDataInfo.TableName))
                    {
                        table.TableName = addDataInfo.TableName;
                    }
                }
                else if (dataTable != null)
                {
                    var addDataInfo = dataInfo.ExtraParameter as AddDataInfo;
                    var fileName = addDataInfo != null ? addDataInfo.FileName : dataInfo.ExtraParameter.ToString();
                    // With AddDataInfo the DataTable is wrapped as it is; without it the table is
                    // renamed first if it clashes with an existing one.
                    if (addDataInfo != null)
                    {
                        table = new ExternalTable(DynamicFactory.Instance, _dbSession, fileName, dataInfo.Parameter as DataTable);
                    }
                    else
                    {
                        //Do when tables are being re-loaded from db
                        //Needs to check for existing name and change it to new name for new table before adding as an external db
                        var name2 = dataTable.TableName;
                        // Compares each existing table name, with "(", "/" and ")" turned into
                        // "_", against the DataTable's current name and rescans after every
                        // rename. Example: "Roads" clashes and becomes "Roads_2"; if that clashes
                        // too it becomes "Roads_3". name2 keeps the first name, so suffixes never
                        // pile up.
                        var repeat = true;
                        var cnt = 2;
                        while (repeat)
                        {
                            repeat = false;
                            foreach (var tbl in _gisViewContent.Tables)
                            {
                                if (tbl.TableName.Replace("(", "_").Replace("/", "_").Replace(")", "_") == dataTable.TableName)
                                {
                                    repeat = true;
                                    dataTable.TableName = name2 + "_" + cnt;
                                    cnt++;
                                }
                            }
                        }
                        // Puts the DataTable, possibly renamed, back into the request.
                        dataInfo.Parameter = dataTable;
                        table = new ExternalTable(DynamicFactory.Instance, _dbSession, fileName, dataTable);
                    }
                    // The table name is rebuilt by turning the first three underscores into "(",
                    // "/" and ")", in that order, the reverse of the replacement used in the
                    // duplicate check above. For example "Layer_a_b_" becomes "Layer(a/b)". Each
                    // step looks up the first remaining underscore, so a name with fewer than
                    // three underscores is kept as it is.
                    var tableName = dataTable.TableName;
                    if (tableName.Count(c => c == '_') >= 3)
                    {
                    tableName = tableName.Insert(tableName.IndexOf("_", StringComparison.Ordinal), "(");
                    tableName = tableName.Remove(tableName.IndexOf("_", StringComparison.Ordinal), 1);
                    tableName = tableName.Insert(tableName.IndexOf("_", StringComparison.Ordinal), "/");
                    tableName = tableName.Remove(tableName.IndexOf("_", StringComparison.Ordinal), 1);
                    tableName = tableName.Insert(tableName.IndexOf("_", StringComparison.Ordinal), ")");
                    tableName = tableName.Remove(tableName.IndexOf("_", StringComparison.Ordinal), 1);
                    }
                    // In both sub-branches the final name comes from the DataTable's name after
                    // the rebuild, not from AddDataInfo.
                    table.TableName = tableName;
                }
                else if (dataInfo.Parameter is AddDataInfo addDataInfo)
                {
                    bool externalSessionIsDifferent = _dbSession == null || !_dbSession.Equals(addDataInfo.ExternalDbSession); //If null, we assume it's different...
                    // Classes take precedence over SubClasses. One table is built and added per
                    // definition, and table ends up holding the last one. An empty list still sets
                    // extAdded, so nothing is added.
                    if (addDataInfo.Classes != null)
                    {
                        foreach (var classDef in addDataInfo.Classes)
                        {
                            gisObjectTableType = IntrasisObjectTableType.Class;
                            intrasisObjectIDs = [classDef.MetaId];
                            name = string.Format(Strings.Class_0, classDef.Name);
                            table = new ZentafenGISTable(DynamicFactory.Instance, addDataInfo.ExternalDbSession, name, intrasisObjectIDs, gisObjectTableType, externalSessionIsDifferent);
                            _gisViewContent.Tables.Add(table);
                        }
                        extAdded = true;
                    }
                    else if (addDataInfo.SubClasses != null)
                    {
                        foreach (var subClassDef in addDataInfo.SubClasses)
                        {
                            gisObjectTableType = IntrasisObjectTableType.SubClass;
                            intrasisObjectIDs = [subClassDef.MetaId];
                            name = string.Format(Strings.Subclass_0, subClassDef.Name);
                            table = new ZentafenGISTable(DynamicFactory.Instance, addDataInfo.ExternalDbSession, name, intrasisObjectIDs, gisObjectTableType, externalSessionIsDifferent);
                            _gisViewContent.Tables.Add(table);
                        }
                        extAdded = true;
                    }
                    else
                    {
                        // With neither list given, one root table of the external session's file
                        // is added.
                        gisObjectTableType = IntrasisObjectTableType.Root;
                        name = string.Format(Strings.RootOf_0, addDataInfo.ExternalDbSession.IdfFile.Name);
                        table = new ZentafenGISTable(DynamicFactory.Instance, addDataInfo.ExternalDbSession, name, null, gisObjectTableType, externalSessionIsDifferent);
                        _gisViewContent.Tables.Add(table);
                        extAdded = true;
                    }
                }

                // No table was built yet: wizard results, summarize tables, ready GISTables and
                // the metadata gathered above are handled here.
                if (table == null)
                {
                    var parameterNode = dataInfo.Parameter as ObjectTreeItemViewModel;
                    if (dataInfo.Parameter is ChildRelationsWizardViewModel childRelationsWizardViewModel)
                    {
                        // The child relations wizard supplies a ready table, which the final step
                        // adds.
                        table = childRelationsWizardViewModel.ChildRelationsTable;
                    }
                    //Do when wizard for add summation finishes
                    else if (dataInfo.Parameter is SummationWizardViewModel summationWizardViewModel)
                    {
                        // One SummationTable is added per table type the summation data asks for,
                        // and the object table is added when requested. extAdded is set even when
                        // neither is requested, in which case nothing is added.
                        if (summationWizardViewModel.SummationData.OutputTable)
                        {
                            gisSource = new GisSource(summationWizardViewModel.SummationData, _dbSession, GeoObjectType.NotSet);

                            foreach (var tableTypeData in summationWizardViewModel.SummationData.GetTableTypesToCreate())
                            {
                                string tableName2 = summationWizardViewModel.GetTableName(false, tableTypeData.AttributeValue);
                                SummationTable summatedTable = new SummationTable(DynamicFactory.Instance, _dbSession, tableName2, summationWizardViewModel.SummationData, tableTypeData.AttributeValue);
                                _gisViewContent.Tables.Add(summatedTable);
                            }
                        }
                        if (summationWizardViewModel.SummationData.OutputObjectTable)
                        {
                            table = summationWizardViewModel.GetObjectTable(null);
                            _gisViewContent.Tables.Add(table);
                        }

                        extAdded = true;
                    }
                    else if (dataInfo.Parameter is SummarizeTable summarizeTable)
                    {
                        // Refreshed before it is added so that its data is current.
                        summarizeTable.RefreshTableFromSource(false);
                        table = summarizeTable;
                    }
                    else
                    {
                        // Only object tree nodes have a parent here; for any other parameter
                        // parentNode is null.
                        var parentNode = parameterNode?.Parent;

                        // A node directly under a class node, and not mapped to a subclass, gets
                        // the parent class as its source; this replaces any source set earlier,
                        // such as a group's ancestor class.
                        if (parentNode != null && parentNode.NodeType == TreeItemNodeType.ClassNode && gisObjectTableType != IntrasisObjectTableType.SubClass)
                        {
                            if (string.IsNullOrEmpty(name))
                            {
                                Debug.Assert(false, "Implement new sample names");
                                throw new InvalidOperationException();
                            }
                            gisSource = new GisSource(parameterNode.Parent.GetSourceClass());
                            table = new ZentafenGISTable(DynamicFactory.Instance, _dbSession, name, gisSource, intrasisObjectIDs, gisObjectTableType);
                        }
                        else if (dataInfo.Parameter is GISTable gisTable)
                        {
                            // A ready GISTable is added unchanged.
                            table = gisTable;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(name))
                            {
                                Debug.Assert(false, "Implement new sample names");
                                throw new InvalidOperationException();
                            }
                            // Group and selection branches may have set a source; without one the
                            // table is built from the type and IDs alone.
                            if (gisSource != null)
                            {
                                table = new ZentafenGISTable(DynamicFactory.Instance, _dbSession, name, gisSource, intrasisObjectIDs, gisObjectTableType);
                            }
                            else
                            {
                                table = new ZentafenGISTable(DynamicFactory.Instance, _dbSession, name, intrasisObjectIDs, gisObjectTableType, false);
                            }
                        }
                    }
                }
                // This add raises the Tables change event, which creates the tree node.
                if (!extAdded) _gisViewContent.Tables.Add(table);
            }
        }

        /// <summary>
        /// Keeps a single selection: when a node becomes selected, the previous one is deselected
        /// first. Deselection events are ignored, so the event raised by clearing the old node
        /// returns early, and selecting the current node again does nothing.
        /// </summary>
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GisViewTablesTreeItemViewModel.IsSelectedProperty)
            {
                var item = (GisViewTablesTreeItemViewModel)sender;
                if (item.IsSelected == false || item == _selectedTreeItem)
                    return;
                if (SelectedTreeItem != null) SelectedTreeItem.IsSelected = false;
                SelectedTreeItem = item;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Removal matches nodes by table reference; added tables get new nodes with the current
        /// session, which is still null before SetDbSession.
        /// </summary>
        private void Tables_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // Every item in the change lists is cast to GISTable, so Tables must hold only
                // GISTable instances.
                foreach (GISTable oldItem in e.OldItems)
                {
                    // Get table node
                    var node = TreeItems[0].Children.FirstOrDefault(n => n.Table == oldItem);

                    if (node != null)
                        TreeItems[0].Children.Remove(node);
                }
            }
            if (e.NewItems != null)
            {
                foreach (GISTable newItem in e.NewItems)
                {
                    // Null items in the change list are skipped instead of getting a node.
                    if (newItem != null)
                    {
                        var node = new GisViewTablesTreeItemViewModel(newItem, _openTableViewCommand, _exportTableCommand, _queryCommand, AddToEditViewCommand, _gisViewViewModel, _dbSession);
                        node.PropertyChanged += Node_PropertyChanged;
                        TreeItems[0].Children.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Compares against the display names of the root's children; returns false when there is
        /// no root node.
        /// </summary>
        private bool TableNameExists(string tableName)
        {
            if (TreeItems == null || !TreeItems.Any())
                return false;
            return TreeItems[0].Children.Any(node => node.Name == tableName);
        }

        /// <summary>
        /// Delegates to the selected node's own rename command; the CanExecute check ensures a
        /// selected node with a table.
        /// </summary>
        private void RenameTableAction(object param)
        {
            SelectedTreeItem.RenameTableCommand.Execute(param);
        }

        private void AllParentRelationsAction(object obj)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the table of the first selected child, or null when none is selected; the root
        /// node is not considered.
        /// </summary>
        internal GISTable GetSelectedTable()
        {
            return TreeItems[0].Children.Where(node => node.IsSelected).Select(node => node.Table).FirstOrDefault();
        }
        #endregion
    }
}
