/*
 * Keeps the four corner thumbs of a rectangular resize frame in step with each other, and with the
 * outline polygon drawn through them, for an element on the layout canvas. Setting one corner
 * moves its two neighbours onto the same edges, rebuilds the outline, updates its width and
 * height, and raises OnThumbMoving while that corner is being dragged. UpdateThumbs sets all four
 * corners at once with ManualUpdateThumbs on, so each setter skips that syncing and the change
 * notifications are raised once at the end. Mouse moves, rotations and centred resizes go through
 * UpdateThumbs, while changes to the child size go through the bottom-right setter.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.Enums;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Utilities;
using Zentafen.SystemUtils;


namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class ResizeChildControlsViewModel : BaseLayoutElementModel
{
	#region Fields
	/// <summary>
	/// False while a thumb drag is under way; its setter folds the drag offsets into the min and
	/// max offsets when it turns true.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _thumbIsNotMoving;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _thumbTopLeftIsDragged;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point _thumbTopLeftDragOffset;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _thumbTopRightIsDragged;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point _thumbTopRight;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point _thumbTopRightDragOffset;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _thumbBotLeftIsDragged;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point _thumbBotLeft;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point _thumbBotLeftDragOffset;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point _thumbBotRight;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _thumbBotRightIsDragged;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point _thumbBotRightDragOffset;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double _outlineWidth;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double _outlineHeight;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _outlineIsVisible;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ObservableCollection<Point> _outlinePoints;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _hideThumbs;
	/// <summary>
	/// Mouse position and top-left corner captured at mouse-down; every later move is measured from
	/// these two points, not from the previous move.
	/// </summary>
	private Point _originMouseDownPoint;
	private Point _originalThumbTopLeft;
	private Point _currentMousePoint;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double _childControlActualHeight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double _childControlActualWidth;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _thumbIsBelowToolbar;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _thumbIsVisible;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _hideOutline;
	#endregion

	/// <summary>
	/// ThumbIsNotMoving starts true, so no OnThumbMoving is raised until a drag sets it false.
	/// </summary>
	public ResizeChildControlsViewModel( LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel ):base(layoutViewModel, layoutToolbarViewModel)
	{
		ThumbIsNotMoving = true;
		layoutViewModel.CanvasPosYCurrentChanged += LayoutViewModel_CanvasPosYCurrentChanged;
		ControlIsSelectedChanged += ResizeChildControlsViewModel_ControlIsSelectedChanged;
	}

	private void LayoutViewModel_CanvasPosYCurrentChanged( object sender, EventArgs e )
	{
		// Exact double comparison: true only when the top-left Y equals the canvas's current Y
		// position.
		ThumbIsBelowToolbar = LayoutViewModel.CanvasPosYCurrent - ThumbTopLeft.Y == 0;
	}

	private void ResizeChildControlsViewModel_ControlIsSelectedChanged( object sender, EventArgs e )
	{
		// Thumbs show only on a selected control that has neither LockThumbs nor HideThumbs set;
		// the outline ignores LockThumbs.
		ThumbIsVisible = ControlIsSelected && !LockThumbs && !HideThumbs;
		OutlineIsVisible = !HideOutline && ControlIsSelected;
	}

	#region Events
	/// <summary>
	/// Receives the dragged corner and the width and height the frame would have after the move,
	/// measured against the opposite corners.
	/// </summary>
	public delegate void OnThumbMovingDelegate( ResizeChildControlsThumbs resizeThumbs, double newWidth, double newHeight );

	public event OnThumbMovingDelegate OnThumbMoving;

	public delegate void UpdateThumbsDoneHandler();
	/// <summary>
	/// Raised at the end of every UpdateThumbs call, after all property notifications.
	/// </summary>
	public event UpdateThumbsDoneHandler OnUpdateThumbsDone;
	#endregion

	#region Static Properties
	/// <summary>
	/// Property names passed to OnPropertyChanged, so bindings and listeners can compare against
	/// them.
	/// </summary>
	public static string ThumbIsNotMovingProperty => nameof( ThumbIsNotMoving );
	public static string ThumbTopLeftProperty => nameof( ThumbTopLeft );
	public static string ThumbTopLeftIsDraggedProperty => nameof( ThumbTopLeftIsDragged );
	public static string ThumbTopLeftDragOffsetProperty => nameof( ThumbTopLeftDragOffset );
	public static string ThumbTopRightIsDraggedProperty => nameof( ThumbTopRightIsDragged );
	public static string ThumbTopRightProperty => nameof( ThumbTopRight );
	public static string ThumbTopRightDragOffsetProperty => nameof( ThumbTopRightDragOffset );
	public static string ThumbBotLeftIsDraggedProperty => nameof( ThumbBotLeftIsDragged );
	public static string ThumbBotLeftProperty => nameof( ThumbBotLeft );
	public static string ThumbBotLeftDragOffsetProperty => nameof( ThumbBotLeftDragOffset );
	public static string ThumbBotRightProperty => nameof( ThumbBotRight );
	public static string ThumbBotRightDragOffsetProperty => nameof( ThumbBotRightDragOffset );
	public static string ThumbBotRightIsDraggedProperty => nameof( ThumbBotRightIsDragged );
	public static string OutlinePointsProperty => nameof( OutlinePoints );
	public static string OutlineWidthProperty => nameof( OutlineWidth );
	public static string OutlineHeightProperty => nameof( OutlineHeight );
	public static string OutlineIsVisibleProperty => nameof( OutlineIsVisible );
	public static string ChildControlActualHeightProperty => nameof( ChildControlActualHeight );
	public static string ChildControlActualWidthProperty => nameof( ChildControlActualWidth );
	public static string ThumbIsBelowToolbarProperty => nameof( ThumbIsBelowToolbar );
	public static string ThumbIsVisibleProperty => nameof( ThumbIsVisible );
	#endregion

	#region Properties
	public bool MouseMoveActive { get; set; }
	public double ControlWidth { get; set; }
	public double ControlHeight { get; set; }
	public double XMinOffset { get; set; }
	public double XMaxOffset { get; set; }
	public double YMinOffset { get; set; }
	public double YMaxOffset { get; set; }
	public double OriginalHeight { get; set; }
	public double OriginalWidth { get; set; }
	public bool LockThumbs { get; set; }
	/// <summary>
	/// When set, UpdateThumbs writes corners without neighbour syncing, outline rebuilding or
	/// change notifications from the individual setters.
	/// </summary>
	public bool ManualUpdateThumbs { get; set; }

	public bool HideThumbs
	{
		get => _hideThumbs;
		set
		{
			_hideThumbs = value;
			// Overrides visibility directly, without checking selection or LockThumbs.
			ThumbIsVisible = !HideThumbs;
		}
	}

	public bool ThumbIsNotMoving
	{
		get => _thumbIsNotMoving;
		// On the change to true, each non-zero drag offset becomes the new min/max offsets with Y
		// negated, then is reset to zero. The checks run top-left, top-right, bottom-left,
		// bottom-right, so a later corner overwrites a shared offset; for example, a top-left
		// offset of (5, 3) gives XMinOffset 5 and YMaxOffset -3.
		set
		{
			if (value == _thumbIsNotMoving) return;
			_thumbIsNotMoving = value;
			if ( _thumbIsNotMoving )
			{
				if ( !_thumbTopLeftDragOffset.Equals( new Point( 0, 0 ) ) )
				{
					XMinOffset = _thumbTopLeftDragOffset.X;
					YMaxOffset = _thumbTopLeftDragOffset.Y * -1;
					ThumbTopLeftDragOffset = new Point( 0, 0 );
				}

				if ( !_thumbTopRightDragOffset.Equals( new Point( 0, 0 ) ) )
				{
					XMaxOffset = _thumbTopRightDragOffset.X;
					YMaxOffset = _thumbTopRightDragOffset.Y * -1;
					ThumbTopRightDragOffset = new Point( 0, 0 );
				}

				if ( !_thumbBotLeftDragOffset.Equals( new Point( 0, 0 ) ) )
				{
					XMinOffset = _thumbBotLeftDragOffset.X;
					YMinOffset = _thumbBotLeftDragOffset.Y * -1;
					ThumbBotLeftDragOffset = new Point( 0, 0 );
				}

				if ( !_thumbBotRightDragOffset.Equals( new Point( 0, 0 ) ) )
				{
					XMaxOffset = _thumbBotRightDragOffset.X;
					YMinOffset = _thumbBotRightDragOffset.Y * -1;
					ThumbBotRightDragOffset = new Point( 0, 0 );
				}
			}

			OnPropertyChanged( ThumbIsNotMovingProperty );
		}
	}

	/// <summary>
	/// Has no field of its own; the top-left corner is the element's Location, so moving it moves
	/// the element.
	/// </summary>
	public Point ThumbTopLeft
	{
		get => Location.Value;
		set
		{
			if ( value == Location.Value ) return;
			// With top-right at X 100 and bottom-left at Y 80, dragging top-left to (20, 30)
			// reports a width of 80 and a height of 50.
			if ( !ThumbIsNotMoving && ThumbTopLeftIsDragged )
			{
				double newThumbTopWidth = ThumbTopRight.X - value.X;
				double newThumbBotHeight = ThumbBotLeft.Y - value.Y;
				OnThumbMoving?.Invoke( ResizeChildControlsThumbs.TopLeft, newThumbTopWidth, newThumbBotHeight );
			}

			Location.Value = value;
			LayoutViewModel.SetLayoutDirty();
			// Under ManualUpdateThumbs the method stops here, so UpdateThumbs must raise this
			// property's notification itself.
			if ( ManualUpdateThumbs ) return;

			// Moves bottom-left onto the new left edge and top-right onto the new top edge. Their
			// setters set this corner back to the value it already holds, and the equality check
			// ends that chain.
			ThumbBotLeft = new Point( ThumbTopLeft.X, ThumbBotLeft.Y );
			ThumbTopRight = new Point( ThumbTopRight.X, ThumbTopLeft.Y );
			ReCalculateOutline();
			// While the whole control is being moved, the size is left as it is and only the
			// position changes.
			if ( !ControlIsMoving )
			{
				OutlineWidth = ThumbTopRight.X - ThumbTopLeft.X;
				OutlineHeight = ThumbBotLeft.Y - ThumbTopLeft.Y;
			}

			if ( this is NorthArrowViewModel n )
			{
				Kernel32.DebugLog( $"{n.CurrentNorthArrow.Description} Location: x: {value.X:0.00}, Y: {value.Y:0.00}" );
			}
			else
			{
				Kernel32.DebugLog( $"{GetType().Name} Location: x: {value.X:0.00}, Y: {value.Y:0.00}" );
			}

			OnPropertyChanged(ThumbTopLeftProperty);
			OnPropertyChanged(OutlinePointsProperty);
        }
	}

	public bool ThumbTopLeftIsDragged
	{
		get => _thumbTopLeftIsDragged;
		set
		{
			if (value == _thumbTopLeftIsDragged) return;
			_thumbTopLeftIsDragged = value;
			OnPropertyChanged(ThumbTopLeftIsDraggedProperty);
		}
	}

	public Point ThumbTopLeftDragOffset
	{
		get => _thumbTopLeftDragOffset;
		set
		{
			if (value == _thumbTopLeftDragOffset) return;
			_thumbTopLeftDragOffset = value;
			OnPropertyChanged( ThumbTopLeftDragOffsetProperty );
		}
	}

	public bool ThumbTopRightIsDragged
	{
		get => _thumbTopRightIsDragged;
		set
		{
			if (value == _thumbTopRightIsDragged) return;
			_thumbTopRightIsDragged = value;
			OnPropertyChanged(ThumbTopRightIsDraggedProperty);
		}
	}

	/// <summary>
	/// Same pattern as ThumbTopLeft: report the drag, store, mark the layout dirty, and, unless
	/// updates are manual, pull top-left onto the new top edge and bottom-right onto the new right
	/// edge.
	/// </summary>
	public Point ThumbTopRight
	{
		get => _thumbTopRight;
		set
		{
			if (value == _thumbTopRight) return;
			if ( !ThumbIsNotMoving && ThumbTopRightIsDragged )
			{
				// Width comes from the top-left X and height from the bottom-right Y, the two
				// corners that stay fixed while this one is dragged.
				double newThumbTopWidth = value.X - ThumbTopLeft.X;
				double newThumbTopHeight = ThumbBotRight.Y - value.Y;
				OnThumbMoving?.Invoke( ResizeChildControlsThumbs.TopRight, newThumbTopWidth, newThumbTopHeight );
			}

			_thumbTopRight = value;
			LayoutViewModel.SetLayoutDirty();
			if ( ManualUpdateThumbs ) return;

			ThumbTopLeft = new Point( ThumbTopLeft.X, ThumbTopRight.Y );
			ThumbBotRight = new Point( ThumbTopRight.X, ThumbBotRight.Y );
			ReCalculateOutline();
			if ( !ControlIsMoving )
			{
				OutlineWidth = ThumbTopRight.X - ThumbTopLeft.X;
				OutlineHeight = ThumbBotRight.Y - ThumbTopRight.Y;
			}

			OnPropertyChanged(ThumbTopRightProperty);
			OnPropertyChanged(OutlinePointsProperty);
		}
	}

	public Point ThumbTopRightDragOffset
	{
		get => _thumbTopRightDragOffset;
		set
		{
			if (value == _thumbTopRightDragOffset) return;
			_thumbTopRightDragOffset = value;
			OnPropertyChanged(ThumbTopRightDragOffsetProperty);
		}
	}

	public bool ThumbBotLeftIsDragged
	{
		get => _thumbBotLeftIsDragged;
		set
		{
			if (value == _thumbBotLeftIsDragged) return;
			_thumbBotLeftIsDragged = value;
			OnPropertyChanged(ThumbBotLeftIsDraggedProperty);
		}
	}

	/// <summary>
	/// Mirrors the other corners: bottom-left shares X with top-left and Y with bottom-right, and
	/// both are moved to match.
	/// </summary>
	public Point ThumbBotLeft
	{
		get => _thumbBotLeft;
		set
		{
			if (value == _thumbBotLeft) return;
			if ( !ThumbIsNotMoving && ThumbBotLeftIsDragged )
			{
				// Width is measured against the bottom-right X, and height against the top-left Y.
				double newThumbTopWidth = ThumbBotRight.X - value.X;
				double newThumbTopHeight = value.Y - ThumbTopLeft.Y;
				OnThumbMoving?.Invoke( ResizeChildControlsThumbs.BotLeft, newThumbTopWidth, newThumbTopHeight );
			}
			_thumbBotLeft = value;
			LayoutViewModel.SetLayoutDirty();
			if ( ManualUpdateThumbs ) return;

			ThumbTopLeft = new Point( ThumbBotLeft.X, ThumbTopLeft.Y );
			ThumbBotRight = new Point( ThumbBotRight.X, ThumbBotLeft.Y );
			ReCalculateOutline();
			if ( !ControlIsMoving )
			{
				OutlineWidth = ThumbBotRight.X - ThumbBotLeft.X;
				OutlineHeight = ThumbBotLeft.Y - ThumbTopLeft.Y;
			}

			OnPropertyChanged(ThumbBotLeftProperty);
			OnPropertyChanged(OutlinePointsProperty);
		}
	}

	public Point ThumbBotLeftDragOffset
	{
		get => _thumbBotLeftDragOffset;
		set
		{
			if (value == _thumbBotLeftDragOffset) return;
			_thumbBotLeftDragOffset = value;
			OnPropertyChanged( ThumbBotLeftDragOffsetProperty );
		}
	}

	/// <summary>
	/// Bottom-right shares X with top-right and Y with bottom-left. The child-size setters resize
	/// the frame only through this corner.
	/// </summary>
	public Point ThumbBotRight
	{
		get => _thumbBotRight;
		set
		{
			if (value == _thumbBotRight) return;
			if ( !ThumbIsNotMoving && ThumbBotRightIsDragged )
			{
				// With bottom-left at X 10 and top-right at Y 20, dragging to (110, 70) reports a
				// width of 100 and a height of 50.
				double newThumbTopWidth = value.X - ThumbBotLeft.X;
				double newThumbTopHeight = value.Y - ThumbTopRight.Y;
				OnThumbMoving?.Invoke( ResizeChildControlsThumbs.BotRight, newThumbTopWidth, newThumbTopHeight );
			}
			_thumbBotRight = value;
			LayoutViewModel.SetLayoutDirty();
			if ( ManualUpdateThumbs ) return;

			ThumbTopRight = new Point( ThumbBotRight.X, ThumbTopRight.Y );
			ThumbBotLeft = new Point( ThumbBotLeft.X, ThumbBotRight.Y );
			ReCalculateOutline();
			if ( !ControlIsMoving )
			{
				OutlineWidth = ThumbBotRight.X - ThumbBotLeft.X;
				OutlineHeight = ThumbBotRight.Y - ThumbTopRight.Y;
			}
			OnPropertyChanged(ThumbBotRightProperty);
            OnPropertyChanged(OutlinePointsProperty);
		}
	}

	public Point ThumbBotRightDragOffset
	{
		get => _thumbBotRightDragOffset;
		set
		{
			if (value == _thumbBotRightDragOffset) return;
			_thumbBotRightDragOffset = value;
			OnPropertyChanged(ThumbBotRightDragOffsetProperty);
		}
	}

	public bool ThumbBotRightIsDragged
	{
		get => _thumbBotRightIsDragged;
		set
		{
			if (value == _thumbBotRightIsDragged) return;
			_thumbBotRightIsDragged = value;
			OnPropertyChanged(ThumbBotRightIsDraggedProperty);
		}
	}

	public bool ThumbIsBelowToolbar
	{
		get => _thumbIsBelowToolbar;
		set
		{
			// No equality check: every assignment raises a notification, even when the value does
			// not change.
			_thumbIsBelowToolbar = value;
			OnPropertyChanged( ThumbIsBelowToolbarProperty );
		}
	}

	public bool ThumbIsVisible
	{
		get => _thumbIsVisible;
		set
		{
			_thumbIsVisible = value;
			OnPropertyChanged(ThumbIsVisibleProperty);
		}
	}

	public ObservableCollection<Point> OutlinePoints
	{
		get => _outlinePoints;
		set
		{
			// Reference check only; ReCalculateOutline always assigns a new collection, so each
			// rebuild raises a notification.
			if ( value == _outlinePoints ) return;

			_outlinePoints = value;
			OnPropertyChanged(OutlinePointsProperty);
		}
	}

	public double OutlineWidth
	{
		// A corner dragged past its opposite leaves a negative raw width, which reads back as 0.
		get => _outlineWidth < 0.0 ? 0.0 : _outlineWidth;
		set
		{
			// Changes smaller than 0.0001 are ignored, so rounding noise raises no notification.
			if ( Math.Abs( value - _outlineWidth ) < 0.0001 ) return;
			_outlineWidth = value;
			// Copies the clamped getter value, so storing -3 leaves ControlWidth at 0.
			ControlWidth = OutlineWidth;
			OnPropertyChanged( OutlineWidthProperty );
		}
	}

	public double OutlineHeight
	{
		get => _outlineHeight < 0.0 ? 0.0 : _outlineHeight;
		set
		{
			if ( Math.Abs( value - _outlineHeight ) < 0.0001 ) return;
			_outlineHeight = value;
			// Like the width, the clamped height is copied into ControlHeight, which IsInsidePage
			// checks against the paper height.
			ControlHeight = OutlineHeight;
			OnPropertyChanged(OutlineHeightProperty);
		}
	}

	public bool HideOutline
	{
		get => _hideOutline;
		set
		{
			_hideOutline = value;
			// Like HideThumbs, this overrides visibility without checking selection.
			OutlineIsVisible = !HideOutline;
		}
	}

	public bool OutlineIsVisible
	{
		get => _outlineIsVisible;
		set
		{
			_outlineIsVisible = value;
			OnPropertyChanged(OutlineIsVisibleProperty);
		}
	}

	public double ChildControlActualHeight
	{
		get => _childControlActualHeight;
		set
		{
			_childControlActualHeight = value;
			// With no height yet, bottom-right is placed straight below top-left; otherwise it is
			// shifted by the size difference. For example, an outline height of 50 and a child
			// height of 60 move bottom-right down by 10.
			if ( OutlineHeight == 0.0 )
			{
				ThumbBotRight = new Point( ThumbTopLeft.X, ThumbTopLeft.Y + _childControlActualHeight );
			}
			else
			{
				double offsetY = _childControlActualHeight - OutlineHeight;
				ThumbBotRight = new Point( ThumbBotRight.X, ThumbBotRight.Y + offsetY );
			}

			OnPropertyChanged(ChildControlActualHeightProperty);
		}
	}

	public double ChildControlActualWidth
	{
		get => _childControlActualWidth;
		set
		{
			_childControlActualWidth = value;
			// With no width yet, bottom-right is placed level with top-left at the child's width;
			// otherwise it shifts by the difference, for example a width of 80 against a child of
			// 70 moves it left by 10.
			if ( OutlineWidth == 0.0 )
			{
				ThumbBotRight = new Point( ThumbTopLeft.X + _childControlActualWidth, ThumbTopLeft.Y );
			}
			else
			{
				double offsetX = _childControlActualWidth - OutlineWidth;
				ThumbBotRight = new Point( ThumbBotRight.X + offsetX, ThumbBotRight.Y );
			}

			OnPropertyChanged(ChildControlActualWidthProperty);
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Only forwards moves after a mouse-down landed on the canvas; the MouseEventArgs overload of
	/// MoveOutline is the one called here.
	/// </summary>
	public void MouseMoveAction( MouseEventArgs e )
	{
		if ( !MouseMoveActive ) return;
		MoveOutline( this, e );
	}

	/// <summary>
	/// Set the Locations of the Thumbs based on the width and height of the control
	/// Initialize the thumbs based on the width and height of the control's original size
	/// </summary>
	/// <param name="width">Control width</param>
	/// <param name="height">Control height</param>
	public void Initialize( double width, double height )
	{
		// Builds an axis-aligned frame whose top-left stays at the current Location.
		Point thumbTopLeft = Location.Value;
		Point thumbTopRight = new Point( thumbTopLeft.X + width, thumbTopLeft.Y );
		Point thumbBotLeft = new Point( thumbTopLeft.X, thumbTopLeft.Y + height );
		Point thumbBotRight = new Point( thumbBotLeft.X + width, thumbBotLeft.Y );

		UpdateThumbs( thumbTopLeft, thumbBotLeft, thumbTopRight, thumbBotRight );
		OriginalHeight = height;
		OriginalWidth = width;
	}

	public void UpdateThumbsFromOriginInCenter( double width, double height )
	{
		// Needs outline points from an earlier UpdateThumbs, as made by Initialize, before it can
		// resize.
		if ( OutlinePoints.Count == 0 )
		{
			throw new Exception( "Method Initialized on ResizeChildControlsViewModel must be run before UpdateThumbsFromOriginInCenter." );
		}

		// Keeps the centre fixed. With top-left (0,0) and bottom-right (100,40), a size of 60 by
		// 20 gives centre (50,20), top-left (20,10) and bottom-right (80,30).
		Point middle = ThumbTopLeft + ( ThumbBotRight - ThumbTopLeft ) * .5;
		double halfWidth = width * .5;
		double halfHeight = height * .5;

		UpdateThumbs( middle + new Vector( -halfWidth, -halfHeight ),
			middle + new Vector( -halfWidth, halfHeight ),
			middle + new Vector( halfWidth, -halfHeight ),
			middle + new Vector( halfWidth, halfHeight ) );
	}

	public void UpdateThumbs( Point thumbTopLeft, Point thumbBotLeft, Point thumbTopRight, Point thumbBotRight )
	{
		// The flag makes each setter return after storing its corner, so the four given points are
		// kept as they are instead of being pulled together. OnThumbMoving can still fire if a
		// drag flag is set.
		ManualUpdateThumbs = true;
		ThumbTopLeft = thumbTopLeft;
		ThumbBotLeft = thumbBotLeft;
		ThumbTopRight = thumbTopRight;
		ThumbBotRight = thumbBotRight;
		// Width and height are read after all four corners are stored, so they use the final
		// positions.
		OutlineWidth = ThumbTopRight.X - ThumbTopLeft.X;
		OutlineHeight = ThumbBotLeft.Y - ThumbTopLeft.Y;
		ReCalculateOutline();
		OnPropertyChanged( ThumbTopLeftProperty );
		OnPropertyChanged( ThumbBotLeftProperty );
		OnPropertyChanged( ThumbTopRightProperty );
		OnPropertyChanged( ThumbBotRightProperty );
		OnPropertyChanged( OutlineWidthProperty );
		OnPropertyChanged( OutlineHeightProperty );
		OnPropertyChanged( OutlinePointsProperty );
		// Cleared before OnUpdateThumbsDone, so handlers that set corners get the usual neighbour
		// syncing.
		ManualUpdateThumbs = false;
		OnUpdateThumbsDone?.Invoke();
	}

	public void RotateThumbsClockwise( Point rotationCenter )
	{
		// Matrix is a struct passed by value, so each RotatePoint call starts from this identity
		// matrix and rotates a single point.
		Matrix matrix = new Matrix();
		Point thumbTopLeftRotated = RotatePoint( matrix, ThumbTopLeft, rotationCenter, 90 );
		Point thumbBotLeftRotated = RotatePoint( matrix, ThumbBotLeft, rotationCenter, 90 );
		Point thumbTopRightRotated = RotatePoint( matrix, ThumbTopRight, rotationCenter, 90 );
		Point thumbBotRightRotated = RotatePoint( matrix, ThumbBotRight, rotationCenter, 90 );

		// Renames the corners after a clockwise quarter turn. For example, the frame (0,0)-(2,1)
		// rotated about the origin has its old bottom-left at (-1,0), which becomes the new
		// top-left.
		UpdateThumbs( thumbBotLeftRotated, thumbBotRightRotated, thumbTopLeftRotated, thumbTopRightRotated );
	}

	/// <summary>
	/// Uses the 90-degree corner renaming for any angle, so the result is axis-aligned only for
	/// quarter turns.
	/// </summary>
	public void RotateThumbsClockwise( Point rotationCenter, double rotationAngle )
	{
		Matrix matrix = new Matrix();
		Point thumbTopLeftRotated = RotatePoint( matrix, ThumbTopLeft, rotationCenter, rotationAngle );
		Point thumbBotLeftRotated = RotatePoint( matrix, ThumbBotLeft, rotationCenter, rotationAngle );
		Point thumbTopRightRotated = RotatePoint( matrix, ThumbTopRight, rotationCenter, rotationAngle );
		Point thumbBotRightRotated = RotatePoint( matrix, ThumbBotRight, rotationCenter, rotationAngle );

		UpdateThumbs( thumbBotLeftRotated, thumbBotRightRotated, thumbTopLeftRotated, thumbTopRightRotated );
	}

	public void RotateThumbsCounterclockwise( Point rotationCenter )
	{
		Matrix matrix = new Matrix();
		Point thumbTopLeftRotated = RotatePoint( matrix, ThumbTopLeft, rotationCenter, -90 );
		Point thumbBotLeftRotated = RotatePoint( matrix, ThumbBotLeft, rotationCenter, -90 );
		Point thumbTopRightRotated = RotatePoint( matrix, ThumbTopRight, rotationCenter, -90 );
		Point thumbBotRightRotated = RotatePoint( matrix, ThumbBotRight, rotationCenter, -90 );

		// After a counter-clockwise quarter turn the old top-right becomes the new top-left and
		// the old top-left becomes the new bottom-left.
		UpdateThumbs( thumbTopRightRotated, thumbTopLeftRotated, thumbBotRightRotated, thumbBotLeftRotated );
	}

	public void MoveOutline( object sender, MouseButtonEventArgs e )
	{
		// ControlIsMoving is set before the bounds check, so a press at a negative position still
		// marks the control as moving but records no origin and leaves mouse moves inactive.
		ControlIsMoving = true;
		Point position = e.GetPosition( Canvas );
		if ( position.X < 0 || position.Y < 0 ) return;

		_originMouseDownPoint = position;
		_originalThumbTopLeft = ThumbTopLeft;
		MouseMoveActive = true;
	}

	public void MoveOutline( object sender, MouseEventArgs e )
	{
		if ( !ControlIsMoving ) return;
		_currentMousePoint = e.GetPosition( Canvas );
		// Screen distance is divided by the layout scale; a 20-pixel move at scale 2 moves the
		// frame by 10 units.
		Vector mouseDelta = (_currentMousePoint - _originMouseDownPoint)/LayoutViewModel.Scale;

		// An unchanged position returns before UpdateThumbs, so no dirty marking or notifications
		// happen.
		if (mouseDelta.X == 0 && mouseDelta.Y == 0) return;
		Point newThumbTopLeft = _originalThumbTopLeft + mouseDelta;
		// The frame keeps its current outline width and height and is moved as a whole.
		Point newThumbTopRight = newThumbTopLeft with { X = newThumbTopLeft.X + OutlineWidth };
		Point newThumbBotLeft = newThumbTopLeft with { Y = newThumbTopLeft.Y + OutlineHeight };
		Point newThumbBotRight = new Point( newThumbTopLeft.X + OutlineWidth, newThumbTopLeft.Y + OutlineHeight );
		UpdateThumbs( newThumbTopLeft, newThumbBotLeft, newThumbTopRight, newThumbBotRight );
	}

	public bool IsInsidePage()
	{
		// Inside means the top-left is not before the canvas's current position and the right and
		// bottom edges, from ControlWidth and ControlHeight, are within the paper size in pixels.
		bool validX = LayoutViewModel.CanvasPosXCurrent <= Location.Value.X &&
		              Location.X + ControlWidth<= LayoutViewModel.PaperPixelWidth;
		bool validY = LayoutViewModel.CanvasPosYCurrent <= Location.Value.Y &&
		              Location.Y + ControlHeight <= LayoutViewModel.PaperPixelHeight;
		return (validX && validY);
	}

	/// <summary>
	/// Dump ResizeChildControlsViewModel Outline Points to debug log.
	/// </summary>
	/// <param name="endWithNewLine">Adds and extra new line to conclude dump block.</param>
	public void DumpOutlinePoints( bool endWithNewLine = true )
	{
		// Each outline point is written to the log with its index; the last line adds the outline
		// size.
		for ( int index = 0; index < OutlinePoints.Count; index++ )
		{
			var point = OutlinePoints[index];
			Kernel32.DebugLog( $"[{index}]: {point}" );
		}

		// The extra line break separates one dump from the next in the log.
		string workspace = endWithNewLine ? "\r\n":"";
		Kernel32.DebugLog( $"OutlineWidth: {OutlineWidth} OutlineHeight: {OutlineHeight}{workspace}" );
	}

	public Point GetThumbsCenter()
	{
		// Puts the four corners into a list and takes its center from the GetCenter extension.
		return new[] { ThumbTopLeft, ThumbTopRight, ThumbBotLeft, ThumbBotRight }.ToList().GetCenter();
	}
	#endregion

	#region Helpers

	/// <summary>
	/// Specify a single point that will be rotated in the matrix based on the rotation angle, around a specified center.
	/// </summary>
	/// <param name="matrix">Matrix to use rotate the point</param>
	/// <param name="pointToRotate">Point that should be rotated in the matrix</param>
	/// <param name="rotationCenter">Point at with the rotation should pivot off mof</param>
	/// <param name="rotationAngle">Angle of rotation</param>
	public static Point RotatePoint(Matrix matrix, Point pointToRotate, Point rotationCenter, double rotationAngle)
	{
		// Changes only the caller's copy of the matrix; the rotated point is returned.
		matrix.RotateAt( rotationAngle, rotationCenter.X, rotationCenter.Y );
		return matrix.Transform( pointToRotate );
	}

	private void ReCalculateOutline()
	{
		// Each corner is shifted by HalfThumbSize on both axes. The points go top-left, top-right,
		// bottom-right, bottom-left, so the polygon runs around the frame without crossing itself.
		OutlinePoints = new ObservableCollection<Point>
		{
			new Point(ThumbTopLeft.X + HalfThumbSize, ThumbTopLeft.Y + HalfThumbSize),
			new Point(ThumbTopRight.X + HalfThumbSize, ThumbTopRight.Y + HalfThumbSize),
			new Point(ThumbBotRight.X + HalfThumbSize, ThumbBotRight.Y + HalfThumbSize),
			new Point( ThumbBotLeft.X + HalfThumbSize, ThumbBotLeft.Y + HalfThumbSize)
		};
	}
	#endregion
}
