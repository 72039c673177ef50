/*
 * Holds the state that a layout element's view model shares: its location, selection, hover, move
 * state and the sizes of its resize thumbs and outline. The constructor subscribes to the toolbar,
 * so every toolbar property change recomputes whether the select-elements tool is active. When
 * that tool switches off, the selection is cleared too. Location is created on first access; later
 * X or Y edits raise Location and mark the layout dirty. ReCalculateVisuals runs in the
 * constructor, so ThumbSize and OutlineStrokeThickness are set before any derived constructor body
 * runs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.Enums;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces;
using Zentafen.Map.Commands;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;

public class BaseLayoutElementModel : BaseViewModel
{
    protected Canvas Canvas;
    public BaseLayoutElementModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel)
    {
        LayoutViewModel =
            layoutViewModel ?? throw new ArgumentNullException(nameof(layoutViewModel));
        LayoutToolbarViewModel = layoutToolbarViewModel;
        LayoutToolbarViewModel.PropertyChanged += LayoutToolbarViewModel_PropertyChanged;
        // At this point derived constructors have not run yet, so only state from this class is
        // ready.
        ReCalculateVisuals(layoutViewModel.Scale);
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]

    private BindablePoint _location;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _selectElementsLayoutIsActive;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _controlHaveMouseFocus;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]

    private bool _controlIsSelected;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _controlIsMoving;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]

    private double _thumbSize;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _outlineStrokeThickness;
    internal LayoutViewModel LayoutViewModel { get; }
    public FrameworkElement InnerContent { get; set; }
    public LayoutToolbarViewModel LayoutToolbarViewModel { get; set; }
    public int IndexInLayoutElements { get; set; }
    public BindablePoint Location
    {
        get
        {
            // Created lazily, and there is no setter. The handler is attached once, on the first
            // read, and that first read also notifies the layout.
            if (_location != null)
                return _location;
            _location = new BindablePoint();
            _location.PropertyChanged += LocationOnPropertyChanged;
            LayoutViewModel.NotifyLayoutChanged();
            return _location;
        }
    }
    public static string LocationProperty { get { return "Location"; } }
    public static string SelectElementsLayoutIsActiveProperty { get { return "SelectElementsLayoutIsActive"; } }
    public bool SelectElementsLayoutIsActive
    {
        get => _selectElementsLayoutIsActive;
        set
        {
            _selectElementsLayoutIsActive = value;
            // When the element is selected, it follows the new value. Switching the tool off
            // deselects it, and switching the tool on leaves it selected. An unselected element is
            // never selected here.
            if (ControlIsSelected.Equals(true))
                ControlIsSelected = SelectElementsLayoutIsActive;
            // Raised on every set, even when the value does not change.
            OnPropertyChanged(SelectElementsLayoutIsActiveProperty);
        }
    }
    public static string ControlHaveMouseFocusProperty { get { return "ControlHaveMouseFocus"; } }
    public bool ControlHaveMouseFocus
    {
        get => _controlHaveMouseFocus;
        set
        {
            if (_controlHaveMouseFocus == value)
                return;
            _controlHaveMouseFocus = value;
            OnPropertyChanged(ControlHaveMouseFocusProperty);
        }
    }
    public static string ControlIsSelectedProperty { get { return "ControlIsSelected"; } }
    public bool ControlIsSelected
    {
        get => _controlIsSelected;
        set
        {
            if (_controlIsSelected == value)
                return;
            _controlIsSelected = value;
            // PropertyChanged is raised first, then the plain event, for listeners that are not
            // bound to the property.
            OnPropertyChanged(ControlIsSelectedProperty);
            ControlIsSelectedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    public static string ControlIsMovingProperty { get { return "ControlIsMoving"; } }
    public bool ControlIsMoving
    {
        get => _controlIsMoving;
        set
        {
            if (_controlIsMoving == value)
                return;
            _controlIsMoving = value;
            OnPropertyChanged(ControlIsMovingProperty);
        }
    }
    public static string ThumbSizeProperty { get { return "ThumbSize"; } }
    public double ThumbSize
    {
        get => _thumbSize;
        set
        {
            // Changes smaller than 0.001 are ignored, so neither event fires for them.
            if (Math.Abs(value - _thumbSize) < 0.001)
                return;
            _thumbSize = value;
            // HalfThumbSize is updated before the notifications, so listeners see both values
            // consistent. For example, 5 gives 2.5.
            HalfThumbSize = ThumbSize * 0.5;
            OnPropertyChanged(ThumbSizeProperty);
            ThumbSizeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    public double HalfThumbSize { get; set; }
    public static string OutlineStrokeThicknessProperty { get { return "OutlineStrokeThickness"; } }
    public double OutlineStrokeThickness
    {
        get => _outlineStrokeThickness;
        set
        {
            // This uses a coarser tolerance of 0.01.
            if (Math.Abs(value - _outlineStrokeThickness) < 0.01)
                return;
            _outlineStrokeThickness = value;
            OnPropertyChanged(OutlineStrokeThicknessProperty);
        }
    }
    public event EventHandler ThumbSizeChanged;
    public event EventHandler ControlIsSelectedChanged;
    /// <summary>
    /// ThumbSize is fixed at 5 whatever the scale. The outline is 1/scale, so at scale 2 the
    /// thickness is 0.5 and on screen it stays about one unit. A scale of 0 gives positive
    /// infinity.
    /// </summary>
    public void ReCalculateVisuals(double scale)
    {
        var zeroScaleFactor = (1.0 / scale);
        ThumbSize = 5.0;
        OutlineStrokeThickness = 1.0 * zeroScaleFactor;
    }
    private void LocationOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        // Only coordinate changes count. Any other BindablePoint notification is ignored and does
        // not dirty the layout.
        if (propertyChangedEventArgs.PropertyName != BindablePoint.XProperty &&
            propertyChangedEventArgs.PropertyName != BindablePoint.YProperty)
            return;
        OnPropertyChanged(LocationProperty);
        LayoutViewModel.SetLayoutDirty();
    }
    private void LayoutToolbarViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Runs on any toolbar property change, not only on a tool change.
        // SelectElementsLayoutIsActive always raises, so each toolbar change re-raises it.
        if (LayoutToolbarViewModel.CurrentMapTool == MapTool.SelectElements)
        {
            SelectElementsLayoutIsActive = true;
        }
        else
        {
            SelectElementsLayoutIsActive = false;
        }
    }
}
