/*
 * Backs a docking document that draws the relation graph around one database object. Construction
 * fills the relation type list and restores the selected type and relation from GraphContent.
 * RebuildNodes then loads the root object and recursively turns its parent, child and equal
 * relations into nodes and de-duplicated relation edges. Nodes sit on an integer grid of columns
 * and levels held in _nodeGrid, which every node shares. Placement, snapping and relation
 * straightening convert grid cells into pixel locations, and AdjustContentSize then recomputes the
 * scrollable area that the SVG export also uses for its viewBox.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.Project;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels;

public class GraphWindowViewModel: Zentafen.IntrasisApp.Docking.DocumentViewModel
{
    #region STATIC PROPERTIES
    /// <summary>
    /// Property-name strings passed to OnPropertyChanged, so that notifications always match the
    /// real property names.
    /// </summary>
    public static string RootNodeProperty => nameof(RootNode);
    public static string GraphItemsProperty => nameof(GraphItems);
    public static string StatusTextProperty => nameof(StatusText);
    public static string ShowClassRelationsProperty => nameof(ShowClassRelations);
    public static string ShowClassRelationsToolTipProperty => nameof(ShowClassRelationsToolTip);
    public static string ShowGridProperty => nameof(ShowGrid);
    public static string ShowGridToolTipProperty => nameof(ShowGridToolTip);
    public static string RelationTypesProperty => nameof(RelationTypes);
    public static string SelectedRelationTypeProperty => nameof(SelectedRelationType);
    public static string RelationsProperty => nameof(Relations);
    public static string SelectedRelationProperty => nameof(SelectedRelation);
    public static string ContentWidthProperty => nameof(ContentWidth);
    public static string ContentHeightProperty => nameof(ContentHeight);
    public static string ContentOffsetXProperty => nameof(ContentOffsetX);
    public static string ContentOffsetYProperty => nameof(ContentOffsetY);
    #endregion

    #region EVENTS
    /// <summary>
    /// Raised with a null sender after a successful rebuild and after an expand-all that changed
    /// the number of visible nodes.
    /// </summary>
    public event EventHandler? RequestViewportReset;
    #endregion

    #region MEMBER DATA
    /// <summary>
    /// Set when the root object cannot be found, so the warning box appears only once until a later
    /// rebuild finds the object again.
    /// </summary>
    private bool _invalidObjectState;
    private readonly SessionBase _dbSession;
    /// <summary>
    /// Bounding box of the visible nodes plus a 100-unit margin. It is rebuilt by AdjustContentSize
    /// and reused for the SVG viewBox.
    /// </summary>
    private Rect _contentRect = new(0, 0, 0, 0);
    /// <summary>
    /// Occupancy grid handed to every node constructor here; placement and snapping probe it for
    /// free cells.
    /// </summary>
    private readonly NodeGrid _nodeGrid = new();
    private readonly ICommand _browseCommand;
    private readonly ICommand _addToSelectionFolderCommand;
    /// <summary>
    /// Built lazily on first use and then cached, so every node shares the same base menu lists.
    /// </summary>
    private List<MenuItem>? _objectMenu;
    private List<MenuItem>? _classMenu;
    private NodeCollection _nodes;
    /// <summary>
    /// Keyed by nodeA.Id, the direction name and nodeB.Id joined together; AddRelation uses the
    /// keys to reject duplicate edges.
    /// </summary>
    private Dictionary<string, GraphRelationViewModel> _relations;
    private GraphNodeViewModel? _rootNode;
    private RelationViewModel? _selectedRelationType;
    private RelationViewModel? _selectedRelation;
    /// <summary>
    /// Id -1 means that no single relation filter applies. This entry stays at index 0 of
    /// Relations.
    /// </summary>
    private readonly RelationViewModel _allRelationsViewModel;
    /// <summary>
    /// While set, the selection setters neither write to GraphContent nor rebuild, so that
    /// restoring the saved state causes only one rebuild.
    /// </summary>
    private bool _isInitializing;
    private double _contentWidth;
    private double _contentHeight;
    private double _contentOffsetX;
    private double _contentOffsetY;
    /// <summary>
    /// Checked with &gt; only when BuildSubNodes is entered, so the count can go past it. The call
    /// that passes the check still adds all neighbours of its object.
    /// </summary>
    private const int MaxNodeCount = 10000;
    /// <summary>
    /// When set, RebuildNodes leaves the progress dialog open. Loaded closes it, shows the limit
    /// message and clears the flag.
    /// </summary>
    private bool _signalNodeLimitReached;
    private UIElement? _uiElement;
    #endregion

    #region CONSTRUCTOR
    /// <summary>
    /// The order matters here. Relations must already hold the all-relations entry before
    /// InitializeFromContent runs, because the SelectedRelationType setter trims the list back to
    /// index 0. The graph is fully built before the constructor returns.
    /// </summary>
    public GraphWindowViewModel(BaseViewModel ownerModel, SessionBase dbSession, GraphContent graphContent, ICommand closeCommand,
        ICommand browseCommand, ICommand addToSelectionFolderCommand):
        base(graphContent.Name, closeCommand, ImageCacheMgr.GetImage("graph"))
    {
        GraphContent = graphContent;
        _dbSession = dbSession;
        _browseCommand = browseCommand;
        _addToSelectionFolderCommand = addToSelectionFolderCommand;
        RelationTypes = [];
        Relations = [];
        _allRelationsViewModel = new RelationViewModel(Strings.AllRelations_bracketed, -1);
        Relations.Add(_allRelationsViewModel);
        // Toggles the mode; the ShowClassRelations setter stores the new mode and rebuilds the
        // graph.
        ClassRelationsCommand = new RelayCommand(_ => { ShowClassRelations = !ShowClassRelations; });
        ShowGridCommand = new RelayCommand(OnShowGrid);
        RefreshCommand = new RelayCommand(_ => RebuildNodes());
        ExportToSvgCommand = new RelayCommand(OnExportToSvg);
        InitializeFromContent(ownerModel);
    }
    #endregion

    #region PUBLIC API METHODS
    public GraphContent GraphContent { get; }
    public ICommand ClassRelationsCommand { get; }
    public ICommand ShowGridCommand { get; }
    public ICommand RefreshCommand { get; }
    public ICommand ExportToSvgCommand { get; }
    /// <summary>
    /// Counts every node in the collection, including nodes that are not visible, together with the
    /// grid's current number of levels.
    /// </summary>
    public string StatusText => ShowClassRelations
        ? string.Format(Strings.Showing_0_classesIn_1_visibleLevels, Nodes.Count, _nodeGrid.NumLevels)
        : string.Format(Strings.Showing_0_objectsIn_1_visibleLevels, Nodes.Count, _nodeGrid.NumLevels);

    public bool ShowClassRelations
    {
        // The mode lives on GraphContent, so the getter reads it there each time instead of
        // caching it.
        get => GraphContent.GraphRelationMode == GraphRelationMode.Class;
        private set
        {
            var mode = value ? GraphRelationMode.Class : GraphRelationMode.Object;
            // Assigning the current mode returns early, so no notification or rebuild happens.
            if (mode == GraphContent.GraphRelationMode)
                return;

            GraphContent.GraphRelationMode = mode;
            OnPropertyChanged(ShowClassRelationsProperty);
            OnPropertyChanged(ShowClassRelationsToolTipProperty);
            // A full rebuild is needed because class mode merges objects into shared class nodes,
            // so the node set is entirely different.
            RebuildNodes();
        }
    }

    /// <summary>
    /// Changed only through OnShowGrid, which raises the notifications that this auto-property does
    /// not raise itself.
    /// </summary>
    public bool ShowGrid { get; private set; }
    public string ShowClassRelationsToolTip => ShowClassRelations ? Strings.ShowAllObjects : Strings.GroupByClass;
    public string ShowGridToolTip => !ShowGrid ? Strings.ShowGrid : Strings.HideGrid;
    /// <summary>
    /// Builds a new list on each read, with nodes first and relations after; Union drops any item
    /// that is already present.
    /// </summary>
    public List<IGraphObject> GraphItems => Nodes.Select(n => n as IGraphObject).Union(_relations.Select(r => r.Value)).ToList();
    public List<GraphNodeViewModel> Nodes => _nodes.All.ToList();

    public GraphNodeViewModel? RootNode
    {
        get => _rootNode;
        private set
        {
            // Moves the IsRoot flag from the old node to the new one, so this setter never leaves
            // two nodes marked as root.
            if (ReferenceEquals(_rootNode, value))
                return;

            if (_rootNode is not null)
                _rootNode.IsRoot = false;

            _rootNode = value;

            if (_rootNode is not null)
                _rootNode.IsRoot = true;

            OnPropertyChanged(RootNodeProperty);
        }
    }

    public List<GraphNodeViewModel> SelectedNodes => _nodes.Selected.ToList();
    public bool HasRelationTypes => RelationTypes.Any();
    public bool HasRelations => Relations.Any();
    public ObservableCollection<RelationViewModel> RelationTypes { get; }
    public ObservableCollection<RelationViewModel> Relations { get; }

    public RelationViewModel? SelectedRelationType
    {
        get => _selectedRelationType;
        set
        {
            // Flow: store the id unless initializing, load the relation definitions of the new
            // type, reset the relation choice to the all-relations entry, rebuild the list sorted
            // by name, then rebuild the graph, which is a no-op during initialization.
            if (ReferenceEquals(_selectedRelationType, value))
                return;

            _selectedRelationType = value;
            OnPropertyChanged(SelectedRelationTypeProperty);

            if (!_isInitializing)
                GraphContent.RelationTypeDefId = _selectedRelationType!.Id;

            var relationTypeDef = _dbSession.DbFacade.Get<IRelationTypeDef>(SelectedRelationType!.Id);
            var defs = relationTypeDef.RelationDefs.OrderBy(x => x.Definition.Name);
            // Outside initialization, this goes through the SelectedRelation setter, which stores
            // -1 as the RelationDefId.
            SelectedRelation = _allRelationsViewModel;

            // Keeps index 0, the all-relations entry, and removes every relation of the previous
            // type.
            while (Relations.Count != 1)
                Relations.RemoveAt(1);

            foreach (var item in defs)
                Relations.Add(new RelationViewModel(item.Definition.Name, item.MetaId));

            RebuildNodes();
        }
    }

    public RelationViewModel? SelectedRelation
    {
        get => _selectedRelation;
        set
        {
            if (ReferenceEquals(_selectedRelation, value))
                return;

            _selectedRelation = value;
            OnPropertyChanged(SelectedRelationProperty);
            // During initialization only the field and the notification change;
            // InitializeFromContent runs the single rebuild afterwards.
            if (_isInitializing)
                return;

            GraphContent.RelationDefId = _selectedRelation!.Id;
            RebuildNodes();
        }
    }

    public double ContentWidth
    {
        get => _contentWidth;
        set
        {
            // The 0.0001 tolerance suppresses change notifications for floating-point differences
            // too small to matter.
            if (Math.Abs(_contentWidth - value) < 0.0001)
                return;

            _contentWidth = value;
            OnPropertyChanged(ContentWidthProperty);
        }
    }

    public double ContentHeight
    {
        get => _contentHeight;
        set
        {
            if (Math.Abs(_contentHeight - value) < 0.0001)
                return;

            _contentHeight = value;
            OnPropertyChanged(ContentHeightProperty);
        }
    }

    public double ContentOffsetX
    {
        get => _contentOffsetX;
        set
        {
            if (Math.Abs(_contentOffsetX - value) < 0.0001)
                return;

            _contentOffsetX = value;
            OnPropertyChanged(ContentOffsetXProperty);
        }
    }

    public double ContentOffsetY
    {
        get => _contentOffsetY;
        set
        {
            if (Math.Abs(_contentOffsetY - value) < 0.0001)
                return;

            _contentOffsetY = value;
            OnPropertyChanged(ContentOffsetYProperty);
        }
    }
    #endregion

    #region PRIVATE API
    #region CONTENT SIZE
    /// <summary>
    /// Recomputes the scrollable area from the visible nodes. Each node counts as a box
    /// MaxNodeWidth wide and 40 high. The seed rect is a zero-size rect at the origin, not
    /// Rect.Empty, so the union always includes (0,0). Example with MaxNodeWidth 200 and nodes at
    /// (0,0) and (-300,140): the union spans x -300..200 and y 0..180. After inflating it is Left
    /// -400, Top -100, 700 wide and 380 high, which gives offsets of 400 and 100.
    /// </summary>
    public void AdjustContentSize()
    {
        _contentRect = new Rect(0, 0, 0, 0);

        foreach (var entry in _nodes.Visible)
            _contentRect.Union(new Rect(entry.Location.X, entry.Location.Y, GraphNodeViewModel.MaxNodeWidth, 40));

        // Adds 100 on every side, so the width and height each grow by 200.
        _contentRect.Inflate(100, 100);

        // Keep the scroll position small so that the initial view is aligned to the graph's upper left corner.
        ContentOffsetX = Math.Abs(Math.Min(0, _contentRect.Left));
        ContentOffsetY = Math.Abs(Math.Min(0, _contentRect.Top));

        // Set the content size to be able to correctly render the upper right and lower left corner.
        ContentWidth = _contentRect.Width;
        ContentHeight = _contentRect.Height;
    }

    /// <summary>
    /// All selected cells are freed before any node is snapped, so selected nodes can take over
    /// each other's former cells instead of being pushed aside by them.
    /// </summary>
    public void SnapSelectedNodes()
    {
        var selectedNodes = SelectedNodes;

        if (selectedNodes.Count == 0)
            return;

        foreach (var node in selectedNodes)
            _nodeGrid.Remove(node.Coordinate);

        foreach (var node in selectedNodes)
            SnapNode(node);

        AdjustContentSize();
    }
    #endregion

    #region EXPORT TO SVG AND PDF
    private void OnExportToSvg(object? param)
    {
        var dialog = new SaveFileDialogViewModel
        {
            DefaultExt = ".svg",
            Title = Strings.SelectFileToExportGraphTo,
            FileName = Strings.Untitled,
            Filter = Strings.SvgExportFileFilter,
            CheckFileExists = false,
            CheckPathExists = true,
            InitialDirectory = ZentafenOptions.DefaultDataPath
        };

        // Only an explicit true continues; both false and null (cancelled) leave without writing
        // anything.
        if (DialogService.Instance.ShowSaveFileDialog(this, dialog) != true)
            return;

        // Colors are written as #RRGGBB, so any alpha channel is dropped.
        var nodeFillColorValue = GraphConstants.NodeColor;
        var nodeFillColor = $"#{nodeFillColorValue.R:X2}{nodeFillColorValue.G:X2}{nodeFillColorValue.B:X2}";
        var relationLineColorValue = GraphConstants.RelationColor;
        var relationLineColor = $"#{relationLineColorValue.R:X2}{relationLineColorValue.G:X2}{relationLineColorValue.B:X2}";
        var rootBorderColorValue = GraphConstants.RootBorderColor;
        var rootBorderColor = $"#{rootBorderColorValue.R:X2}{rootBorderColorValue.G:X2}{rootBorderColorValue.B:X2}";
        var xmlWriterSettings = new XmlWriterSettings { Indent = true, IndentChars = "\t" };

        try
        {
            // The using declaration disposes the writer when the try block ends, including when an
            // exception is caught below.
            using var writer = XmlWriter.Create(dialog.FileName, xmlWriterSettings);
            writer.WriteStartDocument();

            // <svg width="100" height="300" viewBox="-500 -100 100 300" xmlns="http://www.w3.org/2000/svg">
            writer.WriteStartElement("svg", "http://www.w3.org/2000/svg");
            writer.WriteAttributeString("width", ContentWidth.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("height", ContentHeight.ToString(CultureInfo.InvariantCulture));
            // The viewBox starts at the content rect's top-left corner, which may be negative. It
            // uses the same size as the width and height attributes, so the drawing is at 1:1
            // scale.
            writer.WriteAttributeString("viewBox", $"{_contentRect.Left.ToString(CultureInfo.InvariantCulture)}," +
                                                   $"{_contentRect.Top.ToString(CultureInfo.InvariantCulture)}," +
                                                   $"{ContentWidth.ToString(CultureInfo.InvariantCulture)}," +
                                                   $"{ContentHeight.ToString(CultureInfo.InvariantCulture)}");
            writer.WriteComment("Created with Intrasis");
            // The vertical gradient (rotated 90 degrees) is referenced as url(#box_grad) by the
            // expander boxes further down.
            writer.WriteStartElement("defs");
            writer.WriteStartElement("linearGradient");
            writer.WriteAttributeString("id", "box_grad");
            writer.WriteAttributeString("spreadMethod", "pad");
            writer.WriteAttributeString("gradientTransform", "rotate(90)");
            writer.WriteStartElement("stop");
            writer.WriteAttributeString("stop-color", "#fcfcfc");
            writer.WriteAttributeString("offset", "0.4");
            writer.WriteEndElement();
            writer.WriteStartElement("stop");
            writer.WriteAttributeString("stop-color", "#e3e3e3");
            writer.WriteAttributeString("offset", "0.8");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Open the group representing the visual tree of the graph.
            writer.WriteStartElement("g");
            // <title>Intrasis Relation Graph of XXX</title> (since <g> is a grouping for accessibility, it is advised to name the topmost group)
            writer.WriteElementString("title", string.Format(Strings.IntrasisRelationGraph_0, Title));

            // Draw all relations.
            foreach (var graphRelation in _relations.Values)
            {
                // Hidden relations are skipped. Relations are written before nodes so that, in SVG
                // painting order, the node boxes cover the line ends.
                if (!graphRelation.IsVisible)
                    continue;
                
                // <path stroke="gray" fill="none" stroke-width="1" d="M0,0 H100 V200"/>
                writer.WriteStartElement("path");
                writer.WriteAttributeString("stroke", relationLineColor);
                writer.WriteAttributeString("fill", "none");
                writer.WriteAttributeString("stroke-width", 1.0.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("d", graphRelation.SvgPointString);
                writer.WriteEndElement();
            }

            // Draw all nodes.
            foreach (var node in _nodes.Visible)
            {
                // Each visible node becomes a 40-high box, a color bar along its bottom, a
                // centered label and, if it can expand, an expander box.
                var x = node.Location.X;
                var y = node.Location.Y;

                // <rect x="0" y="0" width="50" height="40" stroke="black" stroke-width="2" fill="red"/>
                writer.WriteStartElement("rect");
                writer.WriteAttributeString("x", x.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("y", y.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("width", GraphNodeViewModel.MaxNodeWidth.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("height", 40.0.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("stroke",  node.IsRoot ? rootBorderColor : "none");
                writer.WriteAttributeString("stroke-width", "2");
                writer.WriteAttributeString("fill", nodeFillColor);
                writer.WriteAttributeString("shape-rendering", "crispEdges");
                writer.WriteEndElement();

                // <rect x="10" y="10" width="30" height="30" stroke="green" stroke-width="5" fill="blue" />
                writer.WriteStartElement("rect");
                writer.WriteAttributeString("x", x.ToString(CultureInfo.InvariantCulture));
                // The color bar fills the bottom NodeColorBarHeight units of the 40-unit box, so
                // its top is at y + 40 minus that height.
                writer.WriteAttributeString("y", (y + 40 - GraphConstants.NodeColorBarHeight.Value).ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("width", GraphNodeViewModel.MaxNodeWidth.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("height", GraphConstants.NodeColorBarHeight.Value.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("stroke", "none");
                writer.WriteAttributeString("shape-rendering", "crispEdges");
                writer.WriteAttributeString("fill", $"#{node.NodeColor.R:X2}{node.NodeColor.G:X2}{node.NodeColor.B:X2}");
                writer.WriteEndElement();

                // <text x="50" y="50" font-family="Verdana" font-size="24">Hello World!</text>
                writer.WriteStartElement("text");
                // The label is centered horizontally and placed two-thirds of the way down, with
                // both values truncated to int. Example with x = 0, y = 0 and MaxNodeWidth 150:
                // the label is at (75, 26), since 26.67 is truncated.
                writer.WriteAttributeString("x", ((int)(x + GraphNodeViewModel.MaxNodeWidth / 2)).ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("y", ((int)(y + 40.0 * 2.0 / 3.0)).ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("stroke", "none");
                writer.WriteAttributeString("fill", "#000000");
                writer.WriteAttributeString("font-family", "Segoe UI");
                writer.WriteAttributeString("font-size", "12");
                writer.WriteAttributeString("text-anchor", "middle");
                writer.WriteAttributeString("alignment-baseline", "middle");
                writer.WriteValue(node.Name);
                writer.WriteEndElement();

                // The 8×8 expander box spans x+W-12..x+W-4 and y+4..y+12, where W is MaxNodeWidth.
                // The minus line runs horizontally at y+8 from x+W-10 to x+W-6. A collapsed node
                // also gets a vertical line at x+W-8 from y+6 to y+10, which turns the minus into
                // a plus.
                if (node.CanExpand)
                {
                    // <rect x="372" y="24" width="8" height="8" stroke="#919191" stroke-width="1" fill="url(#box_grad)" />
                    writer.WriteStartElement("rect");
                    writer.WriteAttributeString("x", (x + GraphNodeViewModel.MaxNodeWidth - 12.0).ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("y", (y + 4.0).ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("width", "8");
                    writer.WriteAttributeString("height", "8");
                    writer.WriteAttributeString("stroke", "#919191");
                    writer.WriteAttributeString("stroke-width", "1");
                    writer.WriteAttributeString("fill", "url(#box_grad)");
                    writer.WriteAttributeString("shape-rendering", "crispEdges");
                    writer.WriteEndElement();

                    // The minus or plus sign.
                    var d = $"M{((int)(x + GraphNodeViewModel.MaxNodeWidth - 12.0 + 2.0)).ToString(CultureInfo.InvariantCulture)},{(y + 8.0).ToString(CultureInfo.InvariantCulture)} " +
                            $"L{((int)(x + GraphNodeViewModel.MaxNodeWidth - 4.0 - 2.0)).ToString(CultureInfo.InvariantCulture)}," + $"{(y + 8.0).ToString(CultureInfo.InvariantCulture)}";

                    if (!node.IsExpanded)
                        d += $" M{((int)(x + GraphNodeViewModel.MaxNodeWidth - 8.0)).ToString(CultureInfo.InvariantCulture)}," +
                             $"{(y + 4.0 + 2.0).ToString(CultureInfo.InvariantCulture)} " +
                             $"L{((int)(x + GraphNodeViewModel.MaxNodeWidth - 8.0)).ToString(CultureInfo.InvariantCulture)}," +
                             $"{(y + 12.0 - 2.0).ToString(CultureInfo.InvariantCulture)}";

                    writer.WriteStartElement("path");
                    writer.WriteAttributeString("stroke", "#4B63A7");
                    writer.WriteAttributeString("fill", "none");
                    writer.WriteAttributeString("stroke-width", "1");
                    writer.WriteAttributeString("d", d);
                    writer.WriteEndElement();
                }
            }

            // Close the open group.
            writer.WriteEndElement();

            // Close the document.
            writer.WriteEndElement();

            writer.WriteEndDocument();
        }
        catch (Exception exception)
        {
            // Any failure while creating or writing the file ends up here and is reported with the
            // exception's message.
            DialogService.Instance.ShowMessageBox(this, string.Format(Strings.TheGraphCouldNotBeExported_0, exception.Message), Strings.ExportToSVG, MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
    }

    private void OnExportToPdf(string fileName)
    {
    }
    #endregion

    #region INITIALIZATION
    /// <summary>
    /// Flips the flag and raises both notifications, because ShowGrid is an auto-property.
    /// </summary>
    private void OnShowGrid(object? param)
    {
        ShowGrid = !ShowGrid;
        OnPropertyChanged(ShowGridProperty);
        OnPropertyChanged(ShowGridToolTipProperty);
    }

    /// <summary>
    /// Restores the saved choices. At least one relation type must exist, otherwise
    /// RelationTypes[0] or First() throws. A saved type id that no longer exists shows an error and
    /// falls back to the first type with all relations. A saved relation id missing from the chosen
    /// type shows a warning and falls back to all relations. Because the flag is set, none of these
    /// fallbacks is written back to GraphContent.
    /// </summary>
    private void InitializeFromContent(BaseViewModel ownerModel)
    {
        _isInitializing = true;
        var relationTypeDefs = _dbSession.DbFacade.ListEntitiesOfIType<IRelationTypeDef>().OrderBy(x => x.Label);
        RelationTypes.Clear();

        foreach (var item in relationTypeDefs)
            RelationTypes.Add(new RelationViewModel(item.Label, item.MetaId));

        OnPropertyChanged(RelationTypesProperty);

        // When the saved id is -1, this usually finds nothing, and the else branch takes the first
        // type.
        var defaultRelationType = RelationTypes.FirstOrDefault(f => f.Id == GraphContent.RelationTypeDefId);

        if (GraphContent.RelationTypeDefId != -1 && defaultRelationType is null)
        {
            DialogService.Instance.ShowMessageBox(ownerModel, Strings.TheObjectHasNoRelations, Strings.NoRelations, MessageBoxButton.OK, MessageBoxImage.Error);
            SelectedRelationType = RelationTypes[0];
            SelectedRelation = _allRelationsViewModel;
        }
        else
        {
            SelectedRelationType = defaultRelationType ?? RelationTypes.First();
            // A saved RelationDefId of -1 matches the all-relations entry, because that entry is
            // still at index 0 of Relations.
            var defaultRelation = Relations.FirstOrDefault(r => r.Id == GraphContent.RelationDefId);

            if (defaultRelation is null)
            {
                DialogService.Instance.ShowMessageBox(ownerModel, string.Format(Strings.RelationWithId_0_Missing, GraphContent.RelationDefId), Strings.MissingGraphData,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                defaultRelation = _allRelationsViewModel;
            }

            SelectedRelation = defaultRelation;
        }

        _isInitializing = false;
        // The flag must be cleared first, because RebuildNodes returns at once while it is set.
        // Passing ownerModel makes the owner the parent of the progress and message dialogs during
        // construction.
        RebuildNodes(ownerModel);
    }
    #endregion

    #region PLACEMENT / LEVELIZATION
    /// <summary>
    /// Clears everything and rebuilds the graph from the root object: reset the shared maximum node
    /// width, show progress, detach the old nodes, clear the nodes, edges and grid, then load the
    /// root. If the root is missing, the graph stays empty and the title is marked invalid.
    /// </summary>
    private void RebuildNodes(BaseViewModel? ownerModel = null)
    {
        if (_isInitializing)
            return;

        GraphNodeViewModel.ResetMaxNodeWidth();
        ProgressDialogManager.ShowProgress(ownerModel ?? this, Title, Strings.BuildingGraphDots, ProgressType.Indeterminate);

        // The first call creates the collections; later calls clear them and unhook
        // PropertyChanged from the old nodes so they no longer reach this view model.
        if (_nodes is null)
        {
            _nodes = new();
        }
        else
        {
            foreach (var node in _nodes.All)
                node.PropertyChanged -= NodeOnPropertyChanged;

            _nodes.Clear();
        }

        if (_relations is null)
        {
            _relations = new Dictionary<string, GraphRelationViewModel>();
        }
        else
        {
            _relations.Clear();
        }

        _nodeGrid.Clear();
        var obj = _dbSession.DbFacade.GetObjectByPublicId(GraphContent.ObjectPublicId);

        // The progress dialog is closed before the warning, and the warning is shown only once
        // until the object is found again.
        if (obj is null)
        {
            ProgressDialogManager.CloseProgress();

            if (!_invalidObjectState)
            {
                DialogService.Instance.ShowMessageBox(ownerModel ?? this, string.Format(Strings.RootObjectWithId_0_Missing, GraphContent.ObjectPublicId),
                    Strings.MissingGraphData, MessageBoxButton.OK, MessageBoxImage.Warning);

                _invalidObjectState = true;
            }

            Title = string.Format(Strings._0_InvalidRoot, GraphContent.Name);
            return;
        }

        Title = GraphContent.Name;
        _invalidObjectState = false;
        // The root takes grid cell (0,0) at pixel origin (0,0), and every other placement is
        // relative to it. It is expanded only after all nodes and relations have been built.
        RootNode = new ObjectNodeViewModel(obj, ContextMenuBuilder, _nodeGrid);
        RootNode.Place(0, 0, new Point(0, 0));
        RootNode.PropertyChanged += NodeOnPropertyChanged;
        RootNode.RequestRelationLayout += NodeOnRequestRelationLayout;
        _nodes.Add(RootNode as ObjectNodeViewModel);
        BuildSubNodes(RootNode, obj);
        Kernel32.DebugLog("RebuildNodes() generated {0} nodes!", _nodes.Count);
        RootNode.IsExpanded = true;
        OnPropertyChanged(GraphItemsProperty);
        OnPropertyChanged(StatusTextProperty);
        RequestViewportReset?.Invoke(null, EventArgs.Empty);

        // When the node limit was hit, the progress dialog stays open until Loaded shows the limit
        // message.
        if (!_signalNodeLimitReached)
            ProgressDialogManager.CloseProgress();
    }

    /// <summary>
    /// Places a node's not-yet-placed neighbours: children one level below, parents one level above
    /// and equal relations on the same level. Children run first, so they get the cells closest to
    /// the owner's column.
    /// </summary>
    private void NodeOnRequestRelationLayout(object? sender, EventArgs e)
    {
        if (sender is not GraphNodeViewModel node)
            return;

        PlaceRelatedNodes(node, RelationDirection.Child);
        PlaceRelatedNodes(node, RelationDirection.Parent);
        PlaceRelatedNodes(node, RelationDirection.Equal);
    }

    /// <summary>
    /// Only expansion changes matter here, because they change the visible set, which affects the
    /// content bounds and the status text.
    /// </summary>
    private void NodeOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != GraphNodeViewModel.IsExpandedProperty)
            return;

        AdjustContentSize();
        OnPropertyChanged(StatusTextProperty);
    }

    /// <summary>
    /// Coordinate.X is the grid column and Coordinate.Y is the level.
    /// </summary>
    private void PlaceRelatedNodes(GraphNodeViewModel ownerNode, RelationDirection direction)
    {
        var nodesToPlace = ownerNode.GetRelatedNodes(direction).Where(n => !n.IsPlaced).ToList();

        if (nodesToPlace.Count() == 0)
            return;

        var ownerNodeLevel = ownerNode.Coordinate.Y;
        var ownerNodeIndex = ownerNode.Coordinate.X;
        var level = GetLevel(direction, ownerNodeLevel);
        PlaceSingleLevelNodes(nodesToPlace, ownerNodeIndex, level);
    }

    /// <summary>
    /// Two cursors start at the owner's column and the column to its right. Each step skips
    /// occupied cells and takes the nearer side, and a tie goes right because the test is strict.
    /// The cursors move past every cell they pick. The picks are sorted so that nodes keep their
    /// list order from left to right. Example with owner column 5 and an empty level: the picks are
    /// 5, 6, 4, which are sorted to 4, 5, 6.
    /// </summary>
    private void PlaceSingleLevelNodes(List<GraphNodeViewModel> nodes, int startLevelIndex, int level)
    {
        var numberOfNodesToPlace = nodes.Count;
        var positionsToPlaceAt = new int[numberOfNodesToPlace];

        var left = startLevelIndex;
        var right = startLevelIndex + 1;

        for (var index = 0; index < numberOfNodesToPlace; index++)
        {
            while(_nodeGrid.IsOccupied(left, level))
                left--;

            while (_nodeGrid.IsOccupied(right, level))
                right++;

            if (startLevelIndex - left < right - startLevelIndex)
                positionsToPlaceAt[index] = left--;
            else
                positionsToPlaceAt[index] = right++;
        }

        Array.Sort(positionsToPlaceAt);
        var node_index = 0;
        
        foreach (var entry in nodes)
        {
            var x = positionsToPlaceAt[node_index++];
            PlaceNode(entry, x, level);
        }
    }
    
    private void PlaceNode(GraphNodeViewModel node, int x, int y)
    {
        // Converts a cell to pixels: columns are MaxNodeWidth + 10 apart and levels are 140 apart.
        // Example with MaxNodeWidth 150: column -2, level 1 maps to (-320, 140).
        var location = new Point(x * (GraphNodeViewModel.MaxNodeWidth + 10), y * 140);
        node.Place(x, y, location);
    }
    
    /// <summary>
    /// Rounds the pixel location to the nearest cell, then takes the nearest free column on that
    /// level, with a tie going right. Example: column 3 occupied with 2 and 4 free gives left 2 and
    /// right 4, both 1 away, so 4 is chosen. If the rounded cell is free, left stays on it and it
    /// wins with distance 0.
    /// </summary>
    private void SnapNode(GraphNodeViewModel node)
    {
        var location = node.Location.Value;
        var snappedX = (int)Math.Round(location.X / (GraphNodeViewModel.MaxNodeWidth + 10));
        var snappedY = (int)Math.Round(location.Y / 140);
        var left = snappedX;
        var right = snappedX + 1;

        while (_nodeGrid.IsOccupied(left, snappedY))
            left--;

        while (_nodeGrid.IsOccupied(right, snappedY))
            right++;

        var x = snappedX - left < right - snappedX ? left : right;
        PlaceNode(node, x, snappedY);
    }
    
    /// <summary>
    /// Levels grow downward: a child is one level (140 pixels) below its owner. Any other direction
    /// value gives level 0.
    /// </summary>
    private static int GetLevel(RelationDirection relationDirection, int ownerNodeLevel)
    {
        switch (relationDirection)
        {
            case RelationDirection.Child:
                return ownerNodeLevel + 1;
            
            case RelationDirection.Parent:
                return ownerNodeLevel - 1;
            
            case RelationDirection.Equal:
                return ownerNodeLevel;
        }

        return 0;
    }
    #endregion

    #region BUILD SUB-NODES / RELATIONS
    /// <summary>
    /// Recursively adds the neighbours of obj. With the all-relations entry (Id -1), relations are
    /// filtered by the selected type; otherwise only the selected relation definition is kept.
    /// Relations flagged Equal become Equal edges in either direction. Newly created nodes are
    /// queued and only expanded after this node's relations have been sorted.
    /// </summary>
    private void BuildSubNodes(GraphNodeViewModel node, IObject obj)
    {
        // Once over the limit, every later call returns at once, so the queued neighbours stay
        // unexpanded.
        if (_nodes.Count > MaxNodeCount)
        {
            _signalNodeLimitReached = true;
            return;
        }
        var levelizationQueue = new List<Tuple<GraphNodeViewModel, IObject>>();
        List<IObjectRel> objectChildren, objectParent;

        if (_selectedRelation.Id == -1)
        {
            objectChildren = obj.Children.Where(@or => @or.Meta.RelationTypeDef.MetaId == _selectedRelationType.Id).ToList();
            objectParent = obj.Parent.Where(@or => @or.Meta.RelationTypeDef.MetaId == _selectedRelationType.Id).ToList();
        }
        else
        {
            objectChildren = obj.Children.Where(@or => @or.Meta.MetaId == _selectedRelation.Id).ToList();
            objectParent = obj.Parent.Where(@or => @or.Meta.MetaId == _selectedRelation.Id).ToList();
        }
        
        foreach (var objectChild in objectChildren)
        {
            var relationDirection = objectChild.Meta.Equal ? RelationDirection.Equal : RelationDirection.Child;
            BuildSubNodesInnerWorks(objectChild.Child, node, relationDirection, levelizationQueue);
        }

        foreach (var objectParentEntry in objectParent)
        {
            var relationDirection = objectParentEntry.Meta.Equal ? RelationDirection.Equal : RelationDirection.Parent;
            BuildSubNodesInnerWorks(objectParentEntry.Parent, node, relationDirection, levelizationQueue);
        }

        node.SortRelations();

        // Each queued neighbour is fully expanded before the next one is, so the traversal runs
        // depth-first through the queue.
        foreach (var tuple in levelizationQueue)
            BuildSubNodes(tuple.Item1, tuple.Item2);
    }

    private void BuildSubNodesInnerWorks(IObject relatedObject, GraphNodeViewModel ownerNode, RelationDirection relationDirection,
        List<Tuple<GraphNodeViewModel, IObject>> levelizationQueue)
    {
        if (ShowClassRelations)
            BuildClassSubNodesInnerWorks(relatedObject, ownerNode, relationDirection, levelizationQueue);
        else
            BuildObjectSubNodesInnerWorks(relatedObject, ownerNode, relationDirection, levelizationQueue);
    }
    
    /// <summary>
    /// Rejects an edge if its own key exists, or if the key built from nodeB's side with
    /// relationDirection.Inverse() exists, so an edge reached from either end is stored once. A new
    /// edge is registered with both nodes.
    /// </summary>
    private void AddRelation(GraphNodeViewModel nodeA, GraphNodeViewModel nodeB, RelationDirection relationDirection)
    {
        var id = nodeA.Id + relationDirection.ToString() + nodeB.Id;

        if (_relations.TryGetValue(id, out _))
            return;

        var inverseId = nodeB.Id + relationDirection.Inverse().ToString() + nodeA.Id;
        
        if (_relations.TryGetValue(inverseId, out _))
            return;

        var relation = new GraphRelationViewModel(nodeA, nodeB, relationDirection);
        _relations[id] = relation;
        nodeA.AddRelation(relation);
        nodeB.AddRelation(relation);
    }

    /// <summary>
    /// In class mode, an object not yet seen either reuses the owner's existing neighbour of the
    /// same class in this direction or creates a new class node. The object's PublicId is then
    /// mapped to that node, so a class node can be found through any object merged into it. Each
    /// merged object is still queued, so its own relations grow from the shared node.
    /// </summary>
    private void BuildClassSubNodesInnerWorks(IObject relatedObject, GraphNodeViewModel ownerNode, RelationDirection relationDirection,
        List<Tuple<GraphNodeViewModel, IObject>> levelizationQueue)
    {
        var id = relatedObject.PublicId;

        if (!_nodes.TryGetNode(id, out var node))
        {
            var classDef = relatedObject.Class;
            var relatedNode = ownerNode.GetRelatedNodes(relationDirection).FirstOrDefault(n => n.DataId == classDef.MetaId);

            if (relatedNode is not null)
            {
                node = relatedNode;
            }
            else
            {
                node = new ClassNodeViewModel(relatedObject, ContextMenuBuilder, _nodeGrid);
                node.PropertyChanged += NodeOnPropertyChanged;
                node.RequestRelationLayout += NodeOnRequestRelationLayout;
            }

            _nodes.Add(node as ClassNodeViewModel, id);
            levelizationQueue.Add(new Tuple<GraphNodeViewModel, IObject>(node, relatedObject));
        }

        AddRelation(ownerNode, node, relationDirection);
    }

    /// <summary>
    /// In object mode there is exactly one node per PublicId; an object that is already mapped only
    /// gains the edge.
    /// </summary>
    private void BuildObjectSubNodesInnerWorks(IObject relatedObject, GraphNodeViewModel ownerNode, RelationDirection relationDirection,
        List<Tuple<GraphNodeViewModel, IObject>> levelizationQueue)
    {
        var id = relatedObject.PublicId;

        if (!_nodes.TryGetNode(id, out var node))
        {
            node = new ObjectNodeViewModel(relatedObject, ContextMenuBuilder, _nodeGrid);
            node.PropertyChanged += NodeOnPropertyChanged;
            node.RequestRelationLayout += NodeOnRequestRelationLayout;
            _nodes.Add(node as ObjectNodeViewModel);
            levelizationQueue.Add(new Tuple<GraphNodeViewModel, IObject>(node, relatedObject));
        }

        AddRelation(ownerNode, node, relationDirection);
    }
    #endregion

    #region NODE CONTEXT MENU
    /// <summary>
    /// Called by each node to build its menu. The base menu is a shared cached list, so any node
    /// with bent relations gets a copy with a separator and one straighten submenu per bent
    /// relation appended. The cached list itself is never modified. resultMenu starts as null, so
    /// the ??= always makes a copy.
    /// </summary>
    private List<MenuItem> ContextMenuBuilder(GraphNodeViewModel node)
    {
        var classMenu = ShowClassRelations ? GetClassMenu() : GetObjectMenu();
        List<MenuItem>? resultMenu = null;
        var bentLinkMenu = new List<MenuItem>();

        foreach (var bentRelation in node.GetRelations().Where(r => r.IsBent))
        {
            var otherNode = bentRelation.GetOtherNode(node);
            var directionToOther = bentRelation.GetDirectionFromNode(node);
            var straightenCommand = new MenuItemCommand(string.Format(Strings.StraightenRelationTo_0, otherNode.Name));

            straightenCommand.Children.Add(new MenuItemCommand(Strings.Upward,
                new RelayCommand(_ => StraightenRelation(node, otherNode, directionToOther, true)), false));

            straightenCommand.Children.Add(new MenuItemCommand(Strings.Downward,
                new RelayCommand(_ => StraightenRelation(node, otherNode, directionToOther, false)), false));

            bentLinkMenu.Add(straightenCommand);
        }

        if (!bentLinkMenu.Any())
            return resultMenu ?? classMenu;

        resultMenu ??= classMenu.ToList();
        resultMenu.Add(new MenuItemSeparator());
        resultMenu.AddRange(bentLinkMenu);
        return resultMenu;
    }

    /// <summary>
    /// A copy of the class menu plus Browse, which is enabled only when the selected nodes resolve
    /// to exactly one object id.
    /// </summary>
    private List<MenuItem> GetObjectMenu()
    {
        if (_objectMenu is not null)
            return _objectMenu;

        _objectMenu = GetClassMenu().ToList();
        _objectMenu.Add(new MenuItemCommand(Strings.Browse, new RelayCommand(OnBrowse,
                _ => SelectedNodes.SelectMany(n => n.GetObjectIds()).Count() == 1),
            false));

        return _objectMenu;
    }

    /// <summary>
    /// These commands act on SelectedNodes when they run, not on the node whose menu was opened.
    /// </summary>
    private List<MenuItem> GetClassMenu()
    {
        if (_classMenu is not null)
            return _classMenu;

        _classMenu = new List<MenuItem>();
        _classMenu.Add(new MenuItemCommand(Strings.Expand, new RelayCommand(OnExpand, _ => SelectedNodes.Count > 0), false));
        _classMenu.Add(new MenuItemCommand(Strings.Collapse, new RelayCommand(OnCollapse, _ => SelectedNodes.Count > 0), false));
        _classMenu.Add(new MenuItemCommand(Strings.ExpandAll, new RelayCommand(OnExpandAll), false));
        _classMenu.Add(new MenuItemSeparator());
        _classMenu.Add(new MenuItemCommand(Strings.AddToSelectionFolder,
            new RelayCommand(_ => _addToSelectionFolderCommand.Execute(SelectedNodes.SelectMany(n => n.GetObjectIds()).ToList()),
                _ => SelectedNodes.SelectMany(n => n.GetObjectIds()).Count() != 0),
            false));

        return _classMenu;
    }

    #region STRAIGHTEN RELATIONS
    /// <summary>
    /// Walks from node in one direction and collects the placed neighbours, each with the node that
    /// reached it and its original level. A node reached again only gains another owner and is not
    /// walked twice, which also ends the recursion on cycles. Equal neighbours are pulled along, so
    /// nodes on the same level move together.
    /// </summary>
    private void GetNodesForStraightening(GraphNodeViewModel node, List<NodeStraightData> nodesToMoveWithOwner, RelationDirection direction)
    {
        foreach (var relatedNode in node.GetRelatedNodes(direction).Where(n => n.IsPlaced))
        {
            var alreadyPlacedNode = nodesToMoveWithOwner.FirstOrDefault(t => t.Node == relatedNode);

            if (alreadyPlacedNode is not null)
            {
                alreadyPlacedNode.OwnerNodes.Add(node);
                continue;
            }

            nodesToMoveWithOwner.Add(new NodeStraightData(relatedNode, node, relatedNode.Coordinate.Y));
            GetNodesForStraightening(relatedNode, nodesToMoveWithOwner, direction);
            GetNodesForStraightening(relatedNode, nodesToMoveWithOwner, RelationDirection.Equal);
        }
    }

    /// <summary>
    /// Decides which end moves. Upward moves the parent side and everything above it; downward
    /// moves the child side and everything below it. Any other direction moves otherNode. Each
    /// collected node is shifted by the number of levels that puts it one level beyond its first
    /// owner, and takes that owner's X. Example moving up with the owner on level 3 and the node on
    /// level 5: (3-1)-5 = -3, so Y drops by 420.
    /// </summary>
    private void StraightenRelation(GraphNodeViewModel node, GraphNodeViewModel otherNode, RelationDirection directionFromNode, bool upwards)
    {
        var relationParentNode = otherNode;

        switch (directionFromNode)
        {
            case RelationDirection.Parent:
                relationParentNode = upwards ? otherNode : node;
                break;
            case RelationDirection.Child:
                relationParentNode = upwards ? node : otherNode;
                break;
        }

        var relationChildNode = ReferenceEquals(relationParentNode, node) ? otherNode : node;
        var direction = upwards ? RelationDirection.Parent : RelationDirection.Child;
        var nodesToMoveWithOwner = new List<NodeStraightData>();
        nodesToMoveWithOwner.Add(new NodeStraightData(relationParentNode, relationChildNode, relationParentNode.Coordinate.Y));
        GetNodesForStraightening(relationParentNode, nodesToMoveWithOwner, direction);
        var visuallyAffectedNodes = nodesToMoveWithOwner.Select(n => n.Node).ToList();

        // Sorts each node's owners so that OwnerNodes[0] is the owner nearest the direction of
        // travel.
        foreach (var n in nodesToMoveWithOwner)
        {
            if (direction == RelationDirection.Parent)
                n.OwnerNodes = n.OwnerNodes.OrderBy(n => n.Coordinate.Y).ToList();
            else
                n.OwnerNodes = n.OwnerNodes.OrderByDescending(n => n.Coordinate.Y).ToList();
        }

        // The order uses the levels as they were before any move: when moving up, nodes whose
        // first owner is lowest go first; when moving down, those whose owner is highest go first.
        if (direction == RelationDirection.Parent)
            nodesToMoveWithOwner = nodesToMoveWithOwner.OrderByDescending(nd => nd.OwnerNodes[0].Coordinate.Y).ToList();
        else
            nodesToMoveWithOwner = nodesToMoveWithOwner.OrderBy(nd => nd.OwnerNodes[0].Coordinate.Y).ToList();

        // All affected cells are freed first, so moved nodes can snap into cells that other moved
        // nodes are leaving.
        foreach (var relevantNode in visuallyAffectedNodes)
            _nodeGrid.Remove(relevantNode.Coordinate);

        foreach (var nodeToMoveWithOwner in nodesToMoveWithOwner)
        {
            var targetLevel = GetLevel(direction, nodeToMoveWithOwner.OwnerNodes[0].Coordinate.Y) - nodeToMoveWithOwner.Level;
            nodeToMoveWithOwner.Node.Location.Y += targetLevel * 140;
            nodeToMoveWithOwner.Node.Location.X = nodeToMoveWithOwner.OwnerNodes[0].Location.X;
            SnapNode(nodeToMoveWithOwner.Node);
        }

        AdjustContentSize();

        // Iterates over a list snapshot, because changing IsSelected can change the selected set.
        // The moved nodes end up as the new selection.
        foreach (var n in SelectedNodes.ToList())
            n.IsSelected = false;

        foreach (var n in visuallyAffectedNodes)
            n.IsSelected = true;
    }
    #endregion

    #region CONTEXT MENU FUNCTIONALITY
    private void OnExpand(object? param)
    {
        foreach (var node in SelectedNodes)
            node.IsExpanded = true;
    }

    private void OnExpandAll(object? param)
    {
        // The visible counts before and after are compared, so the viewport is reset only if
        // expand-all actually revealed or hid nodes.
        var countBeforeExpandAll = _nodes.Visible.Count();

        foreach (var node in Nodes)
            node.IsExpanded = true;

        if (countBeforeExpandAll != _nodes.Visible.Count())
            RequestViewportReset?.Invoke(null, EventArgs.Empty);
    }

    private void OnCollapse(object? param)
    {
        foreach (var node in SelectedNodes)
            node.IsExpanded = false;
    }

    private void OnBrowse(object? param)
    {
        // Uses the first selected node's DataId as the public id; the Browse item is enabled only
        // when the selection resolves to a single object id.
        _browseCommand.Execute(_dbSession.DbFacade.GetObjectByPublicId(SelectedNodes.First().DataId));
    }

    private void OnShowUpwardRelations(GraphNodeViewModel node)
    {
        node.ExpandRelations(RelationDirection.Parent, true);
    }

    private void OnShowDownwardRelations(GraphNodeViewModel node)
    {
        node.ExpandRelations(RelationDirection.Child, true);
    }
    #endregion
    #endregion
    #endregion

    /// <summary>
    /// Stores the element, and if the last build hit the node limit, closes the progress dialog
    /// that RebuildNodes left open, reports the limit and clears the flag.
    /// </summary>
    internal void Loaded(UIElement uiElement)
    {
        _uiElement = uiElement;

        if (!_signalNodeLimitReached)
            return;

        ProgressDialogManager.CloseProgress();

        DialogService.Instance.ShowMessageBox(string.Format(Strings.MoreThan_0_RelatedObjectsFound_GraphViewIsLimited, MaxNodeCount),
            Strings.GraphViewIsLimited, MessageBoxButton.OK, MessageBoxImage.Information);

        _signalNodeLimitReached = false;
    }
}
