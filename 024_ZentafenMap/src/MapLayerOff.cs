/*
 * Records a layer placed on an AxMap by its handle, along with its type, symbol and geometry kind.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Enums;
using AxMapWinGIS;

namespace Zentafen.Map;

public class MapLayerOff(AxMap map, int layerHandle, InternalLayerType layerType, ISymbol? symbol, GeoObjectType geoObjectType)
{
	private AxMap Map { get; } = map;

	public int LayerHandle { get; } = layerHandle;

	public string Name { get; set; }

	public InternalLayerType LayerType { get; } = layerType;

	public ISymbol Symbol { get; set; } = symbol;

	public GeoObjectType GeoObjectType { get; } = geoObjectType;

	/// <summary>
	/// Visibility is not stored here: each get or set goes to the map by LayerHandle, so it
	/// reflects the map's current state.
	/// </summary>
	public bool Visible
	{
		get => Map.get_LayerVisible(LayerHandle);
		set => Map.set_LayerVisible(LayerHandle, value);
	}

	public bool Valid { get; }

	public bool ZentafenLayer { get; set; }
}
