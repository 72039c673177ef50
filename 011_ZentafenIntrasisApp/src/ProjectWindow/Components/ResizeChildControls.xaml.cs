/*
 * Wraps one piece of content in a box whose selection, moving and corner resizing are driven by a
 * ResizeChildControlsViewModel taken from the DataContext. Mouse events on the control, its
 * outline and its four corner thumbs update flags and points on that view model, and on its
 * LayoutViewModel and LayoutToolbarViewModel, rather than moving anything here. Most of these act
 * only while the toolbar's current tool is SelectElements. On load the view model receives the
 * inner content and, if it has no size yet, the content's rendered size. Most handlers dereference
 * _vm with !, so they expect a ResizeChildControlsViewModel DataContext before mouse input
 * arrives.
 */
#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Zentafen.Map.Commands;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Point = System.Windows.Point;

#endregion

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

[ContentProperty("InnerContent")]
public partial class ResizeChildControls : UserControl
{
    /// <summary>
    /// Backs InnerContent, the element this control wraps; the ContentProperty attribute makes
    /// child content written inside the control in XAML land here. The default is null, and
    /// OnLoaded reads its ActualWidth without a null check, so content must be set by the time the
    /// control loads.
    /// </summary>
    public static readonly DependencyProperty InnerContentProperty =
        DependencyProperty.Register(
            "InnerContent",
            typeof(FrameworkElement),
            typeof(ResizeChildControls),
            new UIPropertyMetadata(null));

    /// <summary>
    /// Set only by SetViewModel; stays null while the DataContext is of any other type.
    /// </summary>
    private ResizeChildControlsViewModel? _vm;

    /// <summary>
    /// True while the pointer is over a corner thumb in SelectElements mode, so
    /// Outline_OnMouseEnter does not claim mouse focus for the outline underneath.
    /// </summary>
    private bool _isOnThumb;
    /// <summary>
    /// Set from LayoutViewModel.ContextMenuWasOpen by the left-button-down handler; the next
    /// OnMouseDown that sees it set skips selection and clears it, so one press following an open
    /// context menu is dropped.
    /// </summary>
    private bool _spuriousDownEvent;
    public FrameworkElement InnerContent
    {
        get => (FrameworkElement)GetValue(InnerContentProperty);
        set => SetValue(InnerContentProperty, value);
    }
    public ResizeChildControls()
    {
        InitializeComponent();
        DataContextChanged += SetViewModel;
        // Enter and leave on the whole control toggle ControlHaveMouseFocus with any tool, unlike
        // the outline handlers further down, which gate entering on SelectElements.
        MouseEnter += ResizeChildControls_MouseEnter;
        MouseLeave += ResizeChildControls_MouseLeave;
    }

    private void ResizeChildControls_MouseEnter(object sender, MouseEventArgs e)
    {
        _vm!.ControlHaveMouseFocus = true;
    }

    private void ResizeChildControls_MouseLeave(object sender, MouseEventArgs e)
    {
        _vm!.ControlHaveMouseFocus = false;
    }

    /// <summary>
    /// A DataContext of another type, including null, leaves the previously captured view model in
    /// _vm.
    /// </summary>
    private void SetViewModel(
      object sender, DependencyPropertyChangedEventArgs e)
    {
        if (DataContext is ResizeChildControlsViewModel vm)
        {
            _vm = vm;
        }
    }

    /// <summary>
    /// Hands InnerContent to the view model and seeds the view model's size from the content's
    /// rendered size only when needed. Example: content rendered at 120 by 40 with ControlWidth 0
    /// calls Initialize(120, 40); with ControlWidth 200 and ControlHeight 80 already set, those
    /// stored sizes are kept; content with ActualWidth 0 skips Initialize. In all three cases the
    /// view model ends up with InnerContent.
    /// </summary>
    private void ResizeChildControls_OnLoaded(object sender, RoutedEventArgs e)
    {
        if (_vm == null)
        {
            return;
        }

        if (InnerContent.ActualWidth > 0.0 && InnerContent.ActualHeight > 0.0)
        {
            if (_vm.ControlWidth > 0.0 && _vm.ControlHeight > 0.0)
            {
                _vm.InnerContent = InnerContent;
                return;
            }
            _vm.Initialize(InnerContent.ActualWidth, InnerContent.ActualHeight);
        }
        _vm.InnerContent = InnerContent;
    }

    /// <summary>
    /// Chooses the action by the DataContext's runtime type: most types execute a properties
    /// command with themselves as parameter, text elements run ChangeTextCommand, and
    /// LayoutScaleViewModel and ScalebarViewModel call OpenPropertiesDialog directly. The checks
    /// are independent ifs, so a view model matching several of these types would trigger each
    /// matching action in order; one matching none does nothing.
    /// </summary>
    private void ResizeChildControls_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is LayoutLegendViewModel vm1)
        {
            vm1.OpenPropertiesDialogCommand.Execute(vm1);
        }

        if (DataContext is NorthArrowViewModel vm2)
        {
            vm2.OpenPropertiesDialogCommand.Execute(vm2);
        }

        if (DataContext is TextElementViewModel vm3)
        {
            vm3.ChangeTextCommand.Execute(vm3);
        }

        if (DataContext is LayoutScaleViewModel vm4)
        {
            vm4.OpenPropertiesDialog(vm4);
        }

        if (DataContext is EllipseElementViewModel vm5)
        {
            vm5.OpenDrawItemPropertiesCommand.Execute(vm5);
        }

        if (DataContext is CircleElementViewModel vm6)
        {
            vm6.OpenDrawItemPropertiesCommand.Execute(vm6);
        }

        if (DataContext is RectangleElementViewModel vm7)
        {
            vm7.OpenDrawItemPropertiesCommand.Execute(vm7);
        }

        if (DataContext is PolylineElementViewModel vm8)
        {
            vm8.OpenDrawItemPropertiesCommand.Execute(vm8);
        }

        if (DataContext is PolygonElementViewModel vm9)
        {
            vm9.OpenDrawItemPropertiesCommand.Execute(vm9);
        }

        if (DataContext is FreehandLineElementViewModel vm10)
        {
            vm10.OpenDrawItemPropertiesCommand.Execute(vm10);
        }

        if (DataContext is MarkerElementViewModel vm11)
        {
            vm11.OpenDrawItemPropertiesCommand.Execute(vm11);
        }

        // ScalebarViewModel is passed null rather than itself, unlike LayoutScaleViewModel above.
        if (DataContext is ScalebarViewModel vm12)
        {
            vm12.OpenPropertiesDialog(null);
        }
    }

    /// <summary>
    /// Starts a move of the element: after filtering out unwanted presses it marks the element
    /// selected and lets the view model begin dragging the outline from this event.
    /// </summary>
    private void ResizeChildControls_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // A right or middle press, or a left press flagged by the left-button-down handler, is
        // ignored; either way the flag is cleared here so it affects at most one press.
        if (e.ChangedButton != MouseButton.Left || _spuriousDownEvent ) 
        {
            _spuriousDownEvent = false;
            return;
        }

        // The second press of a double-click is left to the double-click handler so it does not
        // restart a move.
        if (e.ClickCount.Equals(2))
        {
            return;
        }

        if (sender is ContentControl cc && cc.Name == "Empty")
        {
            return;
        }
        // Selection and moving happen only with the SelectElements tool; with any other tool a
        // left press does nothing here.
        if (_vm!.LayoutToolbarViewModel.CurrentMapTool == MapTool.SelectElements)
        {
            _vm.ControlIsSelected = true;
            _vm.MoveOutline(sender, e);
        }
    }

    /// <summary>
    /// Clears the layout's right-button-down flag when the right button is released over this
    /// element.
    /// </summary>
    private void ResizeChildControls_OnMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Right
            && e.ButtonState == MouseButtonState.Released)
        {
            _vm!.LayoutViewModel.MouseRightButtonIsDown = false;
        }
    }

    /// <summary>
    /// Double-click presses and presses from a ContentControl named Empty leave the context-menu
    /// flags untouched.
    /// </summary>
    private void ResizeChildControls_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ClickCount.Equals(2))
        {
            return;
        }
        if (sender is ContentControl cc && cc.Name == "Empty")
        {
            return;
        }
        
        // Reads and clears the layout-wide flag in one step, so only the first left press after
        // the menu was open is treated as spurious.
        _spuriousDownEvent = _vm!.LayoutViewModel.ContextMenuWasOpen;
        _vm!.LayoutViewModel.ContextMenuWasOpen = false;
    }

    private void ResizeChildControls_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // With ZoomIn, a click makes this element the only selected one: every element in
        // LayoutElements is deselected first, then this one is selected.
        if (_vm!.LayoutToolbarViewModel.CurrentMapTool == MapTool.ZoomIn)
        {
            // Map, legend, north arrow and scalebar view models are excluded and keep their
            // current selection state under ZoomIn.
            if (_vm is LayoutMapControlViewModel or LayoutLegendViewModel or NorthArrowViewModel or ScalebarViewModel)
            {
                return;
            }

            foreach (var layoutElement in _vm.LayoutViewModel.LayoutElements)
            {
                layoutElement.ControlIsSelected = false;
            }

            _vm.ControlIsSelected = true;
        }
        else
        {
            // With any other tool the release ends an outline move begun in OnMouseDown by
            // clearing both movement flags.
            _vm!.ControlIsMoving = false;
            _vm.MouseMoveActive = false;
        }
    }

    /// <summary>
    /// Each corner thumb shows a diagonal resize cursor that matches its corner: top-left and
    /// bottom-right use SizeNWSE, top-right and bottom-left SizeNESW. Mouse.OverrideCursor applies
    /// to the whole application, so the matching leave handler resets it to null.
    /// </summary>
    private void ThumbTopLeft_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _isOnThumb = true;
        Mouse.OverrideCursor = Cursors.SizeNWSE;
    }

    /// <summary>
    /// Leaving a thumb resets the cursor only in SelectElements mode; Outline_OnMouseLeave resets
    /// it with any tool.
    /// </summary>
    private void ThumbTopLeft_OnMouseLeave(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _isOnThumb = false;
        Mouse.OverrideCursor = null;
    }

    private void ThumbTopRight_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _isOnThumb = true;
        Mouse.OverrideCursor = Cursors.SizeNESW;
    }

    private void ThumbTopRight_OnMouseLeave(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _isOnThumb = false;
        Mouse.OverrideCursor = null;
    }

    private void ThumbBotLeft_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _isOnThumb = true;
        Mouse.OverrideCursor = Cursors.SizeNESW;
    }

    private void ThumbBotLeft_OnMouseLeave(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _isOnThumb = false;
        Mouse.OverrideCursor = null;
    }

    private void ThumbBotRight_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _isOnThumb = true;
        Mouse.OverrideCursor = Cursors.SizeNWSE;
    }

    private void ThumbBotRight_OnMouseLeave(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _isOnThumb = false;
        Mouse.OverrideCursor = null;
    }
    #region Thumb Drags
    /// <summary>
    /// For each corner, DragStarted raises that corner's dragged flag and clears ThumbIsNotMoving,
    /// and DragCompleted reverses both; these flags toggle with any tool, while only the DragDelta
    /// handlers check for SelectElements.
    /// </summary>
    private void ThumbTopLeft_OnDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
    {
        _vm!.ThumbTopLeftIsDragged = true;
        _vm.ThumbIsNotMoving = false;
    }

    private void ThumbTopLeft_OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        // Each delta is added both to the corner's running offset and to the corner position.
        // Example: offset (0, 0) and corner (100, 50) with deltas (5, -2) then (3, 1) give offset
        // (8, -1) and corner (108, 49). Neither value is reset by the start or completion handlers
        // here.
        _vm.ThumbTopLeftDragOffset = new Point(_vm.ThumbTopLeftDragOffset.X + e.HorizontalChange,
                                               _vm.ThumbTopLeftDragOffset.Y + e.VerticalChange);
        _vm.ThumbTopLeft = new Point(_vm.ThumbTopLeft.X + e.HorizontalChange, _vm.ThumbTopLeft.Y + e.VerticalChange);
    }

    private void ThumbTopLeft_OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
    {
        _vm!.ThumbTopLeftIsDragged = false;
        _vm.ThumbIsNotMoving = true;
    }

    private void ThumbTopRight_OnDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
    {
        _vm!.ThumbTopRightIsDragged = true;
        _vm.ThumbIsNotMoving = false;
    }

    private void ThumbTopRight_OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _vm.ThumbTopRightDragOffset = new Point(_vm.ThumbTopRightDragOffset.X + e.HorizontalChange,
                                                _vm.ThumbTopRightDragOffset.Y + e.VerticalChange);
        _vm.ThumbTopRight = new Point(_vm.ThumbTopRight.X + e.HorizontalChange, _vm.ThumbTopRight.Y + e.VerticalChange);
    }

    private void ThumbTopRight_OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
    {
        _vm!.ThumbTopRightIsDragged = false;
        _vm.ThumbIsNotMoving = true;
    }

    private void ThumbBotLeft_OnDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
    {
        _vm!.ThumbBotLeftIsDragged = true;
        _vm.ThumbIsNotMoving = false;
    }

    private void ThumbBotLeft_OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _vm.ThumbBotLeftDragOffset = new Point(_vm.ThumbBotLeftDragOffset.X + e.HorizontalChange,
                                               _vm.ThumbBotLeftDragOffset.Y + e.VerticalChange);
        _vm.ThumbBotLeft = new Point(_vm.ThumbBotLeft.X + e.HorizontalChange, _vm.ThumbBotLeft.Y + e.VerticalChange);
    }

    private void ThumbBotLeft_OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
    {
        _vm!.ThumbBotLeftIsDragged = false;
        _vm.ThumbIsNotMoving = true;
    }

    private void ThumbBotRight_OnDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
    {
        _vm!.ThumbBotRightIsDragged = true;
        _vm.ThumbIsNotMoving = false;
    }

    private void ThumbBotRight_OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }
        _vm.ThumbBotRightDragOffset = new Point(_vm.ThumbBotRightDragOffset.X + e.HorizontalChange,
                                                _vm.ThumbBotRightDragOffset.Y + e.VerticalChange);
        _vm.ThumbBotRight = new Point(_vm.ThumbBotRight.X + e.HorizontalChange, _vm.ThumbBotRight.Y + e.VerticalChange);
    }

    private void ThumbBotRight_OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
    {
        _vm!.ThumbBotRightIsDragged = false;
        _vm.ThumbIsNotMoving = true;
    }
    #endregion Thumb Drags
    

    /// <summary>
    /// Claims mouse focus for the outline only in SelectElements mode and only when the pointer is
    /// not already over a corner thumb.
    /// </summary>
    private void Outline_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (!_vm!.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
        {
            return;
        }

        if (_isOnThumb)
        {
            return;
        }
        _vm.ControlHaveMouseFocus = true;
    }

    /// <summary>
    /// Clears focus and any override cursor with every tool, so a cursor left by a thumb is also
    /// reset when the pointer leaves the outline.
    /// </summary>
    private void Outline_OnMouseLeave(object sender, MouseEventArgs e)
    {
        _vm!.ControlHaveMouseFocus = false;
        Mouse.OverrideCursor = null;
    }
}
