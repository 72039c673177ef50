/*
 * Chooses the style dialog that fits a geometry type, shows it modally over the given view model,
 * and returns the edited style. Point and point cloud share the point dialog, which gets a flag
 * telling them apart. Polygon and mesh share the polygon dialog.
 */
using Zentafen.Project.Scene.Style;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Styles.ViewModels;
using System.Collections.Generic;

namespace Zentafen.UIComponents.Dialogs.Styles.ViewModels;

public static class StyleDialogUtils
{
    /// <summary>
    /// Returns null both when the user cancels and when the geometry type has no dialog, so callers
    /// cannot tell these cases apart from the return value.
    /// </summary>
    public static Style? StyleDialogEdit(BaseViewModel viewModel, Style? style, Db.Common.GeoObjectType geoObjectType)
    {
        switch (geoObjectType)
        {
            case Db.Common.GeoObjectType.Point:
                PointStyleDialogViewModel pointStyleDialogViewModel = new PointStyleDialogViewModel(style, false);
                // The value returned by ShowDialog is ignored. The outcome is read from the view
                // model's DialogResult, where null counts as cancel.
                DialogService.Instance.ShowDialog<PointStyleDialog>(viewModel, pointStyleDialogViewModel);
                if (pointStyleDialogViewModel.DialogResult.GetValueOrDefault())
                {
                    return pointStyleDialogViewModel.ReadStyle();
                }
                else
                {
                    return null;
                }
            case Db.Common.GeoObjectType.PointCloud:
                // This reuses the variable declared in the Point case, because all switch sections
                // share one scope.
                pointStyleDialogViewModel = new PointStyleDialogViewModel(style, true);
                DialogService.Instance.ShowDialog<PointStyleDialog>(viewModel, pointStyleDialogViewModel);
                if (pointStyleDialogViewModel.DialogResult.GetValueOrDefault())
                {
                    return pointStyleDialogViewModel.ReadStyle();
                }
                else
                {
                    return null;
                }
            case Db.Common.GeoObjectType.Polyline:
                PolylineStyleDialogViewModel polylineStyleDialogViewModel = new PolylineStyleDialogViewModel(style);
                DialogService.Instance.ShowDialog<PolylineStyleDialog>(viewModel, polylineStyleDialogViewModel);
                if (polylineStyleDialogViewModel.DialogResult.GetValueOrDefault())
                {
                    return polylineStyleDialogViewModel.ReadStyle();
                }
                else
                {
                    return null;
                }
            case Db.Common.GeoObjectType.Polygon:
            // Mesh falls through to the polygon dialog.
            case Db.Common.GeoObjectType.Mesh:
                PolygonStyleDialogViewModel polygonStyleDialogViewModel = new PolygonStyleDialogViewModel(style);
                DialogService.Instance.ShowDialog<PolygonStyleDialog>(viewModel, polygonStyleDialogViewModel);
                if (polygonStyleDialogViewModel.DialogResult.GetValueOrDefault())
                {
                    return polygonStyleDialogViewModel.ReadStyle();
                }
                else
                {
                    return null;
                }
            // Other geometry types open no dialog.
            default:
                return null;
        }
    }
}
