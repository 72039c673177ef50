/*
 * Exposes the bands of a MapWinGIS Image as RasterBand wrappers, numbered from 1 to NoBands and
 * read from the image on each call.
 */
using Zentafen.Map.Interfaces;
using MapWinGIS;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zentafen.Map.Entities
{
  internal class ImageBandCollection : IEnumerable<RasterBand>, IEnumerable, IRasterBandCollection
  {
    private readonly Image _image;

    internal ImageBandCollection(Image image) => this._image = image ?? throw new ArgumentNullException(nameof (image));

    public IEnumerator<RasterBand> GetEnumerator()
    {
      for (int i = 1; i <= this._image.NoBands; ++i)
        yield return this[i];
    }

    /// <summary>
    /// Indices are 1-based; 0 or anything past NoBands gives null, and each access creates a new
    /// wrapper.
    /// </summary>
    public RasterBand this[int index] => index < 1 || index > this._image.NoBands ? null : new RasterBand(this._image.get_Band(index), index);

    public int Count => this._image.NoBands;

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
  }
}
