/*
 * Holds one material's colour vectors, scalar settings and texture paths, and reads a whole
 * material library file into a list of them. ReadMtlFile walks the file line by line, keeping one
 * current Material. Each "newmtl" line closes the current material and starts a new one, and the
 * final material is added after the last line. Vector lines must carry exactly three numbers.
 * Texture lines are resolved against the file's own folder. Tags it does not know are logged and
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using Zentafen.SystemUtils;

namespace Zentafen.Project.Scene
{
    // for configuration details: https://en.wikipedia.org/wiki/Wavefront_.obj_file#Basic_materials
    [DebuggerDisplay("Name={Name}")]
    public class Material
    {
        public Material()
        {
        }

        /// <summary>
        /// Dissolve starts at 1 only through this constructor. The parameterless one leaves it at
        /// 0.
        /// </summary>
        public Material(string name)
        {
            Name = name;
            Dissolve = 1;
        }

        public string Name { get; set; }

        public Vector3F Ka { get; set; }

        public Vector3F Kd { get; set; }

        public Vector3F Ks { get; set; }

        public Vector3F Tf { get; set; }

        public Vector3F Ke { get; set; }

        public int Illum { get; set; }

        public float Dissolve { get; set; }

        public float Ns { get; set; }

        public string MapKa { get; set; }

        public string MapKd { get; set; }

        public string MapKs { get; set; }

        public string MapD { get; set; }

        /// <summary>
        /// Set only by ReadMtlFile: true when MapKd is non-null at the moment the material is
        /// closed.
        /// </summary>
        public bool UseTexture { get; private set; }

        /// <summary>
        /// Parse failures surface as exceptions from float.Parse, int.Parse or
        /// Vector3F.ParseFromText, and a wrong component count raises ApplicationException. Either
        /// way, no partial list is returned.
        /// </summary>
        public static List<Material> ReadMtlFile(string mtlFile)
        {
            var list = new List<Material>();
            // A missing file yields an empty list rather than an exception.
            if (!File.Exists(mtlFile)) return list;
            // Null for a root path. The folder is needed to resolve the map_ texture paths below.
            var directory = Path.GetDirectoryName(mtlFile);
            if (directory == null)
            {
                throw new ApplicationException("Failed to extract directory from mlt file.");
            }
            var charsToTrim = new[] {' ', '\t'};
            using (var fs = File.OpenRead(mtlFile))
            {
                Material material = null;
                using (var sr = new StreamReader(fs))
                {
                    int lineCounter = 0;
                    // The pattern match ends the loop when ReadLine returns null at end of stream.
                    while (sr.ReadLine() is { } line)
                    {
                        lineCounter++;
                        // Only leading spaces and tabs are removed, so values keep any trailing
                        // whitespace.
                        line = line.TrimStart(charsToTrim);
                        if (string.IsNullOrWhiteSpace(line) ||
                            line == "Wavefront OBJ material file" ||
                            line[0] == '#') continue;

                        // The identifier runs up to the first space or tab, and the value is
                        // everything after that one separator. For "Kd  0.5 0.5 0.5" this gives
                        // "Kd" and " 0.5 0.5 0.5"; the empty leading entry is dropped by
                        // RemoveEmptyEntries in the Split below.
                        var firstSpace = line.IndexOfAny(charsToTrim);
                        var identifier = firstSpace < 0 ? line : line.Substring(0, firstSpace);
                        var value = firstSpace < 0 ? string.Empty : line.Substring(firstSpace + 1);
                        switch (identifier)
                        {
                            case "newmtl":
                                // Closes the previous material before replacing it. A repeated
                                // name produces a second, separate entry.
                                if (material != null)
                                {
                                    material.UseTexture = material.MapKd != null;
                                    list.Add(material);
                                }

                                material = new Material(value);
                                break;
                            case "Ka":
                                var arrKa = value.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                                // The count is checked before the null-material check, so a
                                // malformed vector line before any "newmtl" still throws, while a
                                // well-formed one there is silently dropped.
                                if (arrKa.Length != 3)
                                {
                                    throw new ApplicationException(
                                        "Unsupported/Invalid material (.mtl) file, Ka values");
                                }

                                if (material == null) break;
                                material.Ka = Vector3F.ParseFromText(arrKa);
                                break;
                            case "Kd":
                                var arrKd = value.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                                if (arrKd.Length != 3)
                                {
                                    throw new ApplicationException(
                                        "Unsupported/Invalid material (.mtl) file, Kd values");
                                }

                                if (material == null) break;
                                material.Kd = Vector3F.ParseFromText(arrKd);
                                break;
                            case "Ks":
                                var arrKs = value.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                                if (arrKs.Length != 3)
                                {
                                    throw new ApplicationException(
                                        "Unsupported/Invalid material (.mtl) file, Ks values");
                                }

                                if (material == null) break;
                                material.Ks = Vector3F.ParseFromText(arrKs);
                                break;
                            case "Tf":
                                var arrTf = value.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                                if (arrTf.Length != 3)
                                {
                                    throw new ApplicationException(
                                        "Unsupported/Invalid material (.mtl) file, Tf values");
                                }
                                if (material == null) break;
                                material.Tf = Vector3F.ParseFromText(arrTf);
                                break;
                            case "Ke":
                                var arrKe = value.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                                if (arrKe.Length != 3)
                                {
                                    throw new ApplicationException(
                                        "Unsupported/Invalid material (.mtl) file, Ke values");
                                }
                                if (material == null) break;
                                material.Ke = Vector3F.ParseFromText(arrKe);
                                break;
                            // "d" and "Tr" both write Dissolve, so whichever appears last for a
                            // material wins.
                            case "d":
                                if (material == null) break;
                                // InvariantCulture makes '.' the decimal separator whatever the
                                // machine locale is.
                                material.Dissolve = float.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "Tr":
                                if (material == null) break;
                                // Tr is stored inverted: "Tr 0.25" gives Dissolve 0.75.
                                material.Dissolve = 1.0f - float.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "illum":
                                if (material == null) break;
                                material.Illum = int.Parse(value);
                                break;
                            case "Ns":
                                if (material == null) break;
                                material.Ns = float.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            case "map_Ka":
                                if (material == null) break;
                                // Path.Combine keeps a rooted value as it is. A relative value
                                // such as "tex.png" is joined to the folder of the material file.
                                material.MapKa = Path.Combine(directory, value);
                                break;
                            case "map_Kd":
                                if (material == null) break;
                                material.MapKd = Path.Combine(directory, value);
                                break;
                            case "map_Ks":
                                if (material == null) break;
                                material.MapKs = Path.Combine(directory, value);
                                break;
                            case "map_d":
                                if (material == null) break;
                                material.MapD = Path.Combine(directory, value);
                                break;
                            default:
                                // Unknown tags do not stop parsing. They are logged with their
                                // identifier and their line number.
                                Kernel32.DebugLog("Unsupported mtl tag: {0} on line: {1}", identifier, lineCounter);
                                break;
                        }
                    }

                    // The last material has no following "newmtl" to close it, so it is flushed
                    // here after the loop.
                    if (material != null)
                    {
                        material.UseTexture = material.MapKd != null;
                        list.Add(material);
                    }
                }
            }

            return list;
        }
    }
}
