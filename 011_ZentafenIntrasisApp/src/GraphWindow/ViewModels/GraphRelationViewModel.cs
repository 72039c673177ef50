/*
 * Edge between two graph nodes. It listens to both nodes and their locations, and turns their
 * visibility, selection and hover into its own bindable state. It also computes the endpoints and
 * cubic Bézier control points of its curve, including as an SVG path string. NodeA is the start,
 * and DirectionToNodeB says what NodeB is to NodeA; GetDirectionFromNode turns that around for
 * NodeB. ExpandFromNode is how a node's expansion shows or hides the other end. Point changes made
 * while the edge is hidden are held back until a visibility change.
 */
using System;
using System.ComponentModel;
using System.Numerics;
using System.Windows;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public class GraphRelationViewModel : BaseViewModel, IGraphObject
    {
        private bool _hasSelection;
        private bool _hasMouseOver;
        private bool _locationNeedsRefresh;

        public static string IsVisibleProperty => "IsVisible";

        public static string HasSelectionProperty => "HasSelection";

        public static string HasMouseOverProperty => "HasMouseOver";

        public static string StartPointProperty => "StartPoint";

        public static string EndPointProperty => "EndPoint";

        public static string ControlPoint1Property => "ControlPoint1";

        public static string ControlPoint2Property => "ControlPoint2";

        /// <summary>
        /// One handler serves both nodes and both Location points. Reading Location here creates
        /// the point on a node if it does not exist yet.
        /// </summary>
        public GraphRelationViewModel(GraphNodeViewModel nodeA, GraphNodeViewModel nodeB,
            RelationDirection directionToB)
        {
            DirectionToNodeB = directionToB;
            NodeA = nodeA;
            NodeB = nodeB;
            NodeA.PropertyChanged += Node_PropertyChanged;
            NodeB.PropertyChanged += Node_PropertyChanged;
            NodeA.Location.PropertyChanged += Node_PropertyChanged;
            NodeB.Location.PropertyChanged += Node_PropertyChanged;
        }

        public bool HasSelection
        {
            get => _hasSelection;
            set
            {
                if (_hasSelection == value)
                    return;
                _hasSelection = value;
                OnPropertyChanged(HasSelectionProperty);
            }
        }

        public bool HasMouseOver
        {
            get => _hasMouseOver;
            set
            {
                if (_hasMouseOver == value)
                    return;
                _hasMouseOver = value;
                OnPropertyChanged(HasMouseOverProperty);
            }
        }

        /// <summary>
        /// Derived, not stored: visible only while both ends are, and a root end always counts as
        /// visible.
        /// </summary>
        public bool IsVisible => NodeA.IsVisible && NodeB.IsVisible;

        /// <summary>
        /// A Child edge expects NodeB on a greater Y row, so it is bent when NodeB's row is equal
        /// or smaller (for example, rows 2 and 2). A Parent edge is the mirror case. Equal edges
        /// and edges with an unplaced end are never bent.
        /// </summary>
        public bool IsBent
        {
            get
            {
                if (!NodeA.IsPlaced || !NodeB.IsPlaced)
                    return false;
                switch (DirectionToNodeB)
                {
                    case RelationDirection.Child:
                        return NodeA.Coordinate.Y >= NodeB.Coordinate.Y;
                    case RelationDirection.Parent:
                        return NodeA.Coordinate.Y <= NodeB.Coordinate.Y;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Does nothing when the edge already matches the request, for example expanding when both
        /// ends are visible. Expanding shows the other end outright; collapsing only asks it to
        /// hide, which it does only if the calling node revealed it.
        /// </summary>
        public void ExpandFromNode(bool expand, GraphNodeViewModel node)
        {
            if (expand == IsVisible)
                return;
            var node2 = GetOtherNode(node);
            if (expand)
            {
                node2.IsVisible = true;
            }
            else
            {
                node2.TryHideFromRelatedNode(this);
            }
        }

        public GraphNodeViewModel GetOtherNode(GraphNodeViewModel node)
        {
            // Compares references: any node other than NodeA gets NodeA back, even a node not on
            // this edge, so callers must pass one of the two ends.
            return node != NodeA ? NodeA : NodeB;
        }

        /// <summary>
        /// Equal is symmetric; otherwise NodeB sees the inverse. For example, an edge whose NodeB
        /// is a Child of NodeA is Parent from NodeB's side.
        /// </summary>
        public RelationDirection GetDirectionFromNode(GraphNodeViewModel node)
        {
            if (DirectionToNodeB == RelationDirection.Equal)
                return RelationDirection.Equal;
            if (node == NodeA)
                return DirectionToNodeB;
            return DirectionToNodeB == RelationDirection.Parent ? RelationDirection.Child : RelationDirection.Parent;
        }

        public RelationDirection DirectionToNodeB { get; }

        public GraphNodeViewModel NodeA { get; }

        public GraphNodeViewModel NodeB { get; }

        public Point StartPoint => new Point(X1, Y1);

        public Point EndPoint => new Point(X2, Y2);

        /// <summary>
        /// Точка - это примерно центр наклонного куска Безье
        /// Хотим так, чтобы центр этого куска - это точка, удаленная от прямой, сорединяющей начало и конец Безье
        /// на 40 единиц, причем вогнутость / выпуклость (это простая трансформация) выбирается так, чтобы не получалось "улиток"
        /// </summary>
        private double ControlPointFactor
        {
            get
            {
                // xDelta is the horizontal gap measured in units of two node widths. Below 1 it
                // scales the offset down, so nodes with equal X get a factor of 0 and a straight
                // curve.
                var xDelta = Math.Abs(NodeB.Location.X - NodeA.Location.X) / (GraphNodeViewModel.MaxNodeWidth * 2);
                double yDelta;
                switch (DirectionToNodeB)
                {
                    case RelationDirection.Child:
                        // yDelta is the vertical gap in the expected direction, less 40.
                        yDelta = NodeB.Location.Y - NodeA.Location.Y - 40;
                        break;
                    case RelationDirection.Parent:
                        yDelta = NodeA.Location.Y - NodeB.Location.Y - 40;
                        break;
                    default:
                        return 0;
                }

                const double threshold = 80;
                // Gaps under 80, including negative ones where NodeB lies on the wrong side, are
                // mirrored around 80 and capped at 420: 60 becomes 100, -40 becomes 200, and -400
                // stops at 420.
                if (yDelta < threshold)
                    yDelta = Math.Min(threshold + (threshold - yDelta), 420);
                if (xDelta < 1)
                    yDelta *= Math.Max(xDelta, 0);
                // Example: a Child edge with width 80, NodeA at (0,0) and NodeB at (100,100) gives
                // xDelta 0.625 and yDelta 60, which becomes 100 and then 62.5, so the result is
                // about 41.7.
                return yDelta / 3 * 2;
            }
        }

        /// <summary>
        /// Each control point sits straight above or below its endpoint, offset by the same factor.
        /// Equal edges use the endpoints themselves, which gives a straight segment.
        /// </summary>
        public Point ControlPoint1
        {
            get
            {
                switch (DirectionToNodeB)
                {
                    case RelationDirection.Child:
                        return new Point(X1, Y1 + ControlPointFactor);
                    case RelationDirection.Parent:
                        return new Point(X1, Y1 - ControlPointFactor);
                    default:
                        return StartPoint;
                }
            }
        }

        /// <summary>
        /// Mirrors ControlPoint1 at the end, offset back toward the start's side.
        /// </summary>
        public Point ControlPoint2
        {
            get
            {
                switch (DirectionToNodeB)
                {
                    case RelationDirection.Child:
                        return new Point(X2, Y2 - ControlPointFactor);
                    case RelationDirection.Parent:
                        return new Point(X2, Y2 + ControlPointFactor);
                    default:
                        return EndPoint;
                }
            }
        }

        /// <summary>
        /// Each coordinate is cut toward zero by an int cast (41.7 becomes 41, -0.5 becomes 0); the
        /// string is a move-to followed by one cubic curve.
        /// </summary>
        public string SvgPointString =>
            $"M{(int)StartPoint.X},{(int)StartPoint.Y} C{(int)ControlPoint1.X},{(int)ControlPoint1.Y} {(int)ControlPoint2.X},{(int)ControlPoint2.Y} {(int)EndPoint.X},{(int)EndPoint.Y}";

        /// <summary>
        /// Child and Parent edges leave from NodeA's horizontal middle. Equal edges leave from the
        /// side facing NodeB: with width 80, NodeA.X 0 and NodeB.X 200 give X1 80 and X2 200.
        /// </summary>
        public double X1
        {
            get
            {
                switch (DirectionToNodeB)
                {
                    case RelationDirection.Child:
                    case RelationDirection.Parent:
                        return NodeA.Location.X + GraphNodeViewModel.MaxNodeWidth / 2;
                    default:
                        return NodeA.Location.X < NodeB.Location.X
                            ? NodeA.Location.X + GraphNodeViewModel.MaxNodeWidth
                            : NodeA.Location.X;
                }
            }
        }

        /// <summary>
        /// Paired with Y2, the +40 offset always falls on the node that is the parent in the pair,
        /// whichever end that is. Equal edges add 20 at both ends.
        /// </summary>
        public double Y1
        {
            get
            {
                switch (DirectionToNodeB)
                {
                    case RelationDirection.Child:
                        return NodeA.Location.Y + 40;
                    case RelationDirection.Parent:
                        return NodeA.Location.Y;
                    default:
                        return NodeA.Location.Y + 20;
                }
            }
        }

        public double X2
        {
            get
            {
                switch (DirectionToNodeB)
                {
                    case RelationDirection.Child:
                    case RelationDirection.Parent:
                        return NodeB.Location.X + GraphNodeViewModel.MaxNodeWidth / 2;
                    default:
                        return NodeA.Location.X < NodeB.Location.X
                            ? NodeB.Location.X
                            : NodeB.Location.X + GraphNodeViewModel.MaxNodeWidth;
                }
            }
        }

        public double Y2
        {
            get
            {
                switch (DirectionToNodeB)
                {
                    case RelationDirection.Child:
                        return NodeB.Location.Y;
                    case RelationDirection.Parent:
                        return NodeB.Location.Y + 40;
                    default:
                        return NodeB.Location.Y + 20;
                }
            }
        }

      
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is GraphNodeViewModel node)
            {
                if (e.PropertyName == GraphNodeViewModel.IsVisibleProperty)
                {
                    // Point changes held while hidden are published when either end's visibility
                    // changes, before IsVisible is raised.
                    if (_locationNeedsRefresh)
                        RefreshLocation();
                    OnPropertyChanged(IsVisibleProperty);
                }

                // Selection on either end marks the edge. Hover is taken only from the node that
                // raised the event, and the opposite end is flagged as related.
                if (e.PropertyName == GraphNodeViewModel.IsSelectedProperty)
                    HasSelection = NodeA.IsSelected || NodeB.IsSelected;
                else if (e.PropertyName == GraphNodeViewModel.IsMouseOverProperty)
                {
                    HasMouseOver = node.IsMouseOver;
                    GetOtherNode(node).IsMouseOverRelated = node.IsMouseOver;
                }
            }

            if (sender is BindablePoint)
                if (e.PropertyName == BindablePoint.XProperty ||
                    e.PropertyName == BindablePoint.YProperty)
                {
                    // While hidden, point changes only set a flag; the points are published on the
                    // next visibility change.
                    if (IsVisible)
                        RefreshLocation();
                    else
                        _locationNeedsRefresh = true;
                }
        }

        /// <summary>
        /// The geometry is computed on each read, so only the four notifications are needed and
        /// nothing cached must be updated.
        /// </summary>
        private void RefreshLocation()
        {
            OnPropertyChanged(StartPointProperty);
            OnPropertyChanged(EndPointProperty);
            OnPropertyChanged(ControlPoint1Property);
            OnPropertyChanged(ControlPoint2Property);
            _locationNeedsRefresh = false;
        }
    }
}
