using System.ComponentModel;
using System.Windows;
using Zentafen.UIBase.Components;

namespace Zentafen.DBConverter
{
    /// <summary>
    /// The wizard window; its data context is the MainWindowViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Wizard_Closing(object sender, CancelEventArgs e)
        {
            // Without a data context the window closes with no confirmation.
            if (DataContext != null && !((WizardBaseViewModel)DataContext).ConfirmExitWizardAndCleanUp())
                e.Cancel = true;
        }
    }
}
