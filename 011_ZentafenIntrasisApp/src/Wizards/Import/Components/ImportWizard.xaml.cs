/*
 * Window whose close is cancelled when its wizard view model declines the exit.
 */
using System.Windows;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.Import.Components
{
    public partial class ImportWizard : Window
    {
        public ImportWizard()
        {
            InitializeComponent();
        }

        private void Wizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A null DataContext lets the window close without asking; a non-null one must be a
            // WizardBaseViewModel or the cast throws.
            if (this.DataContext != null && !((WizardBaseViewModel)this.DataContext).ConfirmExitWizardAndCleanUp())
            {
                e.Cancel = true;
            }
        }
    }
}
