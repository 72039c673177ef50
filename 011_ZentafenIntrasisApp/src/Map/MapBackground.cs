/*
 * Holds a map background's layers and scene models and reads or writes them as UTF-8 XML through
 * XmlSerializer. Load returns null for a missing file or on any exception, which it logs.
 * Otherwise it fills in FileName and IsValid, which are not serialized, and calls OnLoaded on each
 * layer. Save writes back to FileName and returns false when that is empty or writing fails.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Xml;

using Zentafen.SystemUtils;
using Zentafen.Project.Scene;

namespace Zentafen.IntrasisApp.Map
{
    [Serializable()]
    [XmlRoot("MapBackground", Namespace = "http://www.zalmerex.se/Intrasis", IsNullable = false)]
    public class MapBackground
    {
        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public bool IsValid { get; set; }

        public bool Visible { get; set; }

        public List<BackgroundLayer> Layers { get; set; }

        public List<SceneModel> SceneModels { get; set; }

        public MapBackground()
        {
            // The lists start empty, so a document without Layers or SceneModels still leaves
            // non-null lists after deserializing.
            Layers = new List<BackgroundLayer>();
            SceneModels = new List<SceneModel>();
        }

        public static MapBackground Load(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    return null;
                }

                MapBackground mapBackground;
                using (StreamReader textReader = new StreamReader(fileName, Encoding.UTF8))
                {
                    // A null XmlResolver keeps external entities and DTD references in the file
                    // from being resolved.
                    XmlReader reader = new XmlTextReader(textReader) { XmlResolver = null };
                    XmlSerializer serializer = new XmlSerializer(typeof(MapBackground));
                    mapBackground = (MapBackground)serializer.Deserialize(reader);
                    // FileName is set from the loaded path, so a later Save writes back to the
                    // same file.
                    mapBackground.FileName = fileName;
                }

                // Valid only with at least one layer; scene models alone do not count.
                mapBackground.IsValid = mapBackground.Layers.Count > 0;

                foreach (BackgroundLayer layer in mapBackground.Layers)
                {
                    layer.OnLoaded();
                }

                return mapBackground;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in MapBackground.Load(): {0}", ex.ToString());
                return null;
            }
        }

        public bool Save()
        {
            if (string.IsNullOrEmpty(FileName))
            {
                Kernel32.DebugLog("FileName is null");
                return false;
            }

            try
            {
                // The false argument overwrites an existing file instead of appending to it.
                using (var textWriter = new StreamWriter(FileName, false, Encoding.UTF8))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(MapBackground));
                    serializer.Serialize(textWriter, this);
                }

                return true;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in MapBackground.Save(): {0}", ex.ToString());
                return false;
            }
        }
    }
}
