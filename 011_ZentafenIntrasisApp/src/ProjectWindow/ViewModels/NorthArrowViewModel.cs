/*
 * Represents a north arrow element on a layout, holding the chosen SVG arrow and pushing its
 * drawing into the NorthArrow control once SetControl has attached it. The constructors copy an
 * arrow into a new SvgImageViewModel, load its SVG and then set the outline to 96 by 96.
 * OpenPropertiesDialog shows the picker dialog and adopts its selection. GetMatrix builds a
 * translate and scale transform from the control's rendered size and location in paper units, with
 * position corrections chosen by the arrow's file name through UseMax.
 */
using Zentafen.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.Map.Entities;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class NorthArrowViewModel : ResizeChildControlsViewModel
{
    public static string CurrentNorthArrowProperty => nameof(CurrentNorthArrow);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SvgImageViewModel? _currentNorthArrow;

    public SvgImageViewModel? CurrentNorthArrow
    {
        get => _currentNorthArrow;
        // The control is updated only when it is attached and the new arrow is not null. Otherwise
        // SetControl applies the drawing later.
        set
        {
            if (value == _currentNorthArrow)
                return;

            _currentNorthArrow = value;
            OnPropertyChanged(CurrentNorthArrowProperty);
            if (_northArrow is not null && _currentNorthArrow is not null)
                _northArrow.SvgImage.Source = new DrawingImage(_currentNorthArrow.SvgImage);
        }
    }

    public ICommand OpenPropertiesDialogCommand { get; }

    private NorthArrow? _northArrow;

    public NorthArrowViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel)
        : base(layoutViewModel, layoutToolbarViewModel)
    {
        // Uses the cached arrow whose path ends in "North_Arrow_Ark.svg", or the first cached
        // arrow when none does. Indexing [0] throws when the list is empty.
        var northArrows = NorthArrowPropertiesViewModel.LoadNorthArrows();
        var northArrow = northArrows.FirstOrDefault(na => na.FileName.EndsWith("North_Arrow_Ark.svg"))
            ?? northArrows[0];

        // ImageWidth and ImageHeight take the outline size set by the base class, because
        // OutlineWidth and OutlineHeight are set to 96 only after this point.
        CurrentNorthArrow = new()
        {
            FileName = northArrow.FileName,
            Description = northArrow.Description,
            ImageWidth = (int)OutlineWidth,
            ImageHeight = (int)OutlineHeight
        };
        CurrentNorthArrow.LoadSvgImage(northArrow.FileName);

        OutlineWidth = 96;
        OutlineHeight = 96;

        OpenPropertiesDialogCommand = new RelayCommand(OpenPropertiesDialog);
    }
    /// <summary>
    /// Same as the first constructor, but it uses the given arrow's file and description instead of
    /// looking one up in the cache.
    /// </summary>
    public NorthArrowViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel, SvgImageViewModel northArrow)
        : base(layoutViewModel, layoutToolbarViewModel)
    {
        CurrentNorthArrow = new()
        {
            FileName = northArrow.FileName,
            Description = northArrow.Description,
            ImageWidth = (int)OutlineWidth,
            ImageHeight = (int)OutlineHeight
        };
        CurrentNorthArrow.LoadSvgImage(northArrow.FileName);

        OutlineWidth = 96;
        OutlineHeight = 96;

        OpenPropertiesDialogCommand = new RelayCommand(OpenPropertiesDialog);
    }

    /// <summary>
    /// After OK, CurrentNorthArrow becomes the dialog's selected item, which is a shared cached
    /// instance, and its image size is overwritten with the outline size. The layout is marked
    /// dirty whatever the dialog result.
    /// </summary>
    public void OpenPropertiesDialog(object param)
    {
        NorthArrowPropertiesViewModel northArrowPropertiesVm = new NorthArrowPropertiesViewModel(CurrentNorthArrow);
        DialogService.Instance.ShowDialog<NorthArrowProperties>(this, northArrowPropertiesVm);

        if (northArrowPropertiesVm.DialogResult.Equals(true))
        {
            CurrentNorthArrow = northArrowPropertiesVm.SelectedNorthArrow;
            CurrentNorthArrow.ImageWidth = (int)OutlineWidth;
            CurrentNorthArrow.ImageHeight = (int)OutlineHeight;
        }
        LayoutViewModel.SetLayoutDirty();
    }

    /// <summary>
    /// Must be called before GetImageRenderSize can return a real size. It reads
    /// CurrentNorthArrow.SvgImage, so an arrow has to be loaded first.
    /// </summary>
    public void SetControl(NorthArrow northArrow)
    {
        _northArrow = northArrow;
        _northArrow.SvgImage.Source = new DrawingImage(CurrentNorthArrow.SvgImage);
    }

    /// <summary>
    /// Returns Size.Empty while no control is attached.
    /// </summary>
    public System.Windows.Size GetImageRenderSize()
    {
        if (_northArrow is not null)
            return _northArrow.SvgImage.RenderSize;

        return System.Windows.Size.Empty;
    }

    /// <summary>
    /// The scale is the rendered size, converted with ToFloat and PaperPixelFactor, divided by the
    /// SVG bounds. For example, 48 paper units over a bounds width of 96 gives a scaleX of 0.5. The
    /// x position is moved by the gap between the control and the rendered image: it is subtracted
    /// in full when useMax is true, and otherwise a third of it is added plus 8. Both x and y then
    /// receive a correction that GenericExtensions.Map computes from them with constants specific
    /// to the branch.
    /// </summary>
    public Matrix GetMatrix(out bool useMax)
    {
        var matrix = new Matrix();
        var renderSize = GetImageRenderSize();
        
        string fileName = Path.GetFileName(CurrentNorthArrow.FileName);
        double originalWidth = CurrentNorthArrow.SvgImage.Bounds.Width;
        double originalHeight = CurrentNorthArrow.SvgImage.Bounds.Height;

        float ppWidth = renderSize.Width.ToFloat(LayoutViewModel.PaperPixelFactor, true);
        float ppHeight = renderSize.Height.ToFloat(LayoutViewModel.PaperPixelFactor, true);
        double scaleX = ppWidth / originalWidth;
        double scaleY = ppHeight / originalHeight;
        Kernel32.DebugLog($"FileName: {fileName}, ppWidth: {ppWidth}, svgWidth: {originalWidth * scaleX}, ppHeight: {ppHeight}, svgHeight: {originalHeight * scaleY}");

        double xRenderDiff = ControlWidth - renderSize.Width;
        double yRenderDiff = ControlHeight - renderSize.Height;

        useMax = UseMax(fileName);

        ppWidth = renderSize.Width.ToFloat(LayoutViewModel.PaperPixelFactor, true);

        float x, point;
        if (useMax)
        {
            x = (Location.X - xRenderDiff).ToFloat(LayoutViewModel.PaperPixelFactor, true);
            point = (float)GenericExtensions.Map(x, -7.2934, 188d, -3, -5.001923);
            x += point;
            Kernel32.DebugLog($"x: {x}");
        }
        else
        {
            x = (Location.X + xRenderDiff / 3).ToFloat(LayoutViewModel.PaperPixelFactor, true) + 8;
            point = (float)GenericExtensions.Map(x, 9.971195, 199.8645, -10, -9.4);
            x += point;
            Kernel32.DebugLog($"x: {x}");
        }

        float y = Location.Y.ToFloat(LayoutViewModel.PaperPixelFactor, true);

        if (useMax)
        {
            point = (float)GenericExtensions.Map(y, 2.302374, 262.775848, -2.802388, -2.325848);
            y += point;
        }
        else
        {
            point = (float)GenericExtensions.Map(y, -5.240695, 270.407562, 5.480695, 5);
            y += point;
        }

        // System.Drawing's Matrix.Scale prepends by default, so points are scaled before they are
        // translated and x and y stay unscaled.
        matrix.Translate(x, y);
        Rect originalRect = ImportExport.Svg.NorthArrow.GetNorthArrowRect(CurrentNorthArrow.FileName);

        Kernel32.DebugLog($"FileName: {fileName}, Control {ControlWidth} x {ControlHeight} rect: {originalRect.Width} x {originalRect.Height}, xRenderDiff: {xRenderDiff}, yRenderDiff: {yRenderDiff}, X: {x}, Y: {y}");
        matrix.Scale((float)scaleX, (float)scaleY);
        return matrix;
    }

    /// <summary>
    /// Only the file name, not its folder, is passed here, and the test ignores case.
    /// "Round_Arrow.svg" gives false, while "North_Arrow_Ark.svg" gives true.
    /// </summary>
    private static bool UseMax(string fileName)
    {
        fileName = fileName.ToLowerInvariant();

        return !(fileName.StartsWith("chubby") || fileName.StartsWith("simp") || fileName.StartsWith("round"));
    }
}
