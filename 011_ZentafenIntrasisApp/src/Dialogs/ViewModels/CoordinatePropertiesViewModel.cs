/*
 * Edits one NetTopologySuite coordinate in a dialog: X, Y and Z are shown as text with three
 * decimals, the user edits that text, and OK writes the parsed values back into the same
 * Coordinate instance that was passed in. Each text setter re-runs UpdateIsModified, which
 * compares the text with the coordinate's own values formatted the same way, so OK only touches
 * the coordinate when some field differs. Text that fails to parse keeps the dialog open; Cancel
 * closes it and leaves the coordinate as it was.
 */
using System.Windows.Input;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{

    internal class CoordinatePropertiesViewModel : BaseDialogViewModel
    {
        public CoordinatePropertiesViewModel(Coordinate coordinate)
        {
            _coordinate = coordinate;

            EastingString = _coordinate.X.ToString(DoubleFormat);
            NorthingString = _coordinate.Y.ToString(DoubleFormat);
            ZValueString = _coordinate.Z.ToString(DoubleFormat);
            // The setters above run UpdateIsModified while the other texts are still null, which
            // marks the dialog modified; this resets the flag once all three texts match the
            // coordinate.
            _isModified = false;

            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(CancelAction);
        }

        public static string NorthingProperty { get { return "Northing"; } }
        public static string EastingProperty { get { return "Easting"; } }
        public static string ZValueProperty { get { return "ZValue"; } }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Parses with the current culture and throws on text that is not a number; OK checks the
        /// text first and keeps the dialog open on bad input.
        /// </summary>
        public double Northing { get { return double.Parse(NorthingString); } }
        public double Easting { get { return double.Parse(EastingString); } }
        public double ZValue { get { return double.Parse(ZValueString); } }

        public string NorthingString
        {
            get { return _northingString; }

            set
            {
                _northingString = value;
                OnPropertyChanged(NorthingProperty);
                UpdateIsModified();
            }
        }
        public string EastingString
        {
            get { return _eastingString; }

            set
            {
                _eastingString = value;
                OnPropertyChanged(EastingProperty);
                UpdateIsModified();
            }
        }
        public string ZValueString
        {
            get { return _zValueString; }

            set
            {
                _zValueString = value;
                OnPropertyChanged(ZValueProperty);
                UpdateIsModified();
            }
        }
        /// <summary>
        /// M is only shown, never edited; it is read straight from the coordinate.
        /// </summary>
        public double MValue
        {
            get { return _coordinate.M; }
        }

        private void UpdateIsModified()
        {
            // The comparison is on text, not value: "5.0000" differs from "5.000" and counts as a
            // change, while editing a field back to its original text clears the flag.
            if (_coordinate.X.ToString(DoubleFormat) != _eastingString ||
                _coordinate.Y.ToString(DoubleFormat) != _northingString ||
                _coordinate.Z.ToString(DoubleFormat) != _zValueString)
            {
                _isModified = true;
            }
            else
            {
                _isModified = false;
            }
        }

        private void OkAction(object param)
        {
            if (_isModified)
            {
                double easting, northing, zValue;
                // All three fields are parsed and written together, so editing only Northing also
                // replaces X and Z with their three-decimal text; for example, an X of 100.12345
                // becomes 100.123.
                if (!double.TryParse(EastingString, out easting) ||
                    !double.TryParse(NorthingString, out northing) ||
                    !double.TryParse(ZValueString, out zValue))
                {
                    // Returning without setting DialogResult leaves the dialog open and the
                    // coordinate unchanged.
                    return;
                }
                _coordinate.X = easting;
                _coordinate.Y = northing;
                _coordinate.Z = zValue;
            }
            DialogResult = true;
        }

        private void CancelAction(object param)
        {
            DialogResult = false;
        }

        private readonly Coordinate _coordinate;
        private string _northingString;
        private string _eastingString;
        private string _zValueString;
        private bool _isModified;
        private const string DoubleFormat = "0.000";
    }

}
