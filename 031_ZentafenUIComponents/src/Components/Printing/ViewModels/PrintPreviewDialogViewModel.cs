/*
 * Base class for print preview dialogs. Subclasses supply the paginator and the export action. The
 * constructor wires the page-setup, export and print commands, then takes the default printer, its
 * ticket and 15 mm margins, and marks the preview dirty. ReloadPreviewDocument rebuilds the
 * paginator only while dirty, and raises OnDocumentReloaded plus a HasHorizontalPages change
 * whenever it does not fail. Page setup replaces the ticket and margins and marks the preview
 * dirty only when the user changed something. Printing sends the current paginator, limited to the
 * chosen page range if the user picked one.
 */
using System;
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.Printing.Paginators;
using PageOrientation = System.Printing.PageOrientation;
using Zentafen.Translations;

namespace Zentafen.UIComponents.Components.Printing.ViewModels
{
    public abstract class PrintPreviewDialogViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// Raised after each reload that does not throw, including reloads that skip rebuilding
        /// because nothing changed.
        /// </summary>
        public EventHandler<EventArgs> OnDocumentReloaded;

        protected Thickness _margins;
        protected PrinterSettings _printerSettings;
        protected PrintQueue _printer;
        protected PrintTicket _printTicket;
        /// <summary>
        /// True from construction until the next successful rebuild, and set again when page setup
        /// changes the ticket or margins.
        /// </summary>
        protected bool _isDirty;
        
        #region Public Properties
        
        public static string HasHorizontalPagesProperty => "HasHorizontalPages";
        public static string PreviewTitleProperty => "PreviewTitle";
        
        public string PreviewTitle => string.Format(Strings.PrintPreviewOf_0, DocumentTitle);

        public string DocumentTitle { get; set; }

        public bool HasHorizontalPages => HorizontalPageCount > 1;

        public int HorizontalPageCount
        {
            get
            {
                // Visual and layout paginators, or no paginator at all, count as one page across.
                // A DataTablePaginator reports its own count, and any other paginator type throws
                // ArgumentException.
                switch (DocumentPaginator)
                {
                    case VisualPaginator:
                    case LayoutPaginator:
                    case null:
                        return 1;
                }

                return DocumentPaginator is DataTablePaginator pager ? pager.HorizontalPageCount : throw new ArgumentException();
            }
        }

        public ICommand PageSetupCommand { get; }

        public ICommand ExportCommand { get; }

        public ICommand PrintCommand { get; }

        public IDocumentPaginatorSource DocumentPaginatorSource => DocumentPaginator?.Source;

        #endregion

        #region Protected Properties

        protected FontDefinition FontDefinition { get; }

        protected DocumentPaginator DocumentPaginator { get; set; }

        #endregion

        #region Construtors

        internal PrintPreviewDialogViewModel(FontDefinition fontDefinition)
        {
            FontDefinition = fontDefinition;
            
            PageSetupCommand = new RelayCommand(PageSetupAction);
            ExportCommand = new RelayCommand(ExportAction);
            PrintCommand = new RelayCommand(PrintAction);
            InitializePrinterProperties();
        }

        #endregion

        #region Protected Methods

        protected abstract DocumentPaginator GetDocumentPaginator(Size paperSize, Thickness margin);

        protected abstract void ExportAction(object param);

        #endregion

        #region Private Methods

        private void InitializePrinterProperties()
        {
            try
            {
                _printer = PrintFactory.GetDefaultPrinter();
                // If any step here throws, the error is shown and the remaining fields stay unset.
                // _isDirty then stays false, so reloads never build a paginator, and page setup
                // returns early when _printer is null.
                _printTicket = _printer.DefaultPrintTicket;
                _printerSettings = new PrinterSettings() { PrinterName = _printer.FullName };
                // Margins are kept in 1/1000 mm, so 15000 means 15 mm on every side.
                _margins = new Thickness(15000); // 15 mm.
                _isDirty = true;
            }
            catch (Exception ex)
            {
                DialogService.Instance.ShowMessageBox(this, ex.Message, Strings.PrintPreview, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Public Methods

        public virtual void ReloadPreviewDocument()
        {
            if (!_isDirty)
            {
                OnDocumentReloaded?.Invoke(this, null);
                OnPropertyChanged(HasHorizontalPagesProperty);

                return;
            }

            using var busySection = new Dialogs.BusySection();
            try
            {
                // Hard margins are in hundredths of an inch. Adding 5 adds 0.05 inch before the
                // value is converted to 1/1000 mm. For example, 20 becomes 25 / 100 × 25.4 × 1000
                // = 6350.
                var hardMarginLeft = (_printerSettings.DefaultPageSettings.HardMarginX + 5) / 100.0 * 2.54 * 10 * 1000;
                var hardMarginTop = (_printerSettings.DefaultPageSettings.HardMarginY + 5) / 100.0 * 2.54 * 10 * 1000;

                var leftMargin = _margins.Left;
                var topMargin = _margins.Top;
                var rightMargin = _margins.Right;
                var bottomMargin = _margins.Bottom;

                // Only the left and top margins are raised to at least the printer's hard margins.
                // The right and bottom margins are used as they are.
                var margins = new Thickness(Math.Max(leftMargin, hardMarginLeft), Math.Max(topMargin, hardMarginTop), rightMargin, bottomMargin);
                var paperSize = GetPaperSize(_printTicket.PageMediaSize, _printTicket.PageOrientation ?? PageOrientation.Portrait);
                DocumentPaginator = GetDocumentPaginator(paperSize, margins);
                _isDirty = false;

                OnDocumentReloaded?.Invoke(this, null);
                OnPropertyChanged(HasHorizontalPagesProperty);
            }
            catch (Exception ex)
            {
                DialogService.Instance.ShowMessageBox(this, ex.Message, Strings.PrintPreview, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        // return page size in 1/1000 mm
        protected static Size GetPaperSize(PageMediaSize pageMediaSize, PageOrientation pageOrientation)
        {
            // Both Width and Height must be set. Reading Value on an unset one throws, and the
            // reload catch shows that error.
            var paperSize = new Size(pageMediaSize.Width.Value, pageMediaSize.Height.Value);
            if (pageOrientation == PageOrientation.Landscape)
            {
                paperSize = new Size(pageMediaSize.Height.Value, pageMediaSize.Width.Value);
            }

            // The media size is in 1/96 inch. Dividing by 96 and multiplying by 25400 gives 1/1000
            // mm. For example, 793.7 becomes about 210000.
            paperSize.Width = paperSize.Width / 100d * 2.54 * 10.0 * 1000.0 / 0.96;
            paperSize.Height = paperSize.Height / 100d * 2.54 * 10.0 * 1000.0 / 0.96;

            return paperSize;
        }

        #endregion

        #region Command Actions

        private void PageSetupAction(object param)
        {
            if (_printer == null) return;
            var vm = new PageSetupDialogViewModel(DocumentTitle, _printer, _printTicket, _margins);
            if (DialogService.Instance.ShowDialog<PageSetupDialog>(this, vm) != true) return;

            // The title is taken whenever the dialog returns true, even when nothing else changed.
            DocumentTitle = vm.DocumentTitle;
            OnPropertyChanged(PreviewTitleProperty);

            // Without changes the current ticket and margins are kept, and the preview is not
            // rebuilt.
            if (!vm.HasModifications) return;

            _printTicket = vm.ValidPrintTicket;
            _margins = vm.Margins;
            _isDirty = true;

            ReloadPreviewDocument();
        }

        private void PrintAction(object param)
        {
            if (DocumentPaginator == null) return;
            var pd = new PrintDialog
            {
                PageRangeSelection = PageRangeSelection.AllPages,
                UserPageRangeEnabled = true,
                PrintQueue = _printer,
                PrintTicket = _printTicket
            };
            // The user's choices in the dialog are used for this print only and are not stored in
            // _printTicket.
            if (pd.ShowDialog() != true) return;

            var paginator = DocumentPaginator;
            if (pd.PageRangeSelection == PageRangeSelection.UserPages)
            {
                // Wraps the existing paginator so that only the pages the user entered are
                // printed.
                paginator = new PageRangeDocumentPaginator(DocumentPaginator, pd.PageRange);
            }

            pd.PrintDocument(paginator, DocumentTitle);
        }

        #endregion
    }
}
