/*
 * Reports a layer's expected position, or null, and the list of layers in draw order.
 */
using System.Collections.Generic;

namespace Zentafen.Map.Interfaces
{
	public interface ILayerTocTree
	{
		int? GetExpectedPosition(ILayer posLayer);

		List<ILayer> GetDrawOrderList();
	}
}
