/*
 * Runs the map view's export, rotate, properties and layer-loading commands against the shared map
 * control. Most actions build a helper, wizard or dialog for the current selection, run it, and
 * send any exception to the debug log. The export action gathers the selected layer, its table and
 * the map graphics into one export wizard. AddGISLayer builds a database-backed feature layer,
 * places it in the database layers group (creating that group on first use) and adds its shapefile
 * to the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.Wizards.Export;
using Zentafen.IntrasisApp.Wizards.Export.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// The GIS view map view model.
    /// </summary>
    public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
    {
        #region Private Methods
        /// <summary>
        /// Finds or creates the selection folder group under the given database group and caches it
        /// in _selectionFolderGroup, so every later call returns at once. Groups are matched by
        /// exact name against the translated folder name, and the first match wins.
        /// </summary>
        private void SetupSelectionFolderGroup(IGroupLayer databaseLayersGroup)
        {
            if (_selectionFolderGroup != null)
                return;

            // Only direct children that are group layers are searched; nested groups are not
            // visited.
            foreach (IGroupLayer groupLayer in databaseLayersGroup.Layer.OfType<IGroupLayer>())
            {
                if (groupLayer.Name == Strings.SelectionFolder)
                {
                    _selectionFolderGroup = groupLayer;
                    return;
                }
            }

            // Only a newly created group is added and tracked here; a group found by name is
            // reused as it is.
            _selectionFolderGroup = new GroupLayer(false)
            {
                Name = Strings.SelectionFolder
            };

            databaseLayersGroup.Add(_selectionFolderGroup);
            this.TrackVisibilityChanged(_selectionFolderGroup);
        }

        /// <summary>
        /// Opens the export wizard, preloaded with whatever the view has selected.
        /// </summary>
        private void ExportAction(object param)
        {
            try
            {
                ExportWizardViewModel exportWizardViewModel = new ExportWizardViewModel(_gisViewViewModel, null);
                ILayer? selectedLayer = this._gisViewViewModel.GetSelectedLayer();
                if (selectedLayer is IFeatureLayer)
                    exportWizardViewModel.SetLayerToExport(selectedLayer);
                GISTable? gisTable = this._gisViewViewModel.GetSelectedTable();
                // With no selected table, the table is taken from the view content entry whose map
                // layer equals the selected one; if no entry matches, gisTable stays null and no
                // table is set.
                if (gisTable == null && selectedLayer is IFeatureLayer)
                    gisTable = _gisViewViewModel.GisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, selectedLayer))?.GISTable;
                if (gisTable != null)
                    exportWizardViewModel.SetTableToExport(gisTable);
                // Map graphics are always offered for export, whatever layer or table is selected.
                exportWizardViewModel.SetGraphicsToExport(this._mapControl);
                exportWizardViewModel.GraphicsEnabled = true;
                DialogService.Instance.ShowDialog<ExportWizard>(this, exportWizardViewModel);
            }
            catch (Exception ex)
            {
                // Failures are only written to the debug log, so the wizard simply does not
                // appear.
                Kernel32.DebugLog(ex.ToString());
            }
        }

        private void DumpMapLayersAction(object param)
        {
            this._mapControl.DumpMapLayers(false);
        }

        private void ExportGraphicsAction(object param)
        {
        }

        private void RotateRightAction(object param)
        {
            try
            {
                // Rotates the selected graphics elements by +90 degrees through a new helper; the
                // left action below uses -90.
                RotateGraphicsElements graphicsElements = new RotateGraphicsElements(this, this._mapControl);
                graphicsElements.RotateElements(90f);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        private void RotateLeftAction(object param)
        {
            try
            {
                RotateGraphicsElements graphicsElements = new RotateGraphicsElements(this, this._mapControl);
                graphicsElements.RotateElements(-90f);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Edits the symbol of a graphics element, but only when exactly one is selected and its
        /// layer is a draw layer; otherwise it returns without any change. Label draw layers are
        /// only logged.
        /// </summary>
        private void PropertiesAction(object param)
        {
            try
            {
                List<IFeatureLayer> selectedFeatureLayers;
                if (this.SelectedGraphicsElementCount(out selectedFeatureLayers) != 1)
                    return;
                IFeatureLayer featureLayer = selectedFeatureLayers.First();
                GeoObjectType geoObjectType = featureLayer.GeoObjectType;
                DrawLayerType drawLayerType = this._mapControl.IsDrawLayer(featureLayer);
                if (drawLayerType == DrawLayerType.NotSet)
                    return;
                if (drawLayerType == DrawLayerType.Label)
                {
                    Kernel32.DebugLog("drawLayerType is DrawLayerType.Label");
                }
                else
                {
                    // num stays -1 if no shape in the shapefile is flagged as selected.
                    int num = -1;
                    // Scans the shapes in order and stops at the first selected one.
                    for (int index = 0; index < featureLayer.Shapefile.NumShapes; ++index)
                    {
                        if (featureLayer.Shapefile.ShapeSelected[index])
                        {
                            num = drawLayerType != DrawLayerType.Label ? index : Convert.ToInt32(featureLayer.Shapefile.CellValue[0, index]);
                            break;
                        }
                    }
                    if (drawLayerType == DrawLayerType.Label)
                    {
                        // Label branch: loads the label and its category from the text drawing
                        // layer, edits them in the text dialog, and writes the result back at the
                        // label's original position.
                        int textDrawingLayerHandle = this._mapControl.GetTextDrawingLayerHandle();
                        MapWinGIS.Labels drawingLabels = this._mapControl.Map.get_DrawingLabels(textDrawingLayerHandle);
                        MapWinGIS.Label label = drawingLabels.get_Label(num, 0);
                        MapWinGIS.LabelCategory category = drawingLabels.get_Category(label.Category);
                        ITextSymbol textSymbol = new TextSymbol(label, category);
                        TextDialogViewModel viewModel = new TextDialogViewModel(textSymbol, true);
                        bool? nullable = DialogService.Instance.ShowDialog<Zentafen.IntrasisApp.Dialogs.TextDialog>(this, viewModel);
                        // A null or false dialog result counts as cancel and leaves the label
                        // unchanged.
                        if (!nullable.GetValueOrDefault())
                            return;
                        textSymbol = viewModel.GetTextSymbol(label.x, label.y);
                        SymbolsUtils.SetSymbol(drawingLabels, textSymbol);
                    }
                    else
                    {
                        // A shape with no category (-1) has no category drawing options to edit,
                        // so the action ends.
                        if (featureLayer.Shapefile.get_ShapeCategory(num) == -1)
                            return;
                        MapWinGIS.ShapefileCategory shapeCategory = featureLayer.Shapefile.get_ShapeCategory3(num);
                        ISymbol currentSymbol = SymbolsUtils.ExtractSymbol(shapeCategory.DrawingOptions, geoObjectType);
                        // The symbol dialog starts from the symbol read out of the category's
                        // current drawing options; a null result ends the action with nothing
                        // changed.
                        ISymbol symbol = SymbolDialogUtils.SymbolDialogEdit(this, this._dbSession.DbFacade, featureLayer.Shapefile, currentSymbol, geoObjectType, false);
                        if (symbol == null)
                            return;
                        // The symbol is written into the category's drawing options, which every
                        // shape in that category shares. Listeners are then told that the renderer
                        // changed.
                        SymbolsUtils.SetSymbol(shapeCategory.DrawingOptions, symbol, 255f);
                        GisViewContent.SignalLayerChanged(featureLayer, LayerChangedEventArg.RendererChanged);
                    }
                    // Redraws the map after either kind of edit so the new symbol shows.
                    this._mapControl.Refresh();
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Forwards to the map control, which fills the list with the layers of the selected
        /// graphics elements.
        /// </summary>
        private int SelectedGraphicsElementCount(out List<IFeatureLayer> selectedFeatureLayers)
        {
            return _mapControl.SelectedGraphicsElementCount(out selectedFeatureLayers);
        }

        /// <summary>
        /// Builds a feature layer for gisLayer from a database source, links it to a GIS table,
        /// places it in the database layers group and adds its shapefile to the map.
        /// </summary>
        private void AddGISLayer(GISLayer gisLayer, AddDataInfo addDataInfo)
        {
            try
            {
                QGisProjectLayersMapLayer mapLayer = addDataInfo.MapLayer;
                ISymbol symbol = addDataInfo.Symbol;
                // On first use, an existing map layer with the requested group name is reused; the
                // as-cast gives null if that layer is not a group.
                if (_databaseLayersGroup == null && addDataInfo?.GroupLayer != null)
                    _databaseLayersGroup = _mapControl.GetLayer(addDataInfo?.GroupLayer?.Name) as IGroupLayer;
                if (addDataInfo?.GroupLayer == null || _databaseLayersGroup == null)
                {
                    if (_databaseLayersGroup == null)
                    {
                        // No group could be found, so one is created with the requested name,
                        // which is null when addDataInfo has no group layer.
                        _databaseLayersGroup = new GroupLayer(false);
                        _databaseLayersGroup.Name = addDataInfo?.GroupLayer?.Name;
                        // _ignoreLayerReorder is set while the group is added so that layer
                        // reorder handling skips this insertion; the finally block clears it again
                        // even if AddLayer throws.
                        _ignoreLayerReorder = true;
                        _mapControl.AddLayer(_databaseLayersGroup);
                        _ignoreLayerReorder = false;
                        TrackVisibilityChanged(_databaseLayersGroup);
                    }
                }
                LayerDef layerDef = gisLayer?.LayerDef;
                GisSource gisSource = new GisSource(layerDef, _dbSession);
                GeometryType geometryType;
                // The wkbType string must match a GeometryType member name; anything else becomes
                // Undefined.
                layerDef.GeometryType = Enum.TryParse<GeometryType>(mapLayer.wkbType, out geometryType) ? geometryType : GeometryType.Undefined;
                // Uses the layer definition's own IDF file if it has one, otherwise the session's
                // file, together with the SRID from the map layer's spatial reference.
                IIntrasisLayerSource layerSource = IntrasisLayerSource.CreateIntrasisLayerSource(_dbSession, layerDef, layerDef.IdfFile ?? _dbSession.IdfFile.FileName, mapLayer.srs.spatialrefsys.srid, geometryType);
                string layerName;
                IFeatureLayer mapLayer1 = layerSource.AsMapLayer(this.MapControl, symbol, out layerName, null, null);
                // Sorts the shapefile by its SymbolId field in ascending order; UpdateSortField
                // applies the new field and direction.
                mapLayer1.Shapefile.SortField = "SymbolId";
                mapLayer1.Shapefile.SortAscending = true;
                mapLayer1.Shapefile.UpdateSortField();
                ZentafenGISLayerTable intrasisGisLayerTable = new ZentafenGISLayerTable(DynamicFactory.Instance, this.DbSession, gisSource, this.MapControl, layerName, mapLayer1);
                // The table is attached to gisLayer before the layer source is initialized with
                // that same gisLayer.
                gisLayer.GISTable = intrasisGisLayerTable;
                layerSource.Initialize(gisLayer);
                mapLayer1.Selectable = true;
                gisLayer.SetLayer(DynamicFactory.Instance, this._dbSession, gisSource.WspManager, this.MapControl, mapLayer1, false);
                SetCoordinateSystem(mapLayer1);
                // The insert position within the group is chosen from the geometry type alone,
                // with no reference layer.
                int newLayersPosition = GetNewLayersPosition(null, mapLayer1.GeometryType);
                _databaseLayersGroup.InsertLayerInGroup(mapLayer1, false, newLayersPosition);
                TrackVisibilityChanged(mapLayer1);
                // Allows overlapping labels and charts on this layer instead of hiding those that
                // collide.
                mapLayer1.Shapefile.CollisionMode = MapWinGIS.tkCollisionMode.AllowCollisions;
                // Locking on the map control makes this add wait for any other code that holds the
                // same lock.
                lock (_mapControl)
                    _mapControl.Map.AddLayer(mapLayer1.Shapefile, true);
                // The map is not redrawn while the progress-bar load is running.
                if (!_progressBarLoading)
                    this._mapControl.Map.Refresh();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                this._ignoreLayerReorder = false;
            }
        }
        #endregion
    }
}
