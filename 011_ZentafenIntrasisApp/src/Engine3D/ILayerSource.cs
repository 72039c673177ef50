/*
 * Disposable row reader: Read advances to the next row, and columns are read by index.
 */
using System;

namespace Zentafen.IntrasisApp.Engine3D
{
    internal interface ILayerSource : IDisposable
    {
        public bool Read();
        public int GetInt32(int index);
        public string ReadAsString(int index);
        public NetTopologySuite.Geometries.Geometry GetGeometry();
        public int GetObjectId();
        public int GetObjectIdIndex();
        /// <summary>
        /// Maps a column name to the index used by GetInt32 and ReadAsString.
        /// </summary>
        public int GetOrdinal(string columnName);
    }
}
