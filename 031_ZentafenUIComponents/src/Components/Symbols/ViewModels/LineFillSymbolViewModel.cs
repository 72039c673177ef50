/*
 * Edits a line fill symbol. Angle, offset, separation and line color are mirrored in fields, and
 * each setter writes the new value straight into the wrapped symbol, raises its notice and redraws
 * a 96×96 preview. Setters return early on equal values. The preview is drawn only after Init has
 * run and when ShowSymbolPreview is true, which defaults to false. SetSymbol swaps in a symbol and
 * pushes its values through the setters, and GetSymbol hands back that same object, so edits made
 * here are already in it.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Symbols;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using System;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;
using Pen = System.Drawing.Pen;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels {
	public class LineFillSymbolViewModel : BaseViewModel {
		public bool ShowSymbolPreview { get; set; }
		private readonly IDbFacade _dbFacade;
		private double _angle;
		private double _offset;
		private double _separation;
		private BitmapSource _symbolPreviewImage;
		private Color _lineColor;
		private readonly int? _backColor;

		/// <summary>
		/// Every property setter writes into this object, so it must be set before any setter runs.
		/// </summary>
		private ILineFillSymbol _lineFillSymbol;

		public static string SymbolSizeProperty => "SymbolSize";
		public static string AngleProperty => nameof(Angle);
		public static string OffsetProperty => nameof(Offset);
		public static string SeparationProperty => nameof(Separation);
		public static string SymbolPreviewImageProperty => nameof(SymbolPreviewImage);
		public static string LineColorProperty => nameof(LineColor);

		public double Angle {
			get {
				return _angle;
			}
			set {
				if (_angle == value) {
					return;
				}

				_angle = value;
				_lineFillSymbol.Angle = _angle;
				OnPropertyChanged(AngleProperty);
				DrawSymbolPreview();
			}
		}

		public double Offset {
			get {
				return _offset;
			}
			set {
				if (_offset == value) {
					return;
				}

				_offset = value;
				_lineFillSymbol.Offset = _offset;
				OnPropertyChanged(OffsetProperty);
				DrawSymbolPreview();
			}
		}

		public double Separation {
			get {
				return _separation;
			}
			set {
				if (_separation == value) {
					return;
				}

				_separation = value;
				_lineFillSymbol.Separation = _separation;
				OnPropertyChanged(SeparationProperty);
				DrawSymbolPreview();
			}
		}

		public BitmapSource SymbolPreviewImage {
			get {
				return _symbolPreviewImage;
			}
			set {
				if (_symbolPreviewImage == value) {
					return;
				}

				_symbolPreviewImage = value;
				OnPropertyChanged(SymbolPreviewImageProperty);
			}
		}

		public Color LineColor {
			get {
				return _lineColor;
			}
			set {
				if (_lineColor == value) {
					return;
				}

				_lineColor = value;
				_lineFillSymbol.Color = new SymbolColor(_lineColor);
				OnPropertyChanged(LineColorProperty);
				DrawSymbolPreview();
			}
		}

		public int LineColorDbValue {
			get {
				return ImgUtils.ColorToDbColorValue(_lineColor);
			}
		}

		public ICommand SelectLineColorCommand { 
			get;
		}

		public ICommand SelectLineCommand { 
			get;
		}

		public ICommand SelectOutlineCommand { 
			get;
		}

		/// <summary>
		/// Here _lineFillSymbol is still null when Init runs, so Init sets the separation field
		/// to 5 without writing to a symbol.
		/// </summary>
		public LineFillSymbolViewModel(IDbFacade dbFacade) {
			_dbFacade = dbFacade;
			_backColor = ColorHelper.ToDbColor(Colors.White);

			Init();

			SelectLineColorCommand = new RelayCommand(SelectLineColorAction);
			SelectLineCommand = new RelayCommand(SelectLineAction);
			SelectOutlineCommand = new RelayCommand(SelectOutlineAction);
		}

		/// <summary>
		/// Init runs after the symbol is assigned, so the separation field is read from the
		/// symbol passed in.
		/// </summary>
		public LineFillSymbolViewModel(IDbFacade dbFacade, ILineFillSymbol lineFillSymbol) {
			_dbFacade = dbFacade;
			_lineFillSymbol = lineFillSymbol;

			Init();

			SelectLineColorCommand = new RelayCommand(SelectLineColorAction);
			SelectLineCommand = new RelayCommand(SelectLineAction);
			SelectOutlineCommand = new RelayCommand(SelectOutlineAction);
		}

		#region Commands
		private void SelectLineColorAction(Object param) {
			var dlg = new ColorPickerViewModel(LineColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, dlg);
			if (dlg.DialogResult == true) {
				LineColor = dlg.SelectedColor;
			}
		}

		/// <summary>
		/// The dialog starts from the symbol's current line symbol. On success the new one replaces
		/// it (null if it is not an ILineSymbol), and the LineColor notice is raised although
		/// _lineColor is unchanged.
		/// </summary>
		private void SelectLineAction(Object param) {
			var vm = new MultiLayerLineSymbolDialogViewModel(_dbFacade);
			vm.SetSymbol(_lineFillSymbol.LineSymbol);
			DialogService.Instance.ShowDialog<MultiLayerLineSymbolDialog>(this, vm);
			if (vm.DialogResult == true) {
				_lineFillSymbol.LineSymbol = vm.GetSymbol() as ILineSymbol;
				OnPropertyChanged(LineColorProperty);
				DrawSymbolPreview();
			}
		}

		private void SelectOutlineAction(Object param) {
		}
		#endregion

		/// <summary>
		/// The symbol is stored first because each setter below writes back into it. Setters skip
		/// values equal to the current fields, so the final DrawSymbolPreview ensures the preview
		/// refreshes even when none changed.
		/// </summary>
		public void SetSymbol(ILineFillSymbol lineFillSymbol) {
			_lineFillSymbol = lineFillSymbol;

			// Update UI.
			LineColor = lineFillSymbol.Color.Color;
			Angle = lineFillSymbol.Angle;
			Offset = lineFillSymbol.Offset;
			Separation = lineFillSymbol.Separation;

			DrawSymbolPreview();
		}

		public ILineFillSymbol GetSymbol() {
			return _lineFillSymbol;
		}

		#region Private
		// true during initialization.
		private bool _duringInit = true;

		/// <summary>
		/// Only separation is seeded, from the symbol or 5 when there is none; angle, offset and
		/// line color keep their defaults until SetSymbol or a setter runs.
		/// </summary>
		private void Init() {
			_separation = _lineFillSymbol?.Separation ?? 5;

			// There is no real need to draw symbol here.
			_duringInit = false;
		}

		/// <summary>
		/// Skipped during construction and whenever ShowSymbolPreview is false. Otherwise it
		/// replaces SymbolPreviewImage, whose setter notifies only when the image object differs.
		/// </summary>
		private void DrawSymbolPreview() {
			if (_duringInit || !ShowSymbolPreview) {
				return;
			}

			SymbolPreviewImage = SymbolsUtils.SymbolToBitmapImage(_lineFillSymbol as ISymbol,
					new Size(96, 96), ImgUtils.DrawSymbolGeometry.Both, _backColor);
		}
		#endregion
	}
}
