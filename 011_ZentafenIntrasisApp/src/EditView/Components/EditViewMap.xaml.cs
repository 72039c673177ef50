/*
 * Hosts a WPF map control and, when it loads, initializes the map once with a shared view id and
 * four cursors loaded from resources, then hands the control to the map view model. The view model
 * is taken from the DataContext, or from the parent's import document view model, or from a map
 * document view model in the DataContext. If none of these yields one, loading stops before the
 * map is initialized.
 */
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using Microsoft.Win32;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Map;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView;
using Zentafen.SystemUtils;


namespace Zentafen.IntrasisApp.EditView.Components;

/// <summary>
/// Interaction logic for EditViewMap.xaml
/// </summary>
public partial class EditViewMap : UserControl
{
    /// <summary>
    /// Static, so every instance of this control in the process passes the same id to Initialize.
    /// </summary>
    private static readonly Guid EditViewId = Guid.NewGuid();

    #region Constructors

    public EditViewMap()
    {
        InitializeComponent();
        Kernel32.DebugLog($"EditViewMap(): EditViewId: {EditViewId}");
    }

    #endregion

    #region Data

    private WpfMapControl MapControl => _map;
    #endregion

    #region Events

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        if (MapControl == null)
            return;

        var mapDoc = DataContext as EditViewMapDocumentViewModel;
        var mapVm = DataContext as EditViewMapViewModel;

        if (mapVm == null) // This is a hack for importing shapefiles, where there's no MapViewModel because no database saving required until import is complete.
        {
            // The parent's DataContext is only checked when this control's own DataContext is not
            // a map view model.
            if (Parent is FrameworkElement
                {
                    DataContext: ImportEditViewMapDocumentViewModel vm
                })
                mapVm = vm.ImportEditViewMapViewModel.EditViewMapDocumentViewModel.EditViewMapViewModel;
            if (mapVm == null)
            {
                if (mapDoc?.EditViewMapViewModel == null)
                    return;
                mapVm = mapDoc.EditViewMapViewModel;
            }
        }
        
        // Loaded can be raised again, for example when the control is re-added to the visual tree;
        // the view model lookup above still runs each time and can return first.
        if (MapControl.InitializationDone)
            return;
     
        var panCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/pan.cur");
        var identifyCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/IdentifyCursor_32bit.cur");
        var zoomInCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomIn.cur");
        var zoomOutCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomOut.cur");

        // One pass of Cef message loop work is performed before the map is initialized; the map control is only
        // initialized after this call returns.
        Cef.DoMessageLoopWork();
        MapControl.Initialize(EditViewId, panCursor, identifyCursor, zoomInCursor, zoomOutCursor);

        // By this point mapVm has been found by one of the branches above, because every path
        // without one has already returned.
        mapVm?.SetMapControl(MapControl);
    }

    private void _map_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Logs the key of the map held by the control, to trace load order alongside the
        // constructor's id log.
        Kernel32.DebugLog($"EditViewMap.OnLoaded()  Map.Initialize() Key: {_map.Map.Key}");
    }

    #endregion

}
