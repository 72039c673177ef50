/*
 * Window code-behind that, while the dialog closes, calls the view model's Closing method when the
 * DataContext is an ObjectBrowserDialogViewModel; it never cancels the close.
 */
using System.ComponentModel;
using System.Windows;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;

namespace Zentafen.IntrasisApp.ObjectBrowser.Components
{
    /// <summary>
    /// Interaction logic for ObjectBrowserDialog.xaml
    /// </summary>
    public partial class ObjectBrowserDialog : Window
    {
        public ObjectBrowserDialog()
        {
            InitializeComponent();
        }

        private void ObjectBrowserDialog_OnClosing(object sender, CancelEventArgs e)
        {
            if (DataContext is ObjectBrowserDialogViewModel vm)
            {
                vm.Closing();
            }
        }
    }
}
