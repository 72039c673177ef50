/*
 * View model for a scalebar settings dialog holding segment count, segment distance, distance unit
 * and a resize flag. Each setter returns early when the value is unchanged, so change
 * notifications fire only on real changes. Changing the unit first rescales the current segment
 * distance from the old unit to the new one, then stores the new unit. The OK and Cancel commands
 * only set the inherited DialogResult to true or false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using MapWinGIS;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class ScalebarPropertiesViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// Meters in one international mile, used to convert between meters and miles.
        /// </summary>
        private const double ENGLISH_MILE = 1609.344;
        private const int KILOMETER = 1000;

        private int _numberOfSegments;
        private double _segmentDistance;
        private int _scalebarUnit;
        private bool _UseResize;

        private void OnOk(object parameter)
        {
            base.DialogResult = true;
        }

        private void OnCancel(object parameter)
        {
            base.DialogResult = false;
        }


        public ScalebarPropertiesViewModel()
        {
            ScalebarUnits = GetScalebarUnits();
            OkCommand = new RelayCommand(new System.Action<object>(OnOk));
            CancelCommand = new RelayCommand(new System.Action<object>(OnCancel));
        }

        /// <summary>
        /// These names are the strings passed to OnPropertyChanged by the matching setters.
        /// </summary>
        public static string NumberOfSegmentsProperty => "NumberOfSegments";
        public static string SegmentDistanceProperty => "SegmentDistance";
        public static string ScalebarUnitProperty => "ScalebarUnit";
        public static string UseResizeProperty => "UseResize";

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public int NumberOfSegments
        {
            get => _numberOfSegments;
            set
            {
                if (value == _numberOfSegments) return;
                _numberOfSegments = value;
                OnPropertyChanged(NumberOfSegmentsProperty);
            }
        }

        public double SegmentDistance
        {
            get => _segmentDistance;
            set
            {
                if (value == _segmentDistance) return;
                _segmentDistance = value;
                OnPropertyChanged(SegmentDistanceProperty);
            }
        }

        public int ScalebarUnit
        {
            get => _scalebarUnit;
            set
            {
                if (value == _scalebarUnit) return;
                // This call must come before the field update, because SetSegmentDistance reads
                // ScalebarUnit as the old unit; for example, switching meters to kilometers turns
                // 2000 into 2. The rescale raises its own SegmentDistance notification.
                SetSegmentDistance(value);
                _scalebarUnit = value;
                OnPropertyChanged(ScalebarUnitProperty);
            }
        }

        public bool UseResize
        {
            get => _UseResize;
            set
            {
                if (value == _UseResize) return;
                _UseResize = value;
                OnPropertyChanged(UseResizeProperty);
            }
        }

        public ObservableCollection<KeyValuePair<int, string>> ScalebarUnits { get; private set; }

        private ObservableCollection<KeyValuePair<int, string>> GetScalebarUnits()
        {
            // Keys are the integer values of tkUnitsOfMeasure, so a selected key can be stored
            // directly in ScalebarUnit; the -1 entry has no conversion below.
            return new ObservableCollection<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(-1, Translations.Strings.Unknown),
                new KeyValuePair<int, string>((int) tkUnitsOfMeasure.umMeters, Translations.Strings.esriMeters),
                new KeyValuePair<int, string>((int) tkUnitsOfMeasure.umMiles, Translations.Strings.esriMiles),
                new KeyValuePair<int, string>((int) tkUnitsOfMeasure.umKilometers, Translations.Strings.esriKilometers)
            };
        }

        /// <summary>
        /// Converts SegmentDistance in place from the current ScalebarUnit to the given unit. Only
        /// the six pairs among meters, miles and kilometers are handled; any pair involving -1 or
        /// another unit leaves the distance unchanged.
        /// </summary>
        private void SetSegmentDistance(int unit)
        {
            if (ScalebarUnit.Equals(unit)) return;

            if (ScalebarUnit == (int)tkUnitsOfMeasure.umMeters && unit == (int)tkUnitsOfMeasure.umMiles)
            {
                SegmentDistance = SegmentDistance / ENGLISH_MILE;
            }
            else if (ScalebarUnit == (int) tkUnitsOfMeasure.umMeters && unit == (int) tkUnitsOfMeasure.umKilometers)
            {
                SegmentDistance = SegmentDistance / KILOMETER;
            }
            else if (ScalebarUnit == (int)tkUnitsOfMeasure.umMiles && unit == (int)tkUnitsOfMeasure.umKilometers)
            {
                // One mile is 1.609344 kilometers, so 3 miles becomes 4.828032 kilometers.
                SegmentDistance = SegmentDistance * 1.609344;
            }
            else if (ScalebarUnit == (int)tkUnitsOfMeasure.umMiles && unit == (int)tkUnitsOfMeasure.umMeters)
            {
                SegmentDistance = SegmentDistance * ENGLISH_MILE;
            }
            else if (ScalebarUnit == (int)tkUnitsOfMeasure.umKilometers && unit == (int)tkUnitsOfMeasure.umMiles)
            {
                // The reciprocal of 1.609344, so 10 kilometers becomes about 6.2137 miles. A
                // double keeps only about 17 significant digits of this literal.
                SegmentDistance = SegmentDistance * 0.6213711922373339602271732540864194438620399075351845594011;
            }
            else if (ScalebarUnit == (int)tkUnitsOfMeasure.umKilometers && unit == (int)tkUnitsOfMeasure.umMeters)
            {
                SegmentDistance = SegmentDistance * KILOMETER;
            }
        }
    }
}
