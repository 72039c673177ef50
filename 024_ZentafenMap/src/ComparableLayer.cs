/*
 * Wraps a layer so it can be compared through MapUtils.IsLayersEqual against either another
 * wrapper or a bare ILayer.
 */
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using System;

namespace Zentafen.Map
{
	public class ComparableLayer : IComparable
	{
		private ComparableLayer()
		{
		}

		public ComparableLayer(ILayer layer)
		{
			Layer = layer;
		}

		public ILayer Layer { get; }

		/// <summary>
		/// Reports equality only: 0 for an equal layer, -1 for any unequal layer whichever side it
		/// is on, and 1 for null or other types.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is ComparableLayer layer)
			{
				if (!MapUtils.IsLayersEqual(Layer, layer.Layer))
				{
					return -1;
				}
				return 0;
			}
			if (obj is ILayer other)
			{
				if (!MapUtils.IsLayersEqual(Layer, other))
				{
					return -1;
				}
				return 0;
			}
			return 1;
		}
	}
}
