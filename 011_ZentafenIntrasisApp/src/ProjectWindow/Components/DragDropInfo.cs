/*
 * Carries the details of one drag-and-drop between table-of-contents items: the library's drop
 * data, the dragged and target view models, where the drop lands and the insert position. Every
 * value is set once through a constructor and is read-only after that.
 */
using GongSolutions.Wpf.DragDrop;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    public class DragDropInfo
    {
        public IDropInfo DropInfo { get; }
        public GisTocItemViewModel Source { get; }
        public GisTocItemViewModel Target { get; }
        public DropPosition DropPosition { get; }
        public int TargetIndex { get; }
        public RelativeInsertPosition InsertPosition { get; }
        
        /// <summary>
        /// Leaves TargetIndex at its default of 0. Use the other constructor when an index is
        /// known.
        /// </summary>
        public DragDropInfo(IDropInfo dropInfo, GisTocItemViewModel source, GisTocItemViewModel target, DropPosition dropPosition, RelativeInsertPosition insertPosition)
        {
            DropInfo = dropInfo;
            Source = source;
            Target = target;
            DropPosition = dropPosition;
            InsertPosition = insertPosition;
        }

        public DragDropInfo(IDropInfo dropInfo, GisTocItemViewModel source, GisTocItemViewModel target, DropPosition dropPosition, int targetIndex, RelativeInsertPosition insertPosition)
        {
            DropInfo = dropInfo;
            Source = source;
            Target = target;
            DropPosition = dropPosition;
            TargetIndex = targetIndex;
            InsertPosition = insertPosition;
        }

        public override string ToString()
        {
            // Prints only the drop data, source, target and drop position. TargetIndex and
            // InsertPosition are not included.
            return $"DropInfo: {DropInfo}, Source: {Source}, Target: {Target}, DropPosition: {DropPosition}";
        }
    }
}
