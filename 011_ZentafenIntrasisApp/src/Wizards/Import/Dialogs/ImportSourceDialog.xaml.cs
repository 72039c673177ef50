using System;
using System.Windows;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Wizards.Import.Dialogs
{
    /// <summary>
    /// Shows the rows of an object import file beside the wizard (not modal).
    /// </summary>
    public partial class ImportSourceDialog : Window
    {
        public ImportSourceDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tells the wizard step that the preview is closed, so it can be opened again.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            (DataContext as ImportSourceViewModel)?.OnCloseHandler?.Invoke(this, e);
        }
    }
}
