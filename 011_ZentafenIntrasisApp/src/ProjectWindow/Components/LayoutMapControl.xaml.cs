/*
 * Code-behind for the layout map surface that turns left-button mouse gestures into zoom-in,
 * zoom-out or pan operations on the view model, chosen by its CurrentMapTool. The tool methods set
 * the tool and its cursor. A mouse-down records the origin and attaches a MouseMove handler for
 * that tool. Button-up or leaving the control detaches that handler, ends the command and resets
 * the selection size or pan offset. The commands and custom cursors are created only on the first
 * Loaded, so tool selection and gestures depend on that having run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;
using Zentafen.IntrasisApp.ProjectWindow.Components.Utilities;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.SystemUtils;
using CursorForms = System.Windows.Forms.Cursor;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for LayoutMapControl.xaml
/// </summary>
public partial class LayoutMapControl : UserControl
{
	#region Fields

	private LayoutMapControlViewModel _vm;

	/// <summary>
	/// Set after the first Loaded; later Loaded events only re-render when needed and don't
	/// recreate the commands or cursors.
	/// </summary>
	private bool _initialized;

	private Point _originMouseDownPoint;
	private Point _currentMousePoint;


	private Cursor _zoomInCursor;
	private Cursor _zoomOutCursor;
	private Cursor _panCursor;

	private LayoutMapZoomCommand _mapZoomInCommand;
	private LayoutMapZoomCommand _mapZoomOutCommand;
	private LayoutMapPanCommand _mapPanCommand;

	#endregion
	public LayoutMapControl()
	{
		InitializeComponent();

		Loaded += LayoutMapControl_OnLoaded;
		DataContextChanged += SetViewModel;
		MouseLeftButtonDown += MouseLeftButtonDownAction;
		MouseLeftButtonUp += Layout_MouseLeftButtonUp;
		MouseMove += Layout_MouseMove;
		MouseEnter += Layout_MouseEnter;
		MouseLeave += Layout_MouseLeave;
	}


	private void LayoutMapControl_OnLoaded(object sender, RoutedEventArgs e)
	{
		var viewModel = DataContext as LayoutMapControlViewModel;

		// Runs on every load, including reloads, before the one-time setup check.
		if (viewModel is { NeedMapRedraw: true })
		{
			viewModel.RenderMap(true);
		}

		if (_initialized)
		{
			return;
		}

		// The commands keep the view model taken from DataContext at first load; a later
		// DataContext change updates _vm but not these.
		_mapZoomInCommand = new LayoutMapZoomCommand(DataContext as LayoutMapControlViewModel, MapTool.ZoomIn);
		_mapZoomOutCommand = new LayoutMapZoomCommand(DataContext as LayoutMapControlViewModel, MapTool.ZoomOut);
		_mapPanCommand = new LayoutMapPanCommand(DataContext as LayoutMapControlViewModel);

		var panCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/pan.cur");
		_panCursor = ImageUtils.ToWpfCursor(panCursor);

		var zoomInCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomIn.cur");
		_zoomInCursor = ImageUtils.ToWpfCursor(zoomInCursor);

		var zoomOutCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomOut.cur");
		_zoomOutCursor = ImageUtils.ToWpfCursor(zoomOutCursor);

		viewModel?.SetControl(this);

		ResizeChildControlsUtilities<LayoutMapControl>.UpdateInnerContent(sender);

		_initialized = true;
	}

	private void SetViewModel(object sender, DependencyPropertyChangedEventArgs e)
	{
		var vm = DataContext as LayoutMapControlViewModel;

		if (vm is not null)
		{
			_vm = vm;
		}
	}

	public void MapZoomInTool()
	{
		Mouse.OverrideCursor = _zoomInCursor;
		Cursor = _zoomInCursor;
		_vm.CurrentMapTool = MapTool.ZoomIn;
	}

	public void MapZoomOutTool()
	{
		Mouse.OverrideCursor = _zoomOutCursor;
		Cursor = _zoomOutCursor;
		_vm.CurrentMapTool = MapTool.ZoomOut;
	}

	public void MapPanTool()
	{
		Mouse.OverrideCursor = _panCursor;
		Cursor = _panCursor;
		_vm.CurrentMapTool = MapTool.Pan;
	}

	private void MouseLeftButtonDownAction(object sender, MouseButtonEventArgs e)
	{
		// Don't allow this action if map was double clicked.
		if (e.ClickCount.Equals(2))
		{
			return;
		}

		// A tool other than these three does nothing on mouse-down, so no MouseMove handler is
		// attached.
		switch (_vm.CurrentMapTool)
		{
			case MapTool.ZoomIn:
				ZoomInMap(sender, e);

				break;
			case MapTool.ZoomOut:
				ZoomOutMap(sender, e);

				break;
			case MapTool.Pan:
				PanLayout(sender, e);

				break;
		}
	}

	private void ZoomInMap(object sender, MouseButtonEventArgs e)
	{
		Mouse.OverrideCursor = _zoomInCursor;
		_originMouseDownPoint = e.GetPosition(this);
		_vm.MouseSelectionPosX = _originMouseDownPoint.X;
		_vm.MouseSelectionPosY = _originMouseDownPoint.Y;
		// Attached once per mouse-down and detached in StopMouseMoveEvents on button-up or mouse
		// leave.
		MouseMove += GetMouseSelectionArea;
	}

	private void ZoomOutMap(object sender, MouseButtonEventArgs e)
	{
		Mouse.OverrideCursor = _zoomOutCursor;
		_originMouseDownPoint = e.GetPosition(this);
		_vm.MouseSelectionPosX = _originMouseDownPoint.X;
		_vm.MouseSelectionPosY = _originMouseDownPoint.Y;
		MouseMove += GetMouseSelectionArea;
	}

	private void GetMouseSelectionArea(object sender, MouseEventArgs e)
	{
		switch (_vm.CurrentMapTool)
		{
			case MapTool.ZoomIn:
				_mapZoomInCommand.GetMouseSelectionArea(_originMouseDownPoint, e.GetPosition(this));

				break;
			case MapTool.ZoomOut:
				_mapZoomOutCommand.GetMouseSelectionArea(_originMouseDownPoint, e.GetPosition(this));

				break;
		}
	}

	private void Layout_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		StopMouseMoveEvents(sender, e);
	}

	private void Layout_MouseMove(object sender, MouseEventArgs e)
	{
		switch (_vm.CurrentMapTool)
		{
		}
	}

	private void StopMouseMoveEvents(object sender, MouseButtonEventArgs e)
	{
		// Button-up always ends the gesture with apply set to true.
		if (_vm.CurrentMapTool is MapTool.Pan or MapTool.ZoomIn or MapTool.ZoomOut)
		{
			StopMouseMoveEvents(true);
		}
	}

	/// <summary>
	/// Clears the override cursor and detaches the per-gesture MouseMove handler for the current
	/// tool. It passes apply to the command's End and zeroes the selection size or pan offset, then
	/// refreshes the grid if it is visible.
	/// </summary>
	private void StopMouseMoveEvents(bool apply)
	{
		Mouse.OverrideCursor = null;

		switch (_vm.CurrentMapTool)
		{
			case MapTool.Pan:
				// Detaches the MouseEventArgs overload of PanLayout attached on mouse-down.
				MouseMove -= PanLayout;
				_mapPanCommand.End(apply);
				_vm.MapPosXCurrent = 0;
				_vm.MapPosYCurrent = 0;

				break;
			case MapTool.ZoomIn:
				MouseMove -= GetMouseSelectionArea;
				_mapZoomInCommand.End(apply);
				_vm.MouseSelectionWidth = 0;
				_vm.MouseSelectionHeight = 0;

				break;
			case MapTool.ZoomOut:
				MouseMove -= GetMouseSelectionArea;
				_mapZoomOutCommand.End(apply);
				_vm.MouseSelectionWidth = 0;
				_vm.MouseSelectionHeight = 0;

				break;
		}

		if (_vm.GridIsVisible)
		{
			_vm.UpdateGrid();
		}
	}

	private void PanLayout(object sender, MouseButtonEventArgs e)
	{
		_originMouseDownPoint = e.GetPosition(this);
		MouseMove += PanLayout;
	}

	/// <summary>
	/// Adds the delta since the previous move, then moves the origin to the current point, so the
	/// offsets hold the total drag. From (10,10) to (15,12), then to (20,20), adds (5,2) and then
	/// (5,8), giving (10,10).
	/// </summary>
	private void PanLayout(object sender, MouseEventArgs e)
	{
		_currentMousePoint = e.GetPosition(this);
		var delta = _currentMousePoint - _originMouseDownPoint;
		_vm.MapPosXCurrent += delta.X;
		_vm.MapPosYCurrent += delta.Y;
		_originMouseDownPoint = _currentMousePoint;
	}

	private void Layout_MouseEnter(object sender, MouseEventArgs e)
	{
		SetCursor(_vm.CurrentMapTool);
	}

	/// <summary>
	/// Zoom counts as active only with a positive width and height. Pan counts only when either
	/// offset is positive, so a drag from (50,50) to (30,40) gives offsets (-20,-10) and returns
	/// false.
	/// </summary>
	private bool MapToolIsActive()
	{
		switch (_vm.CurrentMapTool)
		{
			case MapTool.ZoomIn:
				return _vm.MouseSelectionWidth > 0 && _vm.MouseSelectionHeight > 0;
			case MapTool.ZoomOut:
				return _vm.MouseSelectionWidth > 0 && _vm.MouseSelectionHeight > 0;
			case MapTool.Pan:
				return _vm.MapPosXCurrent > 0 || _vm.MapPosYCurrent > 0;
			default:
				return false;
		}
	}

	private void Layout_MouseLeave(object sender, MouseEventArgs e)
	{
		if (_vm.CurrentMapTool is MapTool.Pan or MapTool.ZoomIn or MapTool.ZoomOut)
		{
			// Leaving mid-gesture ends it and applies it only when MapToolIsActive reports a
			// selection or pan offset.
			StopMouseMoveEvents(MapToolIsActive());
		}

		Mouse.OverrideCursor = null;
	}

	/// <summary>
	/// Rounds the size to whole pixels (100.6 becomes 101). It renders only when RenderOnResize is
	/// set, then clears the flag so later resizes just update the size.
	/// </summary>
	private void LayoutMapControl_SizeChanged(object sender, SizeChangedEventArgs e)
	{
		if (DataContext is not LayoutMapControlViewModel viewModel)
		{
			return;
		}

		viewModel.MapWidth = (int)Math.Round(e.NewSize.Width, 0);
		viewModel.MapHeight = (int)Math.Round(e.NewSize.Height, 0);

		if (!viewModel.RenderOnResize)
		{
			return;
		}

		viewModel.RenderMap(true);

		viewModel.RenderOnResize = false;
	}

	/// <summary>
	/// Unlike the handler above, passes the unrounded size and notifies the view model on every
	/// change.
	/// </summary>
	private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
	{
		if (DataContext is not LayoutMapControlViewModel viewModel)
		{
			return;
		}

		viewModel.MapWidth = e.NewSize.Width;
		viewModel.MapHeight = e.NewSize.Height;
		viewModel.OnSizeChanged(e.NewSize);
	}

	/// <summary>
	/// Any tool other than the three gets the arrow cursor and no override.
	/// </summary>
	private void SetCursor(MapTool mapTool)
	{
		switch (mapTool)
		{
			case MapTool.ZoomIn:
				Mouse.OverrideCursor = _zoomInCursor;
				Cursor = _zoomInCursor;

				break;
			case MapTool.ZoomOut:
				Mouse.OverrideCursor = _zoomOutCursor;
				Cursor = _zoomOutCursor;

				break;
			case MapTool.Pan:
				Mouse.OverrideCursor = _panCursor;
				Cursor = _panCursor;

				break;
			default:
				Mouse.OverrideCursor = null;
				Cursor = Cursors.Arrow;

				break;
		}
	}

	private void Image_OnSizeChanged(object sender, SizeChangedEventArgs e)
	{
	}
}
