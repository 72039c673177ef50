/*
 * Handles the map edit engine's events for the edit view and keeps the map features, the
 * document's object tree and the save timer in step. OnVertexAdded fills one of two lists:
 * Z-stamped vertices in _geometryVertices for a new sketch, or M-coded insertion points in
 * _pointInsertionList when ReferenceGeometry is set. OnCreateFeature and OnChangeFeature then
 * apply those Z and M values to the feature's shape and pass the result to
 * EditViewMapDocumentViewModel. They reset ReferenceGeometry, ReferencePoint and the lists and
 * mark _undoRedoFeaturesChanged. Every handler that changes features ends by calling
 * StartSaveChangeTimer.
 */
namespace Zentafen.IntrasisApp.EditView.ViewModels {
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Windows;
   using NetTopologySuite.Geometries;
   using Zentafen.Db.Common;
   using Zentafen.Geometry;
   using Zentafen.Map.Interfaces;
   using Zentafen.Map.Map;
   using Zentafen.Map.Utils;
   using Zentafen.SystemUtils;
   using Zentafen.UIBase.Dialogs.Service;
   using Zentafen.IntrasisApp.Components.Map;
   using Zentafen.Map.Map.Events;
   using Point = NetTopologySuite.Geometries.Point;
   using Geometry = NetTopologySuite.Geometries.Geometry;

   public partial class EditViewMapViewModel : Zentafen.UIBase.BaseViewModel, IMapViewModel {

      /// <summary>
      /// Builds a unique-value symbol from every class definition that owns a geo-object definition
      /// of the matching kind. Any exception is logged and yields null, so callers must handle a
      /// missing symbol.
      /// </summary>
      LibSymbol.Symbol.UniqueValueSymbol MakeUniqueValueSymbolForEditView(OgcGeometryType geometryType) {
         try {
            // Class definitions are fetched once and cached on the instance, so later calls reuse
            // the first list.
            if (_classDefs == null)
               _classDefs = _dbSession.DbFacade.ListEntitiesOfIType<IClassDef>();
            // Multi-part polygons and lines share the single-part kind, e.g. MultiPolygon maps to
            // Polygon, but MultiPoint keeps its own Multipoint kind.
            GeoObjectType geoObjType = geometryType switch {
               OgcGeometryType.Point => GeoObjectType.Point,
               OgcGeometryType.MultiPoint => GeoObjectType.Multipoint,
               OgcGeometryType.Polygon or OgcGeometryType.MultiPolygon => GeoObjectType.Polygon,
               OgcGeometryType.LineString or OgcGeometryType.MultiLineString => GeoObjectType.Polyline,
               _ => GeoObjectType.NotSet
            };
            List<IClassDef> classDefs = [];
            foreach (var classDef in _classDefs)
               if (classDef.ObjectDef.GeoObjectDefs.Any(geoObjDef => geoObjDef.GeoObjectType == geoObjType))
                  classDefs.Add(classDef);
            return Zentafen.LibSymbol.Utils.SymbolsUtils.MakeUniqueValueSymbol(classDefs, null, geoObjType);
         }
         catch (Exception e) {
            Kernel32.DebugLog(e.ToString());
            return null;
         }
      }

      /// <summary>
      /// A vertex takes one of three outcomes: queued as an M-coded insertion into
      /// ReferenceGeometry, rejected for the square layer, or stamped with a Z value and queued for
      /// OnCreateFeature.
      /// </summary>
      private void engineEditEvents_OnVertexAdded(Point point) {
         Kernel32.DebugLog("engineEditEvents_OnVertexAdded()");
         point = point.MakeZMAware();
         // A Point reference geometry is not in this list, so it falls through to the Z-value path
         // below.
         if (ReferenceGeometry is not null && ReferenceGeometry.OgcGeometryType is OgcGeometryType.LineString or OgcGeometryType.Polygon or OgcGeometryType.MultiPoint or OgcGeometryType.MultiLineString or OgcGeometryType.MultiPolygon) {
            // The import wizard's Step4ViewModel keeps the Preserved move mode; every other
            // document uses Closest.
            var mValue = MapUtils.MakeMvalue(MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Preserved, MapUtils.MValue3RdZMethod.Reference);
            if (EditViewMapDocumentViewModel is not Wizards.Import.ViewModels.Step4ViewModel)
               mValue = MapUtils.MakeMvalue(MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Reference);
            point.M = mValue;
            _pointInsertionList.Add(point);
            return;
         }

         // Creating a plain new feature on the square layer through the generic create task is
         // refused. The tool is cleared and the just-added point is undone, with the change flag
         // reset first so the rollback is not counted as a feature change.
         if (CreateFeatureMethod.IsNew() && GetTargetLayer().Name == TargetLayerNameSquare && CurrentTask == "CreateNewFeatureTask") {
            DialogService.Instance.ShowMessageBox(this, Translations.Strings.WrongToolUsedForCreateSquare, Translations.Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
            _mapControl.SetMapTool(null);
            _undoRedoFeaturesChanged = false;
            ShapeEditor.UndoPoint();
            return;
         }

         // With no saved Z settings the dialog always opens. If it is cancelled, the point keeps
         // the Z from MakeZMAware, and SetZValueViewModel stays null, so the next vertex asks
         // again.
         if (SetZValueViewModel is null) {
            var setZvalueDialogViewModel = new Dialogs.ViewModels.SetZValueViewModel();
            var result = DialogService.Instance.ShowDialog<Dialogs.SetZValueDialog>(this, setZvalueDialogViewModel);
            if (result == true) {
               SetZValueViewModel = setZvalueDialogViewModel;
               point.Z = SetZValueViewModel.ZValue;
            }
         } else if (!SetZValueViewModel.UseForAllVertices) {
            // UseForEntireSession reuses the last Z silently. Otherwise the dialog reopens,
            // prefilled with the previous Z, and a cancel keeps the earlier settings.
            if (SetZValueViewModel.UseForEntireSession)
               point.Z = SetZValueViewModel.ZValue;
            else {
               var setZvalueDialogViewModel = new Dialogs.ViewModels.SetZValueViewModel { ZValue = SetZValueViewModel.ZValue };
               var result = DialogService.Instance.ShowDialog<Dialogs.SetZValueDialog>(this, setZvalueDialogViewModel);
               if (result == true) {
                  SetZValueViewModel = setZvalueDialogViewModel;
                  point.Z = SetZValueViewModel.ZValue;
               }
            }
         } else
            point.Z = SetZValueViewModel.ZValue;
         // Every vertex that reaches here is queued, including ones whose dialog was cancelled.
         // OnCreateFeature applies and clears this list.
         _geometryVertices.Add(point);
      }

      /// <summary>
      /// Runs its body only once per sketch. The _sketchFinished guard stops repeated selection
      /// events from clearing the state again.
      /// </summary>
      private void engineEditEvents_OnSelectionChanged() {
         if (_sketchFinished)
            return;
         _undoRedoFeaturesChanged = true;
         ReferenceGeometry = null;
         _sketchFinished = true;
      }

      /// <summary>
      /// Sets _sketchFinished so a following selection change does nothing, and drops the reference
      /// geometry before the save timer starts.
      /// </summary>
      private void engineEditEvents_OnSketchFinished() {
         Kernel32.DebugLog("engineEditEvents_OnSketchFinished()");
         _sketchFinished = true;
         ReferenceGeometry = null;
         StartSaveChangeTimer();
      }

      /// <summary>
      /// Scale and map state depend on the extent, so their bindings are refreshed on every extent
      /// update.
      /// </summary>
      protected virtual void MapControl_OnExtentUpdated(object sender, ExtentUpdatedArgs e) {
         OnPropertyChanged(MapScaleProperty);
         OnPropertyChanged(MapStateProperty);
      }

      private void _mapControl_MouseDoubleClick(object sender, EventArgs e) {
         FinishSketchAction(null);
      }

      /// <summary>
      /// A feature whose object id attribute renders as an empty string, such as DBNull, keeps both
      /// ids at -1. No geo object is deleted in that case, but the change is still flagged and the
      /// save timer still starts.
      /// </summary>
      internal void engineEditEvents_OnDeleteFeature(IFeature editFeature) {
         var targetLayer = editFeature.FeatureLayer;
         Kernel32.DebugLog("engineEditEvents_OnDeleteFeature(Feature.Index: {0}) TargetLayer: {1}", editFeature.Index, targetLayer.Name);
         var objectId = editFeature.GetValue(IdxObjObjectId);
         var geoObjectId = editFeature.GetValue(IdxGeoObjectId);
         var intObjectId = -1;
         var intGeoObjectId = -1;
         if (objectId.ToString() != string.Empty) {
            intObjectId = Convert.ToInt32(objectId);
            intGeoObjectId = Convert.ToInt32(geoObjectId);
         }
         if (intObjectId != -1)
            EditViewMapDocumentViewModel.DeleteGeoObject(intGeoObjectId);
         _undoRedoFeaturesChanged = true;
         StartSaveChangeTimer();
      }

      /// <summary>
      /// Logs the index of every feature in each edit target layer, one layer per geo-object kind.
      /// Kinds with no target layer are skipped.
      /// </summary>
      internal void DumpEditLayers() {
         List<GeoObjectType> geoObjTypes = new() {
            GeoObjectType.Point,
            GeoObjectType.Multipoint,
            GeoObjectType.Polyline,
            GeoObjectType.Polygon,
         };
         Kernel32.DebugLog("DumpEditLayers() ###########");
         foreach (var geoObjType in geoObjTypes) {
            var targetLayer = FindTargetLayer(geoObjType);
            if (targetLayer is null)
               continue;
            Kernel32.DebugLog("TargetLayer: {0}", targetLayer.Name);
            var featCursor = targetLayer.Search();
            var currentFeat = featCursor.NextFeature();
            while (currentFeat != null) {
               Kernel32.DebugLog("\tFeature.OID: {0}", currentFeat.Index);
               currentFeat = featCursor.NextFeature();
            }
         }
      }

      internal void DumpLayers() => _mapControl.DumpMapLayers();

      internal void DumpLayerTree() => _mapControl.DumpLayers();

      /// <summary>
      /// Ignored outside object edit mode. When all three ids are positive, the feature index is
      /// recorded under the key "geo|object|public", for example "12|5|40". OnCreateFeature uses
      /// that key to skip create events for features already seen, and the first index stored wins.
      /// </summary>
      internal void engineEditEvents_OnChangeFeature(IFeature editFeature) {
         if (!IntrasisObjectEditMode)
            return;


         var geoObjectId = editFeature.GetNullableInt32(IdxGeoObjectId);
         var objObjectId = editFeature.GetNullableInt32(IdxObjObjectId);
         var objPublicId = editFeature.GetNullableInt32(IdxObjPublicId);
         if (geoObjectId > 0 && objObjectId > 0 && objPublicId > 0) {
            var goKey = $"{geoObjectId}|{objObjectId}|{objPublicId}";
            if (!_slCreatedGeoObjects.ContainsKey(goKey))
               _slCreatedGeoObjects[goKey] = editFeature.Index;
         }
         // ApplyMValues receives this list, so it must exist even when no vertices were inserted.
         _pointInsertionList ??= [];
         var shape = editFeature.Shape;
         // M values are computed at most once per change. With a reference geometry, inserted
         // points are matched against it, and the modes depend on new versus existing and on the
         // import wizard. Without one, only existing features are recomputed from their own shape.
         if (!_mValuesUpdated) {
            if (ReferenceGeometry is not null) {
               if (CreateFeatureMethod.IsNew()) {
                  if (EditViewMapDocumentViewModel is Wizards.Import.ViewModels.Step4ViewModel)
                     shape.ApplyMValues(ReferenceGeometry, ReferencePoint, _pointInsertionList, MapUtils.MValue1StCreate.PreservedZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Return, true);
                  else
                     shape.ApplyMValues(ReferenceGeometry, ReferencePoint, _pointInsertionList, MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Return);
               } else
                  shape.ApplyMValues(ReferenceGeometry, ReferencePoint, _pointInsertionList, MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Reference);
               _mValuesUpdated = true;
            } else if (!CreateFeatureMethod.IsNew()) {
               shape.ApplyMValues(MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Return, true);
               _mValuesUpdated = true;
            }
         }

         // selectedObjId receives the geo-object id, not the object id. Both stay 0 when the
         // object id is empty, so nothing is sent to the document.
         var objObjectIdChanged = editFeature.GetValue(IdxObjObjectId);
         var geoObjectIdChanged = editFeature.GetValue(IdxGeoObjectId);
         var intObjectIdChanged = 0;
         var selectedObjId = 0;
         if (objObjectIdChanged.ToString() != string.Empty) {
            intObjectIdChanged = Convert.ToInt32(objObjectIdChanged);
            selectedObjId = Convert.ToInt32(geoObjectIdChanged);
         }
         if (selectedObjId != 0) {
            EditViewMapDocumentViewModel.GeoObjectChanged(selectedObjId);
            // If no M values were applied yet, the stored geometry of the object's child node
            // becomes the reference. That child is the one whose geo object's PublicId equals the
            // changed geo-object id.
            if (!_mValuesUpdated) {
               var objNode = EditViewMapDocumentViewModel.FindObjectNode(intObjectIdChanged)
                  ?.Children
                  .Where(item => item.GeoObject?.Object?.PublicId == selectedObjId)
                  .FirstOrDefault();
               if (objNode?.Geometry is not null) {
                  if (EditViewMapDocumentViewModel is Wizards.Import.ViewModels.Step4ViewModel)
                     shape.ApplyMValues(objNode.Geometry, ReferencePoint, _pointInsertionList, MapUtils.MValue1StCreate.PreservedZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Return, true);
                  else
                     shape.ApplyMValues(objNode.Geometry, ReferencePoint, _pointInsertionList, MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Return);
               }
            }
            EditViewMapDocumentViewModel.UpdateGeoObjectGeometry(selectedObjId, shape);
         }
         // Clears the per-edit reference state so the next vertex or change event starts from
         // scratch.
         ReferencePoint = null;
         ReferenceGeometry = null;
         _pointInsertionList?.Clear();
         _mValuesUpdated = false;
         _undoRedoFeaturesChanged = true;
         StartSaveChangeTimer();
      }

      /// <summary>
      /// Turns a newly created map feature into a geo object. The steps are: skip duplicates, apply
      /// Z and M values, find the owning object, generate the geo object, and for new creations ask
      /// for properties. Finally it writes the attributes back, updates the object tree and
      /// restarts saving.
      /// </summary>
      internal void engineEditEvents_OnCreateFeature(IFeature newFeature) {
         if (!IntrasisObjectEditMode)
            return;
         Kernel32.DebugLog("engineEditEvents_OnCreateFeature(Object.OID: {0}) TargetLayer: {1}", newFeature.Index, newFeature.FeatureLayer?.Name ?? "<Missing>");
         var geoObjectId = newFeature.GetNullableInt32(IdxGeoObjectId);
         var objObjectId = newFeature.GetNullableInt32(IdxObjObjectId);
         var objPublicId = newFeature.GetNullableInt32(IdxObjPublicId);
         if (geoObjectId > 0 && objObjectId > 0 && objPublicId > 0) {
            var goKey = $"{geoObjectId}|{objObjectId}|{objPublicId}";
            // A key already registered by OnChangeFeature means this feature is already known, so
            // the create event is dropped.
            if (_slCreatedGeoObjects.ContainsKey(goKey)) {
               Kernel32.DebugLog("engineEditEvents_OnCreateFeature(goKey: {0}) already exist return", goKey);
               return;
            }
         }
         var shape = newFeature.Shape;
         if (shape == null) {
            DialogService.Instance.ShowMessageBox(this, Translations.Strings.ErrorEmptyGeometryOccured, Translations.Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return;
         }
         var shapefileType = shape.ShapeType;
         // New sketches take their Z values from the vertices collected in OnVertexAdded, and the
         // list is cleared for the next sketch. CreateFeatureMethod.New uses AdjustZ with Return;
         // other new methods use AdjustedZ with ZMAuto.
         if (CreateFeatureMethod.IsNew()) {
            shape.ApplyZValues(_geometryVertices);
            _geometryVertices.Clear();
            var mvalue1 = CreateFeatureMethod == CreateFeatureMethod.New ? MapUtils.MValue1StCreate.AdjustZ : MapUtils.MValue1StCreate.AdjustedZ;
            var valueZMethod = CreateFeatureMethod == CreateFeatureMethod.New ? MapUtils.MValue3RdZMethod.Return : MapUtils.MValue3RdZMethod.ZMAuto;
            shape.ApplyMValues(mvalue1, MapUtils.MValue2NdMove.Preserved, valueZMethod);
            _mValuesUpdated = true;
         } else {
            // For attach methods, M values are applied only when a reference geometry exists;
            // otherwise _mValuesUpdated is left unchanged.
            _pointInsertionList ??= [];
            if (ReferenceGeometry is not null) {
               shape.ApplyMValues(ReferenceGeometry, ReferencePoint, _pointInsertionList, MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Preserved, MapUtils.MValue3RdZMethod.Reference);
               _mValuesUpdated = true;
            }
         }

         // A DBNull or unconvertible object id leaves 0, which means the owner comes from the
         // selected tree item instead.
         var objObjectIdValue = newFeature.GetValue(IdxObjObjectId);
         var intObjectId = 0;
         try {
            if (objObjectIdValue != DBNull.Value)
               intObjectId = Convert.ToInt32(objObjectIdValue);
         } catch (Exception e) {
            Kernel32.DebugLog(e.ToString());
         }
         var selectedObjectTreeItem = (intObjectId != 0 ? EditViewMapDocumentViewModel.FindObjectNode(intObjectId) : _selectedObjectTreeItem);
         var selectedObjId = -1;
         IObject selectedObj = null;
         // The owner is found by walking up the tree: an object node is itself the owner,
         // geometry-type nodes use their parent, and coordinate nodes use their grandparent. Other
         // node types leave -1 and null.
         if (selectedObjectTreeItem is not null)
            switch (selectedObjectTreeItem.NodeType) {
               case EditObjectTreeItemNodeType.ObjectNode:
                  selectedObjId = selectedObjectTreeItem.Object.ObjectId;
                  selectedObj = selectedObjectTreeItem.Object;
                  break;
               case EditObjectTreeItemNodeType.GeoObjectNode:
               case EditObjectTreeItemNodeType.PointNode:
               case EditObjectTreeItemNodeType.MultipointNode:
               case EditObjectTreeItemNodeType.LineNode:
               case EditObjectTreeItemNodeType.PolygonNode:
               case EditObjectTreeItemNodeType.SquareNode:
               case EditObjectTreeItemNodeType.RasterNode:
                  selectedObjId = selectedObjectTreeItem.Parent.Object.ObjectId;
                  selectedObj = selectedObjectTreeItem.Parent.Object;
                  break;
               case EditObjectTreeItemNodeType.CoordinateNode:
                  selectedObjId = selectedObjectTreeItem.Parent.Parent.Object.ObjectId;
                  selectedObj = selectedObjectTreeItem.Parent.Parent.Object;
                  break;
            }
         // An object id stored on the feature overrides the id taken from the tree.
         if (intObjectId != 0)
            selectedObjId = intObjectId;
         // int.MaxValue marks that no geo-object definition was resolved. GenerateGeoObject
         // updates it by reference.
         var geoObjDef = int.MaxValue;
         IGeoObjectDef geoObjectDef = null;
         IGeoObject geoObject = null;
         var hasSelectedObject = false;
         geoObject = null;
         var symbolId = -1;
         // The symbol id defaults to -1 when the attribute is missing or unconvertible.
         try {
            var symbolIdValue = newFeature.GetValue(IdxSymbolId);
            if (symbolIdValue != DBNull.Value)
               symbolId = Convert.ToInt32(symbolIdValue);
         } catch (Exception) {
            symbolId = -1;
         }
         if (selectedObjId != -1 && selectedObj is not null) {
            hasSelectedObject = true;
            geoObject = GenerateGeoObject(shapefileType.ToOgcGeometryType(), ref selectedObj, ref geoObjDef, ref geoObjectDef, newFeature, symbolId);
            ((Zentafen.DataAccess.Entities.Object)geoObject.Object).SetOriginObject(_dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject);
         }
         // Generation runs again when there is no owner, or when the first attempt resolved no
         // definition. If a selected object had been used, it is dropped afterwards, so the
         // properties dialog gets null.
         if (selectedObjId == -1 && selectedObj is null || geoObjDef == int.MaxValue) {
            geoObject = GenerateGeoObject(shapefileType.ToOgcGeometryType(), ref selectedObj, ref geoObjDef, ref geoObjectDef, newFeature, symbolId);
            if (hasSelectedObject)
               selectedObj = null;
         }
         if (geoObject is not null) {
            EditViewMapDocumentViewModel.GeoObjectChanged(geoObject.Object.PublicId);
            EditViewMapDocumentViewModel.NewGeoObject(geoObject);
         }
         // Symbol and property handling happens only when a definition was resolved. symbolId
         // restarts at 0, so only a dialog choice sets it.
         if (geoObjDef < int.MaxValue) {
            symbolId = 0;
            if (CreateFeatureMethod.IsNew()) {
               // New creations open the properties dialog. Any result other than true deletes the
               // feature.
               var editObjectPropertiesDialogViewModel = new Dialogs.ViewModels.EditObjectPropertiesDialogViewModel(_dbSession, _mapControl, selectedObj, geoObject, false, true);
               DialogService.Instance.ShowDialog<Dialogs.EditObjectPropertiesDialog>(this, editObjectPropertiesDialogViewModel);
               if (editObjectPropertiesDialogViewModel.DialogResult.HasValue && editObjectPropertiesDialogViewModel.DialogResult.Value) {
                  // A chosen symbol with id above -1 is looked up in the current object's class;
                  // the first match, or null if none, is set on the geo object. An ObjectId
                  // property takes the dialog's current object id.
                  foreach (var objPropertyItem in editObjectPropertiesDialogViewModel.Properties) {
                     if (objPropertyItem.PropertyType == Dialogs.ViewModels.EditObjectProperty.Symbol) {
                        var selSymbolDef = (ISymbolDef)objPropertyItem.SelectedAlternative.Key;
                        ISymbolDef selectedSymbolDef = null;
                        if (selSymbolDef.SymbolId > -1) {
                           symbolId = selSymbolDef.SymbolId;
                           foreach (var symbolDef in from s in editObjectPropertiesDialogViewModel.CurrentObject.Class.SymbolDefs
                                                     where s.SymbolId == selSymbolDef.SymbolId
                                                     select s) {
                              selectedSymbolDef = symbolDef;
                              break;
                           }
                           geoObject.SetSymbol(selectedSymbolDef);
                        }
                     } else if (objPropertyItem.PropertyType == Dialogs.ViewModels.EditObjectProperty.ObjectId)
                        selectedObjId = editObjectPropertiesDialogViewModel.CurrentObject.ObjectId;
                  }
                  var selectedObj2 = editObjectPropertiesDialogViewModel.CurrentObject;
                  // A feature with no stored object id gets all its id, symbol and class
                  // attributes written and its shape reassigned. _holdSaveTimer stays set until
                  // just before the timer restarts at the end.
                  if (intObjectId == 0) {
                     newFeature.SetValue(IdxGeoObjectId, geoObject.Object.PublicId);
                     newFeature.SetValue(IdxObjObjectId, selectedObjId);
                     newFeature.SetValue(IdxObjPublicId, geoObject.GeoObjectParentPublicId);
                     newFeature.SetValue(IdxSymbolId, symbolId);
                     newFeature.SetValue(IdxClassId, selectedObj2.ClassId);
                     newFeature.Shape = shape;
                     _holdSaveTimer = true;
                  } else if (symbolId > 0)
                     newFeature.SetValue(IdxSymbolId, symbolId);
                  // If the object has no tree node yet, the whole object node is added. Its first
                  // geo relation inherits the new symbol when meta and object ids match and it has
                  // none. Otherwise the geo object is attached to the existing node, with the
                  // shape converted to the Srid geometry.
                  if (EditViewMapDocumentViewModel.FindObjectNode(publicId: selectedObj2.PublicId) is null) {
                     if (selectedObj2 is not null) {
                        var selectedGeoObject = selectedObj2.GeoRels[0].GeoObject;
                        if (selectedGeoObject.MetaId == geoObject.MetaId && selectedGeoObject.ObjectId == geoObject.ObjectId && (selectedGeoObject.Symbol is null || selectedGeoObject.SymbolId is null) && geoObject.SymbolId != 0 && geoObject.Symbol is not null)
                           selectedGeoObject.Symbol = geoObject.Symbol;
                        EditViewMapDocumentViewModel.AddObjectNode(selectedObj2);
                     }
                  } else
                     EditViewMapDocumentViewModel.AddNewGeoObject(selectedObj2.PublicId, geoObject, shape.ToGeometry(Srid));
                  if (editObjectPropertiesDialogViewModel.OpenInObjectBrowser) {
                     var objectBrowserDialogViewModel = new Zentafen.IntrasisApp.ObjectBrowser.ViewModels.ObjectBrowserDialogViewModel(_dbSession, EditViewMapDocumentViewModel as EditViewMapDocumentViewModel, selectedObj2, _addToSelectionCommand);
                     DialogService.Instance.ShowDialog<ObjectBrowser.Components.ObjectBrowserDialog>(this, objectBrowserDialogViewModel);
                  }
               } else
                  newFeature.Delete();
            } else if (CreateFeatureMethod is CreateFeatureMethod.DigitizeAttach or CreateFeatureMethod.FreehandAttach or CreateFeatureMethod.PolylineXYAttach or CreateFeatureMethod.PolygonTraceXYAttach) {
               if (CreateFeatureMethod == CreateFeatureMethod.PolygonTraceXYAttach && newFeature is not null && symbolId <= 0)
                  newFeature.SetValue(IdxSymbolId, geoObject.Symbol.SymbolId);
               if (selectedObj is not null)
                  if (EditViewMapDocumentViewModel.FindObjectNode(selectedObj.ObjectId) is not null)
                     EditViewMapDocumentViewModel.AddNewGeoObject(selectedObj.PublicId, geoObject, shape.ToGeometry(Srid));
            }
         }
         // UseForAllVertices lasts for one feature unless UseForEntireSession is set, so the next
         // feature prompts for Z again.
         var selectZvalueDialogViewModel = SetZValueViewModel;
         if (selectZvalueDialogViewModel is not null && !selectZvalueDialogViewModel.UseForEntireSession && selectZvalueDialogViewModel.UseForAllVertices)
            SetZValueViewModel.UseForAllVertices = false;
         // Category expressions are reapplied so the new attribute values affect the layer's
         // symbology before saving restarts.
         newFeature.GetShapefile().Categories.ApplyExpressions();
         _holdSaveTimer = false;
         StartSaveChangeTimer();
         Kernel32.DebugLog("engineEditEvents_OnCreateFeature(Oid: {0}) Done!", newFeature.Index);
      }
   }
}
