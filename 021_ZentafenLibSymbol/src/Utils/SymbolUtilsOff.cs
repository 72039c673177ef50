/*
 * Turns library symbol objects into MapWinGIS drawing settings for shapefile layers, and draws WPF
 * preview bitmaps of the same symbols. The SetSymbol overloads branch first on the kind of symbol.
 * Unique-value symbols rebuild the shapefile's categories with filter expressions, multi-layer
 * lines become one category with a stacked line pattern, and other symbols write straight into a
 * drawing-options object, tagging it with the symbol type name. The Render methods build each
 * preview with WPF shapes, glyph runs or drawing contexts; most log any exception and return null.
 * The static SpecialChar is shared state that GetFieldIndex uses as a fallback prefix for field
 * names.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using AxMapWinGIS;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.SystemUtils;
using MapWinGIS;
using LineSegment = System.Windows.Media.LineSegment;
using Point = System.Windows.Point;
using SysMedia = System.Windows.Media;

namespace Zentafen.LibSymbol.Utils
{
	/// <summary>
	/// 以後PictureFillSymbol的大小，新版先不支援。
	/// PictureFillSymbol的繪製函數放在SymbolRender2.cs
	/// PictureFillSymbol取得圖片讀至Class內記憶體函數放在SymbolInterface.cs
	/// PictureFillSymbol的Border與原版不同，新版顯示線寬會和原版有差異
	/// </summary>
	public static class SymbolUtilsOff
	{
		/// <summary>
		/// Used only in RenderFontSymbol, to decide whether a glyph's advance width equals 1 em to
		/// within 0.0001.
		/// </summary>
		private const double Tolerance = 0.0001;
#pragma warning disable CA1507
        /// <summary>
        /// Prefix that GetFieldIndex tries when a field name is not found as given. It is static,
        /// so every caller shares it, and it must be set before any lookup that relies on prefixed
        /// names.
        /// </summary>
        public static char SpecialChar;
		/// <summary>
		/// The Key is written after dispatch, so it always names the outer symbol's type, even when
		/// a unique-value symbol has nested symbols of other types.
		/// </summary>
		public static void SetSymbol(IShapefile shp, ISymbol symbol)
		{
			if (symbol is IUniqueValueSymbol uv)
			{
				SetSymbol(shp, uv);
			}
			else if (symbol is IMultiLayerLineSymbol multiLayerLineSymbol)
			{
				SetSymbol(shp, multiLayerLineSymbol);
			}
			else
			{
				SetSymbol(shp.DefaultDrawingOptions, symbol);
			}
			shp.Key = symbol.SymbolType.ToString();
		}

		/// <summary>
		/// When the layer has categories and a value is given, only the first category whose
		/// expression value equals that value gets the symbol, and the map is redrawn. If no
		/// category matches, nothing changes. The other branches neither redraw nor set the
		/// shapefile Key.
		/// </summary>
		public static void SetSymbol(AxMap map, int layerHandle, ISymbol symbol, string value = null)
		{
			var shp = map.get_Shapefile(layerHandle);
			if (shp == null)
				return;
			if (shp.Categories.Count > 0 && value != null)
			{
				Field field = null;
				// We set symbol for each category
				for (var i = 0; i < shp.Categories.Count; i++)
				{
					var cat = shp.Categories[i];
					// extract value from expression
					var split = cat.Expression.Split('=');
					// get field
					if (field == null)
					{
						var name = split[0].Replace("[", "").Replace("]", "").Trim();
						string altname;
						var index = GetFieldIndex(shp.Table, name, out altname);
						field = shp.Table.Field[index];
					}
					// convert expression value to string
					if (ExtractExpressionValue(split[1], field) == value)
					{
						SetSymbol(cat.DrawingOptions, symbol);
						map.Redraw();
						break;
					}
				}
			}
			else if (symbol is IUniqueValueSymbol uv)
			{
				SetSymbol(shp, uv);
			}
			else
			{
				SetSymbol(shp.DefaultDrawingOptions, symbol);
			}
		}
		/// <summary>
		/// Undoes the quoting used when the unique-value overload built the expression, so the text
		/// can be compared with the caller's value string.
		/// </summary>
		private static string ExtractExpressionValue(string expressionValue, Field field)
		{
			switch (field.Type)
			{
				case FieldType.DOUBLE_FIELD:
				case FieldType.INTEGER_FIELD:
					// yield numeric values directly
					return expressionValue.Trim();
				case FieldType.STRING_FIELD:
				case FieldType.DATE_FIELD:
					// trim off apostrophies, and trim extra spaces
					return expressionValue.Replace("\"", "").Trim();
				default:
					// trim extra spaces
					return expressionValue.Trim();
			}
		}

		/// <summary>
		/// Dispatches on the SymbolType property rather than on the runtime type. Unique-value
		/// symbols are rejected here because they need categories at the shapefile level, which
		/// this overload cannot reach.
		/// </summary>
		private static void SetSymbol(IShapeDrawingOptions drawingOptions, ISymbol symbol)
		{
			switch (symbol.SymbolType)
			{
				case LibSymbolType.SimpleMarkerSymbol:
				case LibSymbolType.CharacterMarkerSymbol:
					SetSymbol(drawingOptions, symbol as IMarkerSymbol);
					break;
				case LibSymbolType.SimpleLineSymbol:
					SetSymbol(drawingOptions, symbol as ISimpleLineSymbol);
					break;
				case LibSymbolType.SimpleFillSymbol:
					SetSymbol(drawingOptions, symbol as ISimpleFillSymbol);
					break;
				case LibSymbolType.PictureFillSymbol:
					SetSymbol(drawingOptions, symbol as IPictureFillSymbol);
					break;
				case LibSymbolType.MultiLayerLineSymbol:
					SetSymbol(drawingOptions, symbol as IMultiLayerLineSymbol);
					break;
				case LibSymbolType.UniqueValue:
					// unique value requires a special rendering method. 
					throw new ApplicationException("Not supported!");
				default:
					throw new ApplicationException("Not supported!");
			}
			// Writes the type name only when the specific overload left Tag empty, so an existing
			// tag is never overwritten here.
			if (drawingOptions.Tag == null)
			{
				drawingOptions.Tag = symbol.SymbolType.ToString();
			}
		}

		/// <summary>
		/// Character markers draw a font glyph, and simple markers map their style onto a MapWinGIS
		/// standard shape. Fill and line colour are always set to the same colour, and any style
		/// without a case keeps the previous PointShape. Any other marker type throws.
		/// </summary>
		private static void SetSymbol(IShapeDrawingOptions drawingOptions, IMarkerSymbol markerSymbol)
		{
			if (markerSymbol is ICharacterMarkerSymbol charStyle)
			{
				drawingOptions.PointType = tkPointSymbolType.ptSymbolFontCharacter;
				drawingOptions.FontName = charStyle.Font;
				// UnicodeValue takes priority, then CharacterIndex, then 0. For example, a null
				// UnicodeValue and CharacterIndex 65 give 65. The cast to short wraps values above
				// 32767.
				drawingOptions.PointCharacter = (short)(charStyle.UnicodeValue ?? charStyle.CharacterIndex.GetValueOrDefault());
				drawingOptions.FillColor = charStyle.Color.GisColor;
				drawingOptions.LineColor = charStyle.Color.GisColor;
				// Character markers are scaled up, so a Size of 10 gives a PointSize of 12.
				drawingOptions.PointSize = charStyle.Size * 1.2f;
			}
			else if (markerSymbol is ISimpleMarkerSymbol symbol)
			{
				drawingOptions.PointType = tkPointSymbolType.ptSymbolStandard;
				switch (symbol.Style)
				{
					case PointSymbolStyle.Circle:
						drawingOptions.PointShape = tkPointShapeType.ptShapeCircle;
						break;
					case PointSymbolStyle.Square:
						drawingOptions.PointShape = tkPointShapeType.ptShapeRegular;
						drawingOptions.PointSidesCount = 4;
						drawingOptions.PointSidesRatio = 1f;
						// The square is a regular polygon with four sides and side ratio 1,
						// rotated by 22.5 degrees.
						drawingOptions.PointRotation = 22.5f;
						break;
					case PointSymbolStyle.Triangle:
						drawingOptions.PointShape = tkPointShapeType.ptShapeCross;
						break;
					case PointSymbolStyle.X:
						drawingOptions.PointShape = tkPointShapeType.ptShapeRegular;
						drawingOptions.PointRotation = 15;
						drawingOptions.PointSidesCount = 3;
						drawingOptions.PointSidesRatio = 0;
						break;
					case PointSymbolStyle.Diamond:
						drawingOptions.PointShape = tkPointShapeType.ptShapeArrow;
						break;
				}
				drawingOptions.FillColor = symbol.Color.GisColor;
				drawingOptions.LineColor = symbol.Color.GisColor;
				drawingOptions.PointSize = symbol.Size;
			}
			else
			{
				throw new ApplicationException("Not supported!");
			}
			drawingOptions.Tag = markerSymbol.SymbolType.ToString();
		}

		private static void SetSymbol(IShapeDrawingOptions drawingOptions, ISimpleLineSymbol lineSymbol)
		{
			drawingOptions.LineWidth = (float)lineSymbol.Width;
			// ColorTranslator.ToOle gives the BGR-ordered OLE colour integer, which is then stored
			// unsigned. A new empty LinePattern replaces any pattern left from a previous symbol.
			drawingOptions.LineColor = Convert.ToUInt32(System.Drawing.ColorTranslator.ToOle(lineSymbol.Color.DrawColor));
			drawingOptions.LinePattern = new LinePatternClass();
			drawingOptions.Tag = lineSymbol.SymbolType.ToString();
		}

		/// <summary>
		/// Replaces every existing category with one category. The pattern holds one solid line per
		/// layer, in layer order, so later layers are stacked on top.
		/// </summary>
		public static void SetSymbol(IShapefile shp, IMultiLayerLineSymbol multiLayerLineSymbol)
		{
			shp.Categories.Clear();
			var catMultiLayerLine = shp.Categories.Add("MultiLayerLineSymbol"); //由於Leyer數量沒有設定，所以這裡的名字就隨意，只要不空白就好。
			var linePattern = new LinePatternClass();
			foreach (ILineSymbol symbol in multiLayerLineSymbol.Layers)
			{
				uint lineColor = Convert.ToUInt32(System.Drawing.ColorTranslator.ToOle(symbol.Color.DrawColor));
				linePattern.AddLine(lineColor, (float)symbol.Width, tkDashStyle.dsSolid);
			}
			catMultiLayerLine.DrawingOptions.LinePattern = linePattern;
			catMultiLayerLine.DrawingOptions.UseLinePattern = true;
			Kernel32.DebugLog("LinePattern.Count: {0}", catMultiLayerLine.DrawingOptions.LinePattern.Count);
			catMultiLayerLine.DrawingOptions.Tag = multiLayerLineSymbol.SymbolType.ToString();
			// Every shape is pointed at index 0, the only category left after Clear.
			for (var i = 0; i < shp.NumShapes; i++)
				shp.set_ShapeCategory(i, 0);
		}

		/// <summary>
		/// Builds the same stacked pattern as the shapefile overload, but writes it into a single
		/// drawing-options object and leaves the categories alone.
		/// </summary>
		private static void SetSymbol(IShapeDrawingOptions drawingOptions, IMultiLayerLineSymbol multiLayerLineSymbol) //for feature layer
		{
			var linePattern = new LinePatternClass();
			foreach (ILineSymbol symbol in multiLayerLineSymbol.Layers)
			{
				uint lineColor = Convert.ToUInt32(System.Drawing.ColorTranslator.ToOle(symbol.Color.DrawColor));
				linePattern.AddLine(lineColor, (float)symbol.Width, tkDashStyle.dsSolid);
			}
			drawingOptions.LinePattern = linePattern;
			drawingOptions.UseLinePattern = true;
			Kernel32.DebugLog("LinePattern.Count: {0}", drawingOptions.LinePattern.Count);
			drawingOptions.Tag = multiLayerLineSymbol.SymbolType.ToString();
		}

		private static void SetSymbol(IShapeDrawingOptions drawingOptions, ISimpleFillSymbol fillSymbol)
		{
			// Border Style
			drawingOptions.LineWidth = fillSymbol.BorderWidth;
			// A missing border colour writes 0 and hides the outline, while BorderWidth is still
			// copied.
			drawingOptions.LineColor = fillSymbol.BorderColor?.GisColor ?? 0;
			drawingOptions.LineVisible = fillSymbol.BorderColor != null;
			// Fill Style
			drawingOptions.FillColor = fillSymbol.Color?.GisColor ?? 0;
			// A missing fill colour hides the fill in the same way. Hollow therefore depends on
			// Color being null to show no fill.
			drawingOptions.FillVisible = fillSymbol.Color != null;
			// Hatch is the starting value, so only Solid and Hollow switch to a standard fill. Any
			// style without a case keeps the hatch type with whatever FillHatchStyle the options
			// already had.
			var gisFillStyle = tkFillType.ftHatch;
			switch (fillSymbol.FillStyle)
			{
				case FillSymbolStyle.Solid:
				case FillSymbolStyle.Hollow:
					gisFillStyle = tkFillType.ftStandard;
					break;
				case FillSymbolStyle.Horizontal:
					drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsHorizontal;
					break;
				case FillSymbolStyle.Vertical:
					drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsVertical;
					break;
				case FillSymbolStyle.ForwardDiagonal:
					drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsForwardDiagonal;
					break;
				case FillSymbolStyle.BackwardDiagonal:
					drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsBackwardDiagonal;
					break;
				case FillSymbolStyle.Cross:
					drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsCross;
					break;
				case FillSymbolStyle.DiagonalCross:
					drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsDiagonalCross;
					break;
			}
			drawingOptions.FillType = gisFillStyle;
			drawingOptions.Tag = fillSymbol.SymbolType.ToString();
		}

		/// <summary>
		/// The picture comes from GetImage, and its scale and rotation are copied directly from the
		/// symbol.
		/// </summary>
		private static void SetSymbol(IShapeDrawingOptions drawingOptions, IPictureFillSymbol pictureFillSymbol)
		{
			//pictureFillSymbol.Width 為後來加的屬性，但因新版類別為抽象類別且PictureFillSymbol又為封裝類別故無法新增成員，暫時先不支援
			drawingOptions.FillType = tkFillType.ftPicture;
			drawingOptions.Picture = pictureFillSymbol.GetImage();
			drawingOptions.PictureScaleX = pictureFillSymbol.ScaleX;
			drawingOptions.PictureScaleY = pictureFillSymbol.ScaleY;
			drawingOptions.FillRotation = pictureFillSymbol.Angle;
			drawingOptions.LineVisible = (pictureFillSymbol.BorderColor != null);
			// Width and colour are only written when a border exists. Without one, the line is
			// hidden and the previous LineWidth stays on the options.
			if (drawingOptions.LineVisible == true)
			{
				drawingOptions.LineWidth = pictureFillSymbol.BorderWidth;
				drawingOptions.LineColor = pictureFillSymbol.BorderColor?.GisColor ?? 0u;
			}
			drawingOptions.Tag = pictureFillSymbol.SymbolType.ToString();
		}

		/// <summary>
		/// Resets the default options and clears the categories, then adds one category per
		/// ValueSymbol, whose minimum and maximum both equal the value. A nested UniqueValue symbol
		/// throws in the dispatch overload.
		/// </summary>
		private static void SetSymbol(IShapefile shp, IUniqueValueSymbol uvStyle)
		{
			shp.DefaultDrawingOptions = new ShapeDrawingOptionsClass();
			shp.Categories.Clear();
			string name;
			var index = GetFieldIndex(shp.Table, uvStyle.Field, out name);
			var field = shp.Table.Field[index];
			foreach (ValueSymbol svalue in uvStyle.ValueStyles)
			{
				var category = shp.Categories.Add(svalue.Label);
				category.Name = svalue.Label;
				category.MinValue = svalue.Value;
				category.MaxValue = svalue.Value;
				if (field.Type == FieldType.INTEGER_FIELD)
				{
					// Integer value does not use any quotation
					category.Expression = $"[{name}] = {svalue.Value}";
				}
				else if (field.Type == FieldType.STRING_FIELD || field.Type == FieldType.DATE_FIELD)
				{
					// String value must have a pair of ""
					category.Expression = $"[{name}] = \"{svalue.Value}\"";
				}
				else
				{
					// Double and other field types are rejected, so unique values can only be
					// keyed on integer, string or date fields.
					throw new ApplicationException("Unsupported Field Type!");
				}

				// Apply symbol
				SetSymbol(category.DrawingOptions, svalue.Symbol);
			}
			// Runs only after every category exists, so each shape is matched against the complete
			// list.
			shp.Categories.ApplyExpressions();
			shp.Key = uvStyle.SymbolType.ToString();
		}

		/// <summary>
		/// Create Random symbol of specified type.
		/// </summary>
		public static ISymbol CreateRandomSymbol(GeoObjectType geoObjectType)
		{
			// The colour is pseudo-random. Points and labels get an 8-unit circle, polylines a
			// 2-wide solid line, and polygons and text a solid fill with a black border of width
			// 1. Any other geometry type yields null.
			var color = ColorHelper.GetPseudoRandomColor();

			switch (geoObjectType)
			{
				case GeoObjectType.Point:
				case GeoObjectType.Label:
					return new SimpleMarkerSymbol(8f, color, PointSymbolStyle.Circle);
				case GeoObjectType.Polyline:
					return new SimpleLineSymbol(2d, color, LineSymbolStyle.Solid);
				case GeoObjectType.Polygon:
				case GeoObjectType.Text:
					return new SimpleFillSymbol(1f, new SysMedia.Color?(SysMedia.Colors.Black), new SysMedia.Color?(color), FillSymbolStyle.Solid);
				default:
					return null;
			}
		}

		public static BitmapImage SymbolToBitmapImage(ISymbol symbol, System.Drawing.Size size, ImgUtils.DrawSymbolGeometry symbolGeometry, int? backColor)
		{
			// Make bitmap
			var bmp = new System.Drawing.Bitmap(size.Width, size.Height);
			System.Drawing.Graphics.FromImage(bmp);
			return ImgUtils.ToBitmapImage(bmp);
		}

		// Re-implementation of RenderImage(): hard-coded DPI / PixelWidth / PixelHeight for symbol description
		public static BitmapSource RenderSymbolPreview(ISymbol symbol, SymbolContext2 symbolContext, int pixelWidth, int pixelHeight)
		{
			// Sizes are clamped to at least 16, so a request of 10×40 becomes 16×40. Character
			// markers ignore the size, fill symbols also receive the context, and any other symbol
			// type returns null.
			if (pixelWidth < 16) pixelWidth = 16;
			if (pixelHeight < 16) pixelHeight = 16;

			if (symbol is ISimpleMarkerSymbol sms)
				return RenderSimpleMarkerSymbol(sms, pixelWidth, pixelHeight);
			if (symbol is ICharacterMarkerSymbol cms)
				return RenderCharacterMarkerSymbol(cms);
			if (symbol is ISimpleLineSymbol sls)
				return RenderSimpleLineSymbol(sls, pixelWidth, pixelHeight);
			if (symbol is ISimpleFillSymbol sfs)
				return RenderFillSymbol(sfs, symbolContext, pixelWidth, pixelHeight);
			return null;
		}
		/// <summary>
		/// The bitmap is 2 pixels larger than requested, and the mark is centred with an extra
		/// pixel of offset. For example, a 16×16 request with size 8 gives an 18×18 bitmap and a
		/// mark at (5,5) that is 8 pixels wide. Styles without a case return a transparent bitmap.
		/// </summary>
		public static RenderTargetBitmap RenderSimpleMarkerSymbol(ISimpleMarkerSymbol markerSymbol, int pixelWidth, int pixelHeight, bool isPointCloud = false)
		{
			try
			{
				var fillBrush = new SolidColorBrush(markerSymbol.Color.Color);
				var markSize = isPointCloud ? markerSymbol.Size * 2 : markerSymbol.Size;//Because the draw size of point cloud is different from other symbols types, here need to multiply 2 times.
				var bmp = new RenderTargetBitmap(pixelWidth + 2, pixelHeight + 2, 96, 96, PixelFormats.Pbgra32);
				var markX = pixelWidth / 2d - (markSize / 2d) + 1;
				var markY = pixelHeight / 2d - (markSize / 2d) + 1;
				switch (markerSymbol.Style)
				{
					case PointSymbolStyle.Circle:
						var elCircle = new Ellipse();
						elCircle.SnapsToDevicePixels = true;
						elCircle.Fill = fillBrush;
						elCircle.Measure(new Size(markSize, markSize));
						elCircle.Arrange(new Rect(markX, markY, markSize, markSize));
						bmp.Render(elCircle);
						break;
					case PointSymbolStyle.Square:
						var squareRect = new Rectangle();
						squareRect.SnapsToDevicePixels = true;
						squareRect.Fill = fillBrush;
						squareRect.Measure(new Size(markSize, markSize));
						squareRect.Arrange(new Rect(markX, markY, markSize, markSize));
						bmp.Render(squareRect);
						break;
					case PointSymbolStyle.Cross:
						var crossVisual = new System.Windows.Media.DrawingVisual();
						var crossContext = crossVisual.RenderOpen();
						var pgCross = new PathGeometry();
						var pathFigureCross = new PathFigure();
						// The segment points are mirrored through the bitmap size: the apex is at
						// the horizontal centre on row markY, and the base corners are at
						// bmp.Height - markY, markX pixels in from each edge.
						var trianglePtX = bmp.Width / 2;
						pathFigureCross.Segments.Add(new LineSegment(new Point(trianglePtX, markY), true));
						pathFigureCross.Segments.Add(new LineSegment(new Point(bmp.Width - markX, bmp.Height - markY), true));
						pathFigureCross.Segments.Add(new LineSegment(new Point(markX, bmp.Height - markY), true));
						pathFigureCross.Segments.Add(new LineSegment(new Point(trianglePtX, markY), true));
						pgCross.Figures.Add(pathFigureCross);
						DrawGuidedPathGeometry(crossContext, fillBrush, null, pgCross);
						crossContext.Close();
						bmp.Render(crossVisual);
						break;
					case PointSymbolStyle.X:
						var xRect = new Rectangle();
						// A LayoutTransform of -45 degrees turns the square on its corner.
						xRect.LayoutTransform = new RotateTransform(-45);
						xRect.SnapsToDevicePixels = true;
						xRect.Fill = fillBrush;
						xRect.Measure(new Size(markSize, markSize));
						xRect.Arrange(new Rect(markX, markY, markSize, markSize));
						bmp.Render(xRect);
						break;
					case PointSymbolStyle.Star:
						// Builds a plus sign with 12 vertices inside a markSize box, with arms a
						// third of the size wide. For size 12, markSide2 is 4 and triangPoint3 is
						// 8, so the arms span 4 to 8. The points are local, and Arrange moves the
						// shape to markX, markY.
						var markSide1 = markSize / 6;
						var markSide2 = markSize / 3;
						var triangPoint4 = markSide2;
						var triangPoint3 = markSide2 + (markSide1 * 2);
						var triangPoint2 = markSize;
						var triangPoint1 = markSize;
						var triangPoint6 = markSide2 + (markSide1 * 2);
						var triangPoint5 = markSide2;
						var star6Shape = new Polygon();
						var polygonStar6 = new PointCollection();
						polygonStar6.Add(new Point(triangPoint5, triangPoint1));
						polygonStar6.Add(new Point(triangPoint3, triangPoint1));
						polygonStar6.Add(new Point(triangPoint3, triangPoint6));
						polygonStar6.Add(new Point(triangPoint2, triangPoint6));
						polygonStar6.Add(new Point(triangPoint2, triangPoint4));
						polygonStar6.Add(new Point(triangPoint3, triangPoint4));
						polygonStar6.Add(new Point(triangPoint3, 0));
						polygonStar6.Add(new Point(triangPoint5, 0));
						polygonStar6.Add(new Point(triangPoint5, triangPoint4));
						polygonStar6.Add(new Point(0, triangPoint4));
						polygonStar6.Add(new Point(0, triangPoint6));
						polygonStar6.Add(new Point(triangPoint5, triangPoint6));
						star6Shape.Points = polygonStar6;
						star6Shape.SnapsToDevicePixels = true;
						star6Shape.Fill = fillBrush;
						star6Shape.Measure(new Size(markSize, markSize));
						star6Shape.Arrange(new Rect(markX, markY, markSize, markSize));
						bmp.Render(star6Shape);
						break;
				}
				return bmp;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		public static RenderTargetBitmap RenderCharacterMarkerSymbol(ICharacterMarkerSymbol characterMarkerSymbol)
		{
			try
			{
				// Matches a system font family whose Source equals the symbol's font name. If no
				// font matches, the next overload fails inside its try block and returns null.
				var font = Fonts.SystemFontFamilies.FirstOrDefault(ff => ff.Source == characterMarkerSymbol.Font);
				return RenderCharacterMarkerSymbol(font, characterMarkerSymbol.CharacterIndex ?? 0, characterMarkerSymbol.Size, characterMarkerSymbol.Color.Color, characterMarkerSymbol.UnicodeValue);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Returns null when the font has no glyph typeface, or when there is no main window or
		/// composition target to read the DPI from. At 150% scaling, M11 is 1.5, so xDpi is 144.
		/// </summary>
		public static RenderTargetBitmap RenderCharacterMarkerSymbol(FontFamily font, int symbolIndex, double symbolSize, SysMedia.Color fillColor, int? unicodeValue)
		{
			try
			{
				if (!font.GetTypefaces().First().TryGetGlyphTypeface(out var glyphTypeface))
					return null;
				if (!(System.Windows.Application.Current.MainWindow is System.Windows.Window mainWindow))
					return null;
				var compositionTarget = PresentationSource.FromVisual(mainWindow)?.CompositionTarget;
				if (compositionTarget == null)
					return null;
				var dpiScale = compositionTarget.TransformToDevice;
				var xDpi = (int)(dpiScale.M11 * 96);// this will get the DPI currently in use on the main window

				// A mapped Unicode glyph is preferred, but only for measuring the advance width.
				// The original symbolIndex is passed on, and RenderFontSymbol maps the Unicode
				// value again itself.
				var glyphIndex = unicodeValue != null && glyphTypeface.CharacterToGlyphMap.TryGetValue(unicodeValue.Value, out var mappedIndex) ? mappedIndex : (ushort)symbolIndex;
				var advanceWidths = new[] { glyphTypeface.AdvanceWidths[glyphIndex] };
				var solidColorBrush = new SolidColorBrush(fillColor);
				int width = (int)symbolSize;
				// The bitmap side is the symbol size truncated to an integer, plus a 2-pixel
				// border added later.
				int height = (int)symbolSize;
				int bitmapBorder = 2;
				return RenderFontSymbol(width, height, bitmapBorder, glyphTypeface, symbolSize, advanceWidths, solidColorBrush, xDpi, (ushort)symbolIndex, unicodeValue);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}


		/// <summary>
		/// Draws at the exact requested size along the vertical centre, starting at x = 2. On a
		/// 100-pixel-wide bitmap, Dashed draws 30-pixel dashes at 2, 42 and 82, and the last one is
		/// clipped at the edge. An unsupported style is logged and gives an empty bitmap.
		/// </summary>
		public static RenderTargetBitmap RenderSimpleLineSymbol(ISimpleLineSymbol simpleLineSymbol, int pixelWidth, int pixelHeight)
		{
			try
			{
				var solidColorBrush = new SolidColorBrush(simpleLineSymbol.Color.Color);
				var dv = new DrawingVisual();
				var dc = dv.RenderOpen();
				var renderTargetBitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Pbgra32);
				var centerY = renderTargetBitmap.Height / 2;
				var pen = new Pen(solidColorBrush, simpleLineSymbol.Width);
				switch (simpleLineSymbol.LineStyle)
				{
					case LineSymbolStyle.Solid:
						DrawingGuidedLine(dc, pen, new Point(2, centerY), new Point(renderTargetBitmap.Width - 2, centerY));
						break;
					case LineSymbolStyle.Dashed:
						for (double x = 2; x < renderTargetBitmap.Width; x += 40)
						{
							DrawingGuidedLine(dc, pen, new Point(x, centerY), new Point(x + 30, centerY));
						}
						break;
					case LineSymbolStyle.Dotted:
						for (double x = 2; x < renderTargetBitmap.Width; x += 10)
						{
							DrawingGuidedLine(dc, pen, new Point(x, centerY), new Point(x + 5, centerY));
						}
						break;
					case LineSymbolStyle.DashDot:
						for (double x = 2; x < renderTargetBitmap.Width; x += 45)
						{
							DrawingGuidedLine(dc, pen, new Point(x, centerY), new Point(x + 30, centerY));
							DrawingGuidedLine(dc, pen, new Point(x + 35, centerY), new Point(x + 40, centerY));
						}
						break;
					case LineSymbolStyle.DashDotDot:
						for (double x = 2; x < renderTargetBitmap.Width; x += 55)
						{
							DrawingGuidedLine(dc, pen, new Point(x, centerY), new Point(x + 30, centerY));
							DrawingGuidedLine(dc, pen, new Point(x + 35, centerY), new Point(x + 40, centerY));
							DrawingGuidedLine(dc, pen, new Point(x + 45, centerY), new Point(x + 50, centerY));
						}
						break;
					default:
						Kernel32.DebugLog("DrawSymbolPreview() Unsupported LineSymbolStyle: {0}", simpleLineSymbol.LineStyle);
						break;
				}
				// The drawing context must be closed before Render, or the visual's content is not
				// committed.
				dc.Close();
				renderTargetBitmap.Render(dv);
				return renderTargetBitmap;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Every context other than SymbolPreview ignores the requested size. LayerListSymbol draws
		/// at 16×16 and everything else at 32×22, as a plain rectangle with an optional border.
		/// </summary>
		public static RenderTargetBitmap RenderFillSymbol(ISimpleFillSymbol simpleFillSymbol, SymbolContext2 symbolContext, int pixelWidth, int pixelHeight)
		{
			try
			{
				// The aliased visual is used only on the preview path below, where hard,
				// non-antialiased edges are wanted.
				var dv = new AliasedVisual();
				var dc = dv.RenderOpen();
				Brush brush = null;
				Pen pen = null;
				if (symbolContext != SymbolContext2.SymbolPreview)
				{
					if (symbolContext == SymbolContext2.LayerListSymbol)
					{
						pixelWidth = 16;
						pixelHeight = 16;
					}
					else
					{
						pixelWidth = 32;
						pixelHeight = 22;
					}
					var smallBmp = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Pbgra32);
					var fillBrush = simpleFillSymbol.Color != null ? new SolidColorBrush(simpleFillSymbol.Color.Color) : null;
					var fillRect = new Rectangle();
					fillRect.SnapsToDevicePixels = true;
					fillRect.Fill = fillBrush;
					if (simpleFillSymbol.BorderColor != null)
					{
						fillRect.Stroke = new SolidColorBrush(simpleFillSymbol.BorderColor.Color);
						fillRect.StrokeThickness = simpleFillSymbol.BorderWidth;
					}
					// For a 16×16 bitmap, rectHeight is 12, and the rectangle is arranged at (2,2)
					// with size 14×10.
					var rectHeight = pixelHeight - 4;
					fillRect.Measure(new Size(pixelWidth - 2, rectHeight - 2));
					fillRect.Arrange(new Rect(2, 2, pixelWidth - 2, rectHeight - 2));
					smallBmp.Render(fillRect);
					return smallBmp;
				}

				// The preview bitmap is 2 pixels larger than requested. A null Color, or a style
				// with no case such as Hollow, leaves the brush null, so only the border is drawn.
				RenderTargetBitmap bmp = new RenderTargetBitmap(pixelWidth + 2, pixelHeight + 2, 96, 96, PixelFormats.Pbgra32);
				var fillStyle = simpleFillSymbol.FillStyle;
				if (simpleFillSymbol.Color != null)
				{
					var color = new SolidColorBrush(simpleFillSymbol.Color.Color);
					switch (fillStyle)
					{
						case FillSymbolStyle.Solid:
							brush = color;
							break;
						case FillSymbolStyle.Horizontal:
							// Each hatch brush tiles one 8×8 cell holding a 1-pixel line. Stretch
							// None and an absolute viewport keep the line spacing at 8 pixels,
							// whatever the bitmap size.
							var lgHor = new LineGeometry(new Point(0, 0), new Point(8, 0));
							var dbHor = new DrawingBrush(new GeometryDrawing(null, new Pen(color, 1), lgHor));
							dbHor.TileMode = TileMode.Tile;
							dbHor.Stretch = Stretch.None;
							dbHor.Viewport = new Rect(0, 0, 8, 8);
							dbHor.ViewportUnits = BrushMappingMode.Absolute;
							brush = dbHor;
							break;
						case FillSymbolStyle.Vertical:
							var lgVer = new LineGeometry(new Point(0, 0), new Point(0, 8));
							var dbVer = new DrawingBrush(new GeometryDrawing(null, new Pen(color, 1), lgVer));
							dbVer.TileMode = TileMode.Tile;
							dbVer.Stretch = Stretch.None;
							dbVer.Viewport = new Rect(0, 0, 8, 8);
							dbVer.ViewportUnits = BrushMappingMode.Absolute;
							brush = dbVer;
							break;
						case FillSymbolStyle.ForwardDiagonal:
							var lgF = new LineGeometry(new Point(0, 0), new Point(8, 8));
							var dbF = new DrawingBrush(new GeometryDrawing(null, new Pen(color, 1), lgF));
							dbF.TileMode = TileMode.Tile;
							dbF.Stretch = Stretch.None;
							dbF.Viewport = new Rect(0, 0, 8, 8);
							dbF.ViewportUnits = BrushMappingMode.Absolute;
							brush = dbF;
							break;
						case FillSymbolStyle.BackwardDiagonal:
							var lgB = new LineGeometry(new Point(8, 0), new Point(0, 8));
							var dbB = new DrawingBrush(new GeometryDrawing(null, new Pen(color, 1), lgB));
							dbB.TileMode = TileMode.Tile;
							dbB.Stretch = Stretch.None;
							dbB.Viewport = new Rect(0, 0, 8, 8);
							dbB.ViewportUnits = BrushMappingMode.Absolute;
							brush = dbB;
							break;
						case FillSymbolStyle.Cross:
							var gg = new GeometryGroup();
							gg.Children.Add(new LineGeometry(new Point(0, 0), new Point(0, 8)));
							gg.Children.Add(new LineGeometry(new Point(0, 0), new Point(8, 0)));
							var dbC = new DrawingBrush(new GeometryDrawing(null, new Pen(color, 1), gg));
							dbC.TileMode = TileMode.Tile;
							dbC.Stretch = Stretch.None;
							dbC.Viewport = new Rect(0, 0, 8, 8);
							dbC.ViewportUnits = BrushMappingMode.Absolute;
							brush = dbC;
							break;
						case FillSymbolStyle.DiagonalCross:
							var ggd = new GeometryGroup();
							ggd.Children.Add(new LineGeometry(new Point(0, 0), new Point(8, 8)));
							ggd.Children.Add(new LineGeometry(new Point(0, 8), new Point(8, 0)));
							var dbD = new DrawingBrush(new GeometryDrawing(null, new Pen(color, 1), ggd));
							dbD.TileMode = TileMode.Tile;
							dbD.Stretch = Stretch.None;
							dbD.Viewport = new Rect(0, 0, 8, 8);
							dbD.ViewportUnits = BrushMappingMode.Absolute;
							brush = dbD;
							break;
					}
				}
				if (simpleFillSymbol.BorderColor != null)
				{
					pen = new Pen(new SolidColorBrush(simpleFillSymbol.BorderColor.Color), simpleFillSymbol.BorderWidth);
				}
				// The rectangle is inset by 2 with corner radius 6. For example, a 30×20 request
				// gives a 32×22 bitmap and a rectangle at (2,2) of size 28×18.
				dc.DrawRoundedRectangle(
					brush,
					pen,
					new Rect(2, 2, bmp.Width - 4, bmp.Height - 4),
					6,
					6);
				dc.Close();
				bmp.Render(dv);
				return bmp;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// A given Unicode value must be in the glyph map, otherwise an exception is raised and
		/// caught, and null is returned. When present, it overrides symbolIndex. The glyph metrics
		/// are in em units.
		/// </summary>
		public static RenderTargetBitmap RenderFontSymbol(
			int width,
			int height,
			int bitmapBorder,
			GlyphTypeface glyphTypeface,
			double size,
			double[] advanceWidths,
			Brush solidBrush,
			int xDpi,
			ushort symbolIndex,
			int? unicodeValue)
		{
			try
			{
				if (unicodeValue != null)
				{
					if (!glyphTypeface.CharacterToGlyphMap.ContainsKey(unicodeValue.Value))
						throw new ApplicationException($"Unicode value {unicodeValue.Value} does not exist in font!");
					symbolIndex = glyphTypeface.CharacterToGlyphMap[unicodeValue.Value];
				}

				var advanceWidth = glyphTypeface.AdvanceWidths[symbolIndex];
				var advanceHeight = glyphTypeface.AdvanceHeights[symbolIndex];
				var topSidBearings = glyphTypeface.TopSideBearings[symbolIndex];
				var bottomSidBearings = glyphTypeface.BottomSideBearings[symbolIndex];
				var leftSidBearings = glyphTypeface.LeftSideBearings[symbolIndex];
				var rightSidBearings = glyphTypeface.RightSideBearings[symbolIndex];
				var distancesFromHorizontalBaselineToBlackBoxBottom = glyphTypeface.DistancesFromHorizontalBaselineToBlackBoxBottom[symbolIndex];
				// Offset from the baseline to the middle of the glyph's inked box: half the inked
				// height, less the distance from the baseline down to the ink bottom.
				var height2Center = ((advanceHeight - topSidBearings - bottomSidBearings) / 2) - distancesFromHorizontalBaselineToBlackBoxBottom;
				// Horizontal middle of the inked box, measured from the glyph origin: half the
				// inked width plus the left bearing.
				var width2Center = ((advanceWidth - leftSidBearings - rightSidBearings) / 2) + leftSidBearings;
				// For example, with width 20, border 2, an advance of 0.5 em and xDpi 96,
				// bitmapSize is 22, the DIP size is 22 and the em size is 44. An advance of
				// exactly 1 em skips the border.
				int bitmapSize = Math.Abs(advanceWidths[0] - 1) < Tolerance ? width : (width + bitmapBorder);
				var currentDpi = (double)xDpi;
				var desiredSizeInDips = bitmapSize / currentDpi * 96;
				var fontEmSizeInPixels = (double)desiredSizeInDips / advanceWidths[0];
				// Moves the baseline origin so that the middle of the ink lands at the centre of
				// the target square.
				var pos = new Point((desiredSizeInDips / 2) - (width2Center * fontEmSizeInPixels), (desiredSizeInDips / 2) + (height2Center * fontEmSizeInPixels));
				var advance = new[] { glyphTypeface.AdvanceWidths[symbolIndex] * size };
				// Overwrites the caller's array with the advance scaled by size, so the array the
				// caller passed in changes.
				advanceWidths[0] = advance[0];


				var dw = new DrawingVisual();
				using (var dc = dw.RenderOpen())
				{
					var gr = new GlyphRun(xDpi);
					((System.ComponentModel.ISupportInitialize)(gr)).BeginInit();
					gr.GlyphTypeface = glyphTypeface;
					gr.FontRenderingEmSize = fontEmSizeInPixels;
					gr.GlyphIndices = new[] { symbolIndex };
					gr.BaselineOrigin = pos;
					gr.AdvanceWidths = advance;
					((System.ComponentModel.ISupportInitialize)(gr)).EndInit();
					dc.DrawGlyphRun(solidBrush, gr);
				}

				var bmp = new RenderTargetBitmap(width + bitmapBorder, height + bitmapBorder, 96, 96, PixelFormats.Pbgra32);
				bmp.Render(dw);
				// Freezing makes the bitmap read-only, so it can be handed to other threads.
				bmp.Freeze();
				return bmp;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// The guidelines sit half a pen thickness past each endpoint, so the line edges snap to
		/// device pixels. For thickness 2, the offset is 1. Pop removes them again before later
		/// drawing.
		/// </summary>
		internal static void DrawingGuidedLine(DrawingContext dc, Pen pen, Point pt1, Point pt2)
		{
			var offset = pen.Thickness / 2;
			var guidelines = new GuidelineSet();
			guidelines.GuidelinesX.Add(pt1.X + offset);
			guidelines.GuidelinesX.Add(pt2.X + offset);
			guidelines.GuidelinesY.Add(pt1.Y + offset);
			guidelines.GuidelinesY.Add(pt2.Y + offset);
			dc.PushGuidelineSet(guidelines);
			dc.DrawLine(pen, pt1, pt2);
			dc.Pop();
		}
		/// <summary>
		/// Adds a guideline half a pixel past each line-segment endpoint, snapping 1-pixel edges of
		/// the geometry to device pixels. The pen may be null.
		/// </summary>
		internal static void DrawGuidedPathGeometry(DrawingContext dc, Brush brush, Pen pen, PathGeometry pg)
		{
			var guidelines = new GuidelineSet();
			foreach (var pf in pg.Figures)
			{
				foreach (var ps in pf.Segments)
				{
					if (ps is LineSegment seg)
					{
						guidelines.GuidelinesX.Add(seg.Point.X + .5);
						guidelines.GuidelinesY.Add(seg.Point.Y + .5);
					}
				}
			}
			dc.PushGuidelineSet(guidelines);
			dc.DrawGeometry(brush, pen, pg);
			dc.Pop();
		}

		/// <summary>
		/// First looks up the name exactly as given. If that yields -1, it tries SpecialChar
		/// followed by the name, and reports the name that was tried through finalFieldName. For
		/// example, with a prefix of '_', a missing CODE is retried as _CODE. If neither name
		/// exists, -1 is returned, and callers index Field with the result without checking it.
		/// </summary>
		private static int GetFieldIndex(Table table, string fieldName, out string finalFieldName)
		{
			var idx = table.FieldIndexByName[fieldName];
			if (idx != -1)
			{
				finalFieldName = fieldName;
				return idx;
			}
			// Try with special character prefix
			finalFieldName = $"{SpecialChar}{fieldName}";
			return table.FieldIndexByName[finalFieldName];
		}

		/// <summary>
		/// Override DrawingVisual class, to force closing antialiasing property when called for RenderTargetBitmap
		/// </summary>
		private class AliasedVisual : DrawingVisual
		{

			/// <summary>
			/// Initialize Constructor
			/// </summary>
			public AliasedVisual()
			{
				// Aliased edge mode turns off antialiasing for this visual's content, so the
				// preview rectangle renders with hard pixel edges.
				VisualEdgeMode = EdgeMode.Aliased;
			}
		}
	}
}
