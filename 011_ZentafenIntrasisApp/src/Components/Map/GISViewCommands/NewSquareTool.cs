/*
 * Creates a square feature from one click. The clicked map position becomes the point the square
 * is built from and gets a Z value, either from the user or from saved settings. A dialog then
 * asks for the side length. The square is added to the target layer's shapefile, given the next
 * public GeoObject id, and passed to the edit view model's create-feature handler. Z settings
 * persist on the edit view model, so later clicks may skip the Z dialog. Activate must run first
 * to find the target layer; without one, clicks are ignored.
 */
using System;
using AxMapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Point = NetTopologySuite.Geometries.Point;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class NewSquareTool : ToolBase
    {
        private readonly EditViewMapViewModel _editViewMapVm;
        private readonly IDbSession _dbSession;
        private IFeatureLayer? _targetLayer;

        public NewSquareTool(EditViewMapViewModel editViewMapVm, IDbSession dbSession, WpfMapControl map) : base(map)
        {
            _editViewMapVm = editViewMapVm;
            _dbSession = dbSession;
        }

        private void Map_MouseDownEvent(object sender, _DMapEvents_MouseDownEvent e)
        {
            // Only button value 1 is handled, and nothing happens until Activate has found a
            // target layer.
            if (_targetLayer == null || e.button != 1)
            {
                return;
            }

            double projX = 0;
            double projY = 0;
            Map.PixelToProj(e.x, e.y, ref projX, ref projY);
            // The branches below set Z; if a Z dialog is cancelled, Z stays as constructed here.
            var point = new Point(new CoordinateZM(projX, projY));

            // Set Z value according to ViewModel values.
            if (_editViewMapVm.SetZValueViewModel == null)
            {
                // When no settings are saved yet, the Z dialog always appears, and only an
                // accepted dialog stores its settings for later clicks.
                SetZValueViewModel getZViewModel = new();
                var resultGet = DialogService.Instance.ShowDialog<SetZValueDialog>(_editViewMapVm, getZViewModel);
                if (resultGet.HasValue && resultGet.Value)
                {
                    _editViewMapVm.SetZValueViewModel = getZViewModel;
                    point.Z = _editViewMapVm.SetZValueViewModel.ZValue;
                }
            }
            else
            {
                // If UseForAllVertices or UseForEntireSession is set, the saved Z is reused
                // without asking. Otherwise the dialog reopens prefilled with the last Z, and
                // accepting it replaces the saved settings.
                if (!_editViewMapVm.SetZValueViewModel.UseForAllVertices)
                {
                    if (!_editViewMapVm.SetZValueViewModel.UseForEntireSession)
                    {
                        SetZValueViewModel setZViewModel = new SetZValueViewModel();
                        setZViewModel.ZValue = _editViewMapVm.SetZValueViewModel.ZValue;
                        var result = DialogService.Instance.ShowDialog<SetZValueDialog>(_editViewMapVm, setZViewModel);
                        if (result.HasValue && result.Value)
                        {
                            _editViewMapVm.SetZValueViewModel = setZViewModel;
                            point.Z = _editViewMapVm.SetZValueViewModel.ZValue;
                        }
                    }
                    else
                    {
                        point.Z = _editViewMapVm.SetZValueViewModel.ZValue;
                    }
                }
                else
                {
                    point.Z = _editViewMapVm.SetZValueViewModel.ZValue;
                }
            }

            // Set SquareViewModel with defaults.
            var viewModel = new CreateSquareViewModel();

            var result2 = DialogService.Instance.ShowDialog<CreateSquareDialog>(_editViewMapVm, viewModel);
            // A cancelled or closed side-length dialog aborts before anything is added to the
            // shapefile.
            if (!result2.HasValue || !result2.Value)
            {
                return;
            }

            // Builds the square from the clicked point and the chosen side length, without M
            // values.
            var createSquareGeometry = MapUtils.ConstructSquareGeometry(point, viewModel.SideLength, includesM: false);
            var shapefile = _targetLayer.Shapefile!;
            var shape = createSquareGeometry.ToShape() as Shape;
            var shapeIndex = shapefile.EditAddShape(shape);
            // Only the first field named GeoObjectId, compared ignoring case, receives the new id.
            // A shapefile without such a field gets no id.
            for (var i = 0; i < shapefile.NumFields; i++)
            {
                if (string.Compare(shapefile.get_Field(i).Name, "GeoObjectId", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    shapefile.EditCellValue(i, shapeIndex, _dbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject());
                    break;
                }
            }
            // Set before the create-feature handler is called, so the method is already in place
            // when it runs.
            _editViewMapVm.CreateFeatureMethod = CreateFeatureMethod.NoAreaFeature;
            var feature = _targetLayer!.GetFeature(shapeIndex);
            _editViewMapVm.engineEditEvents_OnCreateFeature(feature);
            feature.DumpFeatureValues("new square Feature");
            // Reapplies the category expressions so the new shape is assigned to its category.
            _targetLayer.Shapefile!.Categories!.ApplyExpressions();
        }

        private void Map_MouseUpEvent(object sender, _DMapEvents_MouseUpEvent e)
        {
        }

        public override void Activate()
        {
            _targetLayer = _editViewMapVm.FindTargetLayer(GeoObjectType.Point);
            Map.CursorMode = MapWinGIS.tkCursorMode.cmNone;
            base.SetCursor(CursorType.Square);
            Map.SendMouseDown = true;
            Map.SendMouseUp = true;
            Map.MouseDownEvent += Map_MouseDownEvent;
            Map.MouseUpEvent += Map_MouseUpEvent;
        }

        public override void Deactivate()
        {
            Map.MouseDownEvent -= Map_MouseDownEvent;
            Map.MouseUpEvent -= Map_MouseUpEvent;
            // Restores the default map cursor and resets UDCursorHandle to 0, replacing the custom
            // cursor set in Activate.
            Map.MapCursor = MapWinGIS.tkCursor.crsrMapDefault;
            Map.UDCursorHandle = 0;
        }
    }
}
