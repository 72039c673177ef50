/*
 * A tree node describing one file with its bounding box, center, node size, URL, layer id and
 * child parts. ToJObject turns the tree into nested JSON. Only the object called with a TiledIndex
 * gets the tiled-index matrix and volume keys, because children are always serialized with null.
 */
using AgisoftTiledIndex;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Zentafen.IntrasisApp.Engine3D
{
    [DebuggerDisplay("Part: {FileName}, Nodes: {Nodes.Count}, NodeSize: {NodeSize}")]
    internal class Part
    {
        internal Part(string fileName)
        {
            FileName = fileName;
            Nodes = new List<Part>();
        }

        internal string FileName { get; set; }
        internal double[] Bbox { get; set; }
        internal double[] Center { get; set; }
        internal double NodeSize { get; set; }
        internal string Url { get; set; }
        internal int LayerId { get; set; }
        internal List<Part> Nodes { get; set; }

        internal JObject ToJObject(TiledIndex tiledIndex)
        {
            JObject jo = new JObject();
            // Only the output name gets the .bin extension, and FileName itself is unchanged.
            jo.Add("fileName", Path.ChangeExtension(FileName, ".bin"));
            jo.Add("bbox", new JArray(Bbox));
            jo.Add("center", new JArray(Center));
            jo.Add("nodeSize", NodeSize);
            jo.Add("url", Url);

            if (tiledIndex != null)
            {
                if (tiledIndex.Transform != null)
                {
                    // "matrix" appears only when the index has a transform, but the volume offset
                    // and size are written whenever an index is given.
                    jo.Add("matrix", new JArray(tiledIndex.Transform));
                }
                jo.Add("volumeOffset", new JArray(tiledIndex.VolumeOffset));
                jo.Add("volumeSize", new JArray(tiledIndex.VolumeSize));
            }

            JArray nodes = new JArray();
            foreach (Part item in Nodes)
            {
                nodes.Add(item.ToJObject(null));
            }
            jo.Add("nodes", nodes);
            jo.Add("layerId", LayerId);
            // Status is always written as 0.
            jo.Add("status", 0);
            return jo;
        }
    }
}
