/*
 * Lets the user pick one of the printer's paper sizes and an orientation, and optionally margins.
 * It draws a scaled sketch of the page on a 160 × 210 canvas. Setting the paper size, orientation
 * or any margin runs UpdatePaper, which recomputes the sketch, and marks the dialog as modified.
 * Both constructors clear that flag once their own setup is done. On OK, TryCreateTicket merges
 * the chosen paper size into the original ticket through the printer's validation. It also writes
 * the margins back in 1/1000 mm, where the dialog edits them in mm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using Zentafen.Map;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.UIComponents.Components.Printing.ViewModels
{
    public class PageSetupDialogViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// Margin edits smaller than this, in mm, are ignored: nothing is redrawn and the dialog is
        /// not marked modified.
        /// </summary>
        private const double MarginTolerance = 0.001;
        
        private Thickness _margins;
        private double _leftMargin;
        private double _rightMargin;
        private double _topMargin;
        private double _bottomMargin;
        private bool _portrait;

        private readonly PrintQueue _printer;
        private readonly PrintTicket _printTicket;
        private XmlPaperSize _selectedPaperSize;

        #region Public Properties

        /// <summary>
        /// Set by each editable setter and reset at the end of each constructor. Callers use it to
        /// decide whether to apply ValidPrintTicket and Margins.
        /// </summary>
        public bool HasModifications { get; private set; }

        public static string IsPortraitSelectedProperty => "IsPortraitSelected";
        public int CanvasWidth => 160;
        public int CanvasHeight => 210;

        public static string PaperWidthProperty => "PaperWidth";
        public int PaperWidth { get; private set; }
        public static string PaperHeightProperty => "PaperHeight";
        public int PaperHeight { get; private set; }

        public static string XLeftProperty => "XLeft";
        public static string XRightProperty => "XRight";
        public static string YTopProperty => "YTop";
        public static string YBottomProperty => "YBottom";

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public string DocumentTitle { get; set; }
        public List<XmlPaperSize> PaperSizes { get; }

        public XmlPaperSize SelectedPaperSize
        {
            get => _selectedPaperSize;
            set
            {
                if (_selectedPaperSize == value) return;
                _selectedPaperSize = value;
                UpdatePaper();
                HasModifications = true;
            }
        }

        /// <summary>
        /// Returns the margins passed in until TryCreateTicket copies the edited values back, and
        /// only when ShowMargins is true.
        /// </summary>
        public Thickness Margins => _margins;

        // Supplied margins in 1/1000 mm
        public PageSetupDialogViewModel(string documentTitle, PrintQueue printer, PrintTicket printTicket, Thickness margins) : this(documentTitle, printer, printTicket, null)
        {
            // Show margin editor
            ShowMargins = true;

            // The margins arrive in 1/1000 mm and the editable fields hold mm. For example, 15000
            // becomes 15.
            _margins = margins;
            _leftMargin = margins.Left / 1000;
            _rightMargin = margins.Right / 1000;
            _topMargin = margins.Top / 1000;
            _bottomMargin = margins.Bottom / 1000;

            // The chained constructor ran UpdatePaper while ShowMargins was still false, which
            // skipped the margin marks. This call computes them with the margins now in place.
            UpdatePaper();

            HasModifications = false;
        }

        // Set proposed paper size from the supplied layout (only partial support for margins)
        public PageSetupDialogViewModel(string documentTitle, PrintQueue printer, PrintTicket printTicket, IPage page)
        {
            CancelCommand = new RelayCommand(OnCancel);
            OkCommand = new RelayCommand(OnOk);

            DocumentTitle = documentTitle;
            _printer = printer;
            _printTicket = printTicket;

            // PaperSizes does not exist yet at this point, so the UpdatePaper triggered here
            // returns early because no paper size is selected.
            IsPortraitSelected = _printTicket.PageOrientation != PageOrientation.Landscape;

            var x = new StreamReader(printTicket.GetXmlStream()).ReadToEnd();
            var ind = x.IndexOf("<psf:Feature name=\"psk:PageMediaSize\">", StringComparison.Ordinal);
            string selectedPmsName = null;
            if (ind >= 0)
            {
                // The 18 skips the literal `<psf:Option name="`. v1 therefore points at the first
                // character of the option name, and v2 at its closing quote. For example,
                // `<psf:Option name="X">` yields "X".
                var v1 = x.IndexOf("<psf:Option name=\"", ind, StringComparison.Ordinal) + 18;
                var v2 = x.IndexOf("\">", v1, StringComparison.Ordinal);
                selectedPmsName = x.Substring(v1, v2 - v1);
            }

            // List avaliable paper sizes
            PaperSizes = XmlPaperSize
                .Parse(new System.Xml.XmlTextReader(printer.GetPrintCapabilitiesAsXml()))
                .Where(ps => ps.Height != null && ps.Width!= null)
                .ToList();

            // Standard paper size as selected page size
            SelectedPaperSize = PaperSizes.FirstOrDefault(ps => ps.Key == selectedPmsName) ?? PaperSizes.First();

            // A supplied page overrides the ticket's orientation. Its printable bounds then choose
            // the closest paper size, or the first one when none is within tolerance.
            if (page != null)
            {
                // Portrait?
                if (page.Orientation == V6OrientationEnum.Portrait)
                {
                    IsPortraitSelected = true;
                }
                else
                {
                    IsLandscapeSelected = true;
                }

                // Get the printable size of the page (as is editable on the layout).
                var csc = page.PrintableBounds;
                TrySelectPaperSize(csc.Height, csc.Width);
            }

            HasModifications = false;
        }

        public bool TryCreateTicket()
        {
            if (SelectedPaperSize == null)
            {
                // Clearing the ticket means a caller never receives a ticket left over from an
                // earlier call.
                ValidPrintTicket = null;
                return false;
            }
            
            // Create a printticket which is the combination of the specified pagedimensions
            // and the last setting from _printer
            var memStream = _printer.GetPrintCapabilitiesAsXml();
            var reader = new StreamReader(memStream);
            var doc = reader.ReadToEnd();


            var spaceIndices = new List<string>();

            // These four prefixes are remembered so that the loop can skip them by position.
            int index = doc.IndexOf("xmlns:psf", StringComparison.Ordinal);
            int index2 = doc.IndexOf("xmlns:psk", StringComparison.Ordinal);
            int index3 = doc.IndexOf("xmlns:xsi", StringComparison.Ordinal);
            int index4 = doc.IndexOf("xmlns:xsd", StringComparison.Ordinal);
            int index5 = doc.IndexOf("xmlns:", StringComparison.Ordinal);

            // Each pass captures the full declaration up to its closing quote, such as
            // `xmlns:abc="uri"`, and continues searching after that quote. Every xmlns declaration
            // except psf, psk, xsi and xsd is collected and passed to GetXmlSource.
            while (index5 != -1)
            {
                var index6 = doc.IndexOf('"', index5);
                var index7 = doc.IndexOf('"', index6 + 1);
                if (index != index5 && index2 != index5 && index3 != index5 && index4 != index5)
                {
                    spaceIndices.Add(doc.Substring(index5, index7 - index5 + 1));
                }

                index5 = doc.IndexOf("xmlns:", index7, StringComparison.Ordinal);
            }
            var st = SelectedPaperSize.GetXmlSource(spaceIndices);

            var printTicket = new PrintTicket(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(st)));
            // The partial ticket holding only the paper size is merged into the original ticket
            // and validated by the printer, so all other settings carry over.
            ValidPrintTicket = _printer.MergeAndValidatePrintTicket(_printTicket, printTicket).ValidatedPrintTicket;

            if (ShowMargins)
            {
                // The values are converted back to 1/1000 mm and truncated. For example, 12.3456
                // mm becomes 12345.
                _margins.Left = (int)(LeftMargin * 1000);
                _margins.Right = (int)(RightMargin * 1000);
                _margins.Top = (int)(TopMargin * 1000);
                _margins.Bottom = (int)(BottomMargin * 1000);
            }

            // Orientation is applied after the merge, so the validated ticket always ends up with
            // the dialog's choice.
            ValidPrintTicket.PageOrientation = IsPortraitSelected ? PageOrientation.Portrait : PageOrientation.Landscape;
            return true;
        }

        public PrintTicket ValidPrintTicket { get; private set; }

        public double LeftMargin
        {
            get => _leftMargin;
            set
            {
                if (Math.Abs(_leftMargin - value) < MarginTolerance) return;
                _leftMargin = value;
                UpdatePaper();
                HasModifications = true;
            }
        }

        public double RightMargin
        {
            get => _rightMargin;
            set
            {
                if (Math.Abs(_rightMargin - value) < MarginTolerance) return;
                _rightMargin = value;
                UpdatePaper();
                HasModifications = true;
            }
        }

        public double TopMargin
        {
            get => _topMargin;
            set
            {
                if (Math.Abs(_topMargin - value) < MarginTolerance) return;
                _topMargin = value;
                UpdatePaper();
                HasModifications = true;
            }
        }

        public double BottomMargin
        {
            get => _bottomMargin;
            set
            {
                if (Math.Abs(_bottomMargin - value) < MarginTolerance) return;
                _bottomMargin = value;
                UpdatePaper();
                HasModifications = true;
            }
        }

        /// <summary>
        /// True only in the constructor that takes margins. It turns on the margin marks and the
        /// write-back of margins.
        /// </summary>
        public bool ShowMargins { get; }

        public bool IsLandscapeSelected
        {
            get => !IsPortraitSelected;
            // Landscape is stored as the inverse of portrait, so setting either property raises
            // the same notification.
            set => IsPortraitSelected = !value;
        }

        public bool IsPortraitSelected
        {
            get => _portrait;
            set
            {
                if (_portrait == value) return;
                _portrait = value;
                OnPropertyChanged(IsPortraitSelectedProperty);
                UpdatePaper();
                HasModifications = true;
            }
        }

        public int XLeft { get; private set; }

        public int XRight { get; private set; }

        public int YTop { get; private set; }

        public int YBottom { get; private set; }

        public bool TrySelectPaperSize(double height, double width)
        {
            // In portrait the page width is compared with the paper's Width; in landscape, the
            // page height is. Sizes are divided by 10000 and accepted when both sides are within
            // 0.5. The first match wins, and no match selects the first size and returns false.
            // Either way, the setter marks the dialog modified.
            double h = IsPortraitSelected ? width : height;
            double w = IsPortraitSelected ? height : width;

            // --- for small deviations ---
            foreach (var pSize in PaperSizes)
            {
                double _w = Math.Abs(pSize.Width.Value / 10000 - h);
                double _h = Math.Abs(pSize.Height.Value / 10000 - w);
                double snapp = 0.5;

                if (_w < snapp && _h < snapp)
                {
                    SelectedPaperSize = pSize;
                    return true;
                }
            }
            SelectedPaperSize = PaperSizes.First();
            return false;
        }


        public static System.Drawing.Printing.PaperSize TrySelectPaperSize(double height, double width, System.Drawing.Printing.PrinterSettings.PaperSizeCollection paperSizes, bool isLandscape)
        {
            // System.Drawing paper sizes are in hundredths of an inch, and ×2.54/100 turns them
            // into cm. For example, 827 becomes about 21.01. A size matches when both sides are
            // within 0.5. This overload returns null when nothing matches and does not change the
            // selection.
            double h = isLandscape ? height : width;
            double w = isLandscape ? width : height;

            // --- for small deviations ---
            foreach (var pSize in paperSizes)
            {
                double _w = Math.Abs(((System.Drawing.Printing.PaperSize)pSize).Width * 2.54d / 100 - h);
                double _h = Math.Abs(((System.Drawing.Printing.PaperSize)pSize).Height * 2.54d / 100 - w);
                double snapp = 0.5;

                if (_w < snapp && _h < snapp)
                {
                    return (System.Drawing.Printing.PaperSize)pSize;
                }
            }

            return null;
        }

        #endregion

        #region Private Methods

        private void OnOk(object p)
        {
            // The dialog closes with true even when TryCreateTicket returns false, in which case
            // ValidPrintTicket is null.
            TryCreateTicket();
            DialogResult = true;
        }
        
        private void OnCancel(object p)
        {
            DialogResult = false;
        }

        private void UpdatePaper()
        {
            // This also guards the calls made during construction, before any paper size is
            // selected.
            if (SelectedPaperSize == null || SelectedPaperSize.Height == null || SelectedPaperSize.Width == null) return;

            // In portrait the paper's Height is the sketch height; in landscape the two sides
            // swap.
            var h = IsPortraitSelected ? SelectedPaperSize.Height.Value : SelectedPaperSize.Width.Value;
            var w = IsPortraitSelected ? SelectedPaperSize.Width.Value : SelectedPaperSize.Height.Value;

            var aspect = w / h;
            // A wide page fills 90% of the canvas width, 144. Otherwise the page fills 90% of the
            // height, 189, and the other side follows the aspect ratio. For example, with aspect
            // 0.7, the sketch is 189 high and about 132 wide.
            if (aspect > 1.0)
            {
                PaperWidth = (int) (0.9 * CanvasWidth);
                PaperHeight = PaperWidth / aspect;
            }
            else
            {
                PaperHeight = (int) (0.9 * CanvasHeight);
                PaperWidth = PaperHeight * aspect;
            }

            OnPropertyChanged(PaperWidthProperty);
            OnPropertyChanged(PaperHeightProperty);

            if (!ShowMargins) return;

            // in local paper
            var factor = PaperWidth / w * 1000;
            // A margin in mm times 1000 is scaled by the sketch width over the paper width. For
            // example, with w = 210000 and PaperWidth = 133, a 15 mm margin gives about 9 pixels.
            // XRight and YBottom are positions of the right and bottom marks measured from the
            // left and top edges.
            XLeft = (int) (_leftMargin * factor);
            XRight = PaperWidth - (int) (_rightMargin * factor);
            YTop = (int) (_topMargin * factor);
            YBottom = PaperHeight - (int) (_bottomMargin * factor);

            OnPropertyChanged(XLeftProperty);
            OnPropertyChanged(XRightProperty);
            OnPropertyChanged(YTopProperty);
            OnPropertyChanged(YBottomProperty);
        }

        #endregion
    }
}
