/*
 * Stops this WPF dialog from closing while its view model's rich-text box fails modification
 * validation.
 */
using System.Windows;

namespace Zentafen.UIComponents.Dialogs
{
    public partial class TextEditDialog : Window
    {
        public TextEditDialog()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If DataContext is not a TextEditDialogViewModel, no check runs and closing proceeds.
            if (DataContext is TextEditDialogViewModel viewModel &&
                !viewModel.RTFBoxViewModel.ValidateModifications(true, true))
            {
                // Setting Cancel keeps the window open.
                e.Cancel = true;
            }
        }
    }
}
