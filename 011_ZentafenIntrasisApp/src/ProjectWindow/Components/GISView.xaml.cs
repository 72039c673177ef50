/*
 * Code-behind for the GIS view. It turns drag-and-drop events in the table of contents into
 * DragDropInfo results. It also decides on each mouse press whether the view model should allow a
 * drag to start. The view registers itself with its GISViewViewModel whenever the DataContext
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


using GongSolutions.Wpf.DragDrop;

using Zentafen.IntrasisApp.ProjectWindow.ViewModels;


using Zentafen.SystemUtils;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for GISView.xaml
/// </summary>
public partial class GISView : UserControl
{
	public GISView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Returns null when the dragged data is not a TOC item or there is no target item. Otherwise
	/// it returns a DragDropInfo describing where the item should land.
	/// </summary>
	public static DragDropInfo? GetDragDropInfo(IDropInfo dropInfo, GisTocItemViewModel tocItem)
	{
		if (dropInfo.Data is not GisTocItemViewModel dragData) return null;

		var target = (GisTocItemViewModel)dropInfo.TargetItem;
		var position = dropInfo.InsertPosition;
		
		if (target == null) return null;

		// This is the target's index among its siblings, or -1 without a parent. It is used only
		// below, where target at index 2 gives insert index 3.
		var targetParentIndex = target.Parent?.Children.IndexOf(target) ?? -1;

		// special case: a Group Layer cannot be dropped into an old style Group
		if (target.NodeType is TocTreeItemNodeType.GroupSet or TocTreeItemNodeType.SubGroupSet)
		{
			// This is read before target is replaced by its parent, because it describes the
			// original set item.
			var setIsLastInParent = target.IsLastInParent;
			target = target.Parent;
			if(setIsLastInParent)
				return new DragDropInfo(dropInfo, dragData , target, DropPosition.LastInGroup, RelativeInsertPosition.TargetItemCenter);

			return new DragDropInfo(dropInfo, dragData, target, DropPosition.InsideGroup, targetParentIndex + 1, RelativeInsertPosition.TargetItemCenter);
		}
		
		// A drop onto the center of a group layer puts the item first in that group. Other
		// positions fall through to the after-layer case below.
		if (target.IsGroupLayer)
		{
			// groups are handled specially
			if (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.TargetItemCenter))
			{
				return new DragDropInfo(dropInfo, dragData, target, DropPosition.FirstInGroup, RelativeInsertPosition.TargetItemCenter);
			}

			// DEBUG:
			Kernel32.DebugLog($"dropInfo: {target.Name} NodeType: {target.NodeType} InsertPosition: {dropInfo.InsertPosition} InsertIndex: {dropInfo.InsertIndex}");
		}

		if (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem))
		{
			// This changes the dragged item's state before the result is built.
			dragData.NextLayerInParentGroup();
		}
		// The original InsertPosition is passed on, not one recomputed for the target.
		return new DragDropInfo(dropInfo, dragData, target, DropPosition.AfterLayer, position);
	}

	private void GISView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		var viewModel = DataContext as GISViewViewModel;
		// Any other DataContext type is ignored.
		viewModel?.SetGisView(this);
	}

	private void GISView_OnPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		var viewModel = DataContext as GISViewViewModel;
		if (viewModel == null) return;
		if (e.OriginalSource is not Visual originalSource) return;

		// While a 3D scene is the active content, dragging from the view is switched off.
		if (viewModel.ActiveContentViewModel is GisView3DSceneViewModel)
		{
			viewModel.IsIsDragSourceEnabled = false;
			Kernel32.DebugLog($"GISView_OnPreviewMouseDown() IsIsDragSourceEnabled: {viewModel.IsIsDragSourceEnabled}");
			return;
		}

		// The hit test uses the pointer position relative to the original source. Drag stays
		// enabled when nothing is hit, and is disabled only when the hit visual is a Border.
		var p = e.GetPosition((IInputElement)e.OriginalSource);
		var hit = VisualTreeHelper.HitTest(originalSource, p);
		viewModel.IsIsDragSourceEnabled = hit?.VisualHit is not Border;
		
		Kernel32.DebugLog($"GISView_OnPreviewMouseDown() IsIsDragSourceEnabled: {viewModel.IsIsDragSourceEnabled}");
	}
}
