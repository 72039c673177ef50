/*
 * Extension methods over the MapWinGIS types: shapefiles, images, projections, extents, OGR and
 * WMS layers and several enums. Copies are made in one of three ways: the library's own Clone, a
 * Serialize/Deserialize round trip, or a property-by-property copy into a fresh object. The
 * shapefile selection helpers walk every shape index and report whether any selection flag
 * actually changed. The Extents helpers mostly change the receiver in place through SetBounds and
 * carry its z bounds over unchanged. The text converters map enum values to fixed strings and
 * back, with a fallback value for anything they do not know.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using AxMapWinGIS;
using Zentafen.Map.Utils;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using NetTopologySuite.Geometries;
using Shape = MapWinGIS.Shape;
using NtsPoint = NetTopologySuite.Geometries.Point;
#pragma warning disable 618

namespace MapWinGIS
{
   public static partial class MapWinGISExtensions
   {
#region Constants
        /// <summary>
        /// Absolute tolerance used by IsEqual for each bound: 1.00000005 and 1.0 differ by 5e-8,
        /// which is below 1e-7, so they count as equal.
        /// </summary>
        public const Double DoubleTolerance = 1e-7;
#endregion Constants
        #region IShapefile extensions
        /// <summary>
        /// Returns the library's message text for the shapefile's LastErrorCode, so it describes
        /// whichever call on sf failed most recently.
        /// </summary>
        public static String ErrorMessage(this IShapefile sf)
        {
            return sf.get_ErrorMsg(sf.LastErrorCode);
        }
        /// <summary>
        /// Copies the categories of shp into sf, then gives every shape index in sf the category
        /// index that the same index has in shp. The indexes are copied as plain numbers, so they
        /// line up only when sf held no categories before and the new ones are appended in order.
        /// sf must also have at least shp.NumShapes shapes.
        /// </summary>
        public static void CloneDrawingOptions(this IShapefile sf, IShapefile shp) {
            if (shp.Categories.Count > 0) {
                for (int idx = 0; idx < shp.Categories.Count; idx++) {
                    ShapefileCategory shapefileCategory = shp.Categories.get_Item(idx);
                    ShapefileCategory newShapefileCategory = sf.Categories.Add(shapefileCategory.Name);
                    newShapefileCategory.DrawingOptions = shapefileCategory.DrawingOptions.Clone(); // deep clone
                }
                // The bound comes from shp, so the shape indexes are assumed to match one to one
                // between the two shapefiles.
                for (int idx = 0; idx < shp.NumShapes; idx++) {
                    sf.set_ShapeCategory(idx, shp.get_ShapeCategory(idx));
                }
            } else {
                // A source with no categories is rejected outright rather than copied as empty, so
                // callers must check Categories.Count first.
                throw new NotImplementedException("CloneDrawingOptions() shp.Categories.Count == 0");
            }
        }
        /// <summary>
        /// Only delegates to the library Clone; unlike DeepClone it adds no shapes and copies no
        /// cell values itself.
        /// </summary>
        public static IShapefile ShallowClone(this IShapefile sf) {
            return sf.Clone();
        }
        /// <summary>
        /// Copy shapefile.
        /// </summary>
        public static IShapefile DeepClone(this IShapefile sf, string expression, List<int> shpIndexes) {
            // Filter overload: the expression picks the rows and a non-null shpIndexes narrows
            // them further. The selection state is ignored and field names are left as they are.
            // It returns null when the query fails or when nothing remains after filtering.
            return InternalDeepClone(sf, false, FieldNameAdjustment.None, expression, shpIndexes);
        }
        /// <summary>
        /// Unfiltered overload: copies every shape, or only the selected ones, optionally renaming
        /// fields and turning the named boolean columns into text.
        /// </summary>
        public static IShapefile DeepClone(this IShapefile sf, bool onlySelected = false, FieldNameAdjustment filNameCorrection = FieldNameAdjustment.None, List<string> booleanColumns = null) {
            return InternalDeepClone(sf, onlySelected, filNameCorrection, null, null, booleanColumns);
        }
        /// <summary>
        /// Works in three passes. First it resolves the expression into a list of row indexes. Then
        /// it clones sf and adjusts the clone's fields, reading them by index next to sf's fields,
        /// so both must keep the same field order. Finally it adds a clone of each kept shape and
        /// copies its cells. A null return means only that the expression filter failed or matched
        /// nothing.
        /// </summary>
        private static IShapefile InternalDeepClone(IShapefile sf, bool onlySelected, FieldNameAdjustment filNameCorrection, string expression, List<int> shpIndexes, List<string> booleanColumns = null) {
            // Null here means no expression filter. An empty list never reaches the shape loop,
            // because that case returns null earlier.
            var shapeIndexesFromTable = default(List<int>);
            if (!String.IsNullOrWhiteSpace(expression)) {
                shapeIndexesFromTable = new();
                object results = default;
                var errorMsg = "";
                // On success Query fills results with the matching row indexes as an int array. A
                // failed query or a null result ends the copy with null.
                if (sf.Table.Query(expression, ref results, ref errorMsg) && results != null) {
                    foreach (var i in (int[])results) {
                        // Intersection of the two sets: a query matching {1, 4, 7} with shpIndexes
                        // {4, 5} keeps only {4}. When shpIndexes is null, all matches are kept.
                        if (shpIndexes == null || shpIndexes.Contains(i)) {
                            shapeIndexesFromTable.Add(i);
                        }
                    }
                    if (shapeIndexesFromTable.Count == 0) {
                        return null;
                    }
                } else {
                    return null;
                }
            }
            // The boolean column names are matched exactly against the clone's field names, and
            // this happens before any renaming below, so callers must pass the original names.
            var boolFieldsToChange = booleanColumns ?? new List<string>();
            var boolFieldsIndexesToChange = new HashSet<Int32>();
            var shp = sf.Clone();
            shp.CollisionMode = tkCollisionMode.AllowCollisions;
            // Collects the names already given out in this copy and passes them to TrimName
            // together with the limit of 10.
            var hsOutputFldNames = new HashSet<String>();
            for (int fldIdx = 0; fldIdx < shp.NumFields; fldIdx++) {
                var newField = shp.get_Field(fldIdx);
                // String fields that report a width of 0 get a width of 50 in the copy.
                if (newField.Type == FieldType.STRING_FIELD && newField.Width == 0) {
                    newField.Width = 50;
                }
                var oldField = sf.get_Field(fldIdx);
                // A boolean column becomes a 10-wide string field. Its index is recorded so that
                // the cell loop below rewrites its values as text.
                if (boolFieldsToChange.Contains(newField.Name)) {
                    newField.Type = FieldType.STRING_FIELD;
                    newField.Width = 10;
                    boolFieldsIndexesToChange.Add(fldIdx);
                }
                if (filNameCorrection != FieldNameAdjustment.None) {
                    switch (filNameCorrection) {
                        case FieldNameAdjustment.Shapefile:
                            // When a field's alias differs from its name, the source alias is the
                            // base for the new name; otherwise the source name is. Either way the
                            // Name and Alias of the copy end up identical.
                            if (newField.Name != newField.Alias) {
                                var fldName = oldField.Alias.Trim().ReplaceSpecialChars().Replace(".", "").TrimName(hsOutputFldNames, 10);
                                newField.Name = fldName;
                                newField.Alias = fldName;
                                hsOutputFldNames.Add(fldName);
                            } else {
                                var fldName = oldField.Name.Trim().ReplaceSpecialChars().Replace(".", "").TrimName(hsOutputFldNames, 10);
                                newField.Name = fldName;
                                newField.Alias = fldName;
                                hsOutputFldNames.Add(fldName);
                            }
                            break;
                    }
                }
            }
            // Source indexes drive the filters, but the cells are written at the index that
            // EditAddShape returns. The copy is dense, so source shape 7 may become shape 0.
            for (int shapeIdx = 0; shapeIdx < sf.NumShapes; shapeIdx++) {
                if (onlySelected && !sf.get_ShapeSelected(shapeIdx)) continue;
                if (shapeIndexesFromTable != null && !shapeIndexesFromTable.Contains(shapeIdx)) continue;

                var old_shp = sf.get_Shape(shapeIdx);
                var new_shp = old_shp.Clone();

                int newShapeIndex = shp.EditAddShape(new_shp);
                for (int fldIdx = 0; fldIdx < sf.NumFields; fldIdx++) {
                    // The CellValue indexer takes the field index first and the shape index
                    // second.
                    var cellValue = sf.CellValue[fldIdx, shapeIdx];
                    object cleanCellValue;
                    if (boolFieldsIndexesToChange.Contains(fldIdx)) {
                        // Values that are already strings are kept. Any other value is unboxed as
                        // an int, where 1 becomes Strings.Yes and every other value, null
                        // included, becomes Strings.No.
                        cleanCellValue = cellValue is String s ? s : (cellValue != null && (int)cellValue == 1 ? Strings.Yes : Strings.No);
                    } else {
                        // Null cells are written as DBNull.Value rather than as null.
                        cleanCellValue = cellValue != null ? cellValue : DBNull.Value;
                    }
                    shp.EditCellValue(fldIdx, newShapeIndex, cleanCellValue);
                }
            }
            // The copy can hold zero shapes, for example when onlySelected is set and nothing is
            // selected; only the expression path returns null.
            return shp;
        }

        /// <summary>
        /// Copies the WMS layer through a Serialize/Deserialize round trip into a new
        /// WmsLayerClass, so the clone carries whatever Serialize writes.
        /// </summary>
        public static WmsLayer DeepClone(this IWmsLayer wmsLayer) {
            var wmsLayerSerialized = wmsLayer.Serialize();
            var wmsLayerClone = new WmsLayerClass();
            wmsLayerClone.Deserialize(wmsLayerSerialized);
            return wmsLayerClone;
        }
        /// <summary>
        /// Overwrites the listed label category settings of an existing target one by one, Name and
        /// Expression included. Settings not listed here stay as they were on the target.
        /// </summary>
        public static void CopyTo(this ILabelCategory category, ILabelCategory targetCategory) {
            targetCategory.Name = category.Name;
            targetCategory.Enabled = category.Enabled;
            targetCategory.Priority = category.Priority;
            targetCategory.Alignment = category.Alignment;
            targetCategory.Expression = category.Expression;
            targetCategory.FontBold = category.FontBold;
            targetCategory.FontColor = category.FontColor;
            targetCategory.FontName = category.FontName;
            targetCategory.FontItalic = category.FontItalic;
            targetCategory.FontSize = category.FontSize;
            targetCategory.FontSize2 = category.FontSize2;
            targetCategory.FontUnderline = category.FontUnderline;
            targetCategory.FontStrikeOut = category.FontStrikeOut;
            targetCategory.InboxAlignment = category.InboxAlignment;
            targetCategory.MinValue = category.MinValue;
            targetCategory.MaxValue = category.MaxValue;
            targetCategory.OffsetX = category.OffsetX;
            targetCategory.OffsetY = category.OffsetY;
            targetCategory.OffsetXField = category.OffsetXField;
            targetCategory.OffsetYField = category.OffsetYField;
            targetCategory.LineOrientation = category.LineOrientation;
            targetCategory.FontOutlineVisible = category.FontOutlineVisible;
            targetCategory.FontOutlineColor = category.FontOutlineColor;
            targetCategory.FontOutlineWidth = category.FontOutlineWidth;
            targetCategory.ShadowVisible = category.ShadowVisible;
            targetCategory.ShadowColor = category.ShadowColor;
            targetCategory.ShadowOffsetX = category.ShadowOffsetX;
            targetCategory.ShadowOffsetY = category.ShadowOffsetY;
            targetCategory.FrameVisible = category.FrameVisible;
            targetCategory.FrameBackColor = category.FrameBackColor;
            targetCategory.FrameOutlineColor = category.FrameOutlineColor;
            targetCategory.FrameOutlineWidth = category.FrameOutlineWidth;
            targetCategory.FrameOutlineStyle = category.FrameOutlineStyle;
            targetCategory.FramePaddingX = category.FramePaddingX;
            targetCategory.FramePaddingY = category.FramePaddingY;
            targetCategory.FrameType = category.FrameType;
            targetCategory.FrameTransparency = category.FrameTransparency;
            targetCategory.FrameGradientMode = category.FrameGradientMode;
            targetCategory.FrameBackColor2 = category.FrameBackColor2;
            targetCategory.HaloVisible = category.HaloVisible;
            targetCategory.HaloColor = category.HaloColor;
            targetCategory.HaloSize = category.HaloSize;
        }
        /// <summary>
        /// Clears all labels first, so a positioning other than center or centroid leaves the
        /// shapefile with no labels at all. Shapes whose text is blank get no label, so label
        /// indexes need not match shape indexes.
        /// </summary>
        public static void GenerateLabelsEx(this IShapefile sf, int idxField, tkLabelPositioning positioning) {
            sf.Labels.Clear();
            if (!(positioning == tkLabelPositioning.lpCentroid || positioning == tkLabelPositioning.lpCenter)) {
                return;
            }
            for (int i = 0; i < sf.NumShapes; i++) {
                var sh = sf.get_Shape(i);
                // This first value is overwritten by the switch, which only ever sees center or
                // centroid here.
                var pt = sh.Center;
                switch (positioning) {
                    case tkLabelPositioning.lpCenter:
                        pt = sh.Center;
                        break;
                    case tkLabelPositioning.lpCentroid:
                        pt = sh.Centroid;
                        break;
                }
                // Convert.ToString turns null and DBNull into empty text, so such cells produce no
                // label.
                var text = Convert.ToString(sf.get_CellValue(idxField, i));
                if (!String.IsNullOrWhiteSpace(text)) {
                    sf.Labels.AddLabel(text, pt.x, pt.y);
                }
            }
        }
        /// <summary>
        /// Wraps the whole shapefile in a new Feature object.
        /// </summary>
        public static IFeature CreateFeature(this IShapefile sf) {
            return new Zentafen.Map.Entities.Feature(sf);
        }
        /// <summary>
        /// Marks every shape whose index is in the set as selected and returns true if at least one
        /// of them was unselected before. Indexes outside 0..NumShapes-1 are ignored. Example: set
        /// {0, 2}, where shape 2 is already selected and shape 0 is not, gives true.
        /// </summary>
        public static bool SelectByIndex(this IShapefile sf, HashSet<int> hsIndexes) {
            var counterChanged = false;
            for (int i = 0; i < sf.NumShapes; i++) {
                if (hsIndexes.Contains(i)) {
                    // Once a change has been seen, the flag stays true and the check is no longer
                    // evaluated.
                    if (!counterChanged && !sf.get_ShapeSelected(i)) {
                        counterChanged = true;
                    }
                    sf.set_ShapeSelected(i, true);
                }
            }            
            return counterChanged;
        }
        /// <summary>
        /// Mirror of SelectByIndex: clears the flag on the listed shapes and returns true if any of
        /// them was selected before.
        /// </summary>
        public static bool UnSelectByIndex(this IShapefile sf, HashSet<int> hsIndexes) {
            var counterChanged = false;
            for (int i = 0; i < sf.NumShapes; i++) {
                if (hsIndexes.Contains(i)) {
                    if (!counterChanged && sf.get_ShapeSelected(i)) {
                        counterChanged = true;
                    }
                    sf.set_ShapeSelected(i, false);
                }
            }
            return counterChanged;
        }
        /// <summary>
        /// Keeps selected only the shapes that are both in the set and already selected, and clears
        /// the flag on every other shape. Example: selected {1, 2, 3} with set {2, 5} leaves {2}
        /// and returns true.
        /// </summary>
        public static bool SelectFromCurrentSelection(this IShapefile sf, HashSet<int> hsIndexes) {
            var counterChanged = false;
            for (int i = 0; i < sf.NumShapes; i++) {
                var isSelected = hsIndexes.Contains(i) && sf.get_ShapeSelected(i);
                if (!counterChanged && sf.get_ShapeSelected(i) != isSelected) {
                    counterChanged = true;
                }
                sf.set_ShapeSelected(i, isSelected);
            }
            return counterChanged;
        }
        /// <summary>
        /// Without fldIdx, returns the indexes of the selected shapes. With fldIdx, returns that
        /// field's values for the selected shapes, converted to Int32, so equal values collapse
        /// into one entry. Null or DBNull cells are logged and skipped.
        /// </summary>
        public static HashSet<int> GetSelected(this IShapefile sf, int? fldIdx = null) {
            var hsSelected = new HashSet<Int32>();
            for (int i = 0; i < sf.NumShapes; i++) {
                if (sf.get_ShapeSelected(i)) {
                    if (fldIdx != null) {
                        var cellFldIdxValue = sf.get_CellValue(fldIdx.Value, i);
                        if (cellFldIdxValue != null && cellFldIdxValue != DBNull.Value) {
                            hsSelected.Add(Convert.ToInt32(cellFldIdxValue)); ;
                        } else {
                            Kernel32.DebugLog($"GetSelected() value is null or DBNull.Value for field {fldIdx.Value} in shape {i}");
                        }                        
                    } else {
                        hsSelected.Add(i);
                    }
                }
            }
            return hsSelected;
        }
        
        /// <summary>
        /// Returns the first field whose name matches exactly, with case significant, or -1 when
        /// there is none.
        /// </summary>
        public static int FindFieldIndex(this IShapefile shp, string fieldName) {
            for (int fldIdx = 0; fldIdx < shp.NumFields; fldIdx++) {
                if (shp.Field[fldIdx].Name == fieldName) {
                    return fldIdx;
                }
            }
            return -1;            
        }
        /// <summary>
        /// A blank expression counts every shape. A failed query, a result that is not an int
        /// array, or an empty match all count as 0.
        /// </summary>
        public static int FeatureCount(this IShapefile shp, string expression) {
            if (String.IsNullOrWhiteSpace(expression)) {
                return shp.NumShapes;                
            }            
            // This placeholder is only used if Query leaves it unchanged; on success Query
            // replaces it with the array of matching row indexes.
            object results = new object();
            string errorString = null;
            if (shp.Table.Query(expression, ref results, ref errorString)) {
                if (results is int[] srcSpatialReferenceValues) {
                    if (srcSpatialReferenceValues.Any()) {
                        return srcSpatialReferenceValues.Length;
                    }
                }
            };
            return 0; 
        }
        /// <summary>
        /// A null shapefile yields a null cursor instead of a cursor built over null.
        /// </summary>
        public static IFeatureCursor Search(this IShapefile shp, string expression) {
            if (shp == null) {
                return null;
            }
            return new Zentafen.Map.Entities.FeatureCursor(shp, expression);
        }
        public static IFeature GetFeature(this IShapefile shp, int shapeIndex) {
            // Indexes at or past NumShapes give null; only the upper bound is checked here.
            return shp.NumShapes <= shapeIndex ? null : new Zentafen.Map.Entities.Feature(null, shp, null, shapeIndex);
        }

        /// <summary>
        /// Treats a table as a geometry table when its Key is not blank.
        /// </summary>
        public static bool IsGeomTable(this ITable table)
        {
            return !string.IsNullOrWhiteSpace(table.Key);
        }
#endregion IShapefile        
#region IImage
        /// <summary>
        /// Reopens the image from its file name instead of copying it in memory, then copies the
        /// display settings listed below. It returns null when the file cannot be opened or the
        /// result is not an IImage, and anything not copied below comes from the file.
        /// </summary>
        public static IImage DeepClone(this IImage image) {
            var newImg = MapUtils.OpenFilename(image.Filename, out _, false) as IImage;
            if (newImg == null) { return null; }
            newImg.TransparencyColor = image.TransparencyColor;
            newImg.AllowGridRendering = image.AllowGridRendering;
            newImg.AllowHillshade = image.AllowHillshade;
            newImg.Brightness = image.Brightness;
            newImg.CanUseGrouping = image.CanUseGrouping;
            newImg.Contrast = image.Contrast;
            newImg.ColorizeIntensity = image.ColorizeIntensity;
            newImg.ColorizeColor = image.ColorizeColor;
            newImg.DownsamplingMode = image.DownsamplingMode;
            newImg.DrawingMethod = image.DrawingMethod;
            newImg.ForceSingleBandRendering = image.ForceSingleBandRendering;
            newImg.Gamma = image.Gamma;
            newImg.IgnoreColorTable = image.IgnoreColorTable;
            newImg.ImageColorScheme = image.ImageColorScheme;
            newImg.Hue = image.Hue;
            newImg.Saturation = image.Saturation;
            // If reading Key throws AccessViolationException, the clone simply keeps no key; a
            // blank key is not copied either.
            try {
                var key = image.Key; // AccessViolationException, Attempted to read or write protected memory. This is often an indication
                if (!string.IsNullOrWhiteSpace(key)) {
                    newImg.Key = key;
                }
            } catch (AccessViolationException) {

            }
            newImg.UpsamplingMode = image.UpsamplingMode;
            newImg.UseActiveBandAsAlpha = image.UseActiveBandAsAlpha;
            newImg.UseTransparencyColor = image.UseTransparencyColor;
            newImg.UseHistogram = image.UseHistogram;
            newImg.UseRgbBandMapping = image.UseRgbBandMapping;
            // The custom color scheme is assigned as a clone, and only when the source image has
            // one.
            if (image.CustomColorScheme != null) {
                newImg.CustomColorScheme = image.CustomColorScheme.Clone();
            }
            return newImg;
        }

        /// <summary>
        /// Band indexes are 1-based here. Anything outside 1..NoBands, or a null band, gives an
        /// empty string. Example: with 3 bands and band 2 interpreted as green, the result is "Band
        /// 2 (Green)".
        /// </summary>
        public static String GetBandFullName(this IImage image, int bandIndex) {
            if (bandIndex < 1 || bandIndex > image.NoBands) {
                return "";
            }
            var band = image.get_Band(bandIndex);
            if (band == null) {
                return "";
            }
            // Inside this class, ToString with one argument binds to the tkColorInterpretation
            // converter further down.
            return $"Band {bandIndex} ({ToString(band.ColorInterpretation)})";
        }
        /// <summary>
        /// grNever always gives false and grAlways always gives true. For grForGridsOnly the answer
        /// comes from NeedsGridRendering.
        /// </summary>
        public static bool WillBeRenderedAsGrid(this IImage image) {
            if (image.AllowGridRendering == tkGridRendering.grNever) {
                return false;
            }
            return image.AllowGridRendering == tkGridRendering.grAlways || (image.AllowGridRendering == tkGridRendering.grForGridsOnly && image.NeedsGridRendering());
        }
        /// <summary>
        /// The checks run in order. First, IMG, KAP, 16-bit TIFF or an image with a color table is
        /// ruled out. Next, a byte band in anything but ADF is ruled out. Then a single band, ADF,
        /// ASC or DEM, or a non-RGB image needs grid rendering. Example: a one-band float TIFF
        /// without a color table gives true, while a byte RGB TIFF stops at the second check with
        /// false.
        /// </summary>
        public static bool NeedsGridRendering(this IImage image) {
            if (image.ImageType == ImageType.IMG_FILE || image.ImageType == ImageType.KAP_FILE ||
                (image.ImageType == ImageType.TIFF_FILE && image.ActiveBand.DataType == tkGdalDataType.gdtUInt16) || image.HasColorTable) {
                return false;
            }
            if (image.ActiveBand.DataType == tkGdalDataType.gdtByte && image.ImageType != ImageType.ADF_FILE) {
                return false;
            }
            if (image.NoBands == 1 ||
                image.ImageType == ImageType.ADF_FILE ||
                image.ImageType == ImageType.ASC_FILE ||
                image.ImageType == ImageType.DEM_FILE ||
                !image.IsRgb) {
                return true;
            }
            return false;
        }       
#endregion IImage
#region IPoint Extensions
        /// <summary>
        /// Plain Euclidean distance in the XY plane that ignores Z; from (0, 0) to (3, 4) it is 5.
        /// </summary>
        public static Double Distance(this IPoint pt, Double x, Double y) {
            return Math.Sqrt(Math.Pow(Math.Abs(pt.x - x), 2) + Math.Pow(Math.Abs(pt.y - y), 2));
        }
        /// <summary>
        /// Carries Z and M over as well as X and Y.
        /// </summary>
        public static NtsPoint ToNtsPoint(this IPoint pt) {
            var result = new NtsPoint(pt.x, pt.y, pt.Z);
            result.M = pt.M;
            return result;
        }
#endregion IPoint Extensions            
#region GdalRasterBand             
        /// <summary>
        /// Unlike the IImage version, there is no range check: bandIndex is used only in the text.
        /// </summary>
        public static String GetBandFullName(this GdalRasterBand band, int bandIndex) {
            return $"Band {bandIndex} ({ToString(band.ColorInterpretation)})";
        }
#endregion GdalRasterBand
#region IGeoProjection Extensions
        /// <summary>
        /// Get srid of the projection.
        /// </summary>
        /// <returns>-1 if srid cannot be detected</returns>
        public static Int32 ToEPSG(this IGeoProjection geoProjection, Int32 fallbackSrid = -1) {
            // A null projection gives -1 whatever the fallback is. A non-blank Key is parsed as
            // the code, and Convert.ToInt32 throws on a key that is not numeric. Only when neither
            // applies does auto-detection run, and the fallback is returned if it fails.
            if (geoProjection == null) {
                return -1;
            } else if (!String.IsNullOrWhiteSpace(geoProjection.Key)) {
                return Convert.ToInt32(geoProjection.Key);
            } else {
                // The exported texts are not used; both exports run before auto-detection.
                geoProjection.ExportToWKT();
                geoProjection.ExportToProj4();
                if (geoProjection.TryAutoDetectEpsg(out var spatialReferenceValue)) {
                    return spatialReferenceValue;
                } else {
                    return fallbackSrid;
                }
            }
        }

        /// <summary>
        /// Any null makes the result false, even when both are null. Otherwise the names match if
        /// the full names are equal, if the projection names are equal, or if the cleaned names are
        /// equal. Example: "Zone_A.1" and "Zone A1" both clean to "Zone A1".
        /// </summary>
        public static Boolean NameIsSame(this IGeoProjection geoProjection, IGeoProjection otherGeoProj) {
            if (geoProjection != null && otherGeoProj == null) {
                return false;
            } else if (geoProjection == null && otherGeoProj != null) {
                return false;
            } else if (geoProjection == null) {
                return false;
            } else if  (geoProjection.Name == otherGeoProj.Name) {
                return true;
            } else if (geoProjection.ProjectionName == otherGeoProj.ProjectionName) {
                return true;
            } else  {
                return CleanGeoProjName(geoProjection.Name) == CleanGeoProjName(otherGeoProj.Name);
            }
        }

        /// <summary>
        /// Turns underscores into spaces and removes dots.
        /// </summary>
        private static String CleanGeoProjName(String name) {
            return name.Replace('_', ' ').Replace(".", "");
        }

        /// <summary>
        /// Swaps the two AXIS entries only when they appear as this exact substring, with Northing
        /// before Easting. Any other spacing or order is left alone, and the WKT is imported again
        /// only when it is not blank.
        /// </summary>
        public static void CorrectAxisOrder(this IGeoProjection geoProjection) {
            if (geoProjection == null) {
                return;
            }

            var geoFrmWkt = geoProjection.ExportToWKT();
            geoFrmWkt = geoFrmWkt.Replace(",AXIS[\"Northing\",NORTH],AXIS[\"Easting\",EAST],", ",AXIS[\"Easting\",EAST],AXIS[\"Northing\",NORTH],");
            if (!String.IsNullOrWhiteSpace(geoFrmWkt)) {
                geoProjection.ImportFromWKT(geoFrmWkt);
            }
        }

        /// <summary>
        /// Also treats as empty a projection whose WKT is blank or is one of the two LOCAL_CS
        /// placeholders, even when IsEmpty is false.
        /// </summary>
        public static Boolean IsReallyEmpty(this IGeoProjection geoProjection) {

            if (geoProjection.IsEmpty) {
                return true;
            } else {
                var wkt = geoProjection.ExportToWKT();
                return String.IsNullOrWhiteSpace(wkt) || wkt.StartsWith("LOCAL_CS[\"unnamed\"") || wkt.StartsWith("LOCAL_CS[\"Geocoding information not available");
            }
         }
        #endregion IGeoProjection Extensions

        #region Extents extensions
        #region Extents basic methods
        /// <summary>
        /// Never returns null: a null source gives a new ExtentsClass with its default bounds.
        /// </summary>
        public static Extents Clone(this Extents extents) {
            if (extents == null) {
                return new ExtentsClass();
            }
            var newExt = new ExtentsClass();
            newExt.SetBounds(extents.xMin, extents.yMin, extents.zMin, extents.xMax, extents.yMax, extents.zMax);
            return newExt;
        }
        /// <summary>
        /// Sets the bounds to the min and max of each coordinate over the points. An empty list
        /// throws from LINQ Min, and a NaN among the values makes that bound NaN.
        /// </summary>
        public static void DefineFromPoints(this Extents ext, List<NtsPoint> points) {
            var minX = points.Min(pt => pt.X);
            var maxX = points.Max(pt => pt.X);
            var minY = points.Min(pt => pt.Y);
            var maxY = points.Max(pt => pt.Y);
            var minZ = points.Min(pt => pt.Z);
            var maxZ = points.Max(pt => pt.Z);
            ext.SetBounds(minX, minY, minZ, maxX, maxY, maxZ);
        }
        /// <summary>
        /// Formats with the current culture: width and height with three decimals, the bounds with
        /// two. The optional center is appended as WKT.
        /// </summary>
        public static String ToText(this Extents ext, bool includeCenter = false) {            
            var sb = new StringBuilder($@"Width: {ext.Width:0.000} Height: {ext.Height:0.000}  xMin={ext.xMin:0.00}; xMax={ext.xMax:0.00}; yMin={ext.yMin:0.00}; yMax={ext.yMax:0.00}; zMin={ext.zMin:0.00}; zMax={ext.zMax:0.00}");
            if (includeCenter) {
                sb.AppendFormat(@" Center: " + ext.Center.ToNtsPoint().AsText());
            }
            return sb.ToString();
        }
        /// <summary>
        /// Null, or all six bounds exactly zero, counts as empty. An extent that is really a single
        /// point at the origin therefore also counts as empty.
        /// </summary>
        public static Boolean IsEmpty(this Extents ext) {
            return ext == null || (ext.xMin == 0 && ext.xMax == 0 && ext.yMin == 0 && ext.yMax == 0 && ext.zMin == 0 && ext.zMax == 0);
        }
        /// <summary>
        /// Only the x and y bounds are checked for infinity; a null extent gives false.
        /// </summary>
        public static Boolean HaveInfinity(this Extents ext) {
            return ext != null &&
                (double.IsInfinity(ext.xMin) || double.IsInfinity(ext.yMin) || double.IsInfinity(ext.xMax) || double.IsInfinity(ext.yMax));
        }
        /// <summary>
        /// Moves the extent so that its center lands on the point, keeping its size and z range.
        /// Example: x 0..10 and y 0..4 (center 5, 2) moved to (20, 20) gives dx 15 and dy 18, so x
        /// 15..25 and y 18..22.
        /// </summary>
        public static void CenterAt(this Extents ext, Point point) {
            var dx = point.x - ext.Center.x;
            var dy = point.y - ext.Center.y;
            var newXmin = ext.xMin + dx;
            var newXmax = ext.xMax + dx;
            var newYmin = ext.yMin + dy;
            var newYmax = ext.yMax + dy;
            var zMin = ext.zMin;
            var zMax = ext.zMax;
            ext.SetBounds(newXmin, newYmin, zMin, newXmax, newYmax, zMax);
        }
        /// <summary>
        /// Same shift as above, taking the target from an NTS point.
        /// </summary>
        public static void CenterAt(this Extents ext, NtsPoint point) {
            var dx = point.X - ext.Center.x;
            var dy = point.Y - ext.Center.y;
            var newXmin = ext.xMin + dx;
            var newXmax = ext.xMax + dx;
            var newYmin = ext.yMin + dy;
            var newYmax = ext.yMax + dy;
            var zMin = ext.zMin;
            var zMax = ext.zMax;
            ext.SetBounds(newXmin, newYmin, zMin, newXmax, newYmax, zMax);
        }
        /// <summary>
        /// Grows the receiver to cover the other extent. An empty or infinite other extent changes
        /// nothing, and an empty receiver takes the other's bounds outright. Example: x 0..10
        /// expanded by x 5..20 gives x 0..20; z is widened the same way.
        /// </summary>
        public static void Expand(this Extents ext, Extents otherExtents) {
            if (otherExtents.IsEmpty()) return;
            if (otherExtents.HaveInfinity()) return;

            if (ext.IsEmpty()) {
                ext.Set(otherExtents);
                return;
            }
            var xMin = ext.xMin;
            var xMax = ext.xMax;
            var yMin = ext.yMin;
            var yMax = ext.yMax;
            var zMin = ext.zMin;
            var zMax = ext.zMax;
            if (xMin > otherExtents.xMin) {
                xMin = otherExtents.xMin;
            }
            if (xMax < otherExtents.xMax) {
                xMax = otherExtents.xMax;
            }
            if (yMin > otherExtents.yMin) {
                yMin = otherExtents.yMin;
            }
            if (yMax < otherExtents.yMax) {
                yMax = otherExtents.yMax;
            }
            if (zMin > otherExtents.zMin) {
                zMin = otherExtents.zMin;
            }
            if (zMax < otherExtents.zMax) {
                zMax = otherExtents.zMax;
            }
            ext.SetBounds(xMin, yMin, zMin, xMax, yMax, zMax);
        }
        /// <summary>
        /// Same as Expand with another extent; the receiver is changed in place.
        /// </summary>
        public static void Union(this Extents ext, Extents otherExtents) {
            ext.Expand(otherExtents);
        }
        /// <summary>
        /// Copies all six bounds, z included.
        /// </summary>
        public static void Set(this Extents ext, Extents newExtents) {
            ext.SetBounds(newExtents.xMin, newExtents.yMin, newExtents.zMin, newExtents.xMax, newExtents.yMax, newExtents.zMax);
        }
        #endregion Extents basic methods
        #region Pan
        /// <summary>
        /// Shifts x and y by the given amounts, leaving the size and z unchanged.
        /// </summary>
        public static void Pan(this Extents ext, double dx, double dy) {
            var zMin = ext.zMin;
            var zMax = ext.zMax;
            var xMin = ext.xMin + dx;
            var xMax = ext.xMax + dx;
            var yMin = ext.yMin + dy;
            var yMax = ext.yMax + dy;
            ext.SetBounds(xMin, yMin, zMin, xMax, yMax, zMax);
        }
        #endregion Pan
        #region Expand
        /// <summary>
        /// Resizes about the current center. With asRatio, the width and height are multiplied: a
        /// width of 10 with dx 2 becomes 20. Otherwise they are added to: a width of 10 with dx 2
        /// becomes 12, one unit on each side. Ratios below 1 or negative additions shrink the
        /// extent, and z stays unchanged.
        /// </summary>
        public static void Expand(this Extents ext, double dx, double dy, Boolean asRatio = true) {
            if (asRatio) {
                var zMin = ext.zMin;
                var zMax = ext.zMax;
                // The center is read before SetBounds, so it belongs to the old extent.
                var center = ext.Center;
                var w = ext.Width * dx;
                var h = ext.Height * dy;
                var xMin = center.x - (w / 2);
                var xMax = center.x + (w / 2);
                var yMin = center.y - (h / 2);
                var yMax = center.y + (h / 2);
                ext.SetBounds(xMin, yMin, zMin, xMax, yMax, zMax);

            } else {
                var zMin = ext.zMin;
                var zMax = ext.zMax;
                var center = ext.Center;
                var w = ext.Width + dx;
                var h = ext.Height + dy;
                var xMin = center.x - (w / 2);
                var xMax = center.x + (w / 2);
                var yMin = center.y - (h / 2);
                var yMax = center.y + (h / 2);
                ext.SetBounds(xMin, yMin, zMin, xMax, yMax, zMax);
            }
        }
        #endregion Expand
        #region operations
        /// <summary>
        /// Returns [dx, dy], the offset from the other extent's center to this one's.
        /// </summary>
        public static Double[] CenterDifference(this Extents ext, Extents otherExt) {
            var dx = ext.Center.x - otherExt.Center.x;
            var dy = ext.Center.y - otherExt.Center.y;
            return [dx, dy];
        }
        /// <summary>
        /// The NTS Envelope constructor takes x1, x2, y1, y2, which matches this order. The z
        /// bounds are dropped.
        /// </summary>
        public static Envelope ToEnvelope(this Extents ext) {
            return new Envelope(ext.xMin, ext.xMax, ext.yMin, ext.yMax);
        }
        #endregion operations
        #region transformations
        /// <summary>
        /// Reads the receiver as pixel coordinates and converts its two corners into map
        /// coordinates. Min and max are taken again afterwards because a corner's pixel minimum can
        /// map to the larger projected value, as with y in screen space. z is copied unchanged.
        /// </summary>
        public static Extents ToMapExtents(this Extents ext, AxMap map) {
            if (ext == null) return null;
            var projX = 0.0;
            var projY = 0.0;
            map.PixelToProj(ext.xMin, ext.yMin, ref projX, ref projY);
            var projXmin = projX;
            var projYmin = projY;
            map.PixelToProj(ext.xMax, ext.yMax, ref projX, ref projY);
            var projXmax = projX;
            var projYmax = projY;
            var projExtens = new ExtentsClass();
            var xMin = Math.Min(projXmin, projXmax);
            var yMin = Math.Min(projYmin, projYmax);
            var xMax = Math.Max(projXmin, projXmax);
            var yMax = Math.Max(projYmin, projYmax);
            projExtens.SetBounds(xMin, yMin, ext.zMin, xMax, yMax, ext.zMax);
            return projExtens;
        }
        /// <summary>
        /// Builds a closed ring of five points using the invariant culture, so dots are decimal
        /// points. Example: x 0..2 and y 0..1 gives "POLYGON ((0 0,0 1,2 1,2 0,0 0))".
        /// </summary>
        public static String ToWkt(this Extents ext) {
            var builder = new StringBuilder("POLYGON ((");
            builder.Append($"{ext.xMin.ToString(CultureInfo.InvariantCulture).Replace(',', '.')} {ext.yMin.ToString(CultureInfo.InvariantCulture).Replace(',', '.')},");
            builder.Append($"{ext.xMin.ToString(CultureInfo.InvariantCulture).Replace(',', '.')} {ext.yMax.ToString(CultureInfo.InvariantCulture).Replace(',', '.')},");
            builder.Append($"{ext.xMax.ToString(CultureInfo.InvariantCulture).Replace(',', '.')} {ext.yMax.ToString(CultureInfo.InvariantCulture).Replace(',', '.')},");
            builder.Append($"{ext.xMax.ToString(CultureInfo.InvariantCulture).Replace(',', '.')} {ext.yMin.ToString(CultureInfo.InvariantCulture).Replace(',', '.')},");
            builder.Append($"{ext.xMin.ToString(CultureInfo.InvariantCulture).Replace(',', '.')} {ext.yMin.ToString(CultureInfo.InvariantCulture).Replace(',', '.')}))");
            return builder.ToString();
        }
        /// <summary>
        /// Reverse of ToMapExtents: converts the corners from map coordinates to pixels, then
        /// orders them again with min and max.
        /// </summary>
        public static Extents ToScreenExtents(this Extents ext, AxMap map) {
            if (ext == null) return null;
            var screenX = 0.0;
            var screenY = 0.0;
            map.ProjToPixel(ext.xMin, ext.yMin, ref screenX, ref screenY);
            var sxMin = screenX;
            var syMin = screenY;
            map.ProjToPixel(ext.xMax, ext.yMax, ref screenX, ref screenY);
            var sxMax = screenX;
            var syMax = screenY;

            var screenExtens = new ExtentsClass();
            var xMin = Math.Min(sxMin, sxMax);
            var yMin = Math.Min(syMin, syMax);
            var xMax = Math.Max(sxMin, sxMax);
            var yMax = Math.Max(syMin, syMax);
            screenExtens.SetBounds(xMin, yMin, ext.zMin, xMax, yMax, ext.zMax);
            return screenExtens;
        }
        /// <summary>
        /// Builds a polygon shape with the same five-point ring as ToWkt, the first point repeated
        /// to close it; z is not used.
        /// </summary>
        public static Shape ToShapeEx(this Extents ext) {
            var shpResult = new ShapeClass();
            shpResult.Create(ShpfileType.SHP_POLYGON);
            shpResult.AddPoint(ext.xMin, ext.yMin);
            shpResult.AddPoint(ext.xMin, ext.yMax);
            shpResult.AddPoint(ext.xMax, ext.yMax);
            shpResult.AddPoint(ext.xMax, ext.yMin);
            shpResult.AddPoint(ext.xMin, ext.yMin);
            return shpResult;
        }
        #endregion transformations
        #region compare methods
        /// <summary>
        /// Each bound must lie within DoubleTolerance of the other extent's bound; with includeZ,
        /// the z bounds must as well.
        /// </summary>
        public static Boolean IsEqual(this IExtents ext, IExtents otherExtent, Boolean includeZ = true) {

            var result = Math.Abs(ext.xMin - otherExtent.xMin) < DoubleTolerance &&
                            Math.Abs(ext.xMax - otherExtent.xMax) < DoubleTolerance &&
                            Math.Abs(ext.yMin - otherExtent.yMin) < DoubleTolerance &&
                            Math.Abs(ext.yMax - otherExtent.yMax) < DoubleTolerance;
            if (!includeZ) {
                return result;
            } else {
                return result && Math.Abs(ext.zMin - otherExtent.zMin) < DoubleTolerance &&
                       Math.Abs(ext.zMax - otherExtent.zMax) < DoubleTolerance;
            }
        }        
        #endregion compare methods
        #endregion Extents extensions
        #region OgrLayer extensions
        /// <summary>
        /// Casts each int in the layer's type array to ShpfileType. Elements that are not ints are
        /// skipped, and a value that is not an Array gives an empty list.
        /// </summary>
        public static List<ShpfileType> GetAvailableShapeTypes(this OgrLayer ogrLayer) {
            return (ogrLayer.AvailableShapeTypes as Array)?.OfType<int>().Select(nItem => (ShpfileType)nItem).ToList() ?? [];
        }
        /// <summary>
        /// Copies the layer by a Serialize/Deserialize round trip. DynamicLoading is set on the new
        /// object before Deserialize runs.
        /// </summary>
        public static IOgrLayer Clone(this IOgrLayer ogrLayer, bool dynamicLoading = false) {
            var ogrLayerSerialized = ogrLayer.Serialize();
            var ogrLayerClone = new OgrLayerClass {
                DynamicLoading = dynamicLoading
            };
            ogrLayerClone.Deserialize(ogrLayerSerialized);
            return ogrLayerClone;
        }
#endregion OgrLayer extensions
#region Custom Extensions
#region Dash Style
        /// <summary>
        /// Any value not listed, solid included, gives "Solid"; FromText reads these exact strings
        /// back.
        /// </summary>
        public static String ToText(this tkDashStyle dashStyle) {
            switch (dashStyle) {
                default:
                    return "Solid";
                case tkDashStyle.dsDash:
                    return "Dash";
                case tkDashStyle.dsDashDot:
                    return "DashDot";
                case tkDashStyle.dsDashDotDot:
                    return "DashDotDot";
                case tkDashStyle.dsDot:
                    return "Dot";                
            }
        }
        /// <summary>
        /// Matching is exact, with case significant. Unknown text, null included, gives dsSolid.
        /// </summary>
        public static tkDashStyle FromText(this String dashStyleText) {
            switch (dashStyleText) {
                default:
                    return tkDashStyle.dsSolid;
                case "Dash":
                    return tkDashStyle.dsDash;
                case "DashDot":
                    return tkDashStyle.dsDashDot;
                case "DashDotDot":
                    return tkDashStyle.dsDashDotDot;
                case "Dot":
                    return tkDashStyle.dsDot;
            }
        }
#endregion Dash Style
#region UnitsOfMeasure
        /// <summary>
        /// Returns short unit abbreviations. An unknown value gives a descriptive message rather
        /// than an abbreviation, so callers cannot tell the two apart by length alone.
        /// </summary>
        public static String UnitToString(this tkUnitsOfMeasure unitsOfMeasure) {
            switch (unitsOfMeasure) {
                case tkUnitsOfMeasure.umDecimalDegrees:
                    return "dd";
                case tkUnitsOfMeasure.umMiliMeters:
                    return "mm";
                case tkUnitsOfMeasure.umCentimeters:
                    return "cm";
                case tkUnitsOfMeasure.umInches:
                    return "in";
                case tkUnitsOfMeasure.umFeets:
                    return "ft";
                case tkUnitsOfMeasure.umYard:
                    return "yard";
                case tkUnitsOfMeasure.umMeters:
                    return "m";
                case tkUnitsOfMeasure.umMiles:
                    return "mile";
                case tkUnitsOfMeasure.umKilometers:
                    return "km";
                default:
                    return $"Unknown unitsOfMeasure: {unitsOfMeasure}";
            }
        }
        /// <summary>
        /// Only feet and meters have height labels; any other unit gives the localized message for
        /// unsupported units.
        /// </summary>
        public static String HeightUnitToString(this tkUnitsOfMeasure unitsOfMeasure) {
            switch (unitsOfMeasure) {                
                case tkUnitsOfMeasure.umFeets:
                    return Strings.FeatsAboveSeaLevel_abbreviated;
                case tkUnitsOfMeasure.umMeters:
                    return Strings.MetersAboveSeaLevel_abbreviated;
                default:
                    return string.Format(Strings.UnsupportedHeightUnit_0, unitsOfMeasure);
            }
        }
#endregion UnitsOfMeasure
#region ColorInterpretation
        /// <summary>
        /// Values not listed give an empty string; GetBandFullName puts this text in parentheses.
        /// </summary>
        public static String ToString(this tkColorInterpretation colorInterpretation) {
            switch (colorInterpretation) {
                case tkColorInterpretation.ciBlueBand:
                    return "Blue";
                case tkColorInterpretation.ciGrayIndex:
                    return "Gray index";
                case tkColorInterpretation.ciGreenBand:
                    return "Green";
                case tkColorInterpretation.ciPaletteIndex:
                    return "Pallete index";
                case tkColorInterpretation.ciRedBand:
                    return "Red";
                case tkColorInterpretation.ciUndefined:
                    return "Undefined";
                case tkColorInterpretation.ciAlphaBand:
                    return "Alpha";
                case tkColorInterpretation.ciHueBand:
                    return "Hue";
                case tkColorInterpretation.ciSaturationBand:
                    return "Saturation";
                case tkColorInterpretation.ciLightnessBand:
                    return "Lightness";
                case tkColorInterpretation.ciYCbCr_YBand:
                    return "Yb band";
                case tkColorInterpretation.ciYCbCr_CbBand:
                    return "Cb band";
                case tkColorInterpretation.ciYCbCr_CrBand:
                    return "Cr band";
                case tkColorInterpretation.ciCyanBand:
                    return "Cyan";
                case tkColorInterpretation.ciMagentaBand:
                    return "Magenta";
                case tkColorInterpretation.ciYellowBand:
                    return "Yellow";
                case tkColorInterpretation.ciBlackBand:
                    return "Black";
                default:
                    return string.Empty;
            }
        }
#endregion ColorInterpretation
#region WMS version
        /// <summary>
        /// Pairs with FromString. wvEmpty and unknown values give "", which FromString maps back to
        /// wvEmpty.
        /// </summary>
        public static String ToString(this tkWmsVersion wmsVersion) {
            switch (wmsVersion) {
                case tkWmsVersion.wvAuto:
                    return "Auto";
                case tkWmsVersion.wv100:
                    return "1.0.0";
                case tkWmsVersion.wv110:
                    return "1.1.0";
                case tkWmsVersion.wv111:
                    return "1.1.1";
                case tkWmsVersion.wv13:
                    return "1.3.0";                
                default:
                    return "";
            }
        }
        /// <summary>
        /// Matching is exact; any other text, null included, gives wvEmpty.
        /// </summary>
        public static tkWmsVersion FromString(this String wmsVersion) {
            switch (wmsVersion) {
                case "Auto":
                    return tkWmsVersion.wvAuto;
                case "1.0.0":
                    return tkWmsVersion.wv100;
                case "1.1.0":
                    return tkWmsVersion.wv110;
                case "1.1.1":
                    return tkWmsVersion.wv111;
                case "1.3.0":
                    return tkWmsVersion.wv13;                
                default:
                    return tkWmsVersion.wvEmpty;
            }
        }
#endregion WMS version
#region MapWinGIS FieldType
        /// <summary>
        /// Integers map to integer fields, floating types to double fields, and date and time types
        /// to date fields. Any type not listed falls back to a string field.
        /// </summary>
        public static MapWinGIS.FieldType ToFieldType(this Type type) {
            if (typeof(System.Int32) == type || typeof(System.Int64) == type) {
                return FieldType.INTEGER_FIELD;
            } else if (typeof(System.Single) == type || typeof(System.Double) == type) {
                return FieldType.DOUBLE_FIELD;
            } else if (typeof(System.String) == type) {
                return FieldType.STRING_FIELD;
            } else if (typeof(System.Boolean) == type) {
                return FieldType.BOOLEAN_FIELD;
            } else if (typeof(System.DateTime) == type || typeof(System.DateOnly) == type || typeof(System.TimeSpan) == type) {
                return FieldType.DATE_FIELD;
            } else {
                return FieldType.STRING_FIELD;
            }
        }
        /// <summary>
        /// Only string and double fields have a non-null default here; integer, boolean, date and
        /// other fields get null.
        /// </summary>
        public static Object DefaultFieldTypeValue(this MapWinGIS.FieldType fieldType) {
            switch (fieldType) {                
                case FieldType.STRING_FIELD:
                    return "";                
                case FieldType.DOUBLE_FIELD:
                    return 0.0;
                default:
                    return null;
            }
        }
#endregion MapWinGIS FieldType
#region GridColorScheme
        /// <summary>
        /// A null scheme gives null. Otherwise the ambient intensity and no-data color are copied,
        /// and each break is cloned and inserted in the source's order.
        /// </summary>
        public static GridColorScheme Clone(this IGridColorScheme gcScheme) {
            if (gcScheme == null) { 
                return null;
            }
            var gcSchemeClone = new GridColorScheme {
                AmbientIntensity = gcScheme.AmbientIntensity,
                NoDataColor = gcScheme.NoDataColor
            };
            for (int i = 0; i < gcScheme.NumBreaks; i++) {
                var gcBreak = gcScheme.get_Break(i);
                var gcBreakClone = gcBreak.Clone();
                gcSchemeClone.InsertBreak(gcBreakClone);
            }
            return gcSchemeClone;
        }
        /// <summary>
        /// Copies each listed break property into a new GridColorBreakClass, Key included.
        /// </summary>
        public static GridColorBreak Clone(this GridColorBreak gcBreak) {
            var result = new GridColorBreakClass {
                Visible = gcBreak.Visible,
                Caption = gcBreak.Caption,
                ColoringType = gcBreak.ColoringType,
                GradientModel = gcBreak.GradientModel,
                LowColor = gcBreak.LowColor,
                LowValue = gcBreak.LowValue,
                HighColor = gcBreak.HighColor,
                HighValue = gcBreak.HighValue,
                Key = gcBreak.Key,
            };
            return result;
        }
#endregion GridColorScheme
        /// <summary>
        /// Reads the shape type from the file header and maps it to the internal geometry type; an
        /// unreadable file goes through as SHP_NULLSHAPE.
        /// </summary>
        public static InternalGeometryType GetGeometryType(string shapeFileFilename) {
            var shpFileType = MapWinGISExtensions.GetShpfileType(shapeFileFilename);
            return GeometryUtils.ShapeType2GeometryType(shpFileType);
        }
        /// <summary>
        /// Byte offset 32 of a .shp file header holds the shape type as a little-endian Int32,
        /// which BinaryReader reads directly. FileShare.ReadWrite allows the read while another
        /// handle has the file open. Any failure is logged and gives SHP_NULLSHAPE, the same value
        /// a file of that type would give.
        /// </summary>
        public static ShpfileType GetShpfileType(string shapeFileFilename) {
            try {
                using (var fs = new FileStream(shapeFileFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                    using (var br = new BinaryReader(fs)) {
                        fs.Position = 32;
                        return (ShpfileType)br.ReadInt32();
                    }
                }
            } catch (Exception ex) {
                Logger.Current.Warn("Failed to read file: " + shapeFileFilename, ex);
            }
            return ShpfileType.SHP_NULLSHAPE;
        }        
#endregion Custom Extensions
    }
}
