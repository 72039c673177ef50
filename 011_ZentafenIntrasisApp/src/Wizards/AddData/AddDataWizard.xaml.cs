/*
 * Window that asks its wizard view model before closing, and stays open if the exit is declined.
 */
using System.ComponentModel;
using System.Windows;

using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.AddData;

public partial class AddDataWizard : Window
{
    public AddDataWizard()
    {
        InitializeComponent();
    }

    private void Wizard_Closing(object sender, CancelEventArgs e)
    {
        // Without a DataContext, the window closes unchecked.
        if (DataContext != null && !((WizardBaseViewModel)DataContext).ConfirmExitWizardAndCleanUp())
            e.Cancel = true;
    }
}
