/*
 * Print preview for a single DrawingVisual. For each paper size and margin it builds and
 * initializes a VisualPaginator titled with DocumentTitle. Export skips document conversion: it
 * renders the visual itself to a PNG file at its own size, independent of paper and margins.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.Common;
using Zentafen.UIComponents.Components.Printing.Paginators;
using Zentafen.Translations;

namespace Zentafen.UIComponents.Components.Printing.ViewModels;

/// <summary>
/// Print Preview Dialog - Visual version.
/// </summary>
public class VisualPrintPreviewDialogViewModel : PrintPreviewDialogViewModel
{
    #region Private Attributes
    private readonly DrawingVisual _drawingVisual;
    #endregion

    #region Constructor
    internal VisualPrintPreviewDialogViewModel(DrawingVisual drawingVisual, string name, FontDefinition fontDefinition) : base(fontDefinition)
    {
        _drawingVisual = drawingVisual;
        // Set before the reload, so the title is ready when a paginator is built from it.
        DocumentTitle = string.Format(Strings.UIComponent_0, name);
        ReloadPreviewDocument();
    }

    #endregion

    protected override DocumentPaginator GetDocumentPaginator(Size paperSize, Thickness margin)
    {
        // Receives the formatted DocumentTitle rather than the raw name passed to the constructor.
        VisualPaginator documentPaginator = new(_drawingVisual, DocumentTitle, 
            paperSize, margin, FontDefinition);
        documentPaginator.Initialize();
        return documentPaginator;
    }

    protected override void ExportAction(object param)
    {
        SaveFileDialogViewModel saveDialog = new()
        {
            DefaultExt = ".png",
            FileName = Strings.Untitled,
            Filter = Strings.PngFileFilter,
            CheckFileExists = false,
            CheckPathExists = true,
            InitialDirectory = ZentafenOptions.DefaultDataPath
        };

        bool? success = DialogService.Instance.ShowSaveFileDialog(this, saveDialog);
        if (success != true) 
            return;
        try
        {
            // The content size is floored to whole pixels at 96 dpi, one pixel per unit; for
            // example, 300.7 × 120.2 bounds give a 300 × 120 bitmap.
            RenderTargetBitmap rtb = new((int)Math.Floor(_drawingVisual.ContentBounds.Width), (int)Math.Floor(_drawingVisual.ContentBounds.Height), 96, 96, PixelFormats.Pbgra32);
            rtb.Render(_drawingVisual);

            PngBitmapEncoder pbe = new()
            {
                Interlace = PngInterlaceOption.Off,
            };
            // The single rendered bitmap is the only frame written to the PNG.
            pbe.Frames.Add(BitmapFrame.Create(rtb));

            using Stream stream = File.Create(saveDialog.FileName);
            // The using declaration disposes the file stream when the try block ends, including on
            // failure.
            pbe.Save(stream);
        }
        catch (Exception e)
        {
            // Errors from rendering, encoding or creating the file all end here and are reported
            // rather than thrown.
            DialogService.Instance.ShowMessageBox(this, string.Format(Strings.ThePrintPreviewCouldNotBeExported_0, 
                e.Message), Strings.SaveToFile, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
