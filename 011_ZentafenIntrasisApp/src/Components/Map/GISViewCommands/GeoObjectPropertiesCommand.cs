/*
 * Finds the geo object under a map point and opens its properties for viewing or editing.
 * PerformHitTest must run first: it searches the point, polyline and polygon target layers around
 * the point, picks one feature, looks up the tree nodes of its object and geo object, and sets
 * Enabled. OnClick uses that stored state. For Step4ViewModel it opens the import tree's
 * properties. Otherwise it shows the edit properties dialog, and if that is confirmed with changes
 * it saves them through EditUtils, refreshes the map and reports the changed geo object.
 */
using MapWinGIS;

using NetTopologySuite.Geometries;

using Zentafen.Db.Common;
using Zentafen.DataAccess.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.EditView;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
  /// <summary>
  /// Toolbar command for showing and editing the properties of a geo object in the map
  /// </summary>
  public class GeoObjectPropertiesCommand : ToolBase
  {
    private readonly IDbSession _dbSession;
    private readonly IEditViewMapDocumentViewModel _editViewMapDocumentViewModel;
    private EditObjectTreeItemViewModel _selectedGeoObjectNode;
    private EditObjectTreeItemViewModel _selectedObjectNode;
    private IFeature _selectedFeature;

    public GeoObjectPropertiesCommand(WpfMapControl mapControl, SessionBase dbSession, IEditViewMapDocumentViewModel editViewMapDocumentModel)
      : base(mapControl)
    {
      _dbSession = dbSession;
      _editViewMapDocumentViewModel = editViewMapDocumentModel;
    }

    public bool Enabled { get; private set; }

    public void PerformHitTest(NetTopologySuite.Geometries.Point pt)
    {
      Enabled = false;
      _selectedFeature = null;
      _selectedObjectNode = null;
      _selectedGeoObjectNode = null;
      var searchDistance = MapControl.GetSearchDistanceInMapUnits();
      // The point is buffered by the control's search distance into a round polygon, and any shape
      // intersecting it counts as a hit.
      var shape = pt.Buffer(searchDistance).ToShape() as Shape;
      var numSelected = 0;
      var selectedFeatures = new List<IFeature>();
      var layerTypes = new List<GeoObjectType>
        {
          // 3D points and lines are in the Points and Polylines layers, so each layer is asked once.
          GeoObjectType.Point,
          GeoObjectType.Polyline,
          GeoObjectType.Polygon,
        };
      foreach (var type in layerTypes)
      {
        var layer = _editViewMapDocumentViewModel.EditViewMapViewModel.FindTargetLayer(type);
        var selectResult = new object();
        // Counts the shapes already selected across the three layers, which is used below to break
        // ties.
        numSelected += layer.Shapefile.NumSelected;
        var lyrResult = layer.Shapefile.GetRelatedShapes2(shape,
          tkSpatialRelation.srIntersects,
          ref selectResult);
        if (lyrResult)
        {
          var shapeIndexes = (int[])selectResult;
          for (var i = 0; i < shapeIndexes.Length; i++)
          {
            selectedFeatures.Add(layer.GetFeature(shapeIndexes[i]));
          }
        }
      }
      // Exactly one hit is used as is, and no hit leaves no feature. With several hits and exactly
      // one shape selected overall, that selected shape is used if it is in an editable layer, and
      // no feature is chosen otherwise. In every other case the first hit wins. For example, two
      // points under the click with one of them selected give the selected one.
      if (selectedFeatures.Count != 1)
      {
        if (selectedFeatures.Count == 0)
        {
          _selectedFeature = null;
        }
        else if (numSelected == 1)
        {
          foreach (var type in layerTypes)
          {
            var layer = _editViewMapDocumentViewModel.EditViewMapViewModel.FindTargetLayer(type);
            if (MapUtils.IsEditable(layer) && layer.Shapefile.NumSelected == 1)
            {
              for (var i = 0; i < layer.Shapefile.NumShapes; i++)
              {
                if (layer.Shapefile.get_ShapeSelected(i))
                {
                  _selectedFeature = layer.GetFeature(i);
                  break;
                }
              }
            }
          }
        }
        else
        {
          _selectedFeature = selectedFeatures[0];
        }
      }
      else
      {
        _selectedFeature = selectedFeatures[0];
      }

      if (_selectedFeature != null)
      {
        // Both ids come from the feature's attribute fields at the indexes the map view model
        // holds.
        var objectId = _selectedFeature.GetInt32(_editViewMapDocumentViewModel.EditViewMapViewModel.IdxObjObjectId);
        var geoobjectId = _selectedFeature.GetInt32(_editViewMapDocumentViewModel.EditViewMapViewModel.IdxGeoObjectId);
        if (_editViewMapDocumentViewModel is Step4ViewModel step4Vm)
        {
          _selectedObjectNode = step4Vm.FindObjectNode(objectId: objectId);
          _selectedGeoObjectNode = step4Vm.FindGeoObjectNode(geoobjectId);
        }
        else if (_editViewMapDocumentViewModel is EditViewMapDocumentViewModel editViewDocVM)
        {
          _selectedGeoObjectNode = editViewDocVM.FindGeoObjectNode(objectId, geoobjectId);
          // A missing geo object node returns early, so Enabled keeps the false value set at the
          // start.
          if (_selectedGeoObjectNode is null)
          {
            return;
          }
          _selectedObjectNode = _editViewMapDocumentViewModel.FindObjectNode(objectId: objectId);
        }
      }
      // Enabled only when both nodes were found, so a hit whose object node is missing leaves the
      // command disabled.
      Enabled = _selectedObjectNode is not null && _selectedGeoObjectNode is not null;
    }

    public void OnClick()
    {
      // Relies on the state PerformHitTest left, and does nothing without both nodes.
      if (_selectedGeoObjectNode is null || _selectedObjectNode is null || _selectedGeoObjectNode.GeoObject is null)
      {
        return;
      }
      if (_editViewMapDocumentViewModel is Step4ViewModel step4Vm)
      {
        step4Vm.ImportEditViewTocViewModel.ImportObjectTreeViewModel.OpenProperties(_selectedGeoObjectNode);
        return;
      }
      if (_editViewMapDocumentViewModel is not EditViewMapDocumentViewModel editViewDocVM)
      {
        return;
      }
      var geoObject = _selectedGeoObjectNode.GeoObject;
      var geoobjectType = geoObject.Meta.GeoObjectType;
      var viewModel = new EditObjectPropertiesDialogViewModel(
        _dbSession as SessionBase, _editViewMapDocumentViewModel.EditViewMapViewModel.MapControl,
        _selectedObjectNode.Object, geoObject, false, false);
      DialogService.Instance.ShowDialog<EditObjectPropertiesDialog>(editViewDocVM, viewModel);
      // A false or unset result, such as from a cancelled dialog, saves nothing.
      if (viewModel.DialogResult is not true)
      {
        return;
      }
      // The feature's current shape as a geometry in the view model's SRID, compared below with
      // any new geometry's type; the geo object's own points are kept for ApplyZValues.
      var selectedGeometry = _selectedFeature.Shape.ToGeometry(editViewDocVM.EditViewMapViewModel.Srid);
      var geoObjectPoints = MapUtils.ToPointList(geoObject.Geometry);

      var recordTypePath = string.Empty;
      var symbolId = -1;
      var isModified = false;
      // The record type path comes from the GeoObjectDef property whether it changed or not. A
      // changed symbol sets symbolId, which stays -1 otherwise, and is applied to the geo object
      // at once only when there is no new geometry or it keeps the feature's geometry type. Any
      // changed property marks the edit as modified.
      foreach (var propItem in viewModel.Properties)
      {
        if (propItem.Definition is GeoObjectDef)
        {
          recordTypePath = ((GeoObjectDef)propItem.SelectedAlternative.Key).Type;
        }
        if (propItem.IsModified)
        {
          if (propItem.Definition is SymbolDef)
          {
            symbolId = ((SymbolDef)propItem.SelectedAlternative.Key).SymbolId;
            if (viewModel.NewGeometry is null || (selectedGeometry.GeometryType == viewModel.NewGeometry.GeometryType))
            {
              geoObject.SetSymbol(((SymbolDef)propItem.SelectedAlternative.Key));
            }
          }
          isModified = true;
        }
      }

      if (!isModified)
      {
        return;
      }

      var geoObjectId = _selectedFeature.GetInt32(_editViewMapDocumentViewModel.EditViewMapViewModel.IdxGeoObjectId);
      // A new geometry is passed with the geo object's original points to MapUtils.ApplyZValues
      // before saving.
      if (viewModel.NewGeometry != null)
      {
        MapUtils.ApplyZValues(viewModel.NewGeometry, geoObjectPoints);
      }

      // CreateFeatureMethod goes in by ref, and the value that comes back is stored again on the
      // view model.
      var createFeatureMethod = _editViewMapDocumentViewModel.EditViewMapViewModel.CreateFeatureMethod;
      EditUtils.SaveGeoObjectProperties(_editViewMapDocumentViewModel.EditViewMapViewModel,
        _selectedFeature.ClassName, geoobjectType, viewModel.CurrentObject.ObjectId,
        recordTypePath, geoObjectId, symbolId, viewModel.NewGeometry,
        _editViewMapDocumentViewModel.EditViewMapViewModel.MapControl,
        _editViewMapDocumentViewModel.EditViewMapViewModel.ShapeEditor,
        ref createFeatureMethod);
      _editViewMapDocumentViewModel.EditViewMapViewModel.CreateFeatureMethod = createFeatureMethod;
      _editViewMapDocumentViewModel.EditViewMapViewModel.MapControl.Refresh();

      // Tells the document view model which geo object changed.
      _editViewMapDocumentViewModel.GeoObjectChanged(geoObjectId);
    }
  }
}
