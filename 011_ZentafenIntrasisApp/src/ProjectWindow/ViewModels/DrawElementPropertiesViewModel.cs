/*
 * Backs a properties dialog for a drawn element's stroke width, stroke brush, fill brush and
 * transparency. Each color property keeps a Color and a Brush in step. Setting FillColor or
 * StrokeColor builds a new brush from the color's string form and assigns it through the brush
 * property, so both change notifications fire. The two Set…Command handlers open a color picker
 * seeded with the stored color, and write the picked color back only when the picker is confirmed.
 * OK and Cancel only set DialogResult; no values are copied out here.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class DrawElementPropertiesViewModel : BaseDialogViewModel
    {
        private Brush _fill;
        private Color _fillColor;
        private double _strokeWidth;
        private Brush _stroke;
        private Color _strokeColor;
        private bool _transparent;
        private bool _fillPanelIsVisible;

        /// <summary>
        /// Default state is a black fill and stroke at width 1. The Color fields, Transparent and
        /// FillPanelIsVisible keep their type defaults.
        /// </summary>
        public DrawElementPropertiesViewModel()
        {
            _fill = Brushes.Black;
            _strokeWidth = 1;
            _stroke = Brushes.Black;

            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            SetFillColorCommand = new RelayCommand(OnSetFillBrush);
            SetStrokeCommand = new RelayCommand(OnSetStrokeBrush);
        }

        /// <summary>
        /// Both brushes must be SolidColorBrush, because their Color is read through a cast. The
        /// fill may be null, which leaves the fill brush null and the fill color at its default.
        /// Each color is assigned before its brush: the color setter first builds its own brush,
        /// then the next line replaces it with the passed instance. As a result, Fill and Stroke
        /// end up holding the caller's objects.
        /// </summary>
        public DrawElementPropertiesViewModel(double strokeWidth, Brush stroke, bool transparent, Brush fill = null, bool fillPanelIsVisible = true)
        {
            Transparent = transparent;
            if (fill != null)
            {
                FillColor = ((SolidColorBrush)fill).Color;
                Fill = fill;
            }

            StrokeColor = ((SolidColorBrush)stroke).Color;
            StrokeWidth = strokeWidth;
            Stroke = stroke;
            FillPanelIsVisible = fillPanelIsVisible;

            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(OnCancel);
            SetFillColorCommand = new RelayCommand(OnSetFillBrush);
            SetStrokeCommand = new RelayCommand(OnSetStrokeBrush);
        }

        #region Properties

        /// <summary>
        /// Name strings used when raising change notifications; each must match its property's name
        /// for listeners to react.
        /// </summary>
        public static string FillProperty => "Fill";

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand SetFillColorCommand { get; }

        public ICommand SetStrokeCommand { get; }

        /// <summary>
        /// Equality is by reference, so assigning a different brush instance of the same color
        /// still raises a change.
        /// </summary>
        public Brush Fill
        {
            get => _fill;
            set
            {
                if (_fill == value)
                {
                    return;
                }

                _fill = value;
                OnPropertyChanged(FillProperty);
            }
        }

        public static string StrokeWidthProperty => "StrokeWidth";

        public double StrokeWidth
        {
            get => _strokeWidth;
            set
            {
                if (_strokeWidth == value)
                {
                    return;
                }

                _strokeWidth = value;
                OnPropertyChanged(StrokeWidthProperty);
            }
        }

        public static string StrokeProperty => "Stroke";

        public Brush Stroke
        {
            get => _stroke;
            set
            {
                if (_stroke == value)
                {
                    return;
                }

                _stroke = value;
                OnPropertyChanged(StrokeProperty);
            }
        }

        public static string FillPanelIsVisibleProperty => "FillPanelIsVisible";

        /// <summary>
        /// Unlike the other setters, this one raises a change even when the value is unchanged.
        /// </summary>
        public bool FillPanelIsVisible
        {
            get => _fillPanelIsVisible;
            set
            {
                _fillPanelIsVisible = value;
                OnPropertyChanged(FillPanelIsVisibleProperty);
            }
        }

        #endregion

        #region Fill color

        public static string FillColorProperty => "FillColor";

        public Color FillColor
        {
            get => _fillColor;
            set
            {
                // Skips only when the color is unchanged and the brush's string form still matches
                // the color's. If Fill was set on its own or is null, assigning an equal color
                // still rebuilds the brush. A color such as opaque red has the string form
                // "#FFFF0000", which BrushConverter turns into a new SolidColorBrush.
                if (_fillColor == value && _fill != null && _fillColor.ToString() == _fill.ToString())
                {
                    return;
                }

                _fillColor = value;
                // Fill is assigned before FillColor's own notification, so listeners see the brush
                // change first.
                Fill = (Brush)new BrushConverter().ConvertFrom(_fillColor.ToString());
                OnPropertyChanged(FillColorProperty);
            }
        }

        #endregion

        #region Stroke color

        public static string StrokeColorProperty => "StrokeColor";

        public Color StrokeColor
        {
            get => _strokeColor;
            set
            {
                // Same rule as FillColor: an equal color still rebuilds Stroke unless the current
                // brush's string form already matches it.
                if (_strokeColor == value && _stroke != null && _strokeColor.ToString() == _stroke.ToString())
                {
                    return;
                }

                _strokeColor = value;
                Stroke = (Brush)new BrushConverter().ConvertFrom(_strokeColor.ToString());
                OnPropertyChanged(StrokeColorProperty);
            }
        }

        #endregion

        public static string TransparentProperty => "Transparent";

        public bool Transparent
        {
            get => _transparent;
            set
            {
                if (_transparent == value)
                {
                    return;
                }

                _transparent = value;
                OnPropertyChanged(TransparentProperty);
            }
        }

        #region Methods

        private void OnSetFillBrush(object param)
        {
            // The picker is seeded from the stored color field, not read back from the Fill brush.
            ColorPickerViewModel colorPickerViewModel = new ColorPickerViewModel(_fillColor, Translations.Strings.SelectColor, false);
            DialogService.Instance.ShowDialog<ColorPickerDialog>(this, colorPickerViewModel);

            // Read right after ShowDialog returns; any result other than true leaves the fill
            // untouched.
            if (colorPickerViewModel.DialogResult == true)
            {
                FillColor = colorPickerViewModel.SelectedColor;
            }
        }

        /// <summary>
        /// Same flow for the stroke; a confirmed pick goes through StrokeColor, which rebuilds
        /// Stroke.
        /// </summary>
        private void OnSetStrokeBrush(object param)
        {
            ColorPickerViewModel colorPickerViewModel = new ColorPickerViewModel(_strokeColor, Translations.Strings.SelectColor, false);
            DialogService.Instance.ShowDialog<ColorPickerDialog>(this, colorPickerViewModel);

            if (colorPickerViewModel.DialogResult == true)
            {
                StrokeColor = colorPickerViewModel.SelectedColor;
            }
        }

        /// <summary>
        /// Only flags the result; reading the chosen values is left to whoever holds this view
        /// model.
        /// </summary>
        public void OnOk(object param)
        {
            DialogResult = true;
        }

        public void OnCancel(object p)
        {
            DialogResult = false;
        }

        #endregion
    }
}
