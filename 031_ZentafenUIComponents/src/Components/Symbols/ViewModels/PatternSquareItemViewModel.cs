/*
 * Represents one square of a pattern grid, with a check state and a three-way PatternState. A
 * black square starts checked with state true and a white one unchecked with false. Any other
 * PatternSquare value gives unchecked with null, which also makes IsEnabled false. The
 * parameterless constructor behaves like a black square.
 */
using Zentafen.UIBase;
using System.Windows.Media.Imaging;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    public class PatternSquareItemViewModel : BaseViewModel
    {
        private bool _isChecked;

        public PatternSquareItemViewModel()
        {
            IsChecked = true;
            PatternState = true;
        }

        public PatternSquareItemViewModel(PatternSquare patternSquare)
        {
            IsChecked = patternSquare == PatternSquare.Black;

            if (patternSquare == PatternSquare.Black)
            {
                PatternState = true;
            }
            else if (patternSquare == PatternSquare.White)
            {
                PatternState = false;
            }
            else
            {
                PatternState = null;
            }
        }



        public static string IsCheckedProperty { get => "IsChecked"; }
        public bool? PatternState { get; set; }

        /// <summary>
        /// Raises the change notification only when the value actually changes.
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked == value)
                {
                    return;
                }

                _isChecked = value;
                OnPropertyChanged(IsCheckedProperty);
            }
        }

        public bool IsEnabled
        {
            get => PatternState.HasValue;
        }

        public BitmapImage BlackSquare { get; private set; }
        public BitmapImage WhiteSquare { get; private set; }
        public BitmapImage GraySquare { get; private set; }
    }
}
