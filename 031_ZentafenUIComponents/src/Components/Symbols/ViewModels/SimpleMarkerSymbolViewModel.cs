/*
 * Edits a simple point marker and keeps a bitmap preview of it in step: fill colour, one of five
 * shapes, size, x/y offset and an optional outline with colour and width. Every constructor passes
 * its values to Init, which sets each property through its setter while _duringInit holds back
 * drawing, then draws once and clears IsModified. Setters that change the look call
 * DrawSymbolPreview. DrawSymbolPreview copies the current values into a new SymbolDef via
 * ReadSymbolValues and hands it to the static RenderSimpleMarkerSymbol. GetSymbol and
 * ReadSymbolValues export the state, and SetSymbol loads it back from a marker symbol.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ColorMine.ColorSpaces;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
	public class SimpleMarkerSymbolViewModel : SymbolBaseViewModel
	{
		public static string ShowSymbolPreviewProperty { get { return "ShowSymbolPreview"; } }
		public bool ShowSymbolPreview { get; set; }

		public static string SymbolSizeProperty { get { return "SymbolSize"; } }
		private double _symbolSize;

		public double SymbolSize
		{
			get { return _symbolSize; }
			set
			{
				if (_symbolSize == value)
				{
					return;
				}
				_symbolSize = value;
				OnPropertyChanged(SymbolSizeProperty);
				IsModified = true;

				DrawSymbolPreview();
			}
		}

		public static string OffsetXProperty { get { return "OffsetX"; } }
		private double _offsetX;

		/// <summary>
		/// The offsets mark the view model modified but don't redraw, because
		/// RenderSimpleMarkerSymbol never reads them.
		/// </summary>
		public double OffsetX
		{
			get { return _offsetX; }
			set
			{
				if (_offsetX == value)
				{
					return;
				}
				_offsetX = value;
				OnPropertyChanged(OffsetXProperty);
				IsModified = true;
			}
		}

		public static string OffsetYProperty { get { return "OffsetY"; } }
		private double _offsetY;

		public double OffsetY
		{
			get { return _offsetY; }
			set
			{
				if (_offsetY == value)
				{
					return;
				}
				_offsetY = value;
				OnPropertyChanged(OffsetYProperty);
				IsModified = true;
			}
		}

		public static string SymbolPreviewImageProperty { get { return "SymbolPreviewImage"; } }
		private BitmapSource _symbolPreviewImage;

		public BitmapSource SymbolPreviewImage
		{
			get { return _symbolPreviewImage; }
			set
			{
				if (_symbolPreviewImage == value)
				{
					return;
				}
				_symbolPreviewImage = value;
				OnPropertyChanged(SymbolPreviewImageProperty);
			}
		}
		/// <summary>
		/// Chooses the preview mode read on the next DrawSymbolPreview. True sizes the bitmap to
		/// SymbolSize plus a 2-unit margin on each side. False draws every shape filling a fixed 30
		/// by 30 bitmap. Setting it raises no notification and triggers no redraw.
		/// </summary>
		public bool SymbolPreviewImageRelativeToSymbolSize { get; set; }

		public static string FillColorProperty { get { return "FillColor"; } }
		private Color _fillColor;

		public Color FillColor
		{
			get { return _fillColor; }
			set
			{
				if (_fillColor == value)
				{
					return;
				}
				_fillColor = value;
				OnPropertyChanged(FillColorProperty);

				DrawSymbolPreview();

				IsModified = true;
			}
		}

		public int DbFillColor
		{
			get
			{
				return ImgUtils.ColorToDbColorValue(_fillColor);
			}
		}

		/// <summary>
		/// Edge of both the bitmap and the drawn shape when the preview is not relative to
		/// SymbolSize.
		/// </summary>
		private const int _constantSymbolSize = 30;

		/// <summary>
		/// Starts true and is cleared at the end of Init. While it is set, DrawSymbolPreview
		/// returns at once, so the setters Init calls don't each render a half-built symbol.
		/// </summary>
		private bool _duringInit = true;

		#region SelectStyle
		public static string PointSymbolStylesProperty { get { return "PointSymbolStyles"; } }
		private List<PointSymbolStyle> _pointSymbolStyles;

		public List<PointSymbolStyle> PointSymbolStyles
		{
			get { return _pointSymbolStyles; }
			set
			{
				_pointSymbolStyles = value;
				OnPropertyChanged(PointSymbolStylesProperty);
			}
		}

		public static string SelectedPointSymbolStyleProperty { get { return "SelectedPointSymbolStyle"; } }
		private PointSymbolStyle _selectedPointSymbolStyle;

		public PointSymbolStyle SelectedPointSymbolStyle
		{
			get { return _selectedPointSymbolStyle; }
			set
			{
				if (_selectedPointSymbolStyle == value)
				{
					return;
				}
				_selectedPointSymbolStyle = value;
				OnPropertyChanged(SelectedPointSymbolStyleProperty);

				DrawSymbolPreview();

				IsModified = true;
			}
		}
		#endregion

		public static string BorderColorProperty { get { return "BorderColor"; } }
		private Color _borderColor;

		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				if (_borderColor == value)
				{
					return;
				}
				_borderColor = value;
				OnPropertyChanged(BorderColorProperty);

				DrawSymbolPreview();

				IsModified = true;
			}
		}

		public int DbBorderColor
		{
			get
			{
				return ImgUtils.ColorToDbColorValue(_borderColor);

			}

		}

		public static string BorderWidthProperty { get { return "BorderWidth"; } }
		private double _borderWidth;

		public double BorderWidth
		{
			get { return _borderWidth; }
			set
			{
				if (_borderWidth == value)
				{
					return;
				}
				_borderWidth = value;
				OnPropertyChanged(BorderWidthProperty);
				IsModified = true;

				DrawSymbolPreview();
			}
		}

		public static string UseOutlineColorProperty { get { return "UseOutlineColor"; } }
		private bool _useOutlineColor;

		/// <summary>
		/// Decides whether border colour and width are exported at all. When false,
		/// ReadSymbolValues writes null for both and GetSymbol leaves them unset. BorderColor and
		/// BorderWidth keep their values for when the outline is switched back on.
		/// </summary>
		public bool UseOutlineColor
		{
			get { return _useOutlineColor; }
			set
			{
				if (_useOutlineColor == value)
				{
					return;
				}
				_useOutlineColor = value;
				OnPropertyChanged(UseOutlineColorProperty);
				IsModified = true;

				DrawSymbolPreview();
			}
		}

		#region Commands
		public ICommand SelectFillColorCommand { get; private set; }
		public ICommand SelectOutlineColorCommand { get; private set; }
		#endregion

		public static string OffsetIsHiddenProperty { get { return "OffsetIsHidden"; } }
		private bool _offsetIsHidden;

		/// <summary>
		/// Unlike the symbol properties, these three flags notify on every assignment, even of an
		/// equal value, and touch neither IsModified nor the preview.
		/// </summary>
		public bool OffsetIsHidden
		{
			get { return _offsetIsHidden; }
			set
			{
				_offsetIsHidden = value;
				OnPropertyChanged(OffsetIsHiddenProperty);
			}
		}

		public static string UseCurrentSettingsProperty { get { return "UseCurrentSettings"; } }
		private bool _useCurrentSettings;

		public bool UseCurrentSettings
		{
			get { return _useCurrentSettings; }
			set
			{
				_useCurrentSettings = value;
				OnPropertyChanged(UseCurrentSettingsProperty);
			}
		}

		public static string UseCurrentSettingsCheckBoxIsVisibleProperty { get { return "UseCurrentSettingsCheckBoxIsVisible"; } }
		private bool _useCurrentSettingsCheckBoxIsVisible;

		public bool UseCurrentSettingsCheckBoxIsVisible
		{
			get { return _useCurrentSettingsCheckBoxIsVisible; }
			set
			{
				_useCurrentSettingsCheckBoxIsVisible = value;
				OnPropertyChanged(UseCurrentSettingsCheckBoxIsVisibleProperty);
			}
		}

		public SimpleMarkerSymbolViewModel(ISimpleMarkerSymbol markerSymbol)
		{
			// A symbol without a border colour yields null here, so Init turns the outline off and
			// falls back to black with width 1.
			var markerSymbolBorderColor = markerSymbol.BorderColor?.ToDbColor();

			Init(
				markerSymbol.Color.Color,
				markerSymbol.Size,
				markerSymbol.Style,
				markerSymbol.XOffset,
				markerSymbol.YOffset,
				markerSymbolBorderColor,
				markerSymbol.BorderWidth
			);
		}

		public SimpleMarkerSymbolViewModel(ISymbolDef symbolDef)
		{
			_duringInit = true;

			var color = symbolDef.Color.DbColorToColor();
			// The stored index is cast straight to the enum; Init then maps NotSet to Circle and
			// keeps any other value as it is.
			var style = (PointSymbolStyle)symbolDef.SymbolIndex;

			Init(
				color,
				symbolDef.SymbolSize,
				style,
				symbolDef.OffsetX,
				symbolDef.OffsetY,
				symbolDef.BorderColor,
				symbolDef.BorderWidth
			);
		}

		public SimpleMarkerSymbolViewModel(
			Color backColor,
			double symbolSize,
			PointSymbolStyle style,
			double offsetX,
			double offsetY,
			int? borderColor = null,
			double? borderWidth = null
		)
		{
			Init(backColor, symbolSize, style, offsetX, offsetY, borderColor, borderWidth);
		}

		/// <summary>
		/// Writes the current state into symbolDef in database form: colours as integers and the
		/// style as a short index. Exceptions are only logged, so symbolDef may be left partly
		/// written.
		/// </summary>
		public override void ReadSymbolValues(ISymbolDef symbolDef)
		{
			try
			{
				symbolDef.Color = ImgUtils.ColorToDbColorValue(FillColor);
				symbolDef.SymbolIndex = (short)SelectedPointSymbolStyle;
				symbolDef.SymbolSize = SymbolSize;
				symbolDef.OffsetX = OffsetX;
				symbolDef.OffsetY = OffsetY;

				symbolDef.BorderColor = UseOutlineColor ? ImgUtils.ColorToDbColorValue(_borderColor) : null;
				symbolDef.BorderWidth = UseOutlineColor ? BorderWidth : null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// Loads a marker through the public setters, so every differing value notifies, may redraw
		/// and leaves IsModified true. Init, by contrast, resets IsModified afterwards. A missing
		/// border colour turns the outline off and resets the outline to black with width 1.
		/// </summary>
		public void SetSymbol(ISimpleMarkerSymbol markerSymbol)
		{
			try
			{
				FillColor = markerSymbol.Color.Color;
				SelectedPointSymbolStyle = markerSymbol.Style;
				SymbolSize = markerSymbol.Size;
				UseOutlineColor = false;
				Color borderColor;
				if((UseOutlineColor = markerSymbol.BorderColor != null))
				{
					// The colour is held in a local and pushed through BorderColor below, so
					// the notification and redraw happen after the width is set.
					borderColor = markerSymbol.BorderColor.Color;
					BorderWidth = markerSymbol.BorderWidth ?? 1;
				}
				else
				{
					borderColor = Colors.Black;
					BorderWidth = 1;
				}
				BorderColor = borderColor;

				OffsetX = markerSymbol.XOffset;
				OffsetY = markerSymbol.YOffset;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// Builds a new marker from the backing fields. The size is narrowed to float, and the
		/// border is set only while the outline is in use.
		/// </summary>
		public ISimpleMarkerSymbol GetSymbol()
		{
			ISimpleMarkerSymbol markerSymbol = new SimpleMarkerSymbol();
			markerSymbol.Color = new SymbolColor(_fillColor);
			markerSymbol.Style = SelectedPointSymbolStyle;
			markerSymbol.Size = (float)_symbolSize;

			if (UseOutlineColor)
			{
				markerSymbol.BorderColor = new SymbolColor(_borderColor);
				markerSymbol.BorderWidth = _borderWidth;
			}
			markerSymbol.XOffset = OffsetX;
			markerSymbol.YOffset = OffsetY;

			return markerSymbol;
		}

		/// <summary>
		/// The values reach the view model through the same setters the UI uses. The single redraw
		/// at the end replaces the ones _duringInit held back. IsModified, set true by those
		/// setters, is then reset so a freshly loaded symbol counts as unchanged.
		/// </summary>
		private void Init(
			Color color,
			double symbolSize,
			PointSymbolStyle style,
			double offsetX,
			double offsetY,
			int? borderColor,
			double? borderWidth
		)
		{
			ShowSymbolPreview = true;

			FillColor = color;
			SymbolSize = symbolSize;
			// All five styles offered here have a drawing case in RenderSimpleMarkerSymbol; NotSet
			// is not offered.
			PointSymbolStyles = new List<PointSymbolStyle>
			{
				PointSymbolStyle.Circle,
				PointSymbolStyle.Square,
				PointSymbolStyle.Cross,
				PointSymbolStyle.X,
				PointSymbolStyle.Diamond
			};
			// NotSet means no style chosen and falls back to Circle.
			SelectedPointSymbolStyle = (style == PointSymbolStyle.NotSet ? PointSymbolStyle.Circle : style);

			OffsetX = offsetX;
			OffsetY = offsetY;

			SelectFillColorCommand = new RelayCommand(OnSelectFillColor);
			SelectOutlineColorCommand = new RelayCommand(OnSelectOutlineColor);

			// Without a border colour the outline is off, but black and width 1 are still set so
			// the editor has usable values if the user switches it on.
			UseOutlineColor = borderColor != null;
			if (borderColor != null)
			{
				BorderColor = ((int)borderColor).DbColorToColor();
				BorderWidth = borderWidth ?? 1;
			}
			else
			{
				BorderColor = Colors.Black;
				BorderWidth = 1;
			}

			_duringInit = false;
			DrawSymbolPreview();

			IsModified = false;
		}

		/// <summary>
		/// Only an accepted dialog changes the colour: DialogResult must be true, not false or
		/// null.
		/// </summary>
		private void OnSelectFillColor(object obj)
		{
			var dialog = new ColorPickerViewModel(FillColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, dialog);

			if (dialog.DialogResult == true)
			{
				FillColor = dialog.SelectedColor;
			}

			DrawSymbolPreview();
		}

		private void OnSelectOutlineColor(object obj)
		{
			var dialog = new ColorPickerViewModel(BorderColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, dialog);

			if (dialog.DialogResult == true)
			{
				BorderColor = dialog.SelectedColor;
			}

			DrawSymbolPreview();
		}

		/// <summary>
		/// Sizes a 96 DPI Pbgra32 bitmap, fills a fresh SymbolDef via ReadSymbolValues and lets
		/// RenderSimpleMarkerSymbol draw into it. In relative mode, SymbolSize 10.6 gives (int)14.6
		/// = 14, so the bitmap is 14 by 14; otherwise it is 30 by 30. A failed render or an
		/// exception sets the preview to null.
		/// </summary>
		private void DrawSymbolPreview()
		{
			if (_duringInit)
			{
				return;
			}

			try
			{
				int size = SymbolPreviewImageRelativeToSymbolSize ? (int)(_symbolSize + 4) : _constantSymbolSize;

				RenderTargetBitmap bmp = new RenderTargetBitmap(size, size, 96, 96, PixelFormats.Pbgra32);

				var symbolDef = new SymbolDef();
				ReadSymbolValues(symbolDef);
				if (RenderSimpleMarkerSymbol(ref bmp, symbolDef, SymbolPreviewImageRelativeToSymbolSize))
				{
					SymbolPreviewImage = bmp;
				}
				else
				{
					SymbolPreviewImage = null;
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				SymbolPreviewImage = null;
			}
		}

		/// <summary>
		/// Draws one marker from symbolDef into bmp. In relative mode the shape is SymbolSize wide
		/// at a 2-unit inset, matching the 4 units DrawSymbolPreview adds to the bitmap; otherwise
		/// it is 30 wide with no inset. A style without a case draws nothing yet still returns
		/// true. Exceptions are logged and return false.
		/// </summary>
		public static bool RenderSimpleMarkerSymbol(ref RenderTargetBitmap bmp, ISymbolDef symbolDef, bool symbolPreviewImageRelativeToSymbolSize)
		{
			try
			{
				int border = symbolPreviewImageRelativeToSymbolSize ? 2 : 0;
				var brush = new SolidColorBrush(symbolDef.Color.DbColorToColor());
				// A symbol index of -1 is read as enum value 0.
				PointSymbolStyle style = (PointSymbolStyle)(symbolDef.SymbolIndex == -1 ? 0 : symbolDef.SymbolIndex);

				var size = symbolPreviewImageRelativeToSymbolSize ? symbolDef.SymbolSize : _constantSymbolSize;

				switch (style)
				{
					case PointSymbolStyle.Circle:
						Ellipse circle = new Ellipse();
						circle.SnapsToDevicePixels = true;
						circle.Fill = brush;
						circle.Measure(new Size(size, size));
						circle.Arrange(new Rect(border, border, size, size));
						bmp.Render(circle);
						break;
					case PointSymbolStyle.Square:
						Rectangle rectangle = new Rectangle();
						rectangle.SnapsToDevicePixels = true;
						rectangle.Fill = brush;
						rectangle.Measure(new Size(size, size));
						rectangle.Arrange(new Rect(border, border, size, size));
						bmp.Render(rectangle);
						break;
					case PointSymbolStyle.Cross:
						rectangle = new Rectangle();
						rectangle.SnapsToDevicePixels = true;
						rectangle.Fill = brush;
						// Each bar is a quarter of the size thick and centred. Size 30 gives
						// thickness 7.5 and offset 15 - 3.75 = 11.25, so the horizontal bar spans
						// 11.25 to 18.75 plus the inset. A size of 0 or less falls back to
						// thickness 1.
						double lineWith = size / 4 > 0 ? size / 4 : 1;
						double lineOffset = size / 2 - lineWith / 2;
						rectangle.Measure(new Size(size, lineWith));
						rectangle.Arrange(new Rect(border, border + lineOffset, size, lineWith));
						bmp.Render(rectangle);
						rectangle = new Rectangle();
						rectangle.SnapsToDevicePixels = true;
						rectangle.Fill = brush;
						rectangle.Measure(new Size(lineWith, size));
						rectangle.Arrange(new Rect(border + lineOffset, border, lineWith, size));
						bmp.Render(rectangle);
						break;
					case PointSymbolStyle.X:
						DrawingVisual drawingVisual = new DrawingVisual();
						DrawingContext drawingContext = drawingVisual.RenderOpen();
						// Two corner-to-corner diagonals of the size box, drawn with a pen a
						// quarter of the size thick and snapped to pixels by DrawingGuidedLine.
						double lineWith2 = (size / 4) > 0 ? size / 4 : 1;
						var pen = new Pen(brush, lineWith2);
						DrawingGuidedLine(drawingContext, pen, new Point(border, border), new Point(size + border, size + border));
						DrawingGuidedLine(drawingContext, pen, new Point(border, size + border), new Point(size + border, border));
						drawingContext.Close();
						bmp.Render(drawingVisual);
						break;
					case PointSymbolStyle.Diamond:
						DrawingVisual visual2 = new DrawingVisual();
						DrawingContext drawingContext2 = visual2.RenderOpen();
						PathGeometry pathGeo = new PathGeometry();
						PathFigure pathFig = new PathFigure();
						// The diamond is placed from the bitmap's own width and height, not from
						// size; at 96 DPI these equal its pixel size. A 14 by 14 bitmap with inset
						// 2 gives vertices (7,2), (12,7), (7,12) and (2,7).
						double org = bmp.Width / 2;
						pathFig.Segments.Add(new LineSegment(new Point(org, border), true));
						pathFig.Segments.Add(new LineSegment(new Point(bmp.Width - border, org), true));
						pathFig.Segments.Add(new LineSegment(new Point(org, bmp.Height - border), true));
						pathFig.Segments.Add(new LineSegment(new Point(border, org), true));
						pathFig.Segments.Add(new LineSegment(new Point(org, border), true));
						pathGeo.Figures.Add(pathFig);
						DrawGuidedPathGeometry(drawingContext2, brush, null, pathGeo);
						drawingContext2.Close();
						bmp.Render(visual2);
						break;
				}

				return true;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
			return false;
		}
	}
}
