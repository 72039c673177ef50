using System.Collections.Generic;
using System.IO;

namespace Zentafen.IntrasisApp.Engine3D
{
    /// <summary>
    /// The JSON of a mesh stored in parts: reads as the first part, the others are reached by
    /// number (1 to StreamCount).
    /// </summary>
    public class JsonMeshDataStream : MemoryStream
    {
        private readonly IList<byte[]> _parts;

        public JsonMeshDataStream(IList<byte[]> parts) : base(parts[0])
        {
            _parts = parts;
        }

        public int StreamCount => _parts.Count;

        public Stream GetDataStream(int number) => number == 1 ? this : new JsonMeshDataStream(new[] { _parts[number - 1] });
    }
}
