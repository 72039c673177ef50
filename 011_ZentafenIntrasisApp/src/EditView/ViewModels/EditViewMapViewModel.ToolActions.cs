/*
 * Handles the edit view's map toolbar and editing commands, and holds the helpers those commands
 * share. GenerateGeoObject picks a geo object definition that fits a new feature's geometry, first
 * from the owning object's class and otherwise from a database-wide default, then creates the
 * database geo object and its symbol. CreateShapefileForGeoObjects builds the in-memory layers and
 * records the field indexes that the other methods read. Mouse moves store the last projected
 * position in _lastX/_lastY, and the vertex delete and insert actions use it as their target.
 * StartSaveChangeTimer debounces saves through a single-shot timer whose callback runs
 * SaveEditsAction on the UI dispatcher.
 */
using GongSolutions.Wpf.DragDrop;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.ViewModels;
using Zentafen.LibSymbol;
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using MapWinGIS;
using Microsoft.Win32;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Extents = MapWinGIS.Extents;
using Point = NetTopologySuite.Geometries.Point;
using Thread = System.Threading.Thread;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    public partial class EditViewMapViewModel : BaseViewModel, IMapViewModel
    {
        /// <summary>
        /// Among the class's geo object definitions whose type fits geomType, the one with the
        /// lowest MetaId wins. lowestMetaId must come in above every candidate MetaId (for example
        /// int.MaxValue) for any match to count. If no definition fits, intrasisObject is set to
        /// null on return and a default definition is looked up by type name instead. Returns null
        /// when no definition can be found at all.
        /// </summary>
        internal IGeoObject GenerateGeoObject(OgcGeometryType geomType, ref IObject intrasisObject, ref int lowestMetaId,
            ref IGeoObjectDef? geoObjectDef, IFeature newFeature, int symbolId)
        {
            // Class names are compared in lower case. A polygon feature of class "squares" can't
            // take a Polygon definition, and one of class "polygons" can't take a Square
            // definition.
            const string squareClsName = "squares";
            const string polyClsName = "polygons";
            if (intrasisObject != null)
            {
                foreach (var goDef in intrasisObject.Class.ObjectDef.GeoObjectDefs)
                {
                    switch (goDef.GeoObjectType)
                    {
                        case GeoObjectType.Multipoint:
                            // The comparison is strict, so when two definitions share a MetaId the
                            // first one found is kept.
                            if (geomType == OgcGeometryType.MultiPoint && lowestMetaId > goDef.MetaId)
                            {
                                lowestMetaId = goDef.MetaId;
                                geoObjectDef = goDef;
                            }
                            break;
                        case GeoObjectType.Point:
                            if (geomType == OgcGeometryType.Point && lowestMetaId > goDef.MetaId)
                            {
                                lowestMetaId = goDef.MetaId;
                                geoObjectDef = goDef;
                            }
                            break;
                        case GeoObjectType.Polygon:
                            // Both Polygon and MultiPolygon geometries map to Polygon definitions,
                            // while a Square definition (below) accepts only a plain Polygon.
                            if ((geomType == OgcGeometryType.Polygon || geomType == OgcGeometryType.MultiPolygon) && newFeature.ClassName.ToLower() != squareClsName && lowestMetaId > goDef.MetaId)
                            {
                                lowestMetaId = goDef.MetaId;
                                geoObjectDef = goDef;
                            }
                            break;
                        case GeoObjectType.Polyline:
                            if ((geomType == OgcGeometryType.LineString || geomType == OgcGeometryType.MultiLineString) && lowestMetaId > goDef.MetaId)
                            {
                                lowestMetaId = goDef.MetaId;
                                geoObjectDef = goDef;
                            }
                            break;
                        case GeoObjectType.Square:
                            if (geomType == OgcGeometryType.Polygon && newFeature.ClassName.ToLower() != polyClsName && lowestMetaId > goDef.MetaId)
                            {
                                lowestMetaId = goDef.MetaId;
                                geoObjectDef = goDef;
                            }
                            break;
                        case GeoObjectType.NotSet:
                            break;
                        // A MultiPolygon definition is never picked from the class here.
                        case GeoObjectType.MultiPolygon:
                            break;
                        default:
                            break;
                    }
                }
                // With no fitting definition the object is dropped. The fallback below then
                // chooses a database-wide definition, and the geo object is later returned without
                // any of the class's symbols.
                if (geoObjectDef == null)
                {
                    intrasisObject = null;
                }
            }

            if (intrasisObject == null)
            {
                switch (geomType)
                {
                    case OgcGeometryType.MultiPoint:
                        // Single throws when no definition, or more than one, carries the type
                        // name.
                        geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single(x => x.Type == "Multipoint");
                        lowestMetaId = geoObjectDef.MetaId;
                        break;

                    case OgcGeometryType.Point:
                        geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single(x => x.Type == GeoObjectType.Point.ToString());
                        lowestMetaId = geoObjectDef.MetaId;
                        break;

                    case OgcGeometryType.Polygon:
                        // A polygon counts as a square when it sits on the square target layer or
                        // its class name is "squares" in any case.
                        if (newFeature.FeatureLayer?.Name == TargetLayerNameSquare || newFeature.ClassName.ToLower() == squareClsName)
                        {
                            geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single(x => x.Type == GeoObjectType.Square.ToString());
                            lowestMetaId = geoObjectDef.MetaId;
                        }
                        else
                        {
                            geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single(x => x.Type == GeoObjectType.Polygon.ToString());
                            lowestMetaId = geoObjectDef.MetaId;
                        }
                        break;

                    case OgcGeometryType.MultiPolygon:
                        geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single(x => x.Type == GeoObjectType.Polygon.ToString());
                        lowestMetaId = geoObjectDef.MetaId;
                        break;
                    case OgcGeometryType.LineString:
                    case OgcGeometryType.MultiLineString:
                        geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single(x => x.Type == GeoObjectType.Polyline.ToString());
                        lowestMetaId = geoObjectDef.MetaId;
                        break;
                    // Any other geometry type leaves geoObjectDef unset, so the method returns
                    // null below.
                    default:
                        break;
                }
            }

            // A public id is taken only from a positive GeoObjectId field. For example, 17 gives
            // publicId 17, while DBNull, 0 or -3 leave it null.
            int? publicId = null;
            var value = newFeature.GetValue(IdxGeoObjectId);
            if (value != DBNull.Value)
            {
                // Convert.ToInt32 throws if the field holds something that can't be converted to
                // an integer.
                int valueInt = Convert.ToInt32(value);
                if (valueInt > 0)
                {
                    publicId = valueInt;
                }
            }

			if (geoObjectDef == null)
			{
				Kernel32.DebugLog($"GenerateGeoObject() geoObjectDef is null!");
				return null;
			}

			var geoObj = _dbSession.DbFacade.DataDAO.CreateGeoObject(geoObjectDef, null, publicId);
			geoObj.Geometry = newFeature.Geometry;

			ISymbolDef? symbol = null;
            // Without an owning object no symbol is set; the geo object keeps whatever
            // CreateGeoObject gave it.
            if (intrasisObject is null)
            {
                return geoObj;
            }

            // Symbol choice: the class symbol with symbolId is used only if the chosen definition
            // also lists it; otherwise the definition's first symbol is used, and no symbol at all
            // if the definition has none. For example, symbolId 5 with a definition listing 3 and
            // 7 gives symbol 3.
            if (symbolId > -1)
            {
                foreach (var symbDef in intrasisObject.Class.SymbolDefs.Where(s => s.SymbolId == symbolId))
                {
                    symbol = symbDef;
                    break;
                }

                bool symbolIsInDef = false;
                if (symbol != null)
                {
                    if (geoObjectDef.SymbolDefs.Any(s => s.SymbolId == symbol.SymbolId))
                    {
                        symbolIsInDef = true;
                    }

                    if (symbolIsInDef == true)
                    {
                        geoObj.SetSymbol(symbol);
                    }
                    else if (geoObjectDef.SymbolDefs.Count > 0)
                    {
                        geoObj.SetSymbol(geoObjectDef.SymbolDefs[0]);
                    }
                }
                else if (geoObjectDef.SymbolDefs.Count > 0)
                {
                    geoObj.SetSymbol(geoObjectDef.SymbolDefs[0]);
                }
            }
            else if (geoObjectDef.SymbolDefs.Count > 0)
            {
                geoObj.SetSymbol(geoObjectDef.SymbolDefs[0]);
            }

            return geoObj;
        }
        #region IMapViewModel
        /// <summary>
        /// Stopping an edit only redraws the map; saveChanges is only logged.
        /// </summary>
        private void engineEditEvents_OnStopEditing(bool saveChanges)
        {
            Kernel32.DebugLog($"engineEditEvents_OnStopEditing({saveChanges})");
            _mapControl.Refresh();
        }

        /// <summary>
        /// Starting an edit resets the creation mode and discards any points collected for
        /// insertion.
        /// </summary>
        private void engineEditEvents_OnStartEditing()
        {
            CreateFeatureMethod = CreateFeatureMethod.New;
            _pointInsertionList = new List<Point>();
        }

        /// <summary>
        /// Guards _saveChangeTimer between UI-side callers and the timer callback, which runs on a
        /// thread-pool thread.
        /// </summary>
        private readonly object _saveChangeTimerLock = new object();

        /// <summary>
        /// Debounce: the first call creates a one-shot timer that fires after SaveChangeDelay, and
        /// each later call before it fires restarts the delay, so a burst of edits gives one save.
        /// While _holdSaveTimer is set no new timer is created, but an existing one is still pushed
        /// back.
        /// </summary>
        private void StartSaveChangeTimer()
        {
            lock (_saveChangeTimerLock)
            {
                if (_saveChangeTimer == null)
                {
                    if (_holdSaveTimer)
                    {
                        return;
                    }

                    _saveChangeTimer = new Timer(SaveChangeTimerProc, null, SaveChangeDelay, Timeout.Infinite);
                }
                else
                {
                    _saveChangeTimer.Change(SaveChangeDelay, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// The timer is disposed and cleared under the lock so the next StartSaveChangeTimer call
        /// creates a fresh one. Invoke then blocks this thread until the save has run on the UI
        /// thread at ApplicationIdle priority, after pending input and rendering.
        /// </summary>
        private void SaveChangeTimerProc(object state)
        {
            lock (_saveChangeTimerLock)
            {
                _saveChangeTimer?.Dispose();
                _saveChangeTimer = null;
            }
            // If there is no application or dispatcher, the save is skipped.
            Application.Current?.Dispatcher?.Invoke(() =>
            {
                try
                {
                    SaveEditsAction(null);
                }
                catch (Exception)
                {
                }
            }, DispatcherPriority.ApplicationIdle);
        }




        /// <summary>
        /// RoundFactor is the number of decimals kept for coordinates: 3 for meters, 7 for decimal
        /// degrees, and 3 for any other unit. UpdateCoordinate reads it to choose its matching
        /// tolerance.
        /// </summary>
        public void InitiateRoundFactor(WpfMapControl mapControl)
        {
            if (mapControl.Map.MapUnits == tkUnitsOfMeasure.umMeters)
            {
                MapUtils.RoundFactor = 3;
            }
            else if (mapControl.Map.MapUnits == tkUnitsOfMeasure.umDecimalDegrees)
            {
                MapUtils.RoundFactor = 7;
            }
            else
            {
                MapUtils.RoundFactor = 3;
            }
        }




        /// <summary>
        /// An srid of -1 means the view model's own _srid. The Idx* field indexes are filled only
        /// on the first call, so every shapefile made here must keep this field order for those
        /// indexes to fit all of them.
        /// </summary>
        public IShapefile CreateShapefileForGeoObjects(OgcGeometryType geometryType, int srid = -1)
        {
            if (srid == -1)
            {
                srid = _srid;
            }
            Shapefile sf = new Shapefile();
            sf.GlobalCallback = MapCallback.Instance;
            // An empty file name gives an in-memory shapefile.
            sf.CreateNew("", geometryType.ToShpfileType(true, true));
            sf.Key = $"Session: {_sessionId}";
            // Each id field is an integer field with width 9 and no decimals.
            var idx = sf.EditAddField("OBJECTID", FieldType.INTEGER_FIELD, 0, 9);
            sf.get_Field(idx).Alias = "OBJECTID";
            idx = sf.EditAddField("GeoObjectId", FieldType.INTEGER_FIELD, 0, 9);
            sf.get_Field(idx).Alias = "GeoObjectId";
            idx = sf.EditAddField("ObjObjectId", FieldType.INTEGER_FIELD, 0, 9);
            sf.get_Field(idx).Alias = "ObjObjectId";
            idx = sf.EditAddField("ObjPublicId", FieldType.INTEGER_FIELD, 0, 9);
            sf.get_Field(idx).Alias = "ObjPublicId";
            idx = sf.EditAddField(TableFieldKeys.SymbolId, FieldType.INTEGER_FIELD, 0, 9);
            sf.get_Field(idx).Alias = "SymbolId";
            idx = sf.EditAddField(TableFieldKeys.ClassId, FieldType.INTEGER_FIELD, 0, 9);
            sf.get_Field(idx).Alias = "ClassId";

            if (IdxObjectId == -1)
            {
                IdxObjectId = sf.FindField("OBJECTID");
                IdxGeoObjectId = sf.FindField("GeoObjectId");
                IdxObjObjectId = sf.FindField("ObjObjectId");
                IdxObjPublicId = sf.FindField("ObjPublicId");
                IdxSymbolId = sf.FindField(TableFieldKeys.SymbolId);
                IdxClassId = sf.FindField(TableFieldKeys.ClassId);
                IdxShape = sf.FindField("SHAPE");
            }

            // InteractiveEditing lets the shape editor work on this shapefile's shapes. The Key
            // set above is replaced here by the geo object type name, which other code can match
            // against.
            sf.InteractiveEditing = true;
            sf.GeoProjection = MapUtils.GetGeoProjection(srid);
            var geoObjectType = geometryType.ToGeoObjectType();
            sf.Key = geoObjectType.ToString();

            sf.CollisionMode = tkCollisionMode.AllowCollisions;
            return sf;
        }
        #endregion IMapViewModel

        #region Map-Events
        /// <summary>
        /// Converts the pixel position to map coordinates and keeps it for the vertex actions; the
        /// display shows it with two decimals.
        /// </summary>
        private void Map_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
        {
            _mapControl.Map.PixelToProj(e.x, e.y, ref _lastX, ref _lastY);
            CoordinateX = _lastX.ToString("0.00");
            CoordinateY = _lastY.ToString("0.00");
            OnPropertyChanged(CoordinateXProperty);
            OnPropertyChanged(CoordinateYProperty);
        }

        /// <summary>
        /// Searches every layer for the first one that has both shape and table editing on and
        /// holds a feature with both ids; returns null if there is none. Only the first matching
        /// feature in that layer is updated.
        /// </summary>
        private IFeature UpdateGeoObjectInMap(int intrasisObjectId, int geoObjectPublicId, Point oldPoint, CoordinatePropertiesViewModel newCoordsDialog)
        {
            IFeatureLayer? fl = null;
            var qry = $"[GeoObjectId] = {geoObjectPublicId} AND [ObjObjectId] = {intrasisObjectId}";
            foreach (ILayer lyr in _mapControl.GetAllLayers(false))
            {
                if (lyr is IFeatureLayer fLyr && fLyr.Shapefile.EditingShapes && fLyr.Shapefile.EditingTable && fLyr.FeatureCount(qry) >= 1)
                {
                    fl = fLyr;
                    break;
                }
            }
            if (fl is null)
            {
                return null;
            }

            var feat = fl.Search(qry).NextFeature();
            UpdateCoordinate(feat, oldPoint, newCoordsDialog);
            _mapControl.Refresh();
            return feat;
        }

        /// <summary>
        /// Every vertex lying within delta of oldPoint on both axes moves to the dialog's easting,
        /// northing and Z. For example, with RoundFactor 3 and oldPoint (100.000, 200.000), a
        /// vertex at (100.001, 199.999) moves but one at (100.003, 200.000) does not. Coincident
        /// vertices, such as a ring's closing point, all move together.
        /// </summary>
        private void UpdateCoordinate(IFeature feature, Point oldPoint, CoordinatePropertiesViewModel newCoordsDialog)
        {
            var geom = feature.Geometry;
            // The tolerance is 0.002 for three-decimal (metric) rounding and 0.0000002 otherwise.
            var delta = MapUtils.RoundFactor == 3 ? 0.002 : 0.0000002;
            foreach (var item in geom.Coordinates)
            {
                if (Math.Abs(item.X - oldPoint.X) < delta && Math.Abs(item.Y - oldPoint.Y) < delta)
                {
                    item.X = newCoordsDialog.Easting;
                    item.Y = newCoordsDialog.Northing;
                    item.Z = newCoordsDialog.ZValue;
                }
            }
            // Assigning the converted shape is what stores the moved coordinates in the feature.
            feature.Shape = geom.ToShape();
        }
        #endregion Map-Events
        #region ActionMethods
        private void ZoomInToolAction(object param)
        {
            MapToolsContainer.ZoomInTool();
        }

        private void ZoomOutToolAction(object param)
        {
            MapToolsContainer.ZoomOutTool();
        }

        private void PanToolAction(object param)
        {
            MapToolsContainer.PanTool();
        }

        /// <summary>
        /// InvalidateRequerySuggested makes WPF re-check every command's CanExecute after the save.
        /// Geo objects missing their object id are updated only after a successful save.
        /// </summary>
        internal void SaveEditsAction(object? param)
        {
            var result = EditViewMapDocumentViewModel.SaveObjects(true);
            CommandManager.InvalidateRequerySuggested();
            if (result)
            {
                EditViewMapDocumentViewModel.EditViewTocViewModel.UpdateMissingObjObjectIdOnGeoObjects();
            }
        }

        /// <summary>
        /// Builds the union of the extents of the target layers for each geo object type that has
        /// features, then zooms to it. Extents narrower than 0.01, as for a single point, are
        /// widened first so the zoom does not collapse. The result is grown by a factor of 1.05 to
        /// leave a margin.
        /// </summary>
        private void ZoomToObjectsAction(object param)
        {
            try
            {
                List<GeoObjectType> vs = new List<GeoObjectType>();
                vs.Add(GeoObjectType.Point);
                vs.Add(GeoObjectType.Multipoint);
                vs.Add(GeoObjectType.Polyline);
                vs.Add(GeoObjectType.Polygon);
                vs.Add(GeoObjectType.Square);
                vs.Add(GeoObjectType.MultiPolygon);
                Extents? totalExtent = null;
                foreach (var item in vs)
                {
                    IFeatureLayer layer = FindTargetLayer(item);
                    if (layer != null && layer.FeatureCount() > 0)
                    {
                        var extent = layer.Extents;
                        if (extent.IsEmpty() == false && Math.Abs(extent.Width - 0) < 0.01)
                        {
                            extent.Expand(1, 1, false);
                        }

                        if (totalExtent != null)
                        {
                            totalExtent.Union(extent);
                        }
                        else
                        {
                            totalExtent = extent;
                        }
                    }
                }

                // No layer has features, so the view stays where it is.
                if (totalExtent == null)
                {
                    return;
                }

                totalExtent.Expand(1.05, 1.05, true);
                _mapControl.Extents = totalExtent;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Zooms to the database envelope with a 1.05 margin; does nothing if the envelope is null
        /// or empty.
        /// </summary>
        private void ZoomToDbAction(object param)
        {
            var dbExtent = MapUtils.DbEnvelope;
            if (dbExtent == null || dbExtent.IsEmpty())
            {
                return;
            }

            dbExtent.Expand(1.05, 1.05, true);
            _mapControl.Extents = dbExtent;
        }

        /// <summary>
        /// The current tool is deactivated before the edit tool is installed, and vertex editing is
        /// selected before SetupShapeEditor runs.
        /// </summary>
        private void EditToolAction(object param)
        {
            MapToolsContainer.DeactivateCurrentTool();
            _mapControl.SetMapTool(new EditShapeTool(this, _mapControl));
            SelectedEditorBehavior = EditorBehavior.editorEditVertices;
            SetupShapeEditor();
        }

        private void EditSketchPropertiesAction(object param)
        {
            _editSketchPropCmd.OnClick();
        }

        private void ClearSelectedAction(object param)
        {
            ClearSelectedFeatures();
        }

        /// <summary>
        /// param must be an EditorBehavior, or the cast throws. Only vertex editing and vertex
        /// adding map to an editor behavior; other values change SelectedEditorBehavior alone.
        /// </summary>
        private void SetEditorTypeAction(object param)
        {
            var type = (EditorBehavior)param;
            SelectedEditorBehavior = type;

            switch (SelectedEditorBehavior)
            {
                case EditorBehavior.editorEditVertices:
                    ShapeEditor.EditorBehavior = tkEditorBehavior.beVertexEditor;
                    break;

                case EditorBehavior.editorAddVertices:
                    ShapeEditor.EditorBehavior = tkEditorBehavior.bePartEditor;
                    break;
            }
        }

        private void AddPartAction(object param)
        {
            Kernel32.DebugLog($"AddPartAction()");
        }

        private void UndoPointAction(object param)
        {
            _mapControl.Map.UndoList.Undo(false);
        }

        /// <summary>
        /// Removes the vertex of the edited shape that is closest to the last mouse position and
        /// writes the shape back into the feature at ShapeIndex. Editing is then restarted so the
        /// editor shows the changed shape. isDeleted is reused afterwards to hold the StartEdit
        /// result.
        /// </summary>
        private void DeleteVertexAction(object param)
        {
            var shape = ShapeEditor.RawData;
            if (shape == null)
            {
                return;
            }

            bool isDeleted;
            double distance;
            isDeleted = MapUtils.DeleteClosestVertex(shape, _lastX, _lastY, 0, out distance);
            if (isDeleted is false)
            {
                Kernel32.DebugLog("Failed to delete vertex");
                return;
            }

            var fl = (IFeatureLayer)_mapControl.GetLayer(ShapeEditor.LayerHandle);
            fl.GetFeature(ShapeEditor.ShapeIndex).Shape = shape;
            isDeleted = ShapeEditor.StartEdit(ShapeEditor.LayerHandle, ShapeEditor.ShapeIndex);
            Kernel32.DebugLog($"StartEdit({ShapeEditor.LayerHandle}): {isDeleted}");
            _mapControl.Refresh();
        }

        /// <summary>
        /// Inserts a vertex on the edited line nearest the last mouse position and tags it with an
        /// M value describing how it was made. The new vertex is reported through
        /// engineEditEvents_OnVertexAdded before the shape is rebuilt.
        /// </summary>
        private void InsertVertexAction(object param)
        {
            // The COM usage reports taken before and after are logged so object counts can be
            // compared.
            var preUsage = _utils.get_ComUsageReport(true);
            var shape = ShapeEditor.RawData;
            if (shape == null)
            {
                return;
            }

            var geom = shape.ToGeometry(Srid, false);
            Point p = MapUtils.InsertVertexOnLine(ref geom, _lastX, _lastY, 0, false);
            p.M = MapUtils.MakeMvalue(MapUtils.MValue1StCreate.CreateFeature, MapUtils.MValue2NdMove.LastPressed, MapUtils.MValue3RdZMethod.DefalutAndNaN);
            engineEditEvents_OnVertexAdded(p);
            // The shape index is read before ShapeEditor.Clear(). The target layer is found from
            // the geometry type, not from the editor's layer handle.
            var index = ShapeEditor.ShapeIndex;

            ShapeEditor.Clear();
            var fl = FindTargetLayer(geom.OgcGeometryType.ToGeoObjectType());
            var feat = fl.GetFeature(index);

            // https://mapwindow.org/phpbb/viewtopic.php?f=18&t=11288&p=48100&hilit=ComUsageReport#p48100
            shape.ReleaseComObject();
            shape = geom.ToShape() as Shape;

            feat.Shape = shape;
            var editStarted = ShapeEditor.StartEdit(fl.LayerHandle, index);
            Kernel32.DebugLog($"StartEdit({fl.LayerHandle}): {editStarted}");
            Kernel32.DebugLog($"ShapeEditor.RawData.numPoints {ShapeEditor.RawData.NumPoints}");
            _mapControl.Refresh();

            var postUsage = _utils.get_ComUsageReport(true);
            Kernel32.DebugLog($"ComUsageReport_pre: {preUsage}");
            Kernel32.DebugLog($"ComUsageReport_post: {postUsage}");
        }

        private void DeleteSketchAction(object param)
        {
            ShapeEditor.Clear();
            MapControl.Refresh();
        }

        /// <summary>
        /// The grid-and-square tool and the edit-shape tool finish their own sketches. Otherwise,
        /// only in add-shape mode, the editor's shape is added to its layer and reported as a new
        /// feature.
        /// </summary>
        private void FinishSketchAction(object param)
        {
            Kernel32.DebugLog($"FinishSketchAction()");
            if (_mapControl.CurrentTool is CreateGridAndSquareTool ct)
            {
                ct.FinishSketch();
                return;
            }
            if (_mapControl.CurrentTool is EditShapeTool st)
            {
                st.FinishSketch();
                return;
            }
            if (AddShapeMode == false)
            {
                return;
            }

            if (_mapControl.GetLayer(ShapeEditor.LayerHandle) is not IFeatureLayer fl)
            {
                return;
            }

            // The raw shape is cloned before the editor is cleared, and round-tripped through a
            // geometry to build a new shape.
            var geom = ShapeEditor.RawData.Clone().ToGeometry(Srid, false);
            ShapeEditor.Clear();
            var shape = geom.ToShape() as Shape;
            var index = fl.Shapefile.EditAddShape(shape);

            // Reapplies the category expressions so the new shape is drawn with its category's
            // style.
            fl.Shapefile.Categories.ApplyExpressions();

            if (index == -1)
            {
                return;
            }

            var feature = fl.GetFeature(index);
            engineEditEvents_OnCreateFeature(feature);
        }

        private void GeoObjectPropertiesAction(object param)
        {
            _geoObjectPropertiesCommand.OnClick();
        }

        /// <summary>
        /// Snapping to the active layer is enabled only for "On" or "on"; any other value,
        /// including null, turns it off. Both paired properties are raised so each toggle updates.
        /// </summary>
        private void SetSnappingAction(object param)
        {
            bool enable = param is string p && (p == "On" || p == "on");

            ShapeEditor.SnapBehavior = enable ? tkLayerSelection.lsActiveLayer : tkLayerSelection.lsNoLayer;

            OnPropertyChanged(SnappingOnProperty);
            OnPropertyChanged(SnappingOffProperty);
        }

        /// <summary>
        /// For each target layer with a selection, each selected feature is reported to the delete
        /// handler and then removed.
        /// </summary>
        private void DeleteAction(object param)
        {
            var layers = EditViewMapDocumentViewModel.GetTargetLayers().Values.OfType<IFeatureLayer>().ToList();
            foreach (IFeatureLayer lyr in layers.Where(lyr => lyr.SelectionCount > 0).ToList())
            {
                var indexes = new List<int>();
                // Indexes are collected from the highest down so that removing a feature doesn't
                // shift the ones still to be removed. For example, with 2 and 5 selected, 5 goes
                // first, then 2.
                for (int i = lyr.NumShapes - 1; i >= 0; i--)
                {
                    if (lyr.Shapefile.ShapeSelected[i])
                    {
                        indexes.Add(i);
                    }
                }

                _suppressSelectedObjectTreeItem = true;

                foreach (var index in indexes)
                {
                    var feature = lyr.GetFeature(index);

                    // The delete handler runs before Delete, while the feature still exists.
                    engineEditEvents_OnDeleteFeature(feature);
                    feature.Delete();
                }

                _suppressSelectedObjectTreeItem = true;
                SelectedObjectTreeItem = null;
            }
        }


        private void SketchToolAction(object param)
        {
            SketchToolActive = true;
            _mapControl.StartSketchTool(SelectedGeoObjectTyp.GeoObjectType);
            SelectedEditorBehavior = EditorBehavior.editorXModeCreateFeature;
            SetupShapeEditor();
            if (SelectedGeoObjectTyp.GeoObjectType == GeoObjectType.Square)
            {
                // NotSet marks that no geo object type is selected; a square sketch then targets the
                // selected tree item's type, or points when none is selected.
                var goType = GeoObjectType.NotSet;
                var selectedObjectTItem = _selectedObjectTreeItem;
                if (selectedObjectTItem is not null && selectedObjectTItem.GeoObject is not null)
                {
                    goType = _selectedObjectTreeItem.GeoObject.Meta.GeoObjectType;
                }
                SetTargetGeoObjectTyp(goType != GeoObjectType.NotSet ? goType : GeoObjectType.Point);
            }
        }

        private void StopEditingAction(object param)
        {
        }

        private void CreateGridAndSquareAction(object param)
        {
            _mapControl.SetMapTool(_createGridAndSquareTool);
            CreateGridAndSquare = true;
        }

        /// <summary>
        /// First throws if GeoObjectTypes contains no Square entry.
        /// </summary>
        private void NewSquareAction(object param)
        {
            NewSquareActive = true;
            SelectedGeoObjectTyp = GeoObjectTypes.First(got => got.GeoObjectType == GeoObjectType.Square);
            _mapControl.SetMapTool(_newSquareTool);
        }
        #endregion ActionMethods
    }
}
