/*
 * Holds the editable settings of a hash line symbol: angle, hash line symbol, color, width,
 * offset, interval and a pattern of squares. Every setter except Color's raises its change notice
 * even when the value is unchanged, while Color skips equal values. The pattern collection and
 * PatternLength are kept in step: setting PatternLength grows or trims the collection, and
 * clearing the template swaps in a one-item collection and then sets the length. The commands open
 * the line symbol and color picker dialogs and copy the result back only when the dialog returns
 * true.
 */
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Symbols;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Translations;
using Zentafen.SystemUtils;
using System;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels {
	public class HashLineSymbolViewModel : BaseViewModel {

		/// <summary>
		/// Only used to build the line symbol dialog's view model.
		/// </summary>
		private readonly IDbFacade _dbFacade;

		public static string AngleProperty => "Angle";
		public static string HashSymbolProperty => "HashSymbol";
		public static string SelectedSymbolTypeIndexProperty => "SelectedSymbolTypeIndex";
		public static string ColorProperty => "Color";
		public static string WidthProperty => "Width";
		public static string PatternLengthProperty => "PatternLength";
		public static string IntervalProperty => "Interval";
		public static string PatternItemsProperty => "PatternItems";
		public static string OffsetProperty => "Offset";

		private double _angle;
		public double Angle {
			get { return _angle; }
			set {
				_angle = value;
				OnPropertyChanged(AngleProperty);
			}
		}

		private ILineSymbol _hashSymbol;
		public ILineSymbol HashSymbol {
			get { return _hashSymbol; }
			set { _hashSymbol = value; OnPropertyChanged(HashSymbolProperty); }
		}

		private Color _color;
		public Color Color {
			get { return _color; }
			set {
				if (_color == value) {
					return;
				}

				_color = value;
				OnPropertyChanged(ColorProperty);
			}
		}

		private double _width;
		public double Width {
			get { return _width; }
			set { _width = value; OnPropertyChanged(WidthProperty); }
		}

		private int _patternLength;
		public int PatternLength {
			get { return _patternLength; }
			set { _patternLength = value; OnPropertyChanged(PatternLengthProperty); UpdatePatternLength(); }
		}

		private double _interval;
		public double Interval {
			get { return _interval; }
			set { _interval = value; OnPropertyChanged(IntervalProperty); }
		}

		public ObservableCollection<PatternSquareItemViewModel> PatternItems { get; private set;
		}

		public PatternSquareItemViewModel SelectedTemplateItem { get; set; }

		private double _offset;
		public double Offset {
			get { return _offset; }
			set { _offset = value; OnPropertyChanged(OffsetProperty); }
		}

		public HashLineSymbolViewModel(IDbFacade dbFacade) {
			_dbFacade = dbFacade;
			// The angle starts at 90 and is written to the field directly, so no change notice is
			// raised.
			_angle = 90;
			PatternItems = new ObservableCollection<PatternSquareItemViewModel>();
			HashSymbolCommand = new RelayCommand(HashSymbolAction);
			SelectColorCommand = new RelayCommand(SelectColorAction);
			ClearTemplateCommand = new RelayCommand(ClearTemplateAction);
		}

		#region Commands
		public ICommand HashSymbolCommand {
			get;
		}

		private void HashSymbolAction(Object param) {
			var vm = new LineSymbolDialogViewModel(_dbFacade, _hashSymbol);
			DialogService.Instance.ShowDialog<LineSymbolDialog>(this, vm);
			if (vm.DialogResult == true) {
				// The as cast yields null when the dialog's symbol is not an ILineSymbol, and that
				// null is still stored and announced.
				HashSymbol = vm.ReadSymbol() as ILineSymbol;
			}
		}

		public ICommand SelectColorCommand { 
			get;
		}

		private void SelectColorAction(Object param) {
			var dlgCP = new Zentafen.UIBase.Dialogs.ColorPickerViewModel(Color, Strings.SelectColor, false);
			Zentafen.UIBase.Dialogs.Service.DialogService.Instance.ShowDialog<Zentafen.UIBase.Dialogs.ColorPickerDialog>(this, dlgCP);
			if (dlgCP.DialogResult == true) {
				Color = dlgCP.SelectedColor;
			}
		}

		public ICommand ClearTemplateCommand {
			get;
		}

		/// <summary>
		/// Replaces the whole collection with a single gray square, raises the change notice and
		/// sets PatternLength to match.
		/// </summary>
		private void ClearTemplateAction(Object param) {
			var patternItems = new ObservableCollection<PatternSquareItemViewModel>();
			patternItems.Add(new PatternSquareItemViewModel(PatternSquare.Gray));
			// PatternItems has no notifying setter, so the notice is raised by hand. The length is
			// set last so that UpdatePatternLength finds the counts equal (1 and 1) and leaves the
			// new collection alone.
			PatternItems = patternItems;
			OnPropertyChanged(PatternItemsProperty);
			PatternLength = patternItems.Count;
		}
		#endregion

		private void UpdatePatternLength() {
			try {
				if (PatternItems.Count == PatternLength)
					return;

				// Example: 3 items and length 5 give delta 2, so two white squares are appended. 5
				// items and length 2 give delta 3, so the last three are removed.
				int delta = Math.Abs(PatternLength - PatternItems.Count);
				if (PatternItems.Count < PatternLength) {
					for (int i = 0; i < delta; i++) {
						PatternItems.Add(new PatternSquareItemViewModel(PatternSquare.White));
					}
				} else {
					do {
						PatternItems.RemoveAt(PatternItems.Count - 1);
						delta--;
					} while (delta > 0);
				}
			} catch (Exception ex) {
				// A negative length removes items until RemoveAt(-1) throws on the empty
				// collection. That exception, like any other here, is only logged, and the
				// collection stays as far as it got.
				Kernel32.DebugLog(ex.ToString());
			}
		}
	}
}
