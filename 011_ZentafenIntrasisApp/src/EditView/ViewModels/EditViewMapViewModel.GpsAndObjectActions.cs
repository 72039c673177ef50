/*
 * Runs the map editor's GPS and object-editing actions; each action takes an object parameter it
 * never reads. CreateFromGpsAction and GpsSetupAction pass optional coordinate transformers to
 * VerifyAndStartGps. VerifyAndStartGps tests the configured port, sets the status text, tooltip
 * and brush, and stores the transformers in _helper and _rdTrans only when it starts the feed.
 * GetProjectedCurrentGpsPosition uses those fields to turn the latest fix into a map point for the
 * pan, zoom and add-point actions. Points for multi-vertex types collect in _gpsPositions until
 * GpsFinishSketchAction builds one shape from them. The other actions open dialogs or call object
 * commands, then write the results back to shapefile layers and raise change or create events.
 */
#nullable disable
using Zentafen.Common.Entities;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Point = NetTopologySuite.Geometries.Point;
using GeometryConverter = Zentafen.Geometry.GeometryConverter;
using GISViewCommands = Zentafen.IntrasisApp.Components.Map.GISViewCommands;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    /// <summary>
    /// ViewModel for EditViewMapView class
    /// </summary>
    public partial class EditViewMapViewModel : BaseViewModel, IMapViewModel
    {
        /// <summary>
        /// Gets a new Z value from a dialog and applies it to shapes in the layer of each listed
        /// geo object type. Each affected shape is cloned and adjusted, then written back with
        /// EditUpdateShape. It is then reported through engineEditEvents_OnChangeFeature so the
        /// rest of the view follows the change. Any exception is logged and ends the loop, so
        /// shapes already updated stay updated.
        /// </summary>
        private void SetNewHeightAction(object param)
        {
            try
            {
                CalculateNewZValueDialogViewModel vm = new CalculateNewZValueDialogViewModel(_mapControl.SpatialReference);
                bool? dialogResult = DialogService.Instance.ShowDialog<CalculateNewZValueDialog>(this, vm);
                // GetValueOrDefault turns a null result into false, so a closed dialog counts as a
                // cancel, the same as Cancel.
                if (!dialogResult.GetValueOrDefault())
                {
                    return;
                }

                double? newZ = vm.GetValue(out bool isHeightValue);
                // A null value means the dialog could not produce a number. The two raw input
                // fields are logged for diagnosis, and nothing is changed.
                if (newZ == null)
                {
                    Kernel32.DebugLog($"Failed to GetValue() from CalculateNewZValueDialog  NewHeightValue: {vm.NewHeightValue}, CalculateHeightValue: {vm.CalculateHeightValue}");
                    return;
                }

                var geoObjectTypes = GeoObjectTypes.Select(got => got.GeoObjectType);
                foreach (GeoObjectType geoObjectType in geoObjectTypes)
                {
                    IFeatureLayer shapefileLayer = FindTargetLayer(geoObjectType);
                    // A missing layer makes the null-conditional call yield null, and null > 0 is
                    // false, so missing and empty layers are both skipped.
                    if (shapefileLayer?.FeatureCount() > 0)
                    {
                        IShapefile workSpace = shapefileLayer.Shapefile;
                        for (int i = 0; i < workSpace.NumShapes; i++)
                        {
                            // When OnlyUpdateSelectedGeoObjects is false, every shape passes this
                            // test; otherwise only the selected shapes do.
                            if (workSpace.get_ShapeSelected(i) || !vm.OnlyUpdateSelectedGeoObjects)
                            {
                                Shape nShape = workSpace.get_Shape(i).Clone();
                                // isHeightValue comes from the dialog's GetValue and is handed to
                                // AdjustZValues unchanged, together with the number.
                                MapUtils.AdjustZValues(nShape, newZ.Value, isHeightValue);

                                workSpace.EditUpdateShape(i, nShape);
                                var feature = shapefileLayer.GetFeature(i);
                                engineEditEvents_OnChangeFeature(feature);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        private void ToggleMapToolbarAction(object param)
        {
            GpsLowerRightToolbarVisible = !GpsLowerRightToolbarVisible;
        }

        private void CreateFromGpsAction(object param)
        {
            try
            {
                Kernel32.DebugLog("CreateFromGpsOn: {0}", CreateFromGpsOn);
                // Either toggle, the general one or the toolbar one, is enough to start GPS; only
                // when both are off does the feed stop.
                if (CreateFromGpsOn || CreateFromGpsToolbarOn)
                {
                    GTransHelper? helper = null;
                    ClsRDnapTrans? rdTrans = null;
                    // Transformers are built only when neither one is stored yet and the geoid
                    // compensation setting is at or below UseIfAvailable.User. Otherwise both
                    // arguments stay null.
                    if (_helper == null && _rdTrans == null && GpsConfigMgr.UseGeoidModelCompensation <= UseIfAvailable.User)
                    {
                        EditUtils.GetCoordinateSystemInfo(_dbSession, out SpatialSystem spatialSystem, out HeightSystem heightSystem);
                        helper = GpsConnectionSetupViewModel.MakeGTransHelper(spatialSystem, heightSystem, GpsConfigMgr.GeographicCoordinateSystemId, out string errorMessage);
                        rdTrans = GpsConnectionSetupViewModel.MakeRDnapTrans(spatialSystem, heightSystem, GpsConfigMgr.GeographicCoordinateSystemId, out errorMessage);
                    }

                    // VerifyAndStartGps decides whether the feed really starts and whether these
                    // transformers are kept.
                    VerifyAndStartGps(helper, rdTrans);
                }
                else
                {
                    // The track layer is removed from the map before its reference is dropped. The
                    // handle is reset to -1 together with the reference so the two stay
                    // consistent.
                    StopGpsFeed();
                    if (_gpsTrackLayer != null)
                    {
                        _mapControl.RemoveLayer(_gpsTrackLayer.LayerHandle);
                    }

                    _gpsTrackLayer = null;
                    _gpsLayerHandle = -1;
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// The feed is stopped while the user edits the connection settings. On OK, the
        /// transformers built by the dialog go to VerifyAndStartGps, which tests the port again. On
        /// Cancel the feed stays stopped.
        /// </summary>
        private void GpsSetupAction(object param)
        {
            StopGpsFeed();
            GpsConnectionSetupViewModel vm = new GpsConnectionSetupViewModel(_dbSession);
            vm.SetGpsConfig();
            StopGpsFeed();
            bool? dialogResult = DialogService.Instance.ShowDialog<GpsConnectionSetupDialog>(this, vm);
            if (dialogResult == null || !dialogResult.Value)
            {
                return;
            }

            GTransHelper helper = vm.GetGTransHelper();
            ClsRDnapTrans rdTrans = vm.GetRDnapTrans();
            VerifyAndStartGps(helper, rdTrans);
        }

        /// <summary>
        /// Keeps the current view size and only moves its centre onto the projected GPS point. The
        /// changed extents are written back to the control before the refresh.
        /// </summary>
        private void PanToGpsPositionAction(object param)
        {
            Point gpsPosition = GetProjectedCurrentGpsPosition();
            if (gpsPosition == null)
            {
                return;
            }

            Extents extents = _mapControl.Extents;
            extents.CenterAt(gpsPosition);
            _mapControl.Extents = extents;
            _mapControl.Refresh();
        }

        private void ZoomToGpsPositionAction(object param)
        {
            Point gpsPosition = GetProjectedCurrentGpsPosition();
            if (gpsPosition == null)
            {
                return;
            }

            ExtentsClass extents = new ExtentsClass();
            // Builds a fixed 8 by 8 map-unit box around the position, with both Z bounds at 0. For
            // example, a position of (1000, 2000) gives x from 996 to 1004 and y from 1996 to
            // 2004.
            extents.SetBounds(gpsPosition.X - 4, gpsPosition.Y - 4, 0, gpsPosition.X + 4, gpsPosition.Y + 4, 0);
            _mapControl.Extents = extents;
            _mapControl.Refresh();
        }

        private void ZoomToGpsAreaAction(object param)
        {
            Point gpsPosition = GetProjectedCurrentGpsPosition();
            if (gpsPosition == null)
            {
                return;
            }

            ExtentsClass extents = new ExtentsClass();
            extents.DefineFromPoints(new List<Point> { gpsPosition });
            // A single point has no width or height to scale, so it is first given 1 map unit each
            // way, as zooming to objects does; the scale below then stays finite.
            if (extents.Width == 0 || extents.Height == 0)
            {
                extents.Expand(1, 1, false);
            }

            // If either side is still under one map unit, the reciprocal of the smaller side is
            // used as the factor. For example, a 0.5-unit side gives a factor of 2.
            if (extents.Width < 1 || extents.Height < 1)
            {
                double scale;
                if (extents.Width < extents.Height)
                {
                    scale = 1 / extents.Width;
                }
                else
                {
                    scale = 1 / extents.Height;
                }

                extents.Expand(scale, scale, true);
            }

            // The final 1.1 factor leaves a margin around the area, as ZoomToCurrentObjectAction
            // also does.
            extents.Expand(1.1, 1.1, true);
            _mapControl.Extents = extents;
            _mapControl.Refresh();
        }

        /// <summary>
        /// Fits the view to every GPS point collected for the current sketch. With no points, the
        /// view is left as it is.
        /// </summary>
        private void ZoomToCurrentObjectAction(object param)
        {
            if (_gpsPositions == null || !_gpsPositions.Any())
            {
                return;
            }

            ExtentsClass extents = new ExtentsClass();
            extents.DefineFromPoints(_gpsPositions);
            extents.Expand(1.1, 1.1, true);
            _mapControl.Extents = extents;
            _mapControl.Refresh();
        }

        /// <summary>
        /// Turns the latest GPS fix into a point in the map's SRID. It tries GTransHelper first,
        /// then the RD conversion, then a reprojection from EPSG 4326 to _srid. Because of the
        /// else-if, a failed helper transform skips the RD branch and goes straight to the
        /// reprojection. It returns null when there is no fix or no GPS coordinate system. Every
        /// point it returns has M set to 515 and SRID set to _srid.
        /// </summary>
        private Point GetProjectedCurrentGpsPosition()
        {
            if (_currentGpsPosition == null || _gpsCoordinateSystem == null)
            {
                return null;
            }

            if (_helper != null)
            {
                // The helper reports success through its return value and yields latitude,
                // longitude and altitude. The point is built with X as longitude and Y as
                // latitude.
                if (_helper.transform(_currentGpsPosition.Latitude, _currentGpsPosition.Longitude, _currentGpsPosition.Altitude, out double nLat, out double nLon, out double nAlt))
                {
                    _gpsTransformationValid = true;
                    Point point = new Point(nLon, nLat, nAlt)
                    {
                        M = 515
                    };
                    point.SRID = _srid;
                    return point;
                }
            }
            else if (_rdTrans != null)
            {
                // The converter's state is cleared before each conversion. A NaN NAP height is
                // treated as a failed conversion, which drops through to the reprojection.
                _rdTrans.Rdnaptrans_clear();
                _rdTrans.ETRS89_to_RD(_currentGpsPosition.Latitude, _currentGpsPosition.Longitude, _currentGpsPosition.Altitude);
                if (!double.IsNaN(_rdTrans.NAP_height))
                {
                    Point point = new Point(_rdTrans.RD_x_lon, _rdTrans.RD_y_lat, _rdTrans.NAP_height)
                    {
                        M = 515
                    };
                    point.SRID = _srid;
                    return point;
                }
            }

            // Both projections are created on the first fallback and reused by every later call.
            if (_wgs84Gp == null)
            {
                _wgs84Gp = new GeoProjectionClass();
                _wgs84Gp.ImportFromEPSG(4326);
                _targetGp = new GeoProjectionClass();
                _targetGp.ImportFromEPSG(_srid);
            }

            // X is longitude and Y is latitude. M starts at 0 here and is replaced with 515 after
            // reprojection.
            CoordinateZM gp = new CoordinateZM(_currentGpsPosition.Longitude, _currentGpsPosition.Latitude, _currentGpsPosition.Altitude, 0);
            var geometry = GeometryFactory.Default.CreatePoint(gp);
            var gpsShape = geometry.ToShape() as Shape;
            // The single shape goes into a temporary shapefile because reprojection is done
            // through Shapefile.Reproject. The temporary shapefile is closed once the result has
            // been read.
            ShapefileClass shapefile = new ShapefileClass();
            shapefile.CollisionMode = tkCollisionMode.AllowCollisions;
            shapefile.CreateNew(string.Empty, shapefile.ShapefileType);
            shapefile.GeoProjection = _wgs84Gp;
            shapefile.EditAddShape(gpsShape);
            // The flag is set before reprojection and does not depend on the value left in result.
            _gpsTransformationValid = true;
            int result = 0;
            IShapefile rshapefile = shapefile.Reproject(_targetGp, ref result);
            Point res = (Point)rshapefile.get_Shape(0).ToGeometry(Srid, false);
            shapefile.Close();
            res.M = 515;
            res.SRID = _srid;
            return res;
        }

        /// <summary>
        /// For a Point type the GPS position becomes a feature at once. Multipoint, Polyline and
        /// Polygon types collect it in _gpsPositions and redraw the sketch preview. Raster is
        /// ignored. Any other type throws, and the exception is caught and logged below.
        /// </summary>
        private void AddGpsPointAction(object param)
        {
            try
            {
                Point gpsPosition = GetProjectedCurrentGpsPosition();
                if (gpsPosition == null)
                {
                    return;
                }

                switch (SelectedGeoObjectTyp.GeoObjectType)
                {
                    case GeoObjectType.Point:
                        Shape shape = gpsPosition.ToShape() as Shape;
                        var index = _targetLayer.Shapefile.EditAddShape(shape);
                        var feature = _targetLayer.GetFeature(index);
                        engineEditEvents_OnCreateFeature(feature);
                        break;
                    case GeoObjectType.Multipoint:
                    case GeoObjectType.Polyline:
                    case GeoObjectType.Polygon:
                        _gpsPositions.Add(gpsPosition);
                        DrawGpsSketchPreview();
                        break;
                    case GeoObjectType.Raster:
                        break;
                    default:
                        throw new ApplicationException($"AddGpsPointAction() Unsupported GeoObjectType: {SelectedGeoObjectTyp.GeoObjectType}");
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Builds one shape of the selected type from the collected points, adds it to the target
        /// layer and raises the create event. It then clears the sketch and sets
        /// CreateFeatureMethod back to New. If a converter throws, the exception is logged and the
        /// collected points stay in the list, because Clear runs only after a successful
        /// conversion.
        /// </summary>
        private void GpsFinishSketchAction(object param)
        {
            try
            {
                Shape geometry = null;
                switch (SelectedGeoObjectTyp.GeoObjectType)
                {
                    case GeoObjectType.Multipoint:
                        geometry = GeometryConverter.GeomFact.CreateMultiPoint(_gpsPositions.ToArray()).ToShape() as Shape;
                        _gpsPositions.Clear();
                        break;
                    case GeoObjectType.Polyline:
                        geometry = GeometryConverter.MakeLineString(_gpsPositions).ToShape() as Shape;
                        _gpsPositions.Clear();
                        break;
                    case GeoObjectType.Polygon:
                        geometry = GeometryConverter.MakePolygon(_gpsPositions).ToShape() as Shape;
                        _gpsPositions.Clear();
                        break;
                }

                var index = _targetLayer.Shapefile.EditAddShape(geometry);
                var feature = _targetLayer.GetFeature(index);
                engineEditEvents_OnCreateFeature(feature);
                ClearGpsSketch();
                CreateFeatureMethod = CreateFeatureMethod.New;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Throws away the collected points and removes the sketch preview without creating
        /// anything.
        /// </summary>
        private void GpsDeleteSketchAction(object param)
        {
            _gpsPositions.Clear();
            ClearGpsSketch();
        }

        /// <summary>
        /// Tests the configured serial port with the stored settings, using a fresh setup view
        /// model, and reflects the result in the status text, tooltip and brush. The early returns
        /// for unloaded or unconfigured settings leave _helper and _rdTrans untouched.
        /// </summary>
        private void VerifyAndStartGps(GTransHelper? helper, ClsRDnapTrans? rdTrans)
        {
            try
            {
                bool startGpsFeed = false;
                if (!GpsConfigMgr.LoadedValues)
                {
                    GpsStatusText = Strings.NotConfigured;
                    GpsStatusBrush = new SolidColorBrush(Colors.Red);
                    return;
                }

                GpsConnectionSetupViewModel vm = new GpsConnectionSetupViewModel(_dbSession);
                vm.SetGpsConfig();
                GpsConnectionStatus? status = vm.TestGpsConnection(vm.SelectedComPort, vm.SelectedEsriBaudRate, vm.SelectedEsriParity, vm.SelectedDataBits, vm.SelectedEsriStopBit);
                if (status == null || status.Value == GpsConnectionStatus.NotConfigured)
                {
                    GpsStatusText = Strings.NotConfigured;
                    GpsStatusSetupTooltip = Strings.NotConfigured;
                    GpsStatusBrush = new SolidColorBrush(Colors.Red);
                    return;
                }

                // Error and Open show red, NoSignal blue, PoorSignal goldenrod and Receiving
                // green. Only NoSignal, PoorSignal and Receiving set startGpsFeed.
                switch (status.Value)
                {
                    case GpsConnectionStatus.Error:
                        GpsStatusText = Strings.ErrorOrNotConfigured;
                        GpsStatusSetupTooltip = Strings.ConnectionSuccessful_ReceivingData;
                        GpsStatusBrush = new SolidColorBrush(Colors.Red);
                        break;
                    case GpsConnectionStatus.NoSignal:
                        GpsStatusText = Strings.NoSignal;
                        GpsStatusSetupTooltip = Strings.ConnectionSuccessful_noSignal_ReceivingData;
                        GpsStatusBrush = new SolidColorBrush(Colors.Blue);
                        startGpsFeed = true;
                        break;
                    case GpsConnectionStatus.Open:
                        GpsStatusText = Strings.Open;
                        GpsStatusSetupTooltip = Strings.CommunicationsPortOpen_PleaseAttachOrTurnOnTheGPSdevice;
                        GpsStatusBrush = new SolidColorBrush(Colors.Red);
                        break;
                    case GpsConnectionStatus.PoorSignal:
                        GpsStatusText = Strings.PoorSignal;
                        GpsStatusSetupTooltip = Strings.ConnectionSuccessful_poorSignal_ReceivingData;
                        GpsStatusBrush = new SolidColorBrush(Colors.Goldenrod);
                        startGpsFeed = true;
                        break;
                    case GpsConnectionStatus.Receiving:
                        GpsStatusText = Strings.Receiving;
                        GpsStatusSetupTooltip = Strings.ConnectionSuccessful_ReceivingData;
                        GpsStatusBrush = new SolidColorBrush(Colors.Green);
                        startGpsFeed = true;
                        break;
                }

                // When the feed does not start, both transformers are cleared, so
                // GetProjectedCurrentGpsPosition would use the reprojection fallback.
                _helper = startGpsFeed ? helper : null;
                _rdTrans = startGpsFeed ? rdTrans : null;

                if (startGpsFeed)
                {
                    StartGpsFeed();
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// The clone, merge, donut, polyline-to-polygon and multipoint-conversion actions each hand
        /// the work to a command and refresh the map only when that command returns true.
        /// </summary>
        private void CloneGeoObjectAction(object param)
        {
            if (GISViewCommands.CloneObjectCommand.CloneObject(_dbSession, this))
            {
                _mapControl.Refresh();
            }
        }

        /// <summary>
        /// Only sets the flag and switches the map tool; the division itself happens through
        /// _divideObjectCommand once the user works with that tool.
        /// </summary>
        private void DivideGeoObjectAction(object param)
        {
            DivideGeoObjectActive = true;
            _mapControl.SetMapTool(_divideObjectCommand);
        }

        private void MergeGeoObjectsAction(object param)
        {
            if (GISViewCommands.MergeObjectsCommand.DoMergeObjects(_dbSession, _mapControl, EditViewMapDocumentViewModel))
            {
                _mapControl.Refresh();
            }
        }

        private void DonutAction(object param)
        {
            if (GISViewCommands.CreateDonutCommand.CreateDonut(_dbSession, _mapControl, this))
            {
                _mapControl.Refresh();
            }
        }

        private void PolylinesToPolygonAction(object param)
        {
            if (GISViewCommands.MergeToPolygonCommand.DoMergeToPolygon(_dbSession, _mapControl, EditViewMapDocumentViewModel))
            {
                _mapControl.Refresh();
            }
        }

        private void ConvertMultipointToPointAction(object param)
        {
            if (_convertMultipointCommand.ConvertMultipoint())
            {
                _mapControl.Refresh();
            }
        }

        /// <summary>
        /// Opens a properties dialog for the selected tree item, chosen by its node type. This
        /// assumes _selectedObjectTreeItem is set. For an object node the dialog gets the first
        /// related geo object, or null when there is none, and its result is not used here.
        /// </summary>
        private void ShowPropertiesAction(object param)
        {
            var curr = _selectedObjectTreeItem;

            bool featurePropertiesChanged = false;

            if (curr.NodeType == EditObjectTreeItemNodeType.ObjectNode)
            {
                IGeoObject cgo = curr.Object.GeoRels.Count > 0 ? curr.Object.GeoRels[0].GeoObject : null;
                EditObjectPropertiesDialogViewModel editGeoObjectViewModel = new EditObjectPropertiesDialogViewModel(_dbSession, _mapControl, curr.Object, cgo, true, false);
                DialogService.Instance.ShowDialog<EditObjectPropertiesDialog>(this, editGeoObjectViewModel);
                return;
            }

            int nodeType = curr.NodeTypeInt;
            // This range check depends on the node types from PointNode to PolygonNode being
            // contiguous in the enum.
            if (nodeType >= (int)EditObjectTreeItemNodeType.PointNode && nodeType <= (int)EditObjectTreeItemNodeType.PolygonNode)
            {
                // The type and point list are captured before the dialog can change them. The save
                // step and ApplyZValues receive these initial values.
                GeoObjectType initialType = curr.GeoObject.Meta.GeoObjectType;
                var initialGeometry = curr.GeoObject.Geometry.ToPointList();
                EditObjectPropertiesDialogViewModel editGeoObjectViewModel = new EditObjectPropertiesDialogViewModel(_dbSession, _mapControl, curr.Parent.Object, curr.GeoObject, false, false);
                DialogService.Instance.ShowDialog<EditObjectPropertiesDialog>(this, editGeoObjectViewModel);
                if (editGeoObjectViewModel.DialogResult.HasValue && editGeoObjectViewModel.DialogResult.Value)
                {
                    string newTypeString = string.Empty;
                    int symbolId = -1;
                    int objPublicId = editGeoObjectViewModel.GeoObject.Object.PublicId;
                    bool modified = false;
                    // A geo-object-definition property supplies the type string whether or not it
                    // was modified. A modified symbol property records its id, updates the geo
                    // object's symbol and marks the layer for a category refresh. Any modified
                    // property marks the object as modified. symbolId stays -1 when the symbol was
                    // not changed.
                    foreach (var property in editGeoObjectViewModel.Properties)
                    {
                        if (property.Definition is IGeoObjectDef)
                        {
                            newTypeString = ((IGeoObjectDef)property.SelectedAlternative.Key).Type;
                        }

                        if (property.IsModified)
                        {
                            switch (property.PropertyType)
                            {
                                case EditObjectProperty.Symbol:
                                    symbolId = ((ISymbolDef)property.SelectedAlternative.Key).SymbolId;
                                    curr.GeoObject.SetSymbol((ISymbolDef)property.SelectedAlternative.Key);
                                    featurePropertiesChanged = true;
                                    break;
                            }
                            modified = true;
                        }
                    }

                    // featurePropertiesChanged is only set together with modified, so returning
                    // here never skips a needed category refresh.
                    if (!modified)
                    {
                        return;
                    }

                    if (editGeoObjectViewModel.NewGeometry != null)
                    {
                        MapUtils.ApplyZValues(editGeoObjectViewModel.NewGeometry, initialGeometry);
                    }

                    // _createFeatureMethod is passed by ref, so this save can change the current
                    // creation method.
                    EditUtils.SaveGeoObjectProperties(EditViewMapDocumentViewModel.EditViewMapViewModel, string.Empty, initialType, editGeoObjectViewModel.CurrentObject.ObjectId, newTypeString, objPublicId, symbolId, editGeoObjectViewModel.NewGeometry, MapControl, ShapeEditor, ref _createFeatureMethod);
                    EditViewMapDocumentViewModel.GeoObjectChanged(objPublicId);
                    curr.UpdateName();
                }

                // Categories are re-evaluated so a changed symbol shows on the map. A missing
                // layer, shapefile or category set ends the action quietly.
                if (featurePropertiesChanged)
                {
                    IFeatureLayer shapefileLayer = FindTargetLayer(curr.GeoObjectType);
                    if (shapefileLayer == null)
                    {
                        return;
                    }

                    IShapefile shapefile = shapefileLayer.Shapefile;
                    if (shapefile == null)
                    {
                        return;
                    }

                    ShapefileCategories fileCategories = shapefile.Categories;
                    if (fileCategories == null)
                    {
                        return;
                    }

                    fileCategories.ApplyExpressions();
                }
            }
            else if (curr.NodeType == EditObjectTreeItemNodeType.RasterNode)
            {
                // For a raster node the dialog is only shown; its result is not saved here.
                EditObjectPropertiesDialogViewModel editGeoObjectViewModel = new EditObjectPropertiesDialogViewModel(_dbSession, _mapControl, curr.Parent.Object, curr.GeoObject, false, false);
                DialogService.Instance.ShowDialog<EditObjectPropertiesDialog>(this, editGeoObjectViewModel);
            }
            else if (curr.NodeType == EditObjectTreeItemNodeType.CoordinateNode)
            {
                Point pnt = new Point(curr.Coordinate.Copy());
                // Coordinates may not be edited while the cursor is adding a shape and the shape
                // editor is in the edit state. In that case an error message is shown instead.
                if (!(_mapControl.Map.CursorMode == tkCursorMode.cmAddShape && ShapeEditor.EditorState == tkEditorState.esEdit))
                {
                    // Set reference helper objects
                    ReferenceGeometry = curr.Parent.Geometry;
                    ReferencePoint = pnt;

                    CoordinatePropertiesViewModel viewModel = new CoordinatePropertiesViewModel(curr.Coordinate);
                    bool? res = DialogService.Instance.ShowDialog<CoordinatePropertiesDialog>(this, viewModel);
                    if (res != null && res.Value)
                    {
                        // The coordinate node's parent holds the geo object and its grandparent
                        // holds the object. UpdateGeoObjectInMap writes the edited coordinate, and
                        // the change is then announced both to the map edit events and to the
                        // document.
                        var objPublicId = curr.Parent.GeoObject.Object.PublicId;
                        var geoObjectId = curr.Parent.Parent.Object.ObjectId;
                        IFeature feature = UpdateGeoObjectInMap(geoObjectId, objPublicId, pnt, viewModel);
                        engineEditEvents_OnChangeFeature(feature);
                        EditViewMapDocumentViewModel.GeoObjectChanged(objPublicId);
                    }
                }
                else
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.FinishYourSketchBeforeEditingCoordinates, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Writes each of the five geo object types to the debug log, followed by six id attributes
        /// for every feature in its layer. Convert.ToInt32 turns a null attribute into 0.
        /// </summary>
        private void DumpFeaturesAction(object param)
        {
            try
            {
                var geoObjectTypes = new List<GeoObjectType>();
                geoObjectTypes.Add(GeoObjectType.Point);
                geoObjectTypes.Add(GeoObjectType.Multipoint);
                geoObjectTypes.Add(GeoObjectType.Polyline);
                geoObjectTypes.Add(GeoObjectType.Polygon);
                geoObjectTypes.Add(GeoObjectType.Raster);
                foreach (GeoObjectType got in geoObjectTypes)
                {
                    IFeatureLayer shapefileLayer = FindTargetLayer(got);
                    if (shapefileLayer?.FeatureCount() > 0)
                    {
                        IFeatureCursor cursor = shapefileLayer?.Search();
                        IFeature feature = cursor?.NextFeature();
                        Kernel32.DebugLog("{0}", got);
                        while (feature != null)
                        {
                            int idObject = Convert.ToInt32(feature.GetValue(IdxObjectId));
                            int idGeoObj = Convert.ToInt32(feature.GetValue(IdxGeoObjectId));
                            int idObjObj = Convert.ToInt32(feature.GetValue(IdxObjObjectId));
                            int objPublicId = Convert.ToInt32(feature.GetValue(IdxObjPublicId));
                            int idSymbol = Convert.ToInt32(feature.GetValue(IdxSymbolId));
                            int idClass = Convert.ToInt32(feature.GetValue(IdxClassId));
                            Kernel32.DebugLog("{0} {1} {2} {3} {4} {5}", idObject, idGeoObj, idObjObj, objPublicId, idSymbol, idClass);
                            feature = cursor.NextFeature();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Undoes the last step on the map's undo list. The object tree is resynchronised only when
        /// the undo changed features and object edit mode is on. The before-drawing handler is then
        /// called directly with null sender and arguments.
        /// </summary>
        private void UndoAction(object param)
        {
            _mapControl.Map.UndoList.Undo(true);
            if (_undoRedoFeaturesChanged)
            {
                if (IntrasisObjectEditMode)
                {
                    SynchronizeObjectTreeWithWorkSpace();
                }
            }

            Map_BeforeDrawing(null, null);
        }
    }
}
