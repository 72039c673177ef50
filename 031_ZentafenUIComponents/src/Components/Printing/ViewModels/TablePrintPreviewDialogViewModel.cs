/*
 * Drives the table print preview. Each time a paginator is needed for a paper size and margin, it
 * creates a DataTablePaginator and initializes it. Export asks for a file name, writes the current
 * paginator's pages as XPS into memory, and converts that XPS to PDF with PdfSharp. Any failure
 * along that path is shown in a message box.
 */
using System.Data;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using Zentafen.Common;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.UIComponents.Components.Printing.Paginators;
using Zentafen.UIComponents.Dialogs;
using Zentafen.Translations;
using PdfSharp.Xps;

namespace Zentafen.UIComponents.Components.Printing.ViewModels;

/// <summary>
/// Print Preview Dialog - DataTable version.
/// </summary>
public class TablePrintPreviewDialogViewModel : PrintPreviewDialogViewModel
{
    #region Private Attributes
    private readonly DataTable _table;
    private readonly PrintTableDefinition _printTableDefinition;
    #endregion

    internal TablePrintPreviewDialogViewModel(DataTable table, PrintTableDefinition printTableDefinition,
        FontDefinition fontDefinition) :
        base(fontDefinition)
    {
        // prepare document
        _table = table;
        DocumentTitle = string.Format(Strings.Table_0, table.TableName);
        _printTableDefinition = printTableDefinition;

        // Both fields are assigned before this call, so they are ready if the reload builds a
        // paginator through GetDocumentPaginator.
        ReloadPreviewDocument();
    }

    protected override DocumentPaginator GetDocumentPaginator(Size printSize, Thickness margin)
    {
        DataTablePaginator documentPaginator = new(_table, printSize, margin, _printTableDefinition, FontDefinition);
        // Required before returning: Initialize computes both page counts and builds every page
        // and the Source; without it PageCount is 0 and Source is null.
        documentPaginator.Initialize();
        return documentPaginator;
    }

    protected override void ExportAction(object param)
    {
        SaveFileDialogViewModel saveDialog = new()
        {
            DefaultExt = ".pdf",
            FileName = Strings.Untitled,
            Filter = Strings.PrintPreviewTableFilter,
            CheckFileExists = false,
            CheckPathExists = true,
            InitialDirectory = ZentafenOptions.DefaultDataPath
        };

        // Only an explicit true continues; cancelling returns false or null and nothing is
        // written.
        if (DialogService.Instance.ShowSaveFileDialog(this, saveDialog) == true)
            ExportToPdf(saveDialog.FileName);
    }

    private void ExportToPdf(string filename)
    {
        try
        {
            // The busy section ends when the using block exits, including when an exception jumps
            // to the catch.
            using(new BusySection())
            {
                // Convert the fixed documents to an XPS document/binary in memory
                MemoryStream ms = new();
                // The package lives on the memory stream; the XPS document and the package are
                // closed before the stream is read, so all written parts are in it when the
                // converter opens it.
                Package package = Package.Open(ms, FileMode.Create);
                XpsDocument doc = new(package);
                XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(doc);
                // Writes the paginator currently held by the base view model, that is, the last
                // preview that was built.
                writer.Write(DocumentPaginator);
                doc.Close();
                package.Close();

                // Now convert the XPS document to a PDF document via the in memory XPS binary.
                PdfSharp.Xps.XpsModel.XpsDocument xpsDoc = PdfSharp.Xps.XpsModel.XpsDocument.Open(ms);
                XpsConverter.Convert(xpsDoc, filename, 0);
                xpsDoc.Close();
            }
        }
        catch (Exception e)
        {
            // Reports the exception message instead of rethrowing, so a failed export leaves the
            // dialog open.
            DialogService.Instance.ShowMessageBox(this, string.Format(Strings.ThePrintPreviewCouldNotBeExported_0, 
                e.Message), Strings.SaveToFile, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

}
