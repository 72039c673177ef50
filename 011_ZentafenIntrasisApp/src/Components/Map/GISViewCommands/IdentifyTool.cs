/*
 * Shows the map's identify results in one dialog that is kept across events. The first
 * ShapeIdentified event with identified shapes creates the dialog's view model and shows it, and
 * later events clear and update that view model instead. DialogClosed drops the view model, so the
 * next event opens a new dialog. Activate moves the event hook to a replacement map control.
 */
using MapWinGIS;

using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
  public class IdentifyTool : ToolBase
  {
    private readonly IDbSession _dbSession;
    private readonly IMapViewModel _mapViewModel;
    private MapIdentifyViewModel _identifyVm = null;

    public IdentifyTool(IDbSession dbSession, IMapViewModel mapViewModel, WpfMapControl map)
      : base(map)
    {
      _dbSession = dbSession;
      _mapViewModel = mapViewModel;

      map.Map.ShapeIdentified += Map_ShapeIdentified;
    }

    private void Map_ShapeIdentified(object sender, AxMapWinGIS._DMapEvents_ShapeIdentifiedEvent e)
    {
      try
      {
        // When nothing is identified, there is nothing to show or update.
        if (Map.IdentifiedShapes.Count == 0) { return; }
        if (_identifyVm is null)
        {
          _identifyVm = new MapIdentifyViewModel(_dbSession, null, MapControl, this);
          // using Show() (fire and forget) because UI thread is blocked on handling false when modal
          DialogService.Instance.Show<MapIdentifyDialog>(vm: _identifyVm);
        }
        else
        {
          _identifyVm.Clear();
          _identifyVm.Update(MapControl);
        }
        if (_identifyVm is null) { return; }
        // While the view model has no dialog result, the dialog is shown again, any delayed flash
        // runs and the map's identified list is emptied; once a result exists, the view model is
        // dropped.
        if (!_identifyVm.DialogResult.HasValue)
        {
          // using Show() (fire and forget) because UI thread is blocked on handling result false when modal
          DialogService.Instance.Show<MapIdentifyDialog>(vm: _identifyVm);
          _identifyVm.DoAnyDelayedFlash();
          Map.IdentifiedShapes.Clear();
        }
        else
        {
          _identifyVm = null;
        }
      }
      catch (Exception ex)
      {
        // Errors are only logged, so none escapes the map's event.
        Kernel32.DebugLog(ex.ToString());
      }
    }

    internal void DialogClosed()
    {
      _identifyVm = null;
    }

    /// <summary>
    /// Used when this instance persists, although MapControl is replaced by a new instance
    /// </summary>
    /// <param name="mapControl"></param>
    public void Activate(WpfMapControl mapControl)
    {
      if (_mapViewModel is not null)
      {
        MapControl.Map.ShapeIdentified -= Map_ShapeIdentified;
      }
      MapControl = mapControl;
      MapControl.Map.ShapeIdentified += Map_ShapeIdentified;

      // Hot tracking is turned off and identification covers all layers.
      MapControl.Map.Identifier.HotTracking = false;
      MapControl.Map.Identifier.IdentifierMode = tkIdentifierMode.imAllLayers;
    }

    public override void Deactivate()
    {
      if (_mapViewModel is not null)
      {
        MapControl.Map.ShapeIdentified -= Map_ShapeIdentified;
      }
    }
  }
}
