/*
 * Backs the layout page toolbar. It exposes commands for zooming, choosing the pan or select tool,
 * toggling a coordinate grid, changing or saving a layout template, exporting and printing. Each
 * command acts on the layout view model given to the constructor. The selected tool is published
 * both through property change notification and through the MapToolChanged event. Grid lines and
 * grid ticks are kept mutually exclusive, and the grid on the page is rebuilt or removed after
 * every grid toggle.
 */
using System;
using System.Windows.Input;

using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands.Grid;
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate;
using Zentafen.Map.Commands;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class LayoutToolbarViewModel : BaseViewModel
{
    private readonly LayoutViewModel _layoutVm;
    private MapTool _currentMapTool;
    private bool _gridLinesOn;
    private bool _gridTicksOn;

    public static string CurrentMapToolProperty => "CurrentMapTool";

    public ICommand ZoomCommand { get; }
    public ICommand PanToolCommand { get; }
    public ICommand SelectElementsCommand { get; }
    public ICommand CoordinateGridCommand { get; }
    public ICommand ExportLayoutCommand { get; }
    public ICommand ChangeLayoutCommand { get; }
    public ICommand SaveLayoutTemplateCommand { get; }
    public ICommand PrintLayoutCommand { get; }

    public static string GridLinesOnProperty => "GridLinesOn";
    public static string GridTicksOnProperty => "GridTicksOn";

    public event EventHandler<MapTool> MapToolChanged;

    public MapTool CurrentMapTool
    {
        get => _currentMapTool;
        set
        {
            _currentMapTool = value;
            OnPropertyChanged(CurrentMapToolProperty);
            // Listeners get the event on every assignment, including when the same tool is set
            // again.
            MapToolChanged?.Invoke(this, value);
        }
    }

    public bool GridLinesOn
    {
        get => _gridLinesOn;
        set
        {
            _gridLinesOn = value;
            OnPropertyChanged(GridLinesOnProperty);
        }
    }

    public bool GridTicksOn
    {
        get => _gridTicksOn;
        set
        {
            _gridTicksOn = value;
            OnPropertyChanged(GridTicksOnProperty);
        }
    }

    public LayoutToolbarViewModel(LayoutViewModel layoutVm)
    {
        ArgumentNullException.ThrowIfNull(layoutVm, nameof(layoutVm));
        _layoutVm = layoutVm;

        // Any parameter other than "ZoomToWholePage" does nothing. The parameter must not be null,
        // since ToString is called on it.
        ZoomCommand = new RelayCommand(p =>
        {
            var zoomCommand = new LayoutZoomCommand(_layoutVm);
            if (p.ToString() is "ZoomToWholePage")
            {
                zoomCommand.ZoomToWholePage();
            }
        });

        // The page's own tools: pan the page, select and move its elements.
        PanToolCommand = new RelayCommand(_ => CurrentMapTool = MapTool.Pan);
        SelectElementsCommand = new RelayCommand(_ => CurrentMapTool = MapTool.SelectElements);

        SaveLayoutTemplateCommand = new RelayCommand(_ =>
        {
            LayoutTemplateHandler.SaveTemplate(_layoutVm, true);
        });

        ChangeLayoutCommand = new RelayCommand(_ =>
        {
            LayoutTemplateHandler.ChangeLayout(_layoutVm);
        });

        CoordinateGridCommand = new RelayCommand(GridCommand);

        ExportLayoutCommand = new RelayCommand(_ =>
        {
            // The dialog's result is not inspected; whatever the export does happens inside the
            // dialog itself.
            var vm = new Dialogs.ViewModels.ExportLayoutDialogViewModel(
                layoutVm.DbSession, layoutVm.Title, layoutVm);
            DialogService.Instance.ShowDialog<Zentafen.IntrasisApp.Dialogs.ExportLayoutDialog>(layoutVm, vm);
        });

        PrintLayoutCommand = new RelayCommand(PrintAction);
    }

    private void GridCommand(object param)
    {
        var gridType = param as string;
        
        // Example: with lines on, "GridTicks" turns ticks on and lines off, and then the ticks
        // grid is drawn. Pressing "GridTicks" again leaves both off, so the grid is removed. An
        // unknown or null parameter toggles nothing but still reapplies the current grid state.
        switch (gridType)
        {
            case "GridLines":
                GridLinesOn = !GridLinesOn;
                if (GridTicksOn) GridTicksOn = false;
                break;
            case "GridTicks":
                GridTicksOn = !GridTicksOn;
                if (GridLinesOn) GridLinesOn = false;
                break;
        }
            
        if (GridLinesOn)
        {
            var gridLinesCommand = new AddCoordinateGridCommand(_layoutVm);
            gridLinesCommand.UpdateGrid(GridType.GridLines);
        }
            
        if (GridTicksOn)
        {
            var gridTicksCommand = new AddCoordinateGridCommand(_layoutVm);
            gridTicksCommand.UpdateGrid(GridType.GridTicks);
        }
            
        if (!GridLinesOn && !GridTicksOn)
        {
            var command = new AddCoordinateGridCommand(_layoutVm);
            command.RemoveGrid();
        }
    }

    /// <summary>
    /// Writes the field directly, so bindings are notified but MapToolChanged is not raised for the
    /// reset to None.
    /// </summary>
    public void ResetTools()
    {
        _currentMapTool = MapTool.None;
        OnPropertyChanged(CurrentMapToolProperty);
    }


    /// <summary>
    /// Printing is delegated to the layout view model's own print command with the same parameter.
    /// </summary>
    private void PrintAction(object param) => _layoutVm.PrintActionCommand.Execute(param);
}
