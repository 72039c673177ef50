/*
 * A view model for editing a simple line symbol. It holds the width, colour, line style and
 * offset, sets IsModified when any of them changes, and redraws a 140 by 50 preview bitmap. All
 * three constructors go through Init, which assigns values through the property setters while
 * _duringInit holds back preview drawing, then draws once at the end. DrawSymbolPreview copies the
 * current values into a new SymbolDef through ReadSymbolValues and passes it to the static
 * RenderSimpleLineSymbol. SetSymbol and GetSymbol convert to and from ISimpleLineSymbol.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.Imaging;
using Zentafen.Translations;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
	public class SimpleLineSymbolViewModel : SymbolBaseViewModel
	{
		/// <summary>
		/// Property-name strings passed to OnPropertyChanged so that bindings are notified under
		/// the right names.
		/// </summary>
		public static string SymbolSizeProperty => nameof(SymbolSize);
		public static string OffsetProperty => nameof(Offset);
		public static string SymbolPreviewImageProperty => nameof(SymbolPreviewImage);
		public static string FillColorProperty => nameof(FillColor);
		public static string LineWidthEnabledProperty => nameof(LineWidthEnabled);
		public static string SelectedLineSymbolStyleProperty => nameof(SelectedLineSymbolStyle);

		#region constructors
		/// <summary>
		/// Builds the model from a stored symbol definition, casting its SymbolIndex directly to
		/// LineSymbolStyle.
		/// </summary>
		public SimpleLineSymbolViewModel(Zentafen.Db.Common.ISymbolDef symbolDef)
		{
			_duringInit = true;
			Color color = ImgUtils.DbColorToColor(symbolDef.Color);

			Init(color, symbolDef.SymbolSize, (Zentafen.Db.Common.LineSymbolStyle)symbolDef.SymbolIndex, symbolDef.OffsetX, symbolDef.OffsetY);
			SelectFillColorCommand = new RelayCommand(OnSelectFillColor);
		}

		/// <summary>
		/// The field initializer makes this true for every constructor, so setters called from Init
		/// never draw a preview before Init clears it.
		/// </summary>
		bool _duringInit = true;

		public SimpleLineSymbolViewModel(Color color, double symbolSize, LineSymbolStyle lineSymbolStyle, double offsetX, double offsetY)
		{
			Init(color, symbolSize, lineSymbolStyle, offsetX, offsetY);
			SelectFillColorCommand = new RelayCommand(OnSelectFillColor);
		}

		/// <summary>
		/// Builds the model from raw stored values, converting the integer colour with ImgUtils and
		/// casting symbolIndex to a line style.
		/// </summary>
		public SimpleLineSymbolViewModel(int dbColor, double symbolSize, short symbolIndex, double offsetX, double offsetY)
		{
			_duringInit = true;
			Color color = ImgUtils.DbColorToColor(dbColor);

			Init(color, symbolSize, (Zentafen.Db.Common.LineSymbolStyle)symbolIndex, offsetX, offsetY);
			SelectFillColorCommand = new RelayCommand(OnSelectFillColor);
		}
		#endregion

		public bool ShowSymbolPreview { get; set; }

		double _symbolSize;
		public double SymbolSize
		{
			get => _symbolSize;
			set
			{
				// Changes smaller than 0.01 are ignored. For example, going from 2.000 to 2.005
				// raises no notification and leaves IsModified unchanged.
				if (System.Math.Abs(_symbolSize - value) < 0.01)
				{
					return;
				}

				_symbolSize = value;

				OnPropertyChanged(SymbolSizeProperty);
				IsModified = true;

				// Offset has no matching redraw, because RenderSimpleLineSymbol never reads the
				// offset.
				DrawSymbolPreview();
			}
		}

		double _offset;
		public double Offset
		{
			get => _offset;
			set
			{
				if (System.Math.Abs(_offset - value) < 0.01)
				{
					return;
				}

				_offset = value;

				OnPropertyChanged(OffsetProperty);
				IsModified = true;
			}
		}


		BitmapSource _symbolPreviewImage;
		public BitmapSource SymbolPreviewImage
		{
			get => _symbolPreviewImage;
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

		Color _fillColor;
		public Color FillColor
		{
			get => _fillColor;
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

		/// <summary>
		/// Computed on each read from the current fill colour, so it needs no change notification
		/// of its own.
		/// </summary>
		public int DbFillColor => ImgUtils.ColorToDbColorValue(_fillColor);
		public List<LineSymbolStyle> LineSymbolStyles { get; private set; }

		LineSymbolStyle _selectedLineSymbolStyle;
		public LineSymbolStyle SelectedLineSymbolStyle
		{
			get => _selectedLineSymbolStyle;
			set
			{
				if (_selectedLineSymbolStyle == value)
				{
					return;
				}

				_selectedLineSymbolStyle = value;
				OnPropertyChanged(SelectedLineSymbolStyleProperty);
				DrawSymbolPreview();

				IsModified = true;
			}
		}

		bool _lineWidthEnabled;
		public bool LineWidthEnabled
		{
			get => _lineWidthEnabled;
			set
			{
				if (_lineWidthEnabled == value)
				{
					return;
				}

				_lineWidthEnabled = value;
				OnPropertyChanged(LineWidthEnabledProperty);
				DrawSymbolPreview();

				IsModified = true;
			}
		}

		#region commands
		public ICommand SelectFillColorCommand { get; }
		#endregion

		/// <summary>
		/// Copies the current values into symbolDef, with the offset going to OffsetX only. An
		/// exception is logged and swallowed, so any fields assigned before the failure stay
		/// written.
		/// </summary>
		public override void ReadSymbolValues(ISymbolDef symbolDef)
		{
			try
			{
				symbolDef.Color = ImgUtils.ColorToDbColorValue(this.FillColor);
				symbolDef.SymbolIndex = (short)this.SelectedLineSymbolStyle;
				symbolDef.SymbolSize = this.SymbolSize;
				symbolDef.OffsetX = this.Offset;
			}
			catch (System.Exception ex)
			{
				Zentafen.SystemUtils.Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// Each assignment goes through its setter, so every value that differs triggers a redraw
		/// and leaves IsModified true.
		/// </summary>
		public void SetSymbol(ISimpleLineSymbol simpleLineSymbol)
		{
			SymbolSize = simpleLineSymbol.Width;
			FillColor = simpleLineSymbol.Color.Color;
			SelectedLineSymbolStyle = simpleLineSymbol.LineStyle;
			Offset = simpleLineSymbol.Offset;
		}

		/// <summary>
		/// Width and offset are narrowed from double to float.
		/// </summary>
		public ISimpleLineSymbol GetSymbol()
		{
			return new SimpleLineSymbol
			{
				Color = new SymbolColor(FillColor),
				LineStyle = SelectedLineSymbolStyle,
				Width = (float)SymbolSize,
				Offset = (float)Offset
			};
		}

		/// <summary>
		/// While _duringInit is true, the setters still raise notifications and set IsModified but
		/// do not draw. After the flag is cleared, the preview is drawn once and IsModified is
		/// reset, so a freshly built model reads as unmodified.
		/// </summary>
		void Init(Color color, double symbolSize, LineSymbolStyle lineSymbolStyle, double offsetX, double offsetY)
		{
			this.ShowSymbolPreview = true;

			LineSymbolStyles = new List<LineSymbolStyle>();
			LineSymbolStyles.Add(LineSymbolStyle.Solid);
			LineSymbolStyles.Add(LineSymbolStyle.Dashed);
			LineSymbolStyles.Add(LineSymbolStyle.Dotted);
			LineSymbolStyles.Add(LineSymbolStyle.DashDot);
			LineSymbolStyles.Add(LineSymbolStyle.DashDotDot);

			// When lineSymbolStyle is also Solid, the later assignment hits the equality check and
			// does nothing.
			SelectedLineSymbolStyle = LineSymbolStyle.Solid;

			FillColor = color;

			SymbolSize = symbolSize;
			LineWidthEnabled = true;
			SelectedLineSymbolStyle = lineSymbolStyle;
			Offset = offsetX;

			_duringInit = false;

			DrawSymbolPreview();

			IsModified = false;
		}

		void OnSelectFillColor(object obj)
		{
			ColorPickerViewModel colorPickerViewModel = new ColorPickerViewModel(FillColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, colorPickerViewModel);

			// DialogResult is compared with true, so a cancelled or undetermined dialog leaves the
			// colour unchanged. The preview is redrawn either way.
			if (colorPickerViewModel.DialogResult == true)
			{
				FillColor = colorPickerViewModel.SelectedColor;
			}

			DrawSymbolPreview();
		}

		void DrawSymbolPreview()
		{
			if (_duringInit)
			{
				return;
			}

			try
			{
				// A NotSet style clears the preview instead of rendering it.
				if (_selectedLineSymbolStyle == Zentafen.Db.Common.LineSymbolStyle.NotSet)
				{
					SymbolPreviewImage = null;
					return;
				}

				// At 96 DPI, device-independent units equal pixels, so the drawing coordinates
				// below map one to one onto the 140 by 50 bitmap.
				RenderTargetBitmap bmp = new RenderTargetBitmap(
					140,
					50,
					96,
					96,
					PixelFormats.Pbgra32);

				var symbolDef = new SymbolDef();
				ReadSymbolValues(symbolDef);

				// A failed render clears the preview rather than showing a partly drawn bitmap.
				SymbolPreviewImage = RenderSimpleLineSymbol(ref bmp, symbolDef) ? bmp : null;
			}
			catch (System.Exception ex)
			{
				Zentafen.SystemUtils.Kernel32.DebugLog(ex.ToString());
				SymbolPreviewImage = null;
			}
		}

		/// <summary>
		/// Draws the style as a horizontal line across the vertical middle of bmp, using a pen
		/// whose thickness is SymbolSize. It returns false if anything throws. The default branch
		/// logs and still returns true, which leaves the bitmap blank.
		/// </summary>
		public static bool RenderSimpleLineSymbol(ref RenderTargetBitmap bmp, ISymbolDef symbolDef)
		{
			try
			{
				var brush = new SolidColorBrush(ImgUtils.DbColorToColor(symbolDef.Color));
				var drawingVisual = new DrawingVisual();
				var drawingContext = drawingVisual.RenderOpen();

				// For the 50-pixel-high preview, centerY is 25.
				double centerY = (double)bmp.Height / 2.0;

				var pen = new Pen(brush, symbolDef.SymbolSize);

				// A stored index of 0 is treated as Solid.
				LineSymbolStyle lineSymbolStyle = symbolDef.SymbolIndex == 0 ? LineSymbolStyle.Solid : (Zentafen.Db.Common.LineSymbolStyle)symbolDef.SymbolIndex;

				switch (lineSymbolStyle)
				{
					case Zentafen.Db.Common.LineSymbolStyle.Solid:
						DrawingGuidedLine(drawingContext, pen, new System.Windows.Point(2, centerY), new System.Windows.Point(bmp.Width - 2, centerY));
						break;

					case Zentafen.Db.Common.LineSymbolStyle.Dashed:
						// 30-unit dashes repeat every 40 units, starting at 2, 42, 82 and 122. The
						// last dash reaches 152, past the 140-unit width.
						for (double x = 2;x < bmp.Width;x += 40)
						{
							DrawingGuidedLine(drawingContext, pen, new System.Windows.Point(x, centerY), new System.Windows.Point(x + 30, centerY));
						}
						break;

					case Zentafen.Db.Common.LineSymbolStyle.Dotted:
						// 5-unit dots repeat every 10 units, starting at 2, 12 and so on up to
						// 132, which makes 14 dots.
						for (double x = 2;x < bmp.Width;x += 10)
						{
							DrawingGuidedLine(drawingContext, pen, new System.Windows.Point(x, centerY), new System.Windows.Point(x + 5, centerY));
						}
						break;

					case Zentafen.Db.Common.LineSymbolStyle.DashDot:
						// Each 45-unit period holds a 30-unit dash, a 5-unit gap, a 5-unit dot and
						// another 5-unit gap. Periods start at 2, 47, 92 and 137.
						for (double x = 2;x < bmp.Width;x += 45)
						{
							DrawingGuidedLine(drawingContext, pen, new System.Windows.Point(x, centerY), new System.Windows.Point(x + 30, centerY));
							DrawingGuidedLine(drawingContext, pen, new System.Windows.Point(x + 35, centerY), new System.Windows.Point(x + 40, centerY));
						}
						break;

					case Zentafen.Db.Common.LineSymbolStyle.DashDotDot:
						// Each 55-unit period holds a dash and two dots, each separated by a
						// 5-unit gap. Periods start at 2, 57 and 112.
						for (double x = 2;x < bmp.Width;x += 55)
						{
							DrawingGuidedLine(drawingContext, pen, new System.Windows.Point(x, centerY), new System.Windows.Point(x + 30, centerY));
							DrawingGuidedLine(drawingContext, pen, new System.Windows.Point(x + 35, centerY), new System.Windows.Point(x + 40, centerY));
							DrawingGuidedLine(drawingContext, pen, new System.Windows.Point(x + 45, centerY), new System.Windows.Point(x + 50, centerY));
						}
						break;
					default:
						SystemUtils.Kernel32.DebugLog("DrawSymbolPreview() Unsupported LineSymbolStyle: {0}", lineSymbolStyle);
						break;
				}

				// The context has to be closed before the visual's content can be rendered into
				// the bitmap.
				drawingContext.Close();

				bmp.Render(drawingVisual);

				return true;
			}
			catch (System.Exception ex)
			{
				Zentafen.SystemUtils.Kernel32.DebugLog(ex.ToString());
				return false;
			}
		}
	}
}
