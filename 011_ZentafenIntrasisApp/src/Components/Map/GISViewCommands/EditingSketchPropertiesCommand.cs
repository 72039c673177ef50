/*
 * Opens the sketch-properties dialog for the selected feature. OnClick gets the selected layer and
 * shape ids from MapUtils and does nothing when no layer is found. It then passes the feature's
 * geometry, with the map control and edit view model, to the dialog's view model.
 */
using System.Collections.Generic;
using System.Linq;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class EditingSketchPropertiesCommand : ToolBase
	{
		private readonly EditViewMapViewModel _editViewMapVm;
		public EditingSketchPropertiesCommand(WpfMapControl mapControl, EditViewMapViewModel editViewMapModel) : base(mapControl)
		{
			_editViewMapVm = editViewMapModel;
		}

		public void OnClick()
        {
	        List<int> shapeIds = MapUtils.GetLayerAndSelections(MapControl, out IFeatureLayer? layer);

	        if(layer == null)
                return;
			// Only the first selected shape is used; any others are ignored.
			IFeature feature = layer.GetFeature(shapeIds.First());
			EditSketchPropertiesDialogViewModel editSketchVm = new EditSketchPropertiesDialogViewModel(this.MapControl, _editViewMapVm, feature.Geometry);
			DialogService.Instance.ShowDialog<EditSketchPropertiesDialog>(_editViewMapVm, editSketchVm);
		}
	}
}
