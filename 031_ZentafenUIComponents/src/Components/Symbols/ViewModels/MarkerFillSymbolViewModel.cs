/*
 * Holds the settings of a marker fill symbol: fill color, marker symbol, grid or random layout,
 * and X and Y offsets and separations. Every setter except MarkerSymbol's returns early on an
 * equal value. Each change raises its notice and refreshes the 100×48 whole-symbol preview, and a
 * new marker symbol also redraws its own 48×48 preview. The color and marker commands open picker
 * dialogs and apply the result only when the dialog returns true. Both previews are drawn on a
 * white background, from the marker symbol and from whatever GetSymbol returns.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Symbols;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels {
	public class MarkerFillSymbolViewModel : BaseViewModel {
		private readonly IDbFacade _dbFacade;
		private IMarkerSymbol _markSymbol;
		private Color _fillColor;
		/// <summary>
		/// GridLayout and RandomLayout are separate flags, and nothing here keeps them exclusive.
		/// </summary>
		private bool _gridLayout;
		private bool _randomLayout;
		private double _offsetX;
		private double _offsetY;
		private double _separationX;
		private double _separationY;
		private readonly int _backColor;
		private readonly System.Drawing.Size _markSymbolImgSize;
		private readonly System.Drawing.Size _symbolImgSize;
		private BitmapImage _markerSymbolPreview;
		private BitmapImage _symbolPreviewImage;

		public static string MarkerSymbolPreviewProperty => nameof(MarkerSymbolPreview);
		public static string SymbolPreviewImageProperty => nameof(SymbolPreviewImage);
		public static string FillColorProperty => nameof(FillColor);
		public static string MarkerSymbolProperty => nameof(MarkerSymbol);
		public static string SymbolIntervalProperty => "SymbolInterval";
		public static string GridLayoutProperty => nameof(GridLayout);
		public static string RandomLayoutProperty => nameof(RandomLayout);
		public static string OffsetXProperty => nameof(OffsetX);
		public static string OffsetYProperty => nameof(OffsetY);
		public static string SeparationXProperty => nameof(SeparationX);
		public static string SeparationYProperty => nameof(SeparationY);
		public bool ShowSymbolPreview { get; set; }
		public bool HaveFillColor {
			get {
				return true;
			}
		}

		public Color FillColor {
			get {
				return _fillColor;
			}
			set {
				if (_fillColor == value) {
					return;
				}

				_fillColor = value;
				OnPropertyChanged(FillColorProperty);
				UpdateSymbolPreview();
			}
		}

		public int FillColorDbValue {
			get {
				return ImgUtils.ColorToDbColorValue(_fillColor);
			}
		}

		public BitmapImage MarkerSymbolPreview {
			get {
				return _markerSymbolPreview;
			}
			set {
				_markerSymbolPreview = value;
				OnPropertyChanged(MarkerSymbolPreviewProperty);
			}
		}

		public BitmapImage SymbolPreviewImage {
			get {
				return _symbolPreviewImage;
			}
			set {
				_symbolPreviewImage = value;
				OnPropertyChanged(SymbolPreviewImageProperty);
			}
		}

		public bool GridLayout {
			get {
				return _gridLayout;
			}
			set {
				if (_gridLayout == value) {
					return;
				}

				_gridLayout = value;
				OnPropertyChanged(GridLayoutProperty);
				
				UpdateSymbolPreview();
			}
		}

		public bool RandomLayout {
			get {
				return _randomLayout;
			}
			set {
				if (_randomLayout == value) {
					return;
				}

				_randomLayout = value;
				OnPropertyChanged(RandomLayoutProperty);

				UpdateSymbolPreview();
			}
		}

		public double OffsetX {
			get {
				return _offsetX;
			}
			set {
				if (_offsetX == value) {
					return;
				}

				_offsetX = value;
				OnPropertyChanged(OffsetXProperty);

				UpdateSymbolPreview();
			}
		}

		public double OffsetY {
			get {
				return _offsetY;
			}
			set {
				if (_offsetY == value) {
					return;
				}

				_offsetY = value;
				OnPropertyChanged(OffsetYProperty);

				UpdateSymbolPreview();
			}
		}

		public double SeparationX {
			get {
				return _separationX;
			}
			set {
				if (_separationX == value) {
					return;
				}

				_separationX = value;
				OnPropertyChanged(SeparationXProperty);

				UpdateSymbolPreview();
			}
		}

		public double SeparationY {
			get {
				return _separationY;
			}
			set {
				if (_separationY == value) {
					return;
				}

				_separationY = value;
				OnPropertyChanged(SeparationYProperty);

				UpdateSymbolPreview();
			}
		}

		/// <summary>
		/// Always notifies, even for the same symbol, and redraws the marker preview before the
		/// whole-symbol preview.
		/// </summary>
		public IMarkerSymbol MarkerSymbol {
			get {
				return _markSymbol;
			}
			set {
				_markSymbol = value;
				OnPropertyChanged(MarkerSymbolProperty);

				UpdateMarkerSymbolPreview();
				UpdateSymbolPreview();
			}
		}

		/// <summary>
		/// Fields are written directly, so no previews are rendered here, and MarkerSymbolPreview
		/// and SymbolPreviewImage stay null until a setter runs. The defaults are a black fill, 12
		/// for both separations and a new SimpleMarkerSymbol.
		/// </summary>
		public MarkerFillSymbolViewModel(IDbFacade dbFacade) {
			_dbFacade = dbFacade;
			_backColor = ImgUtils.ColorToDbColorValue(Colors.White);
			_markSymbolImgSize = new System.Drawing.Size(48, 48);
			_symbolImgSize = new System.Drawing.Size(100, 48);
			_fillColor = Colors.Black;
			_separationX = 12;
			_separationY = 12;

			_markSymbol = new SimpleMarkerSymbol();

			// ShowSymbolPreview starts true here, so every later setter redraws the whole-symbol
			// preview.
			ShowSymbolPreview = true;

			SelectFillColorCommand = new RelayCommand(SelectFillColorAction);
			ChangeMarkerSymbolCommand = new RelayCommand(ChangeMarkerSymbolAction);
		}

		public ICommand SelectFillColorCommand {
			get;
			private set;
		}

		public ICommand ChangeMarkerSymbolCommand {
			get;
			private set;
		}

		#region Commands
		/// <summary>
		/// The picker starts from the current color; on confirm, the FillColor setter ignores an
		/// unchanged color.
		/// </summary>
		private void SelectFillColorAction(object param) {
			var dlg = new ColorPickerViewModel(FillColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, dlg);
			if (dlg.DialogResult == true) {
				FillColor = dlg.SelectedColor;
			}
		}

		private void ChangeMarkerSymbolAction(object param) {
			var vm = new MarkerSymbolDialogViewModel(_dbFacade, _markSymbol);
			DialogService.Instance.ShowDialog<MarkerSymbolDialog>(this, vm);
			if (vm.DialogResult == true) {
				// The symbol definition from the dialog is discarded. A result that is not an
				// IMarkerSymbol becomes null and is still assigned, which redraws both previews.
				MarkerSymbol = vm.ReadSymbol(out ISymbolDef _) as IMarkerSymbol;
			}
		}
		#endregion

		/// <summary>
		/// Returns null in every case; the layout, offset, separation and color values set above
		/// are not read by it.
		/// </summary>
		public ISymbol GetSymbol() {
			return null;
		}

		/// <summary>
		/// Renders the current marker at 48×48 on the white background; it is called only from the
		/// MarkerSymbol setter.
		/// </summary>
		private void UpdateMarkerSymbolPreview() {
			MarkerSymbolPreview = SymbolsUtils.SymbolToBitmapImage(_markSymbol, _markSymbolImgSize, ImgUtils.DrawSymbolGeometry.Both, _backColor);
		}

		/// <summary>
		/// Does nothing when ShowSymbolPreview is false; otherwise it renders GetSymbol's result at
		/// 100×48.
		/// </summary>
		private void UpdateSymbolPreview() {
			if (ShowSymbolPreview) {
				SymbolPreviewImage = SymbolsUtils.SymbolToBitmapImage(GetSymbol(), _symbolImgSize, ImgUtils.DrawSymbolGeometry.Both, _backColor);
			}
		}
	}
}
