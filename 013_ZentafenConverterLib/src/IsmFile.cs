/*
 * Reads a layer file in code page 1252 into an ordered list of BackgroundLayer objects. A [map]
 * section lists integer id=name pairs; every other bracketed header starts a new layer, and the
 * key=value lines under it set that layer's display properties. The file counts as valid only when
 * the number of layers equals the number of map entries. All parsing happens in the constructor,
 * with errors logged and swallowed, so callers check IsValid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Zentafen.SystemUtils;
using Zentafen.IntrasisApp.Map;

namespace Zentafen.Converter.Lib {
    public class IsmFile {
        public string FileName { get; set; }

        public bool IsValid { get; private set; }

        public List<BackgroundLayer> Layers { get; private set; }

        public IsmFile(string fileName) {
            // Created before parsing so it is never null, even when the file is missing or
            // unreadable.
            this.Layers = new List<BackgroundLayer>();
            this.AnalyzeIsfFile(fileName);
            this.FileName = fileName;
        }

        private bool AnalyzeIsfFile(string fileName) {
            try {
                if (!System.IO.File.Exists(fileName)) {
                    Kernel32.DebugLog("IsmFile: {0} does not exist!", fileName);
                    return false;
                }
                string path = Path.GetDirectoryName(fileName);

                // analyze ism file ...
                string[] lines = System.IO.File.ReadAllLines(fileName, Encoding.GetEncoding(1252));
                SortedList<int, string> layerEnum = new SortedList<int, string>();
                BackgroundLayer bgLayer = null;
                int layerId;
                bool parsingLayerId = false;
                // parsingLayerId switches on at the [map] line and stays on while each key parses
                // as an integer; the first non-integer key, such as a following [Roads] header,
                // switches it off, and that same line is then handled as a layer line.
                foreach (string line in lines) {
                    if (!string.IsNullOrWhiteSpace(line)) {
                        // Split has no limit, so only the text between the first and second '=' is
                        // used as the value.
                        string[] linePair = line.Split('=');

                        if (!parsingLayerId) {
                            if (line.ToLower() == "[map]") {
                                parsingLayerId = true;
                                continue;
                            }
                        } else {
                            if (!int.TryParse(linePair[0], out layerId)) {
                                parsingLayerId = false;
                            }
                        }
                        if (parsingLayerId) {
                            // Parsing layer id paramets
                            layerId = Convert.ToInt32(linePair[0]);
                            // A repeated id makes Add throw, which aborts parsing.
                            layerEnum.Add(layerId, linePair[1]);
                        } else {
                            if (line[0] == '[') {
                                if (bgLayer != null) {
                                    Layers.Add(bgLayer);
                                }
                                // Drops the first and last characters, so [Roads] names the layer
                                // Roads; the previous layer was just stored.
                                bgLayer = new BackgroundLayer(line.Substring(1, line.Length - 2));
                            } else {
                                // A property line before any header finds bgLayer null, and the
                                // resulting exception aborts parsing; unknown keys are ignored.
                                switch (linePair[0].ToLower()) {
                                    case "visible":
                                        bgLayer.Visible = linePair[1] == "1";
                                        break;
                                    case "style":
                                        bgLayer.Style = Convert.ToInt16(linePair[1]);
                                        break;
                                    case "color":
                                        bgLayer.Color = Convert.ToInt32(linePair[1]);
                                        break;
                                    case "size":
                                        // Uses the invariant culture, so a dotted or comma decimal
                                        // separator is read the same on every machine.
                                        bgLayer.Size = Convert.ToDouble(linePair[1].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "outline":
                                        int outline = Convert.ToInt32(linePair[1]);
                                        // Zero means no outline and is stored as null.
                                        bgLayer.Outline = (outline != 0) ? outline : null;
                                        break;
                                    case "outlinecolor":
                                        bgLayer.OutlineColor = Convert.ToInt32(linePair[1]);
                                        break;
                                }
                            }
                        }
                    }
                }
                // Stores the last layer; if no header was seen, this adds null.
                Layers.Add(bgLayer);

                // Check if we have everything ...
                IsValid = (Layers.Count == layerEnum.Count);
                return IsValid;
            } catch (Exception e) {
                Kernel32.DebugLog(e.ToString());
                return false;
            }
        }
    }
}
