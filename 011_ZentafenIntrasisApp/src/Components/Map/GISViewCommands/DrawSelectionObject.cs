/*
 * Records which draw layer a sketched shape is on, its shape id there, and the matching
 * selection-layer shape id. The two-argument constructor reuses the draw id when the layer is
 * DrewOnSelectionLayer, and otherwise sets -1, meaning no selection shape.
 */
using System.Diagnostics;
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
	[DebuggerDisplay("DrawSelectionObject: {LayerType}, {DrawShpId}, {SelectShpId}")]
	public class DrawSelectionObject
	{
		public DrawSelectionObject(DrawLayerType layerType, int drawShpId)
		{
			LayerType = layerType;
			DrawShpId = drawShpId;
			SelectShpId = (layerType == DrawLayerType.DrewOnSelectionLayer) ? drawShpId : -1;
		}

		public DrawSelectionObject(DrawLayerType layerType, int drawShpId, int selectShpId)
		{
			LayerType = layerType;
			DrawShpId = drawShpId;
			SelectShpId = selectShpId;
		}

		public DrawLayerType LayerType { get; set; }

		public int DrawShpId { get; set; }

		public int SelectShpId { get; set; }
	}
}
