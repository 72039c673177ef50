/*
 * Offers a list of export resolutions for a snapshot of a visual, built from the
 * ExportResolutionValues enum names up to maxDpi. The entry that matches the display's DPI on both
 * axes is marked and preselected; otherwise 300 is chosen. Each selection recomputes
 * ResolutionInfo as the pixel size the visual's bounds would have at that resolution.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.Common;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class SelectSnapshotDpiDialogViewModel : BaseDialogViewModel
    {
        private DpiResolutionViewModel _selectedResolutionValue;
        private string _resolutionInfo;
        private readonly Rect _rect;
        private readonly int _pixelsPerDpiX;
        private readonly int _pixelsPerDpiY;

        public SelectSnapshotDpiDialogViewModel(Visual target, int maxDpi = 500)
        {
            // Get the DPI of the display the target is on
            var m = PresentationSource.FromVisual(target)?.CompositionTarget?.TransformToDevice;
            // TransformToDevice scales logical units to device pixels, so M11 times 96 gives the
            // horizontal DPI; for example, a factor of 1.25 gives 120. Without a presentation
            // source both axes fall back to 96.
            var dpiX = m.HasValue ? (int)(m.Value.M11 * 96.0) : 96;
            var dpiY = m.HasValue ? (int)(m.Value.M22 * 96.0) : 96;

            // Bounds are in 96-per-inch logical units and are kept for UpdateResolutionInfo.
            _rect = VisualTreeHelper.GetDescendantBounds(target);
            _pixelsPerDpiX = (int)(_rect.Width / 96.0);
            _pixelsPerDpiY = (int)(_rect.Height / 96.0);

            DpiResolutionViewModel selectedResolutionValue = null;
            var resolutionEnumValues = new ObservableCollection<DpiResolutionViewModel>();
            foreach (var value in Enum.GetValues(typeof(ExportResolutionValues)))
            {
                var str = value.ToString();
                if (str == null)
                    continue;

                // Each enum name, with its letter r removed, must parse as an integer or ToInt32
                // throws; for example, "r300" gives 300.
                var dpiString = Convert.ToInt32(str.Replace("r", ""));
                // Stops at the first value above maxDpi, so any later values are skipped even if
                // smaller. The list therefore depends on the enum being declared in ascending
                // order.
                if (dpiString > maxDpi)
                    break;

                // Only an exact match on both axes marks an entry, so a display at 120 by 96 marks
                // none.
                var isScreenDpi = dpiString == dpiX && dpiString == dpiY;
                var resolution = new DpiResolutionViewModel(dpiString, isScreenDpi);
                
                if (isScreenDpi)
                    selectedResolutionValue = resolution;

                resolutionEnumValues.Add(resolution);
            }

            ResolutionEnumValues = resolutionEnumValues;
            // First throws InvalidOperationException if no listed entry has 300, for example when
            // maxDpi is below 300 and no screen match was found.
            SelectedResolutionValue = selectedResolutionValue ?? ResolutionEnumValues.First(res => res.Dpi == 300);

            CancelCommand = new RelayCommand(_ => DialogResult = false);
            OkCommand = new RelayCommand(OkAction);
        }

        public static string SelectedResolutionValueProperty => nameof(SelectedResolutionValue);

        public static string ResolutionInfoProperty => nameof(ResolutionInfo);

        public DpiResolutionViewModel SelectedResolutionValue
        {
            get => _selectedResolutionValue;
            set
            {
                _selectedResolutionValue = value;
                OnPropertyChanged(SelectedResolutionValueProperty);
                // The selection must be non-null, because UpdateResolutionInfo reads its Dpi.
                UpdateResolutionInfo();
            }
        }

        public ObservableCollection<DpiResolutionViewModel> ResolutionEnumValues { get; }

        public string ResolutionInfo
        {
            get => _resolutionInfo;
            set
            {
                _resolutionInfo = value;
                OnPropertyChanged(ResolutionInfoProperty);
            }
        }

        public ICommand OkCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        private void OkAction(object param)
        {
            DialogResult = true;
        }

        private void UpdateResolutionInfo()
        {
            // Inches times DPI: 10 inches at 300 gives 3000. Inches are taken unrounded from the
            // bounds, which are in 96-per-inch logical units.
            int width = (int)(_rect.Width / 96.0 * SelectedResolutionValue.Dpi);
            int height = (int)(_rect.Height / 96.0 * SelectedResolutionValue.Dpi);
            // For example, a 960 by 480 logical bound at 300 reads "3000 x 1500".
            ResolutionInfo = $"{width} x {height}";
        }
    }

    public class DpiResolutionViewModel : BaseViewModel
    {
        public DpiResolutionViewModel(int dpi, bool screen)
        {
            Dpi = dpi;
            // The screen entry's label gets a marker appended; for example, 96 becomes "96 (Screen
            // DPI)".
            Text = screen ? $"{dpi} (Screen DPI)" : dpi.ToString();
        }

        public int Dpi { get; }

        public string Text { get; }
    }
}
