using System.ComponentModel;
using System.Windows;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.Summation;

public partial class SummationWizard : Window
{
    public SummationWizard()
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
