/*
 * Opens the properties dialog that fits a map layer or a table, and applies the follow-up effects
 * when the user confirms. The two OpenPropertiesDialog overloads look up the layer or table in
 * gisViewContent.Layers. Scene tables and tables without layers go to their own dialogs;
 * everything else ends in OpenLayerPropertiesDialog. After a confirmed layer dialog, the map is
 * redrawn and the document is flagged dirty when the dialog model reports changes. A renderer
 * change is also signalled when the symbols changed. Each method returns false when its dialog is
 * not confirmed.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs.WMS;
using Zentafen.UIComponents.Dialogs.WMS.ViewModels;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
	using System.Linq;
	using Zentafen.UIBase;

	internal static class GisContentPropertiesHelper
	{
		public static bool OpenPropertiesDialog(ILayer layer, IDbSession dbSession, GisViewContent gisViewContent,
			BaseViewModel baseVm, WpfMapControl mapControl)
		{
			// The match uses MapUtils.IsLayersEqual rather than reference identity, and the first
			// match wins.
			var treeGisLayer = gisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));

			//Create a treeGisLayer if it doesn't exist - like for Shape-files
			if (treeGisLayer == null && !MapUtils.IsIntrasisLayer(layer))
			{
				switch (layer)
				{
					// Feature layers use the constructor that takes the dynamic factory and a
					// source named as unknown.
					case IFeatureLayer featureLayer:
						treeGisLayer = new GISLayer(DynamicFactory.Instance, GisLayerType.ExternalLayer, null, featureLayer, new GisSource(Translations.Strings.Unknown), dbSession, mapControl);
						break;

					default:
						treeGisLayer = new GISLayer(GisLayerType.ExternalLayer, null, layer, null, dbSession, mapControl);
						break;
				}
			}

			// An Intrasis layer must already be in the view, so reaching this point without one is
			// treated as a caller error.
			if (treeGisLayer == null && MapUtils.IsIntrasisLayer(layer))
			{
				throw new System.ArgumentException("GISLayer is not present in GisViewContent.Layers");
			}

			return OpenLayerPropertiesDialog(treeGisLayer, dbSession, gisViewContent, baseVm, mapControl);
		}

		public static bool OpenPropertiesDialog(GISTable table,
	IDbSession dbSession, GisViewContent gisViewContent,
		BaseViewModel baseVm, WpfMapControl mapControl, GisView3DSceneViewModel gisView3DSceneViewModel)
		{
			// Scene tables open the layer dialog with their scene layer and notify the 3D view
			// model on OK. The 2D map is not redrawn and no dirty flag is set.
			if (table is BaseSceneTable layeredTable)
			{
				var dlgModel = new LayerPropertiesDialogViewModel(dbSession, layeredTable.SceneLayer, layeredTable, gisViewContent);

				var result = DialogService.Instance.ShowDialog<LayerPropertiesDialog>(baseVm, dlgModel);

				if (result == true)
				{
					gisView3DSceneViewModel.LayerStyleUpdated(layeredTable.SceneLayer);
					return true;
				}
				return false;
			}

			if (table.HasLayer == false)
			{
				return OpenTablePropertiesDialog(table, baseVm, dbSession, gisViewContent);
			}

			var gisLayer = gisViewContent.Layers.FirstOrDefault(l => l.GISTable == table);

			if (gisLayer == null)
			{
				throw new System.ArgumentException("Table have layers, but is not present in GisViewContent.Layers");
			}

			return OpenLayerPropertiesDialog(gisLayer, dbSession, gisViewContent, baseVm, mapControl);
		}

		public static bool OpenLayerPropertiesDialog(GISLayer layer, IDbSession dbSession, GisViewContent gisViewContent,
			BaseViewModel baseVm, WpfMapControl mapControl)
		{
			// WMS layers get only a rendering dialog. The redraw, dirty and renderer-signal
			// handling below does not run for them.
			if (layer.Layer is IWMSMapLayer wmsLayer)
			{
				var wmsRenderingDialogViewModel = new WmsRenderingDialogViewModel(wmsLayer);
				var result = DialogService.Instance.ShowDialog<WmsRenderingDialog>(baseVm, wmsRenderingDialogViewModel);
				return result.GetValueOrDefault();
			}

			var dlgModel = new LayerPropertiesDialogViewModel(dbSession, layer.Layer, layer.GISTable, gisViewContent, mapControl);

			var result2 = DialogService.Instance.ShowDialog<LayerPropertiesDialog>(baseVm, dlgModel);

			if (result2 != true)
			{
				//Test for cancel
				return false;
			}

			// The redraw runs on every confirmed dialog, even when nothing changed; mapControl or
			// its Map may be null.
			mapControl?.Map?.Redraw();

			if (dlgModel.Dirty)
			{
				gisViewContent.IsMapDocumentDirty = true;
			}

			if (dlgModel.LayerPropertiesSymbolsTabViewModel.Dirty)
			{
				// A change on the symbols tab is reported as a Renderer change, so listeners of
				// the view can react to the new style.
				var layerChangedEventArg = new LayerChangedEventArg(ChangeType.Renderer);
				gisViewContent.SignalLayerChanged(layer, layerChangedEventArg);
			}
			return true;
		}

		public static bool OpenTablePropertiesDialog(GISTable table, BaseViewModel baseVm, IDbSession dbSession, GisViewContent gisViewContent)
		{
			// This guard matches the routing in OpenPropertiesDialog, which sends only tables
			// without layers here.
			if (table.HasLayer)
			{
				throw new System.ArgumentException("Table have layers, and should open LayerPropertiesDialog.");
			}

			var dlgModel = new TablePropertiesDialogViewModel(table, dbSession, gisViewContent);

			var result = DialogService.Instance.ShowDialog<TablePropertiesDialog>(baseVm, dlgModel);

			if (result != true)
			{
				return false;
			}

			if (dlgModel.Dirty)
			{
				gisViewContent.IsMapDocumentDirty = true;
			}

			// Returns true only when the dialog was confirmed and something changed, so OK without
			// edits returns false.
			return dlgModel.Dirty;
		}
	}
}
