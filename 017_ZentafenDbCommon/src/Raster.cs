/*
 * Holds raster bytes and a header parsed from them, rebuilt whenever bytes are set; null bytes
 * leave the header null.
 */
namespace Zentafen.Db.Common
{
  public class Raster
  {
    public Raster()
    {
    }

    public Raster(byte[] bytes)
    {
      _bytes = bytes;
      Header = _bytes != null ? new RasterHeader(_bytes) : null;
    }

    public Raster(string hexWkb)
    {
      // A null hex string gives null bytes and no header; an odd-length string throws.
      _bytes = DbUtils.StringToByteArray(hexWkb);
      Header = _bytes != null ? new RasterHeader(_bytes) : null;
    }

    /// <summary>
    /// Header is re-read from the new bytes; a null array leaves it null.
    /// </summary>
    public void SetBytes(byte[] bytes)
    {
      _bytes = bytes;
      Header = _bytes != null ? new RasterHeader(_bytes) : null;
    }

    public byte[] AsByteArray() => _bytes;

    /// <summary>
    /// Zero when no bytes are held.
    /// </summary>
    public int ByteSize => _bytes != null ? _bytes.Length : 0;

    public RasterHeader Header { get; private set; } = null;

    private byte[] _bytes;
  }
}
