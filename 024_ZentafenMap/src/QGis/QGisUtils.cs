/*
 * Converts between the application's map objects and QGIS text formats: "r,g,b,a" color strings,
 * size units, PostgreSQL and WMS datasource strings, GeoPackage "file|layername=" sources,
 * relative and absolute file paths, and layer ids. GetDatasource turns a layer's SQL into a QGIS
 * datasource after ReplaceAliases swaps alias names for field names, and GetSqlFromQGisDatasource
 * reads that SQL back for CheckUseAlias and GetAttrField. GetUrlPartsFromSource splits
 * "&"-separated sources into UrlParts, which the URL and WMS layer helpers build on.
 * ReplaceDataSourceInQlr and both UpdateDataSource overloads point qlr layers at a new GeoPackage,
 * using relative paths when the two folders are equal or nested. MakeRelativeFilePath and
 * MakeFullFilePath briefly change the process's current directory.
 */
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using StringExtensions = Zentafen.SystemUtils.StringExtensions;

namespace Zentafen.Map.QGis
{
    public static class QGisUtils
    {
        /// <summary>
        /// Writes red, green, blue and alpha in that order, each passed through Convert.ToInt16;
        /// for example 255, 128, 0, 255 gives "255,128,0,255". A null color gives null rather than
        /// an empty string.
        /// </summary>
        public static string DrawColorToQGisString(SymbolColor color)
        {
            if (color == null)
                return null;
            int r = Convert.ToInt16(color.Red);
            int g = Convert.ToInt16(color.Green);
            int b = Convert.ToInt16(color.Blue);
            int a = Convert.ToInt16(color.Alpha);
            int[] colors = new int[] { r, g, b, a };
            return string.Join(",", colors);
        }

        /// <summary>
        /// Only red, green and blue come from ColorUtils.GetRgb, and the fourth field is always
        /// written as 255 whatever the input value holds.
        /// </summary>
        public static string UIntColorToQGisString(uint color)
        {
            ColorUtils.GetRgb((int)color, out int r, out int g, out int b);
            int[] colors = new int[] { r, g, b, 255 };
            return string.Join(",", colors);
        }

        /// <summary>
        /// Expects at least four comma-separated integers in r,g,b,a order and reorders them for
        /// FromArgb, which takes alpha first: "255,128,0,200" becomes FromArgb(200, 255, 128, 0).
        /// Null or empty gives 0; fewer than four fields or a non-integer field throws.
        /// </summary>
        public static uint QGisColorToUint(this string qgisColor)
        {
            if (string.IsNullOrEmpty(qgisColor))
                return 0;
            string[] colors = qgisColor.Split(',');
            return ColorUtils.ColorToUInt(System.Drawing.Color.FromArgb(int.Parse(colors[3]), int.Parse(colors[0]), int.Parse(colors[1]), int.Parse(colors[2])));
        }

        /// <summary>
        /// Same parsing as QGisColorToUint, but returns the Color itself; null or empty gives
        /// Color.Empty, and FromArgb throws for a component outside 0..255.
        /// </summary>
        public static Color QGisColorToColor(string qgisColor)
        {
            if (string.IsNullOrEmpty(qgisColor))
                return Color.Empty;
            string[] colors = qgisColor.Split(',');
            return Color.FromArgb(int.Parse(colors[3]), int.Parse(colors[0]), int.Parse(colors[1]), int.Parse(colors[2]));
        }

        /// <summary>
        /// A null unit or "MM" is millimetres: 2.54 mm at 96 dpi gives 2.54 / 25.4 * 96 = 9.6 px.
        /// "Point" is multiplied by about 4/3 and ignores dpi, so 12 pt gives about 16 px. Any
        /// other unit string returns the value unchanged.
        /// </summary>
        public static double ToPixelSize(double value, string sizeUnit, int dpi = 96)
        {
            if(sizeUnit == null || sizeUnit == "MM")
            {
                return value / 25.4 * dpi;
            }
            else if(sizeUnit == "Point")
            {
                return value * 1.333333333;
            }
            return value;
        }

        /// <summary>
        /// Inverse of the millimetre branch of ToPixelSize: 9.6 px at 96 dpi gives 9.6 / 96 * 25.4
        /// = 2.54 mm.
        /// </summary>
        public static double FromPixelToMmSize(double value, int dpi = 96)
        {
            return value / dpi * 25.4;
        }

        /// <summary>
        /// NpgsqlConnectionStringBuilder parses the whole connection string, so a string it cannot
        /// parse throws here; Password is null when the string has none.
        /// </summary>
        public static string GetPassword(string connectionString)
        {
            var builder = new Npgsql.NpgsqlConnectionStringBuilder(connectionString);
            return builder.Password;
        }

        /// <summary>
        /// Builds a QGIS PostgreSQL datasource of the form "dbname='…' host=… port=… user='…'
        /// password='…' key='fid' type='…' table="(SQL)" (geometry column)". The password is read
        /// from the session's connection string, the other connection values from
        /// dbSession.Connection.
        /// </summary>
        public static string GetDatasource(IDbSession dbSession, IFeatureLayer featureLayer)
        {
            var layerDef = featureLayer.LayerDef;
            var pwd = GetPassword(dbSession.ConnectionString);
            // Line breaks become spaces so the SQL fits on one line, double quotes are escaped as
            // \" so they do not close the table="…" value, and each "SELECT DISTINCT" gains a
            // row_number() column named fid, counting from 0, to serve as key='fid'.
            // ReplaceAliases reads its FeatureLayer argument, so featureLayer must be a
            // FeatureLayer.
            var useSql = ReplaceAliases(layerDef.Sql.Replace("\r", " ").Replace("\n", " ").Replace("\"", "\\\"").Replace("SELECT DISTINCT", "SELECT DISTINCT (row_number() OVER() -1)::INTEGER AS \\\"fid\\\","), featureLayer as FeatureLayer);
            // Only the text after the first "ORDER BY" is passed through alias replacement a
            // second time. If the SQL has several ORDER BY clauses, the later ones stay in that
            // text.
            var al = useSql.Split("ORDER BY", 2);
            if (al.Length > 1)
            {
                var orf = ReplaceAliases(al[1], featureLayer as FeatureLayer);
                useSql = al[0] + " ORDER BY " + orf;
            }
            var sb = new StringBuilder();
            // dbname and user are wrapped in single quotes, while host and port are written bare.
            sb.Append($"dbname='{dbSession.Connection.Database}'");
            sb.Append($" host={dbSession.Connection.Host}");
            sb.Append($" port={dbSession.Connection.Port}");
            sb.Append($" user='{dbSession.Connection.UserName}'");
            sb.Append($" password='{pwd}'");
            sb.Append(" key='fid'");
            sb.Append($" type='{layerDef.GeometryType.ToString()}'");
            // The SQL is wrapped as a parenthesised subquery inside table="…";
            // GetSqlFromQGisDatasource later takes this part back out of the datasource.
            sb.Append(" table=\"(");  
            sb.Append(useSql);
            sb.Append(")\"");
            // Falls back to "the_geom" when there is no OgrLayer or it reports no geometry column.
            var geometryColumnName = featureLayer.OgrLayer?.GeometryColumnName ?? "the_geom";
            sb.Append($" ({geometryColumnName})");
            return sb.ToString();
        }

        /// <summary>
        /// Same output as the IDbSession overload, but the database name comes from gisDb.Database
        /// and the geometry column has no fallback.
        /// </summary>
        public static string GetDatasource(GisDb gisDb, IFeatureLayer featureLayer)
        {
            var layerDef = featureLayer.LayerDef;
            var useSql = ReplaceAliases(layerDef.Sql.Replace("\r", " ").Replace("\n", " ").Replace("\"", "\\\"").Replace("SELECT DISTINCT", "SELECT DISTINCT (row_number() OVER() -1)::INTEGER AS \\\"fid\\\","), featureLayer as FeatureLayer);
            var al = useSql.Split("ORDER BY", 2);
            if (al.Length > 1)
            {
                var orf = ReplaceAliases(al[1], featureLayer as FeatureLayer);
                useSql = al[0] + " ORDER BY " + orf;
            }
            var pwd = GetPassword(gisDb.ConnectionString);
            var sb = new StringBuilder();
            sb.Append($"dbname='{gisDb.Database}'");
            sb.Append($" host={gisDb.Connection.Host}");
            sb.Append($" port={gisDb.Connection.Port}");
            sb.Append($" user='{gisDb.Connection.UserName}'");
            sb.Append($" password='{pwd}'");
            sb.Append(" key='fid'");
            sb.Append($" type='{layerDef.GeometryType.ToString()}'");
            sb.Append(" table=\"(");
            sb.Append(useSql);
            sb.Append(")\"");
            // With no OgrLayer, or no geometry column name, this writes "()" with nothing inside
            // the parentheses.
            sb.Append($" ({featureLayer.OgrLayer?.GeometryColumnName})");
            return sb.ToString();
        }

        /// <summary>
        /// Builds "crs=epsg:N&amp;format=…&amp;styles=…&amp;layers=…&amp;url=…" from the layer's
        /// WmsSource. styles is written only when includeStyles is true, and layers and url are
        /// left out when blank. GetUrlPartsFromSource reads this "&amp;"-separated form back.
        /// </summary>
        public static string GetDatasource(WMSMapLayer wmsMapLayer, string layerName, string url, bool includeStyles = true)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("crs=epsg:{0}", wmsMapLayer.WmsSource.Epsg);
            sb.AppendFormat("&format={0}", wmsMapLayer.WmsSource.Format);
            if (includeStyles)
                sb.AppendFormat("&styles={0}", wmsMapLayer.WmsSource.Styles);
            if (!string.IsNullOrWhiteSpace(layerName))
                sb.AppendFormat("&layers={0}", layerName);
            if (!string.IsNullOrWhiteSpace(url))
                sb.AppendFormat("&url={0}", url);
            return sb.ToString();
        }

        public static System.Drawing.Font GetFontFromSettings(QGisMapLayerLabelingSettings settings)
        {
            var fontstyle = settings.TextStyle.GetFontStyle();
            var font = QGisUtils.GetFontFamily(settings.TextStyle.fontFamily);
            double fontSize = UtilFunctions.ToDouble(settings.TextStyle.fontSize, 8);
            // Renaming "Point" to "PointX1" makes ToPixelSize return the number unchanged, because
            // Font is then given GraphicsUnit.Point and converts it itself.
            string unit = settings.TextStyle.fontSizeUnit == "Point" ? "PointX1" : settings.TextStyle.fontSizeUnit;
            var size = (float)QGisUtils.ToPixelSize(fontSize, unit);
            // A missing unit or "MM" has already been converted to pixels and is read as pixels.
            // Any other unit name that GraphicsUnit cannot parse falls back to Point.
            var style = System.Enum.TryParse<GraphicsUnit>(settings.TextStyle.fontSizeUnit, out var gs) ? gs : (settings.TextStyle.fontSizeUnit == null || settings.TextStyle.fontSizeUnit == "MM" ? GraphicsUnit.Pixel : GraphicsUnit.Point);
            return new System.Drawing.Font(font, size, fontstyle, style);
        }

        /// <summary>
        /// Looks for an installed family with exactly the given name, then for the first one whose
        /// name contains "Arial", and returns null when neither is found.
        /// </summary>
        private static System.Drawing.FontFamily GetFontFamily(string fontFamilyName)
        {
            var families = FontFamily.Families;
            var useFF = families.FirstOrDefault(ff => ff.Name == fontFamilyName);
            if (useFF != null)
                return useFF;
            return families.FirstOrDefault(ff => ff.Name.Contains("Arial"));
        }

        /// <summary>
        /// Finds "table=" case-insensitively, keeps what follows its first '=', and cuts at the
        /// last space. For a GetDatasource result ending in table="(SELECT …)" (the_geom), this
        /// yields "(SELECT …)" with its quotes and parentheses. The call throws when "table=" is
        /// absent or no space follows it.
        /// </summary>
        public static string GetSqlFromQGisDatasource(string datasource)
        {
            var parts = datasource.Substring(datasource.ToLower().IndexOf("table=", StringComparison.Ordinal)).Split(new char[] { '=' }, 2);
            return parts[1].Substring(0, parts[1].LastIndexOf(' '));
        }

        /// <summary>
        /// Check if dataSource is set as a relative path
        /// </summary>
        /// <param name="dataSource">may have the pattern path_of_the_gpkg_file|path_of_the_file_in_the_gpkg file</param>
        /// <returns></returns>
        public static bool IsRelativePath(string dataSource, bool includeCurrentFolder = false)
        {
            ArgumentNullException.ThrowIfNull(dataSource, nameof(dataSource));
            // Only the file part before the first '|' is tested.
            if (dataSource.Contains('|'))
            {
                var parts = dataSource.Split('|');
                dataSource = parts[0] ?? ""; //remove the gpkg internal path of a file
            }
            if (Path.IsPathRooted(dataSource))
                return false;
            // A leading "./" or ".\" is removed so that the separator inside it does not on its
            // own mark the path as relative.
            if (dataSource.StartsWith("./") || dataSource.StartsWith(".\\"))
            {
                dataSource = dataSource[2..^0]; //remove leading ./
            }
            // "data/a.gpkg" gives true. "a.gpkg" and "./a.gpkg" give false unless
            // includeCurrentFolder is set, in which case any name longer than three characters
            // counts. A rooted path such as "C:\x.gpkg" has already returned false.
            return dataSource.Contains('\\') || dataSource.Contains('/') || (includeCurrentFolder && dataSource.Length > 3);
        }

        /// <summary>
        /// The data source of a qlr layer made relative to sitePath: a path that is not rooted is taken
        /// from the qlr file's folder; a gpkg layer part after '|' is kept.
        /// </summary>
        public static string UpdateRelativePath(this string dataSource, string sitePath, string qlrFileName)
        {
            // Splitting with a count of 2 keeps everything after the first '|' intact. For
            // example, qlr "C:\maps\a.qlr", source "data\x.gpkg|layername=roads" and sitePath
            // "C:\" give "maps\data\x.gpkg|layername=roads" on Windows.
            var parts = dataSource.Split('|', 2);
            var fullPath = Path.IsPathRooted(parts[0]) ? parts[0] : Path.Combine(Path.GetDirectoryName(qlrFileName) ?? "", parts[0]);
            var relativePath = Path.GetRelativePath(sitePath, fullPath);
            return parts.Length == 2 ? relativePath + "|" + parts[1] : relativePath;
        }

        /// <summary>
        /// Returns everything before the last separator. '/' is checked before '\', so "a\b/c"
        /// gives "a\b"; a string with neither separator throws.
        /// </summary>
        public static string GetRelativeFolder(string dataSource)
        {
            if (dataSource.Contains('/'))
            {
                var i = dataSource.LastIndexOf('/');
                return dataSource[..i];
            }
            if (dataSource.Contains('\\'))
            {
                var i = dataSource.LastIndexOf('\\');
                return dataSource[..i];
            }
            throw new ApplicationException("dataSource does not contain relative path!");
        }

        /// <summary>
        /// Without '|', absoluteFilePath is treated as a folder: a trailing '/' is added and
        /// relativeFilePath is resolved as a Uri, so ".." segments are applied. A base that is not
        /// an absolute path makes the Uri constructor throw.
        /// </summary>
        public static string GetFullFilePathFromRelativePath(string absoluteFilePath, string relativeFilePath)
        {
            if (!absoluteFilePath.Contains('|')) //no subPath inside gpkg file
            {
                if (!absoluteFilePath.EndsWith('/'))
                    absoluteFilePath += "/";
                var uri = new Uri(new Uri(absoluteFilePath), relativeFilePath);
                return uri.LocalPath;
            }
            //else absoluteFilePath has a subpath inside a gpkg file
            string gpkgPath = null;
            if (absoluteFilePath.Contains('|'))
            {
                // The text after the first '|' is set aside and appended again after the combined
                // path. Path.Combine returns relativeFilePath alone when it is rooted.
                int i = absoluteFilePath.IndexOf('|');
                gpkgPath = absoluteFilePath[(i + 1)..];
                absoluteFilePath = absoluteFilePath[..i];
            }
            var fullPath = Path.Combine(Path.GetFullPath(absoluteFilePath), relativeFilePath);
            if (gpkgPath == null)
                return fullPath;
            return fullPath + "|" + gpkgPath;
        }

        /// <summary>
        /// Takes the guid part of a layer id joined with '_'. A final segment of 32 characters is
        /// returned as is. An id with no '-' has its last five segments joined with '-', so
        /// "roads_a_b_c_d_e" gives "a-b-c-d-e". Otherwise the last segment is returned, which is
        /// where MakeId's hyphenated guid lands. Any exception, including a null id, gives an empty
        /// string.
        /// </summary>
        public static string GetGuidFromId(string id)
        {
            try
            {
                var ss = id.Split("_");
                if (ss.Last().Length == 32)
                    return ss.Last();
                if (!id.Contains('-'))
                    return string.Join('-', ss.TakeLast(5));
                else
                    return ss.Last();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Any datasource containing "url=" is treated as WMS.
        /// </summary>
        public static bool IsWmsSource(string datasource)
        {
            return datasource.Contains("url=");
        }

        /// <summary>
        /// MakeUrl puts the username and password into the URL when both are present; a source that
        /// fails to parse gives an empty string.
        /// </summary>
        public static string GetUrlFromSource(string source)
        {
            var bkt = GetUrlPartsFromSource(source);
            if (bkt != null) return bkt.MakeUrl();
            return string.Empty;
        }

        public static string GetLayersFromSource(string source)
        {
            var bkt = GetUrlPartsFromSource(source);
            if (bkt == null)
                return string.Empty;
            return bkt.Layers;
        }

        /// <summary>
        /// Turns "file.gpkg|roads" into "file.gpkg|layername=roads". A path already holding both
        /// '|' and '=' is returned unchanged, and only the first two '|' parts are used.
        /// </summary>
        public static string GetQGisGpkgSource(string path)
        {
            if (path.Contains('|') && path.Contains('='))
                return path;
            var ss = path.Split("|");
            if(ss != null && ss.Length > 1)
            {
                return ss[0] + "|layername=" + ss[1];
            }
            return path;
        }

        /// <summary>
        /// Inverse of GetQGisGpkgSource: "file.gpkg|layername=roads" becomes "file.gpkg|roads".
        /// </summary>
        public static string GetZentafenGpkgSource(string path)
        {
            var ss = path.Split("|layername=");
            if (ss != null && ss.Length > 1)
            {
                return ss[0] + "|" + ss[1];
            }
            return path;
        }

        /// <summary>
        /// Like the one-argument overload, but the file part is first resolved against qgisPath,
        /// which is used as the base folder.
        /// </summary>
        public static string GetZentafenGpkgSource(string path, string qgisPath)
        {
            var ss = path.Split("|layername=");
            if (ss != null && ss.Length > 1)
            {
                return GetFullFilePathFromRelativePath(qgisPath, ss[0]) + "|" + ss[1];
            }
            return path;
        }

        /// <summary>
        /// string.Split always returns at least one element, so this gives the text before the
        /// first '|', or the whole path when there is no '|'.
        /// </summary>
        public static string GetGpkgFilePath(string path)
        {
            var ss = path.Split("|");
            if (ss != null && ss.Length > 0) 
                return ss[0];
            return path;
        }

        /// <summary>
        /// Tries "|layername=" first and then a plain '|'. A path with neither separator is
        /// returned whole rather than as an empty layer name.
        /// </summary>
        public static string GetGpkgLayer(string path)
        {
            var ss = path.Split("|layername=");
            if (ss.Length < 2)
                ss = path.Split("|");
            if (ss != null && ss.Length > 1) 
                return ss[1];
            return path;
        }

        /// <summary>
        /// Accepts "true" in any case or "1"; null and any other text give false.
        /// </summary>
        public static bool ConvertQGisValueToBool(string? value)
        {
            return (value?.ToLower()) == "true" || value == "1";
        }

        public static UrlParts GetUrlPartsFromSource(string source)
        {
            try
            {
                var flds = source.Split("&");
                string url = null;
                string username = null;
                string password = null;
                List<string> layersList = new(); //encoding : CARTA10K.SH4133

                foreach (var s in flds)
                {
                    var kv = s.Split('=');
                    var key = kv[0].ToLower();
                    switch (key)
                    {
                        case "url":
                            url = kv[1];
                            break;
                        case "username":
                            username = kv[1];
                            break;
                        case "password":
                            password = kv[1];
                            break;
                        case "layers":
                            layersList.Add(kv[1]);
                            break;
                    }
                }
                var layers = string.Join(',', layersList);
                // Credentials are kept only when both are non-empty; otherwise the two-argument
                // constructor leaves them null.
                if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                {
                    return new UrlParts(url, username, password, layers);
                }
                return new UrlParts(url, layers);

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Collects WMS layer names from the map layers whose layer-tree entry in the group has the
        /// same name. A layer with no such entry, or one marked "Qt::Unchecked" in any case, is
        /// skipped. The result has no duplicates and no blank names.
        /// </summary>
        public static List<string> GetWmsLayers(QGisProjectLayersMapLayer[] mapLayers, QGisLayerTreeGroup layerTreeGroup)
        {
            List<string> layers = new List<string>();
            foreach (var mapLayer in mapLayers)
            {
                var layerTree = layerTreeGroup.Layers.OfType<QGisLayerTreeGroupLayerTreeLayer>().FirstOrDefault(x => x.Name == mapLayer.layername);
                if (layerTree == null || layerTree.@checked.ToLower() == "qt::unchecked")
                {
                    continue;
                }
                else
                {
                    var urlParts = GetUrlPartsFromSource(mapLayer.datasource);
                    var wmsLayers = urlParts.Layers.Split(",");
                    if (wmsLayers.Length > 0) //there are various wms services in this one
                    {
                        // A list such as "a,,b", or an empty layers value, produces blank entries,
                        // and these are removed here.
                        wmsLayers = wmsLayers.Where(lyr => !string.IsNullOrWhiteSpace(lyr)).ToArray();
                        if (wmsLayers.Length > 0)
                        {
                            layers.AddRange(wmsLayers);
                        }
                    }
                    else
                    {
                        layers.Add(urlParts.Layers);
                    }
                }

            }
            return layers.Distinct().Where(lyr=>!string.IsNullOrWhiteSpace(lyr)).ToList();
        }
        /// <summary>
        /// Returns the raw comma split, with no removal of duplicates or blanks; an empty layers
        /// value gives one empty entry.
        /// </summary>
        public static List<string> GetWmsLayers(QGisProjectLayersMapLayer mapLayer)
        {
            return GetUrlPartsFromSource(mapLayer.datasource).Layers.Split(',').ToList();
        }

        public static string BuildFilenameFromIpfFile(string ipfFilePath, string extension, string gisViewName, bool isGisViewExport = false)
        {
            var dirPath = Path.GetDirectoryName(ipfFilePath);
            if(dirPath == null)
                throw new ApplicationException($"{nameof(BuildFilenameFromIpfFile)}({ipfFilePath}), {nameof(ipfFilePath)} is null!");
            var dirAndName = Path.Combine(dirPath, ipfFilePath is null ? String.Empty:Path.GetFileNameWithoutExtension(ipfFilePath));
            return string.Concat(dirAndName, "_", gisViewName, isGisViewExport ? Strings.GisViewExport_Gpkg_suffix : String.Empty, ".", extension);
        }

        /// <summary>
        /// "C:\p\a.gpkg" with extension "gpkg" and no view name gives "C:\p\a.gpkg"; with view name
        /// "v1" it gives "C:\p\a_v1.gpkg".
        /// </summary>
        public static string BuildFilenameForGpkg(string filename, string extension, string gisViewName = null)
        {
            var dirPath = Path.GetDirectoryName(filename);
            if (dirPath == null)
                throw new ApplicationException($"{nameof(BuildFilenameForGpkg)}({filename}), dirPath is null!");
            var name = Path.GetFileNameWithoutExtension(filename);
            var dirAndName = gisViewName == null ? Path.Combine(dirPath, name) : Path.Combine(dirPath, name + "_" + gisViewName);
            return dirAndName + "." + extension;
        }

        /// <summary>
        /// FindAliasFields and FindFields are parallel lists, where index i pairs an alias with its
        /// field. Each alias written as as \"alias\" (lowercase "as" with escaped quotes, as
        /// produced in GetDatasource) is replaced with as \"field\". The alias "Name" is skipped,
        /// and the replacements build on each other. With alias "Road" and field "road_nm", as
        /// \"Road\" becomes as \"road_nm\".
        /// </summary>
        public static string ReplaceAliases(string sql, FeatureLayer featureLayer)
        {
            var ssq = sql;
            for (int i = 0; i < featureLayer.FindAliasFields.Count; i++)
            {
                var oldKey = featureLayer.FindAliasFields[i];
                var newKey = featureLayer.FindFields[i];
                if (string.CompareOrdinal(oldKey, "Name") != 0)
                {
                    ssq = sql.Replace("as \\\"" + oldKey + "\\\"", "as \\\"" + newKey + "\\\"");

                    sql = ssq;
                }
            }
            return ssq;
        }

        /// <summary>
        /// Matches the field name exactly; returns an empty string when there are no aliases or
        /// none matches.
        /// </summary>
        public static string GetAlias(string fieldName, QGisFieldAlias[] aliases)
        {
            if (aliases == null)
                return string.Empty;
            var fa = aliases.FirstOrDefault(x => x.field == fieldName);
            if (fa == null)
                return string.Empty;
            return fa.name;
        }

        public static string MakeRelativeFilePath(Uri qgisRelRoot, string dataSource)
        {
            var parts = dataSource.Split('|');
            string dir = System.IO.Directory.GetCurrentDirectory();
            System.IO.Directory.SetCurrentDirectory(Uri.UnescapeDataString(qgisRelRoot.AbsolutePath));
            string absFilePath = System.IO.Path.GetFullPath(parts[0].Replace('/', '\\'));
            System.IO.Directory.SetCurrentDirectory(dir);
            var qlrFileUri = new Uri(absFilePath, UriKind.Absolute);
            return Uri.UnescapeDataString(qgisRelRoot.MakeRelativeUri(qlrFileUri).ToString());
        }

        /// <summary>
        /// Uses the same current-directory switch as MakeRelativeFilePath to resolve dataSource
        /// against rootDir.
        /// </summary>
        public static string MakeFullFilePath(string rootDir, string dataSource)
        {
            string dir = System.IO.Directory.GetCurrentDirectory();
            System.IO.Directory.SetCurrentDirectory(rootDir);
            string absFilePath = System.IO.Path.GetFullPath(dataSource);
            System.IO.Directory.SetCurrentDirectory(dir);
            return absFilePath;
        }

        /// <summary>
        /// Looks only at the select list before the first " FROM ". Finding the field name there
        /// wins over finding the alias, and both checks are plain substring matches, so "id" is
        /// also found inside "fid".
        /// </summary>
        public static bool CheckUseAlias(string datasource, string fieldName, string aliasName)
        {
            var sql = GetSqlFromQGisDatasource(datasource);
            var sParts = sql.Split(" FROM ");
            if (sParts.Length > 0)
            {
                if (sParts[0].Contains(fieldName))
                    return false;
                if (sParts[0].Contains(aliasName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns fieldName or aliasName when it appears in the select list. Otherwise it finds
        /// the field's index in FindFields and returns the alias or the field of that same index,
        /// as CheckUseAlias decides, falling back to fieldName.
        /// </summary>
        public static string GetAttrField(string datasource, string fieldName, string aliasName, FeatureLayer featureLayer)
        {
            var sql = GetSqlFromQGisDatasource(datasource);
            var sParts = sql.Split(" FROM ");
            if (sParts.Length > 0)
            {
                if (sParts[0].Contains(fieldName))
                    return fieldName;
                if (sParts[0].Contains(aliasName))
                    return aliasName;
                var idx = featureLayer.FindField(fieldName);
                if (idx >= 0)
                {
                    if (CheckUseAlias(datasource, featureLayer.FindFields[idx], featureLayer.FindAliasFields[idx]))
                    {
                        return featureLayer.FindAliasFields[idx];
                    }
                    return featureLayer.FindFields[idx];
                }
            }
            return fieldName;
        }

        /// <summary>
        /// Changes the Field of a UniqueValueSymbol or ClassBreaksSymbol in place and returns the
        /// same object; other symbol types pass through untouched.
        /// </summary>
        public static Symbol GetSymbolWithCorrectedField(FeatureLayer featureLayer, Symbol symbol)
        {
            if (symbol == null)
                return null;
            if (symbol is UniqueValueSymbol uvs)
            {
                uvs.Field = GetSymbolField(featureLayer, uvs.Field);
                return uvs;
            }
            if(symbol is ClassBreaksSymbol cbs)
            {
                cbs.Field = GetSymbolField(featureLayer, cbs.Field);
                return cbs;
            }
            return symbol;
        }

        /// <summary>
        /// A real field name found by FindField is returned from FindFields. An alias is mapped to
        /// the field at the same index in FindFields. Anything else is returned unchanged.
        /// </summary>
        public static string GetSymbolField(FeatureLayer featureLayer, string currentField)
        {
            var idx = featureLayer.FindField(currentField);
            if(idx >= 0)
                return featureLayer.FindFields[idx];
            for (int i = 0; i < featureLayer.FindAliasFields.Count; i++)
            {
                if (featureLayer.FindAliasFields[i] == currentField)
                    return featureLayer.FindFields[i];
            }
            return currentField;
        }

        /// <summary>
        /// Points every maplayer datasource and every layer-tree-layer "source" attribute in the
        /// qlr at newFileName, keeping any '|' layer part, and saves over the same file. Paths
        /// become relative when the qlr's folder and the new file's folder are ordinally equal or
        /// one lies under the other according to IsSubPathOf.
        /// </summary>
        public static void ReplaceDataSourceInQlr(string qlrFileName, string newFileName)
        {

            var xml = new XmlDocument();
            xml.Load(qlrFileName);


            var qgisDir = Path.GetDirectoryName(qlrFileName);
            var dir = Path.GetDirectoryName(newFileName);

            var useRelativePath = string.CompareOrdinal(qgisDir, dir) == 0;
            if (!useRelativePath)
                useRelativePath = StringExtensions.IsSubPathOf(qgisDir, dir) || StringExtensions.IsSubPathOf(dir, qgisDir);
            // "//maplayer" matches maplayer elements at any depth in the document.
            var maplayers = xml.SelectNodes("//maplayer")?.OfType<XmlElement>() ?? new List<XmlElement>();
            foreach (XmlElement maplayer in maplayers)
            {
                var dataSourceNode = maplayer.SelectSingleNode("./datasource");
                if(dataSourceNode != null)
                {
                    var ds = UpdateDataSource(dataSourceNode.InnerText, useRelativePath, qgisDir, newFileName);
                    dataSourceNode.InnerText = ds;
                }
            }
            var layerTrees = xml.GetElementsByTagName("layer-tree-layer").OfType<XmlElement>();
            foreach(var layerTree in layerTrees)
            {
                var attrs = layerTree.Attributes.OfType<XmlAttribute>().Where(a=>a.Name == "source");
                foreach (var a in attrs)
                {
                    var sor = UpdateDataSource(a.InnerText, useRelativePath, qgisDir, newFileName);
                    a.InnerText = sor;
                }
            }
            xml.Save(qlrFileName);
        }

        /// <summary>
        /// Empty '|' parts are dropped, and the layer part is kept only when exactly two parts
        /// remain. With directory "C:\maps" and new file "C:\maps\data\n.gpkg",
        /// "old.gpkg|layername=roads" becomes "data\n.gpkg|layername=roads". When relative paths
        /// are not used, or directory is null, the absolute new name is used instead.
        /// </summary>
        public static string UpdateDataSource(string oldDataSource, bool useRelativePath, string? directory, string newFileName)
        {
            string[] parts = oldDataSource.Split('|',StringSplitOptions.RemoveEmptyEntries);
            if (!useRelativePath)
            {
                if (parts.Length == 2)
                    return newFileName + "|" + parts[1];
                return newFileName;
            }
            if (directory is not null)
            {
                var newSource = Path.GetRelativePath(directory, newFileName);
                if (parts.Length == 2)
                    return newSource + "|" + parts[1];
                return newSource;
            }
            if (parts.Length == 2)
                return newFileName + "|" + parts[1];
            return newFileName;
        }

        /// <summary>
        /// Rewrites, in memory only, the datasource of each qlr map layer whose id yields the
        /// UniqueId of a layer in the group. Relative paths are considered only when
        /// mapFileDirectory is given. An exception is logged and swallowed, so layers already
        /// updated keep their new values.
        /// </summary>
        public static void UpdateDataSource(Qlr qgisLayerDef, IGroupLayer groupLayer, string? mapFileDirectory, string gpkgFileName)
        {
            try
            {
                var dir = Path.GetDirectoryName(gpkgFileName)!;
                bool useRelPath = false;
                if (mapFileDirectory is not null)
                {
                    useRelPath = string.CompareOrdinal(mapFileDirectory, dir) == 0;
                    if (!useRelPath)
                        useRelPath = StringExtensions.IsSubPathOf(mapFileDirectory, dir) || StringExtensions.IsSubPathOf(dir, mapFileDirectory);
                }
                foreach (var layer in groupLayer.Layer)
                {
                    var lyr = qgisLayerDef.MapLayers!.FirstOrDefault(lyr => GetGuidFromId(lyr.id) == layer.UniqueId);
                    if (lyr == null)
                        continue;
                    lyr.datasource = UpdateDataSource(lyr.datasource, useRelPath, mapFileDirectory, gpkgFileName);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Drops ',', ':' and ';', maps the remaining listed characters as marked, and appends "_"
        /// plus the given guid or a new hyphenated one. For example, "Road (A-1): ä" gives
        /// "Road__A_1__a_&lt;guid&gt;", from which GetGuidFromId returns the guid.
        /// </summary>
        public static string MakeId(string layerName, string guid = null)
        {
            var chs = new List<char>();
            foreach (char c in layerName.Where(ch => ch is not (',' or ':' or ';')))
            {
                switch (c)
                {
                    //each of these will be converted to '_'
                    case ' ':
                    case '(':
                    case ')':
                    case '-':
                        chs.Add('_');
                        break;
                    //each of these will be converted to 'a'
                    case 'ä':
                    case 'å':
                        chs.Add('a');
                        break;
                    //each of these will be converted to 'o'
                    case 'ö':
                        chs.Add('o');
                        break;
                    //each of these will be converted to 'A'
                    case 'Ä':
                    case 'Å':
                        chs.Add('A');
                        break;
                    //each of these will be converted to 'O'
                    case 'Ö':
                        chs.Add('O');
                        break;
                    default:
                        chs.Add(c);
                        break;
                }
            }
            return (guid == null) ? (new string(chs.ToArray()) + "_" + Guid.NewGuid().ToString()) : (new string(chs.ToArray()) + "_" + guid);
        }

        /// <returns> 0 .. 1 (string number formatted with culture invariant percentage) </returns>
        public static string TransparencyToAlpha(float transparency)
        {
            // Values within 0.1 of 255 give "1". Otherwise the value is mapped linearly to 0..1
            // and written with one decimal, and any comma becomes a dot: 128 gives 0.502, written
            // "0.5".
            if (Math.Abs(transparency - 255) < 0.1)
                return "1";
            return transparency.Map(0, 255, 0, 1).ToString("0.0").Replace(',','.');
        }

        /// <summary>
        /// Reads the alpha text of the first renderer symbol; null when the renderer or its symbols
        /// are missing or empty.
        /// </summary>
        public static string GetAlpha(QGisProjectLayersMapLayer mapLayer)
        {
            if (mapLayer.MapLayerRendererV2?.symbols?.Length > 0)
                return mapLayer.MapLayerRendererV2.symbols[0].Alpha;
            return null;
        }

        /// <returns>0 .. 255</returns>
        public static float AlphaToTransparency(string alphaText)
        {
            // A comma is changed to a dot before invariant parsing, and the result is mapped from
            // 0..1 to 0..255: "0.5" and "0,5" both give 127.5.
            return float.Parse(alphaText.Replace(',','.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture).Map(0, 1, 0, 255);
        }
    }

    /// <summary>
    /// Map(128, 0, 255, 0, 1) gives 128 / 255, about 0.502. Equal fromLow and fromHigh divide by
    /// zero, giving infinity or NaN.
    /// </summary>
    public static class FloatExtensions
    {
        /// <summary>The value moved linearly from the range fromLow..fromHigh to toLow..toHigh.</summary>
        public static float Map(this float value, float fromLow, float fromHigh, float toLow, float toHigh) =>
            (value - fromLow) * (toHigh - toLow) / (fromHigh - fromLow) + toLow;
    }

    /// <summary>
    /// Holds what GetUrlPartsFromSource reads from a source: the URL, optional credentials and a
    /// comma-joined layer list. The two-argument constructor accepts a null url, while the
    /// four-argument one throws on it.
    /// </summary>
    public class UrlParts
    {
        public string Url;
        public string Username;
        public string Password;
        public string Layers;
        public UrlParts(string url, string layers)
        {
            Url = url;
            Layers = layers;
        }
        public UrlParts(string url, string username, string password, string layers)
        {
            Url = url ?? throw new ArgumentNullException(nameof(url));
            Username = username;
            Password = password;
            Layers = layers;
        }

        /// <summary>
        /// A login counts only when both the username and the password are non-empty.
        /// </summary>
        public bool HaveLogin()
        {
            return !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password);
        }

        public string MakeUrl()
        {
            if (!HaveLogin())
            {
                return Url;
            }
            var splits = Url.Split("://");
            StringBuilder sb = new StringBuilder();
            sb.Append(splits[0] + "://");
            sb.Append($"{Username}:{Password}@{splits[1]}");
            return sb.ToString();

        }
    }

    /// <summary>
    /// XML serialization mapping for a qlr root element, holding its layer-tree-group and
    /// maplayers. UpdateDataSource rewrites the datasources in MapLayers.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "qlr")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Qlr
    {
        [System.Xml.Serialization.XmlElementAttribute("layer-tree-group")]
        public QGisLayerTreeGroup LayerTreeGroup { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute("maplayers")]
        public QGisProjectLayersMapLayer[] MapLayers { get; set; }
    }
}
