/*
 * Backs an editor for a cartographic line symbol: color, width, interval, offset and a dash
 * pattern shown as a row of square items. PatternItems keeps a gray square as its last entry, and
 * PatternLength counts the white squares before it, so setting PatternLength makes
 * UpdatePatternLength insert or remove white squares to match. Each square's PropertyChanged is
 * subscribed so toggling a square re-raises the PatternLength notification.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

// ReSharper disable once CheckNamespace
namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    public class CartographicLineSymbolViewModel : BaseViewModel
    {
        private Color _color;
        private double _width;
        private int _patternLength;
        private double _interval;
        #region OnPropertyChange

        public static string ColorProperty => "Color";
        public static string WidthProperty => "Width";
        public static string PatternLengthProperty => "PatternLength";
        public static string IntervalProperty => "Interval";
        public static string PatternItemsProperty => "PatternItems";
        public static string OffsetProperty => "Offset";
        #endregion
        #region PublicProperty
        /// <summary>
        /// Only Color skips the notification when the value is unchanged; the other setters always
        /// raise it.
        /// </summary>
        public Color Color
        {
            get => _color;
            set
            {
                if (_color == value)
                    return;

                _color = value;
                OnPropertyChanged(ColorProperty);
            }
        }

        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                OnPropertyChanged(WidthProperty);
            }
        }

        /// <summary>
        /// The field is stored before UpdatePatternLength runs, because that method reads the new
        /// length back through the getter.
        /// </summary>
        public int PatternLength
        {
            get => _patternLength;
            set
            {
                _patternLength = value;
                OnPropertyChanged(PatternLengthProperty);
                UpdatePatternLength();
            }
        }

        public double Interval
        {
            get => _interval;
            set
            {
                _interval = value;
                OnPropertyChanged(IntervalProperty);
            }
        }
         
            public ObservableCollection<PatternSquareItemViewModel> PatternItems { get; private set; }


        public PatternSquareItemViewModel SelectedTemplateItem { get; set; }

        private double _offset;
        public double Offset
        {
            get => _offset;
            set
            {
                _offset = value;
                OnPropertyChanged(OffsetProperty);
            }
        }

        #endregion
        #region Commands

        public ICommand SelectColorCommand { get; }
        public ICommand ClearTemplateCommand { get; }
        #endregion
        #region Constructors

        public CartographicLineSymbolViewModel()
        {
            // Backing fields are set directly, so no notifications fire during construction;
            // _patternLength stays 0, which matches the single gray square.
            PatternItems = new ObservableCollection<PatternSquareItemViewModel>();

            var patternItem = new PatternSquareItemViewModel(PatternSquare.Gray);
            patternItem.PropertyChanged += PatternSquareItemViewModel_PropertyChanged;
            PatternItems.Add(patternItem);
            _width = 1;
            _interval = 1;
            _offset = 0;
            _color = Colors.Black;
            _interval = 1;

            SelectColorCommand = new RelayCommand(SelectColorAction);
            ClearTemplateCommand = new RelayCommand(ClearTemplateAction);
        }
        #endregion
        #region Actions
        private void SelectColorAction(object param)
        {
            var viewModel = new ColorPickerViewModel(Color, Strings.SelectColor, false);
            DialogService.Instance.ShowDialog<ColorPickerDialog>(this, viewModel);

            // Only an explicit true result assigns the picked color; any other result leaves Color
            // as it was.
            if (viewModel.DialogResult == true)
            {
                Color = viewModel.SelectedColor;
            }
        }
        /// <summary>
        /// Replaces the whole collection with one gray square instead of clearing it in place and
        /// sets PatternLength to 0 to match.
        /// </summary>
        private void ClearTemplateAction(object param)
        {
            var patterItems = new ObservableCollection<PatternSquareItemViewModel>();
            var patternItem = new PatternSquareItemViewModel(PatternSquare.Gray);
            patternItem.PropertyChanged += PatternSquareItemViewModel_PropertyChanged;
            patterItems.Add(patternItem);
            PatternItems = patterItems;
            OnPropertyChanged(PatternItemsProperty);
            // With one gray square, Count - 1 is 0, so the UpdatePatternLength call this triggers
            // returns at once; the assignment mainly raises the PatternLength notification.
            PatternLength = 0;
        }
        #endregion
        
        private void UpdatePatternLength()
        {
            try
            {
            // Subtracting one leaves out the trailing gray square, so this is the current number
            // of white squares.
            var patternItemsCount = PatternItems.Count - 1;
            if (patternItemsCount == PatternLength)
                return;

            // Example: items W W G give 2; setting PatternLength to 5 gives count 3, so three
            // whites are added, while setting it to 1 gives count 1, so one is removed.
            var count = Math.Abs(PatternLength - patternItemsCount);

            if (patternItemsCount < PatternLength)
            {
                for (var i = 0; i < count; i++)
                {
                    var item = new PatternSquareItemViewModel(PatternSquare.White);
                    item.PropertyChanged += PatternSquareItemViewModel_PropertyChanged;
                    // Inserting at Count - 1 places each new white square before the gray one,
                    // which keeps gray last.
                    PatternItems.Insert(PatternItems.Count - 1, item);


                }
            }
            else
                while (count > 0)
                {
                        // Index ^2 is the last white square; its handler is detached first so a
                        // removed square no longer forwards IsChecked changes.
                        PatternItems[^2].PropertyChanged -= PatternSquareItemViewModel_PropertyChanged;
                    PatternItems.RemoveAt(PatternItems.Count - 2);
                    count--;
                }

            OnPropertyChanged(PatternItemsProperty);
            }
            catch (Exception e)
            {
                // Exceptions from resizing are logged and not rethrown, so the PatternLength
                // setter still completes.
                Kernel32.DebugLog(e.ToString());
            }
        }
        private void PatternSquareItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsChecked changes are forwarded, as a PatternLength notification, so anything
            // bound to PatternLength re-evaluates when a square is toggled.
            if (e.PropertyName == PatternSquareItemViewModel.IsCheckedProperty)
            {
                OnPropertyChanged(PatternLengthProperty);
            }
        }

    }
    
}
