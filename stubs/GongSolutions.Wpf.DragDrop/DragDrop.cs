// Stand-in for gong-wpf-dragdrop's GongSolutions.Wpf.DragDrop: drag source, drop target and drop
// info builder interfaces, the drag and drop infos, the drop target adorners, and the visual tree
// helper of GongSolutions.Wpf.DragDrop.Utilities that the code calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    [Flags]
    public enum RelativeInsertPosition
    {
        None = 0,
        BeforeTargetItem = 1,
        AfterTargetItem = 2,
        TargetItemCenter = 4
    }

    public enum EventType
    {
        Auto,
        Tunneled,
        Bubbled,
        TunneledBubbled
    }

    public interface IDragInfo
    {
        object Data { get; set; }
        DragDropEffects Effects { get; set; }
        object SourceItem { get; }
    }

    public interface IDropInfo
    {
        object Data { get; }
        IDragInfo DragInfo { get; }
        Point DropPosition { get; }
        Type DropTargetAdorner { get; set; }
        DragDropEffects Effects { get; set; }
        int InsertIndex { get; }
        RelativeInsertPosition InsertPosition { get; set; }
        bool NotHandled { get; set; }
        CollectionViewGroup TargetGroup { get; }
        object TargetItem { get; }
        ScrollViewer TargetScrollViewer { get; }
        UIElement VisualTarget { get; }
        UIElement VisualTargetItem { get; }
        Orientation VisualTargetOrientation { get; }
    }

    public interface IDragSource
    {
        void StartDrag(IDragInfo dragInfo);
        bool CanStartDrag(IDragInfo dragInfo);
        void Dropped(IDropInfo dropInfo);
        void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo);
        void DragCancelled();
        bool TryCatchOccurredException(Exception exception);
    }

    public interface IDropTarget
    {
        void DragEnter(IDropInfo dropInfo) { }
        void DragOver(IDropInfo dropInfo);
        void DragLeave(IDropInfo dropInfo) { }
        void Drop(IDropInfo dropInfo);
    }

    public interface IDropInfoBuilder
    {
        IDropInfo CreateDropInfo(object sender, DragEventArgs e, DragInfo dragInfo, EventType eventType);
    }

    public class DragInfo : IDragInfo
    {
        public DragInfo(object sourceItem)
        {
            SourceItem = sourceItem;
        }

        public object Data { get; set; }
        public DragDropEffects Effects { get; set; }
        public object SourceItem { get; }
    }

    public class DropInfo : IDropInfo
    {
        /// <summary>The drop over the sender: the dragged data and the position come from the event.</summary>
        public DropInfo(object sender, DragEventArgs e, DragInfo dragInfo, EventType eventType)
        {
            DragInfo = dragInfo;
            VisualTarget = sender as UIElement;
            Data = dragInfo != null ? dragInfo.Data : e?.Data;
            if (e != null && VisualTarget != null)
                DropPosition = e.GetPosition(VisualTarget);
            TargetScrollViewer = VisualTarget as ScrollViewer;
        }

        public object Data { get; set; }
        public IDragInfo DragInfo { get; }
        public Point DropPosition { get; set; }
        public Type DropTargetAdorner { get; set; }
        public DragDropEffects Effects { get; set; }
        public int InsertIndex { get; set; }
        public RelativeInsertPosition InsertPosition { get; set; }
        public bool NotHandled { get; set; }
        public CollectionViewGroup TargetGroup { get; set; }
        public object TargetItem { get; private set; }
        public ScrollViewer TargetScrollViewer { get; set; }
        public UIElement VisualTarget { get; set; }
        public UIElement VisualTargetItem { get; private set; }
        public Orientation VisualTargetOrientation { get; set; }

        public void SetTargetItem(object targetItem, UIElement visualTargetItem)
        {
            TargetItem = targetItem;
            VisualTargetItem = visualTargetItem;
        }
    }

    public abstract class DropTargetAdorner : Adorner
    {
        protected DropTargetAdorner(UIElement adornedElement, IDropInfo dropInfo) : base(adornedElement)
        {
            DropInfo = dropInfo;
            IsHitTestVisible = false;
        }

        public IDropInfo DropInfo { get; set; }
        public Pen Pen { get; set; } = new Pen(Brushes.Gray, 2);
    }

    public class DropTargetHighlightAdorner : DropTargetAdorner
    {
        public DropTargetHighlightAdorner(UIElement adornedElement, IDropInfo dropInfo) : base(adornedElement, dropInfo)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (DropInfo.VisualTargetItem is UIElement item)
                drawingContext.DrawRectangle(null, Pen, new Rect(item.TranslatePoint(new Point(), AdornedElement), item.RenderSize));
        }
    }

    public static class DropTargetAdorners
    {
        public static Type Highlight => typeof(DropTargetHighlightAdorner);
    }
}

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class VisualTreeExtensions
    {
        /// <summary>The first descendant of type T, breadth first.</summary>
        public static T GetVisualDescendent<T>(this DependencyObject d) where T : DependencyObject
        {
            var queue = new System.Collections.Generic.Queue<DependencyObject>();
            queue.Enqueue(d);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found) return found;
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
