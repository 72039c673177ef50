/*
 * Adds stroke, fill and transparency to resizable layout shapes, with a command that opens a
 * properties dialog for the element it is given. The command picks the dialog by the runtime type
 * name of its argument. Markers get a symbol dialog, and the values from it are written to that
 * marker. Every other type gets a general stroke and fill dialog, and the values are written to
 * this instance. In both cases, cancelling changes nothing. Accepting marks the layout dirty and
 * then applies the values. Each setter raises its notification on every assignment, including an
 * unchanged value.
 */
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Symbols;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;

public class BaseShapeElementModel : ResizeChildControlsViewModel
{
    public BaseShapeElementModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel)
    : base(layoutViewModel, layoutToolbarViewModel)
    {
        // The command parameter is the element's view model, so the dialog is chosen from it, not
        // from this instance's type.
        OpenDrawItemPropertiesCommand = new RelayCommand(OpenDrawItemProperties);
    }
    private double _strokeWidth;
    private SolidColorBrush _stroke;
    private SolidColorBrush _fill;
    private bool _isTransparent;
    public static string StrokeWidthProperty { get { return "StrokeWidth"; } }
    public static string StrokeProperty { get { return "Stroke"; } }
    public static string FillProperty { get { return "Fill"; } }
    public static string IsTransparentProperty { get { return "IsTransparent"; } }
    public ICommand OpenDrawItemPropertiesCommand { get; }
    public double StrokeWidth
    {
        get => _strokeWidth;
        set
        {
            _strokeWidth = value;
            OnPropertyChanged(StrokeWidthProperty);
        }
    }
    public SolidColorBrush Stroke
    {
        get => _stroke;
        set
        {
            _stroke = value;
            OnPropertyChanged(StrokeProperty);
        }
    }
    public SolidColorBrush Fill
    {
        get => _fill;
        set
        {
            _fill = value;
            OnPropertyChanged(FillProperty);
        }
    }
    public bool IsTransparent
    {
        get => _isTransparent;
        set
        {
            _isTransparent = value;
            OnPropertyChanged(IsTransparentProperty);
        }
    }
    private void OpenDrawItemProperties(object viewModel)
    {
        // Compares the short type name exactly. A type with another name, such as a subclass,
        // takes the general branch.
        var vmType = viewModel.GetType().Name;
        if (vmType == "MarkerElementViewModel")
        {
            var markerElementViewModelNew = viewModel as MarkerElementViewModel;
            var vm = new SimpleMarkerSymbolDialogViewModel(
                                markerElementViewModelNew.Fill.Color,
                                markerElementViewModelNew.MarkerSize,
                                markerElementViewModelNew.GetPointSymbolStyle(),
                                0,
                                0,
                                ImgUtils.ColorToDbColorValue(markerElementViewModelNew.Stroke.Color),
                                markerElementViewModelNew.StrokeWidth,
                                markerElementViewModelNew.UseOutlineColor,
                                LayoutViewModel.DrawShapeViewModel.CurrentMarkerElementViewModel.UseCurrentSettings,
                                true,
                                false,
                                true);
            var result = DialogService.Instance.ShowDialog<SimpleMarkerSymbolDialog>(this, vm);
            // A false or null dialog result both mean cancel, and nothing is changed.
            if (result != true)
                return;
            // The layout is marked dirty before the new values are applied to the marker.
            LayoutViewModel.SetLayoutDirty();
            markerElementViewModelNew.MarkerSize = vm.SimpleMarkerSymbolViewModel.SymbolSize;
            markerElementViewModelNew.PointSymbolStyle = vm.SimpleMarkerSymbolViewModel.SelectedPointSymbolStyle;
            markerElementViewModelNew.Stroke = new SolidColorBrush(vm.SimpleMarkerSymbolViewModel.BorderColor);
            markerElementViewModelNew.StrokeWidth = vm.SimpleMarkerSymbolViewModel.BorderWidth;
            markerElementViewModelNew.Fill = new SolidColorBrush(vm.SimpleMarkerSymbolViewModel.FillColor);
            markerElementViewModelNew.SetUseOutlineColor(vm.SimpleMarkerSymbolViewModel.UseOutlineColor);
            markerElementViewModelNew.SetUseCurrentSettings(vm.SimpleMarkerSymbolViewModel.UseCurrentSettings);
        }
        else
        {
            // Polyline and freehand line types pass false as the last dialog argument; every other
            // type passes true.
            var isLine = ((vmType == "PolylineElementViewModel") || (vmType == "FreehandLineElementViewModel"))
                ? true
                : false;
            var vm = new DrawElementPropertiesViewModel(StrokeWidth, Stroke, IsTransparent, Fill, !isLine);
            var result = DialogService.Instance.ShowDialog<DrawElementProperties>(this, vm);
            if (result != true)
                return;
            LayoutViewModel.SetLayoutDirty();
            // These values go to this instance, not to the view model passed to the command.
            StrokeWidth = vm.StrokeWidth;
            // The as-cast yields null if the dialog returns a brush that is not solid.
            Stroke = vm.Stroke as SolidColorBrush;
            IsTransparent = vm.Transparent;
            // A transparent choice replaces the fill with a transparent brush, whatever fill was
            // picked.
            Fill = vm.Transparent ? new SolidColorBrush(Colors.Transparent) : vm.Fill as SolidColorBrush;
        }
    }
}
