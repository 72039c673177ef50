/*
 * Indexed, counted raster bands; GetEnumerator alone lets foreach work, though the type is not
 * IEnumerable.
 */
using System.Collections.Generic;
using Zentafen.Map.Entities;

namespace Zentafen.Map.Interfaces
{
    public interface IRasterBandCollection
    {
        IEnumerator<RasterBand> GetEnumerator();
        RasterBand this[int index] { get; }
        int Count { get;}
    }
}
