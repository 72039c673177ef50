/*
 * Base view model for a node in the relation graph: it holds the node's Child, Parent and Equal
 * relations, its grid cell and screen location, and the visibility and expansion flags the view
 * binds to. Expanding a node makes the other end of each relation visible. Collapsing asks each
 * neighbour to hide, which succeeds only for neighbours this node revealed. The static
 * _currentExpander marks which node is expanding, so newly shown neighbours record it, and the
 * expanding node ignores the visibility events it causes. Nodes also watch neighbours' IsVisible
 * to keep IsExpanded consistent, and all nodes share one static width.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Zentafen.Imaging;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public abstract class GraphNodeViewModel : BaseViewModel, IGraphObject
    {
        /// <summary>
        /// Invoked on each read of ContextMenu, so the menu is rebuilt for the node's current
        /// state; a null builder yields a null menu.
        /// </summary>
        public delegate List<MenuItem> ContextMenuBuilder(GraphNodeViewModel sender);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BindablePoint _location;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSelected;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isMouseOver;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isMouseOverRelated;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExpanded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isVisible;

        private readonly ContextMenuBuilder _contextMenuBuilder;
        /// <summary>
        /// Shared by all node instances; the pre-increment in the constructor makes the first Id 1.
        /// </summary>
        private static int _nodeCounter;
        /// <summary>
        /// The constructor fills one empty list per direction, so indexing by Child, Parent or
        /// Equal always finds a list.
        /// </summary>
        private readonly Dictionary<RelationDirection, List<GraphRelationViewModel>> _relations;
        /// <summary>
        /// Holds the node whose IsExpanded setter is running, so nodes made visible during that
        /// cascade can record it. The setter restores the prior value afterwards, so nested
        /// expansions unwind.
        /// </summary>
        private static GraphNodeViewModel _currentExpander;
        /// <summary>
        /// The node that was expanding when this node last became visible; TryHideFromRelatedNode
        /// hides this node only when that same node collapses.
        /// </summary>
        private GraphNodeViewModel _myExpander;
        /// <summary>
        /// Shared grid of occupied cells: Place adds this node's cell, and hiding the node removes
        /// it.
        /// </summary>
        private readonly NodeGrid _nodeGrid;
        public static string IsRootProperty => "IsRoot";

        public static string IsSelectedProperty => "IsSelected";

        public static string IsMouseOverProperty => "IsMouseOver";

        public static string IsMouseOverRelatedProperty => "IsMouseOverRelated";

        public static string IsExpandedProperty => "IsExpanded";
        public static string IsVisibleProperty => "IsVisible";

        public static string LocationProperty => "Location";

        /// <summary>
        /// Raised on each IsExpanded change, before the relations are expanded or collapsed.
        /// </summary>
        public event EventHandler RequestRelationLayout;

        protected GraphNodeViewModel(int dataId, ContextMenuBuilder contextMenuBuilder, Color color, NodeGrid grid)
        {
            // Id is a per-run sequence number, separate from DataId, which comes from the data
            // model.
            Id = ++_nodeCounter;
            DataId = dataId;
            NodeColor = color;
            _nodeGrid = grid;
            _contextMenuBuilder = contextMenuBuilder;
            _relations = new Dictionary<RelationDirection, List<GraphRelationViewModel>>();
            _relations[RelationDirection.Child] = new List<GraphRelationViewModel>();
            _relations[RelationDirection.Parent] = new List<GraphRelationViewModel>();
            _relations[RelationDirection.Equal] = new List<GraphRelationViewModel>();
        }

        public Coordinate Coordinate { get; private set; }

        public int Id { get; }

        public int DataId { get; }

        public abstract bool TryMatchKey(int key);

        public abstract List<int> GetObjectIds();

        public bool IsVisible
        {
            // A root node always reports visible, whatever _isVisible holds.
            get => _isVisible || IsRoot;
            set
            {
                // Relation visibility is read after _isVisible may have changed, so it reflects
                // this node's new state.
                var allRelations = _relations.Values.SelectMany(v => v).ToList();
                var changed = false;
                if (_isVisible != value)
                {
                    changed = true;
                    _isVisible = value;
                    OnPropertyChanged(IsVisibleProperty);
                    // Record the node that is currently expanding. Outside any expansion this is
                    // null, and TryHideFromRelatedNode will then never hide this node.
                    if (value)
                        _myExpander = _currentExpander;
                }

                // When every relation is visible, the node counts as expanded; when none are, it
                // counts as collapsed; mixed states leave IsExpanded alone. With no relations, All
                // is true, so the node is marked expanded.
                var allVisible = allRelations.All(r => r.IsVisible);
                var allHidden = !allVisible && allRelations.All(r => !r.IsVisible);
                if (allVisible)
                    IsExpanded = true;
                if (allHidden)
                    IsExpanded = false;
                // On hide, also clear IsExpanded and free the grid cell, which makes IsPlaced
                // false. For a node that was never placed, Coordinate is null and the removal
                // finds nothing.
                if (changed && !value)
                {
                    IsExpanded = false;
                    _nodeGrid.Remove(Coordinate);
                    Coordinate = null;
                }
            }
        }

        public virtual string Name
        {
            get => _name;
            protected set
            {
                _name = value;
                // The name is measured with three dashes appended. Each name can only widen the
                // shared MaxNodeWidth, never narrow it, and 80 is the floor.
                var nameLength = MeasureString(_name, 3).Width;
                MaxNodeWidth = Math.Max(80, Math.Max(MaxNodeWidth, nameLength));
            }
        }

        public string Info { get; protected set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }

        public bool IsMouseOver
        {
            get => _isMouseOver;
            set
            {
                if (_isMouseOver == value)
                    return;
                _isMouseOver = value;
                OnPropertyChanged(IsMouseOverProperty);
            }
        }

        public bool IsMouseOverRelated
        {
            get => _isMouseOverRelated;
            set
            {
                if (_isMouseOverRelated == value)
                    return;
                _isMouseOverRelated = value;
                OnPropertyChanged(IsMouseOverRelatedProperty);
            }
        }

        public bool IsRoot
        {
            get => _isRoot;
            internal set
            {
                if (_isRoot == value)
                    return;
                _isRoot = value;
                OnPropertyChanged(IsRootProperty);
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                // previous is saved because a neighbour turning visible may expand itself, nesting
                // this setter. Collapsing leaves _currentExpander untouched, so nodes hidden then
                // keep their recorded expander.
                var previous = _currentExpander;
                if (value)
                    _currentExpander = this;
                // Listeners hear of the change before neighbour visibility is altered.
                RequestRelationLayout?.Invoke(this, EventArgs.Empty);
                ExpandRelations(RelationDirection.Child, _isExpanded);
                ExpandRelations(RelationDirection.Parent, _isExpanded);
                ExpandRelations(RelationDirection.Equal, _isExpanded);
                OnPropertyChanged(IsExpandedProperty);
                // Restore the outer expander once this node's cascade has finished.
                if (value)
                    _currentExpander = previous;
            }
        }

        public Color NodeColor { get; }

        public bool IsPlaced => Coordinate != null;

        public BindablePoint Location
        {
            get
            {
                // Created on first read; relations subscribe to this instance in their
                // constructor, and it is never replaced.
                if (_location == null)
                {
                    _location = new BindablePoint();
                    _location.PropertyChanged += LocationOnPropertyChanged;
                }

                return _location;
            }
        }

        /// <summary>
        /// Sets the grid cell and the pixel location together; after this IsPlaced is true, and the
        /// cell is counted in the shared grid.
        /// </summary>
        public void Place(int x, int y, Point location)
        {
            Coordinate = new Coordinate(x, y);
            _nodeGrid.Add(Coordinate);
            Location.Value = location;
        }

        public ReadOnlyCollection<GraphNodeViewModel> GetRelatedNodes(RelationDirection relationDirection)
        {
            // Maps each relation in that direction to its other end, in the order set by
            // SortRelations, as a fresh copy on every call.
            return _relations[relationDirection].Select(r => r.GetOtherNode(this)).ToList().AsReadOnly();
        }

        public IEnumerable<GraphRelationViewModel> GetRelations()
        {
            return _relations.Values.SelectMany(r => r);
        }

        public ReadOnlyCollection<GraphNodeViewModel> ChildNodes => GetRelatedNodes(RelationDirection.Child);
        public ReadOnlyCollection<GraphNodeViewModel> ParentNodes => GetRelatedNodes(RelationDirection.Parent);
        public ReadOnlyCollection<GraphNodeViewModel> EqualNodes => GetRelatedNodes(RelationDirection.Equal);

        /// <summary>
        /// The relation decides which bucket it goes in, so one relation is a Child for one end and
        /// a Parent for the other. The subscription lets this node re-evaluate IsExpanded when a
        /// neighbour shows or hides.
        /// </summary>
        public void AddRelation(GraphRelationViewModel relation)
        {
            var direction = relation.GetDirectionFromNode(this);
            _relations[direction].Add(relation);
            relation.GetOtherNode(this).PropertyChanged += RelatedNodeOnPropertyChanged;
        }

        public void SortRelations()
        {
            var comparer = new GraphNodeComparer(this);
            _relations[RelationDirection.Child].Sort(comparer);
            _relations[RelationDirection.Parent].Sort(comparer);
            _relations[RelationDirection.Equal].Sort(comparer);
        }

        public bool HasRelations =>
            _relations[RelationDirection.Child].Count != 0 ||
            _relations[RelationDirection.Parent].Count != 0 ||
            _relations[RelationDirection.Equal].Count != 0;

        /// <summary>
        /// Zero or one relation makes a leaf; for example, one parent and nothing else gives 1 &lt;
        /// 2.
        /// </summary>
        public bool IsLeaf => _relations[RelationDirection.Child].Count +
                              _relations[RelationDirection.Parent].Count +
                              _relations[RelationDirection.Equal].Count < 2;

        public List<MenuItem> ContextMenu => _contextMenuBuilder?.Invoke(this);

        /// <summary>
        /// &amp;&amp; binds tighter than ||: any non-leaf can expand, and a root can expand with
        /// even a single relation.
        /// </summary>
        public bool CanExpand => !IsLeaf || IsRoot && HasRelations;

        /// <summary>
        /// MaxNodeWidth is static and only grows through Name, so this is the only way to shrink it
        /// before a new set of names is measured.
        /// </summary>
        public static void ResetMaxNodeWidth()
        {
            MaxNodeWidth = 80;
        }

        /// <summary>
        /// Stays 0 until a name is set or ResetMaxNodeWidth runs. Relations use it as every node's
        /// width when placing endpoints.
        /// </summary>
        public static double MaxNodeWidth { get; private set; }

        public double NodeWidth => MaxNodeWidth;

        /// <summary>
        /// Hides this node only if the node at the other end revealed it, so one neighbour
        /// collapsing leaves nodes shown by another neighbour in place.
        /// </summary>
        public void TryHideFromRelatedNode(GraphRelationViewModel relation)
        {
            var node = relation.GetOtherNode(this);
            if (_myExpander != node)
                return;
            IsVisible = false;
        }

        internal void ExpandRelations(RelationDirection relationDirection, bool expand)
        {
            foreach (var r in _relations[relationDirection])
                r.ExpandFromNode(expand, this);
        }

        /// <summary>
        /// Pads the text with dashes to reserve extra room, then lays it out in Segoe UI at size
        /// 12. The screen device context is released right after its caps value is read.
        /// </summary>
        private static Size MeasureString(string candidate, int padding)
        {
            candidate = candidate.PadRight(candidate.Length + padding, '-');
            var typeFace = new Typeface(new FontFamily("Segoe UI"),
                FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

            var screenDc = User32.GetDC(IntPtr.Zero);
            var deviceDpi = Gdi32.GetDeviceCaps(screenDc, 88); //for PixelPerDip
            User32.ReleaseDC(IntPtr.Zero, screenDc);
            var f = new FormattedText(candidate,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, typeFace, 12,
                Brushes.Black,
                deviceDpi);
            return new Size(f.Width, f.Height);
        }

        private void RelatedNodeOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events are ignored while this node is itself expanding, since it caused them.
            // Otherwise the node counts as expanded only if it is visible and every neighbour is
            // visible.
            if (e.PropertyName != IsVisibleProperty || _currentExpander == this)
                return;
            IsExpanded = IsVisible && GetRelations().All(r => r.GetOtherNode(this).IsVisible);
            // When no relation is visible, this node hides too. All is true when there are no
            // relations, and a root still reports visible through its getter.
            if(GetRelations().All(r=>!r.IsVisible))
                IsVisible = false;
        }

        private void LocationOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only X and Y changes are forwarded as a Location change, so bindings on Location
            // refresh when either coordinate moves.
            if (propertyChangedEventArgs.PropertyName == BindablePoint.XProperty ||
                propertyChangedEventArgs.PropertyName == BindablePoint.YProperty)
                OnPropertyChanged(LocationProperty);
        }
    }
}
