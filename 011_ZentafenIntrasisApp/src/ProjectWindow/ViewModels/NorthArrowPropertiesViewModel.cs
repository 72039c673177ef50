/*
 * Backs a dialog for choosing a north arrow from the SVG files in the "NorthArrows" folder under
 * the install path. LoadNorthArrows builds the list of arrows once and keeps it in a static field,
 * so every dialog and every caller shares the same item instances. The constructor selects the
 * entry whose file name matches the given arrow, or the first entry otherwise. OK loads the
 * selected SVG and sets DialogResult to true, and Cancel sets it to false.
 */
using Zentafen.Common;
using Zentafen.Imaging;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class NorthArrowPropertiesViewModel : BaseDialogViewModel
{
    const int ImageWidth = 96;
    const int ImageHeight = 96;

    public static string WidthProperty => nameof(Width);
    public static string HeightProperty => nameof(Height);
    public static string NorthArrowsProperty => nameof(NorthArrows);
    public static string SelectedNorthArrowProperty => nameof(SelectedNorthArrow);

    /// <summary>
    /// Filled on the first call to LoadNorthArrows and never reloaded, so SVG files added to the
    /// folder later are not listed while the process runs.
    /// </summary>
    private static ObservableCollection<SvgImageViewModel> _staticNorthArrows;
    private ObservableCollection<SvgImageViewModel> _northArrows;
    private SvgImageViewModel _selectedNorthArrow;
    private double _width;
    private double _height;

    public double Width
    {
        get => _width;
        set
        {
            _width = value;
            OnPropertyChanged(WidthProperty);
        }
    }

    public double Height
    {
        get => _height;
        set
        {
            _height = value;
            OnPropertyChanged(HeightProperty);
        }
    }

    public ObservableCollection<SvgImageViewModel> NorthArrows
    {
        get => _northArrows;
        set
        {
            if (value == _northArrows)
                return;

            _northArrows = value;
            OnPropertyChanged(NorthArrowsProperty);
        }
    }
    public SvgImageViewModel SelectedNorthArrow
    {
        get => _selectedNorthArrow;
        set
        {
            if (value == _selectedNorthArrow)
                return;

            _selectedNorthArrow = value;
            OnPropertyChanged(SelectedNorthArrowProperty);
        }
    }

    public ICommand OkCommand { get; }
    public ICommand CancelCommand { get; }

    public NorthArrowPropertiesViewModel(SvgImageViewModel currentNorthArrow)
    {
        InitializeNorthArrows(currentNorthArrow);

        Width = 830;
        Height = 600;

        OkCommand = new RelayCommand(OnOk);
        CancelCommand = new RelayCommand(OnCancel);
    }

    /// <summary>
    /// ElementAt(0) throws when the folder held no SVG files. The match is made on the full file
    /// path, so an arrow loaded from another folder falls back to the first entry.
    /// </summary>
    private void InitializeNorthArrows(SvgImageViewModel currentNorthArrow)
    {
        NorthArrows = LoadNorthArrows();

        if (currentNorthArrow is not null)
        {
            var northArrow = NorthArrows.FirstOrDefault(na => na.FileName == currentNorthArrow.FileName);
            SelectedNorthArrow = northArrow ?? NorthArrows.ElementAt(0);
        }
        else
            SelectedNorthArrow = NorthArrows.ElementAt(0);
    }

    /// <summary>
    /// Returns the cached list when it exists. Otherwise it reads only the top level of the folder
    /// and creates one item per file, with a 96 by 96 preview bitmap and the loaded SVG.
    /// </summary>
    public static ObservableCollection<SvgImageViewModel> LoadNorthArrows()
    {
        if (_staticNorthArrows is not null)
            return _staticNorthArrows;

        const int ImageWidth = 96;
        const int ImageHeight = 96;

        var northArrows = new ObservableCollection<SvgImageViewModel>();
        var di = new DirectoryInfo(Path.Combine(ZentafenOptions.ZentafenInstallPath, "NorthArrows"));
        var files = di.GetFiles("*.svg", SearchOption.TopDirectoryOnly);

        foreach (var file in files)
        {
            // [..^4] strips the four-character ".svg" suffix, so "North_Arrow_Ark.svg" becomes
            // "North_Arrow_Ark" before it goes to ToInitialUppercase with '_'.
            var northArrow = new SvgImageViewModel()
            {
                FileName = file.FullName,
                Description = file.Name[..^4].ToInitialUppercase(new[] { '_' }),
                ImageWidth = ImageWidth,
                ImageHeight = ImageHeight,
                ImageSource = ImgUtils.ToBitmapImage(file.FullName, ImageWidth, ImageHeight),
            };

            northArrow.LoadSvgImage(file.FullName);
            northArrows.Add(northArrow);
        }

        _staticNorthArrows = northArrows;
        return northArrows;
    }

    /// <summary>
    /// SelectedNorthArrow is an item of the shared static list, so callers that keep it hold that
    /// cached instance.
    /// </summary>
    private void OnOk(object parameter)
    {
        SelectedNorthArrow.LoadSvgImage();
        DialogResult = true;
    }
    private void OnCancel(object parameter)
    {
        DialogResult = false;
    }
}
