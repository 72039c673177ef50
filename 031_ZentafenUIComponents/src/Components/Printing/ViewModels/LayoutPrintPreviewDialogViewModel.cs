/*
 * Shows a print preview of one DrawingVisual and can save that visual as a PNG image. The
 * constructor takes a print ticket that replaces the base class's default-printer ticket, then
 * builds the preview at once. Each reload wraps the visual in a LayoutPaginator at the ticket's
 * paper size with zero margins. Export renders the visual's content bounds to a bitmap and shows
 * any failure in a message box.
 */
using System;
using System.IO;
using System.Printing;
using System.Windows;
using Zentafen.Common;
using Zentafen.Translations;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using System.Windows.Media;
using Zentafen.UIComponents.Components.Printing.Paginators;

namespace Zentafen.UIComponents.Components.Printing.ViewModels
{
    public class LayoutPrintPreviewDialogViewModel : PrintPreviewDialogViewModel
    {
        #region Private Fields

        private readonly DrawingVisual _drawingVisual;

        #endregion

        #region Construtors

        internal LayoutPrintPreviewDialogViewModel(DrawingVisual drawingVisual, FontDefinition fontDefinition, PrintTicket printTicket)
            : base(fontDefinition)
        {
            _drawingVisual = drawingVisual;
            // Assigned after the base constructor, so the supplied ticket replaces the
            // default-printer ticket the base stored. It must be set before the reload below reads
            // its page size.
            _printTicket = printTicket;

            // The base constructor sets _isDirty only when printer setup succeeds. If setup
            // failed, this call only raises the events and DocumentPaginator stays null.
            ReloadPreviewDocument();
        }

        #endregion

        #region Protected Methods

        protected override LayoutPaginator GetDocumentPaginator(Size paperSize, Thickness margin)
        {
            var paginator = new LayoutPaginator(_drawingVisual, DocumentTitle, paperSize, margin, FontDefinition);
            // The paginator is initialized here, before it is handed to the preview.
            paginator.Initialize();

            return paginator;
        }

        protected override void ExportAction(object param)
        {
            var saveFileDialogViewModel = new SaveFileDialogViewModel
            {
                DefaultExt = ".png",
                FileName = Strings.Untitled,
                Filter = Strings.PngFileFilter,
                CheckFileExists = false,
                CheckPathExists = true,
                InitialDirectory = ZentafenOptions.DefaultDataPath
            };
            // Anything other than true, including a null result, cancels the export.
            var result = DialogService.Instance.ShowSaveFileDialog(this, saveFileDialogViewModel);
            if (result != true) return;

            try
            {
                // At 96 DPI, one pixel equals one device-independent unit, and the bounds are
                // floored. For example, content bounds of 300.7 × 200.2 give a 300 × 200 bitmap.
                var bmpSource = new System.Windows.Media.Imaging.RenderTargetBitmap((int)Math.Floor(_drawingVisual.ContentBounds.Width), (int)Math.Floor(_drawingVisual.ContentBounds.Height), 96, 96, PixelFormats.Pbgra32);
                bmpSource.Render(_drawingVisual);

                var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Interlace = System.Windows.Media.Imaging.PngInterlaceOption.Off;
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bmpSource));

                using var stream = File.Create(saveFileDialogViewModel.FileName);
                encoder.Save(stream);
            }
            catch (Exception ex)
            {
                // Exceptions from rendering, encoding or creating the file are shown with their
                // message and are not rethrown.
                DialogService.Instance.ShowMessageBox(this, string.Format(Strings.ThePrintPreviewCouldNotBeExported_0, ex.Message), Strings.SaveToFile, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Public Methods

        public override void ReloadPreviewDocument()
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
                // Unlike the base class, this override ignores _margins and the printer's hard
                // margins, so the layout fills the whole paper size.
                var margins = new Thickness(0, 0, 0, 0);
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

        #endregion
    }
}
