/*
 * Shows a print preview. On load, the window subscribes to the view model's reload event and asks
 * it to rebuild the preview. Each reload puts the new paginator source into the document viewer
 * and fits it to height. A button refits the viewer to the view model's horizontal page count.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zentafen.UIComponents.Components.Printing.ViewModels;

namespace Zentafen.UIComponents.Components.Printing
{
    /// <summary>
    /// Interaction logic for PrintPreviewDialog.xaml
    /// </summary>
    public partial class PrintPreviewDialog : Window
    {
        public PrintPreviewDialog()
        {
            InitializeComponent();
        }

        private void Window_Loaded (object sender, RoutedEventArgs e)
        {
            // With any other data context the viewer stays empty. Otherwise the handler is
            // attached before the reload is requested, so the first reload's event reaches it.
            if (!(DataContext is PrintPreviewDialogViewModel))
            {
                return;
            }
            (DataContext as PrintPreviewDialogViewModel).OnDocumentReloaded += OnDocumentReloaded;
            (DataContext as PrintPreviewDialogViewModel).ReloadPreviewDocument();
        }
        
        private void OnDocumentReloaded(object sender, EventArgs eventArgs)
        {
            _dv1.Document = (DataContext as PrintPreviewDialogViewModel).DocumentPaginatorSource;
            _dv1.FitToHeight();
        }

        private void ShowAllPages_OnClick(object sender, RoutedEventArgs e)
        {
            // Refitting waits until a reload has set a document that has a paginator.
            if (_dv1.Document == null || _dv1.Document.DocumentPaginator == null)
            {
                return;
            }
            int pageCount = (DataContext as PrintPreviewDialogViewModel).HorizontalPageCount;
            _dv1.FitToMaxPagesAcross(pageCount);
        }
    }
}
