/*
 * Exposes the overviews of one GDAL raster band as an indexed, enumerable collection of RasterBand
 * wrappers. The count and each overview are read from the band on every access, so nothing is
 * cached.
 */
using System;
using System.Collections.Generic;
using Zentafen.Map.Interfaces;
using MapWinGIS;

namespace Zentafen.Map.Entities
{
    class RasterOverviewCollection : IRasterBandCollection
    {
        private readonly GdalRasterBand _band;

        internal RasterOverviewCollection(GdalRasterBand band)
        {
            _band = band ?? throw new ArgumentNullException("band");
        }

        #region Public methods

        public IEnumerator<RasterBand> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }
        #endregion


        #region Properties
        public RasterBand this[int index]
        {
            get
            {
                // Valid indices run from 0 to Count - 1. A null overview yields null instead of a
                // wrapper, and each access creates a new wrapper.
                if (index < 0 || index >= Count)
                {
                    throw new IndexOutOfRangeException("Invalid overview index.");
                }

                GdalRasterBand band = _band.get_Overview(index);

                if (band == null)
                {
                    return null;
                }

                return new RasterBand(band, index);
            }
        }

        public int Count => _band.OverviewCount;
        #endregion
    }
}
