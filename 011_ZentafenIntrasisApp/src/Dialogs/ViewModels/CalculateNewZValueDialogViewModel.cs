/*
 * Backs a dialog that changes Z values, either to an absolute height or by a signed offset,
 * entered as text in two mutually exclusive fields. Typing in one field disables the other through
 * the Enable properties, which the setters re-notify on every change. The IDataErrorInfo indexer
 * parses the text with the current culture and sets IsValid, which gates the OK command, and OK
 * then asks for a Yes/No confirmation before closing. After the dialog closes, GetValue returns
 * the parsed number and tells whether it is an offset.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Zentafen.Map.Interfaces;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using System.Globalization;
using System.ComponentModel;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class CalculateNewZValueDialogViewModel : BaseDialogViewModel, IDataErrorInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _newHeightValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _calculateHeightValue;

        private readonly bool _heightIsInMeters;
        private bool _isValid;
        private bool _onlyUpdateSelectedGeoObjects;

        public CalculateNewZValueDialogViewModel(ISpatialReference spatialReference)
        {
            _heightIsInMeters = false;
            OkCommand = new RelayCommand(OkAction, _ => IsValid);
            CancelCommand = new RelayCommand(CancelAction);
        }

        public static string IsValidProperty => "IsValid";

        public static string NewHeightValueProperty => "NewHeightValue";

        public static string CalculateHeightValueProperty => "CalculateHeightValue";

        public static string EnableNewHeightValueProperty => "EnableNewHeightValue";

        public static string EnableCalculateHeightValueProperty => "EnableCalculateHeightValue";

        public static string OnlyUpdateSelectedGeoObjectsProperty => "OnlyUpdateSelectedGeoObjects";

        /// <summary>
        /// The setter notifies even when the value is unchanged, and only the validation indexer
        /// assigns it.
        /// </summary>
        public bool IsValid
        {
            get => _isValid;
            private set
            {
                _isValid = value;
                OnPropertyChanged(IsValidProperty);
            }
        }

        public string? NewHeightValue
        {
            get => _newHeightValue;
            set
            {
                _newHeightValue = value;
                OnPropertyChanged(NewHeightValueProperty);
                OnPropertyChanged(EnableCalculateHeightValueProperty);
            }
        }

        public string? CalculateHeightValue
        {
            get => _calculateHeightValue;
            set
            {
                _calculateHeightValue = value;
                OnPropertyChanged(CalculateHeightValueProperty);
                OnPropertyChanged(EnableNewHeightValueProperty);
            }
        }

        /// <summary>
        /// Each field is enabled only while the other is blank. Whitespace alone, such as "  ",
        /// still counts as blank.
        /// </summary>
        public bool EnableNewHeightValue => string.IsNullOrWhiteSpace(_calculateHeightValue);

        public bool EnableCalculateHeightValue => string.IsNullOrWhiteSpace(_newHeightValue);

        public bool OnlyUpdateSelectedGeoObjects
        {
            get => _onlyUpdateSelectedGeoObjects;
            set
            {
                _onlyUpdateSelectedGeoObjects = value;
                OnPropertyChanged(OnlyUpdateSelectedGeoObjectsProperty);
            }
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public string Error => string.Empty;

        /// <summary>
        /// The binding engine calls this for each property; it returns an error text or null, and
        /// as a side effect sets IsValid for the field it checks. A blank field returns null before
        /// IsValid is touched, so clearing a field keeps the previous IsValid.
        /// </summary>
        public string? this[string columnName]
        {
            get
            {
                if (columnName == NewHeightValueProperty)
                {
                    if (string.IsNullOrWhiteSpace(NewHeightValue))
                        return null;

                    // IsValid is cleared before the checks, so every early error return leaves OK
                    // disabled.
                    IsValid = false;
                    if (!ValidDoubleValue(NewHeightValue, out double nHv))
                        return Strings.InvalidValue;

                    if (_heightIsInMeters)
                    {
                        if (nHv > 9000)
                            return Strings.ToHightValue;

                        if (nHv < 4000)
                            return Strings.ToLowValue;
                    }

                    IsValid = true;
                }

                if (columnName == CalculateHeightValueProperty)
                {
                    if (string.IsNullOrWhiteSpace(CalculateHeightValue))
                        return null;

                    IsValid = false;
                    // The first character must be a sign. For example, "+2.5" passes both checks,
                    // while "2.5" is rejected here even though it parses.
                    switch (CalculateHeightValue[0])
                    {
                        case '+':
                        case '-':
                            break;
                        default:
                            return Strings.MustStartWith_plus_or_minus;
                    }

                    // The sign stays in the parsed text, so "-1,5" under a culture with a comma
                    // decimal separator parses to -1.5.
                    if (!ValidDoubleValue(CalculateHeightValue))
                        return Strings.InvalidValue;

                    IsValid = true;
                }

                return null;
            }
        }

        /// <summary>
        /// An absolute height wins when both fields hold valid numbers. calculateValue is true only
        /// when the offset field supplied the value, which keeps its sign; for example, "-0.3"
        /// returns -0.3 with calculateValue true. The method returns null when neither field
        /// parses.
        /// </summary>
        public double? GetValue(out bool calculateValue)
        {
            calculateValue = false;
            double val;
            if (!string.IsNullOrWhiteSpace(NewHeightValue) && ValidDoubleValue(NewHeightValue, out val))
                return val;

            if (!string.IsNullOrWhiteSpace(CalculateHeightValue) && ValidDoubleValue(CalculateHeightValue, out val))
            {
                calculateValue = true;
                return val;
            }

            return null;
        }

        private void OkAction(object param)
        {
            // Any answer other than Yes leaves the dialog open.
            if (DialogService.Instance.ShowMessageBox(this, Strings.DoYouWantToUpdateZ_ValueForCurrentEditViewObjects, Strings.UpdateZ_value, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            DialogResult = true;
        }

        private void CancelAction(object param)
        {
            DialogResult = false;
        }

        /// <summary>
        /// NumberStyles.Float accepts surrounding whitespace, a leading sign, a decimal point and
        /// an exponent, but not thousands separators.
        /// </summary>
        private static bool ValidDoubleValue(string value)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture.NumberFormat, out _);
        }

        private static bool ValidDoubleValue(string value, out double dblValue)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture.NumberFormat, out dblValue);
        }
    }
}
