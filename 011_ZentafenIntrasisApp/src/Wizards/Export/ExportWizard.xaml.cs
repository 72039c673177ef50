/*
 * Window code-behind that lets the bound wizard view model veto closing the export wizard.
 */
using System.Windows;
using System.ComponentModel;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.Export;

public partial class ExportWizard : Window
{
    public ExportWizard()
    {
        InitializeComponent();
    }

    private void Wizard_Closing(object sender, CancelEventArgs e)
    {
        if (DataContext != null)
        {
            // A false return cancels the close; with no DataContext the window closes without any
            // check.
            if (!((WizardBaseViewModel)DataContext).ConfirmExitWizardAndCleanUp())
            {
                e.Cancel = true;
                return;
            }
        }
    }
}
