/*
 * Opens the symbol editor dialog that fits a geometry type and returns the edited symbol, or null
 * if the user does not confirm. Point types open the marker dialog, line types the line dialog and
 * polygon types the fill dialog. Each dialog is shown modally through DialogService with the given
 * view model as owner. Once it closes, its DialogResult decides whether ReadSymbol is called. One
 * overload takes a layer data source with a GeometryType. The other takes a MapWinGIS shapefile
 * with a GeoObjectType and wraps the shapefile as needed.
 */
using Zentafen.DataAccess.DAO;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Project;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels
{
    public static class SymbolDialogUtils
    {
        /// <summary>
        /// singleSymbol is passed only to the fill dialog. layerDataSource also reaches only the
        /// fill dialog; the marker and line dialogs get just the database facade and the symbol.
        /// </summary>
        public static ISymbol SymbolDialogEdit(BaseViewModel viewModel, IDbFacade dbFacade, ILayerDataSource layerDataSource, ISymbol symbol,
                                               GeometryType geomType, bool singleSymbol)
        {
            switch (geomType)
            {
                case GeometryType.Point:
                case GeometryType.MultiPoint:
                    MarkerSymbolDialogViewModel viewModelMarker = new MarkerSymbolDialogViewModel(dbFacade, symbol);
                    DialogService.Instance.ShowDialog<MarkerSymbolDialog>(viewModel, viewModelMarker);
                    // DialogResult is nullable; a null result (the dialog closed without OK or
                    // Cancel) counts the same as Cancel.
                    if (viewModelMarker.DialogResult ?? false)
                        return viewModelMarker.ReadSymbol(out _);

                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    // The line dialog's ReadSymbol has no out parameter, unlike the marker and
                    // fill dialogs, whose symbol definitions are discarded.
                    LineSymbolDialogViewModel viewModelLine = new LineSymbolDialogViewModel(dbFacade, symbol);
                    DialogService.Instance.ShowDialog<LineSymbolDialog>(viewModel, viewModelLine);
                    if (viewModelLine.DialogResult ?? false)
                        return viewModelLine.ReadSymbol();

                    break;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    FillSymbolDialogViewModel viewModelFill = new FillSymbolDialogViewModel(dbFacade, layerDataSource, symbol, singleSymbol);
                    DialogService.Instance.ShowDialog<FillSymbolDialog>(viewModel, viewModelFill);
                    if (viewModelFill.DialogResult ?? false)
                        return viewModelFill.ReadSymbol(out _);

                    break;
            }
            // Reached when the dialog is not confirmed or the geometry type matches no case, such
            // as any GeometryType value other than the six listed.
            return null;
        }

        /// <summary>
        /// The shapefile counterpart of the method above. It gives the shapefile itself to the
        /// marker dialog, wraps it in a LayerDataSource for the fill dialog, and passes nothing
        /// from it to the line dialog.
        /// </summary>
        public static ISymbol SymbolDialogEdit(BaseViewModel viewModel, IDbFacade dbFacade, IShapefile shapefile, ISymbol symbol,
                                               GeoObjectType geoObjectType, bool singleSymbol)
        {
            switch (geoObjectType)
            {
                case GeoObjectType.Point:
                case GeoObjectType.Multipoint:
                    MarkerSymbolDialogViewModel viewModelMarker = new MarkerSymbolDialogViewModel(dbFacade, shapefile, symbol);
                    DialogService.Instance.ShowDialog<MarkerSymbolDialog>(viewModel, viewModelMarker);
                    if (viewModelMarker.DialogResult ?? false)
                        return viewModelMarker.ReadSymbol(out _);

                    break;
                case GeoObjectType.Polyline:
                case GeoObjectType.MultiLine:
                    LineSymbolDialogViewModel viewModelLine = new LineSymbolDialogViewModel(dbFacade, symbol);
                    DialogService.Instance.ShowDialog<LineSymbolDialog>(viewModel, viewModelLine);
                    if (viewModelLine.DialogResult ?? false)
                        return viewModelLine.ReadSymbol();

                    break;
                // Only GeoObjectType.Polygon opens the fill dialog here; any GeoObjectType without
                // a case falls through to return null.
                case GeoObjectType.Polygon:
                    // A new LayerDataSource is built around the shapefile on each call, so the
                    // fill dialog gets the same kind of source as in the GeometryType overload.
                    FillSymbolDialogViewModel viewModelFill = new FillSymbolDialogViewModel(dbFacade, new LayerDataSource(shapefile), symbol, singleSymbol);
                    DialogService.Instance.ShowDialog<FillSymbolDialog>(viewModel, viewModelFill);
                    if (viewModelFill.DialogResult ?? false)
                        return viewModelFill.ReadSymbol(out _);

                    break;
            }
            return null;
        }
    }
}
