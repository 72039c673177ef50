/*
 * Represents one symbol layer in a list, with check and selection state and two preview bitmaps of
 * the symbol: one on a white background and one on an RGB 51,153,255 background. Both previews are
 * rendered at a fixed 90×34 size when the symbol constructor runs and again whenever Symbol is
 * set. The constructor also writes a debug log entry naming which symbol interface its symbol
 * matched.
 */
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels {
	public class LayerItemViewModel : BaseViewModel {

		private bool _isChecked;
		private bool _isSelected;

		private readonly Size _symbolImgSize;
		private readonly int _backColorWhite;
		private readonly int _backColorBlue;
		private ISymbol _symbol;
		private BitmapImage _layerPreviewWhite;
		private BitmapImage _layerPreviewBlue;

		public static string IsCheckedProperty => "IsChecked";
		public static string IsSelectedProperty => "IsSelected";
		public static string LayerPreviewWhiteProperty => "LayerPreviewWhite";
		public static string LayerPreviewBlueProperty => "LayerPreviewBlue";

		/// <summary>
		/// Notifies on every assignment, unlike IsSelected, which skips equal values.
		/// </summary>
		public bool IsChecked {
			get { return _isChecked; }
			set { _isChecked = value; OnPropertyChanged(IsCheckedProperty); }
		}

		public bool IsSelected {
			get { return _isSelected; }
			set {
				if (_isSelected == value) {
					return;
				}

				_isSelected = value;
				OnPropertyChanged(IsSelectedProperty);
			}
		}

		/// <summary>
		/// Setting the symbol re-renders both previews through their setters, so each preview
		/// raises its own notice; no notice is raised for Symbol itself.
		/// </summary>
		public ISymbol Symbol {
			get { return _symbol; }
			set {
				_symbol = value;
				LayerPreviewWhite = SymbolsUtils.SymbolToBitmapImage(_symbol, _symbolImgSize, ImgUtils.DrawSymbolGeometry.Both, _backColorWhite);
				LayerPreviewBlue = SymbolsUtils.SymbolToBitmapImage(_symbol, _symbolImgSize, ImgUtils.DrawSymbolGeometry.Both, _backColorBlue);
			}
		}

		public BitmapImage LayerPreviewWhite {
			get { return _layerPreviewWhite; }
			set {
				_layerPreviewWhite = value;
				OnPropertyChanged(LayerPreviewWhiteProperty);
			}
		}

		public BitmapImage LayerPreviewBlue {
			get { return _layerPreviewBlue; }
			set {
				_layerPreviewBlue = value;
				OnPropertyChanged(LayerPreviewBlueProperty);
			}
		}

		/// <summary>
		/// Size and both back colors are readonly and assigned only in the other constructor, so
		/// here they stay at their defaults, and the Symbol setter renders with those defaults.
		/// </summary>
		public LayerItemViewModel() {
			_isChecked = true;
		}

		public LayerItemViewModel(ISymbol symbol) {
			_isChecked = true;
			_symbol = symbol;

			LogSymbolType();

			_backColorWhite = ImgUtils.ColorToDbColorValue(Colors.White);
			_backColorBlue = ImgUtils.ColorToDbColorValue(Color.FromRgb(51, 153, 255));
			_symbolImgSize = new Size(90, 34);

			// The preview fields are written directly, so construction raises no change notices.
			// Size and colors must be set above first because rendering reads them.
			_layerPreviewWhite = SymbolsUtils.SymbolToBitmapImage(_symbol, _symbolImgSize, ImgUtils.DrawSymbolGeometry.Both, _backColorWhite);
			_layerPreviewBlue = SymbolsUtils.SymbolToBitmapImage(_symbol, _symbolImgSize, ImgUtils.DrawSymbolGeometry.Both, _backColorBlue);
		}

		/// <summary>
		/// Tests the interfaces in this order and logs the first match, so a symbol implementing
		/// several is logged under the earliest; anything else, including null, logs Other.
		/// </summary>
		private void LogSymbolType() {
			if (_symbol is ISimpleMarkerSymbol) {
				Kernel32.DebugLog("ISimpleMarkerSymbol");
			} else if (_symbol is ICharacterMarkerSymbol) {
				Kernel32.DebugLog("ICharacterMarkerSymbol");
			} else if (_symbol is IPictureMarkerSymbol) {
				Kernel32.DebugLog("IPictureMarkerSymbol");
			} else if (_symbol is ISimpleLineSymbol) {
				Kernel32.DebugLog("ISimpleLineSymbol");
			} else if (_symbol is IMarkerLineSymbol) {
				Kernel32.DebugLog("IMarkerLineSymbol");
			} else  if (_symbol is ISimpleFillSymbol) {
				Kernel32.DebugLog("ISimpleFillSymbol");
			} else if (_symbol is IPictureFillSymbol) {
				Kernel32.DebugLog("IPictureFillSymbol");
			} else {
				Kernel32.DebugLog("Other");
			}
		}
	}
}
