/*
 * When the dialog closes, it passes itself and the close arguments to its view model's
 * OnCloseHandler. If the DataContext is not that view model or no handler is set, nothing is
 * called.
 */
using System;
using System.Windows;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for GeoRefLinkTableDialog.xaml
    /// </summary>
    public partial class GeoRefLinkTableDialog : Window
    {
        public GeoRefLinkTableDialog()
        {
            InitializeComponent();
        }

        private void Window_Closed(object sender, EventArgs e) =>
            (DataContext as GeoRefLinkTableViewModel)?.OnCloseHandler?.Invoke(this, e);
    }
}
