/*
 * Hosts the child-relations wizard and lets its bound view model veto closing the window.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.UIComponents.Dialogs;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.ChildRelations
{
    /// <summary>
    /// Interaction logic for ChildRelationsWizard.xaml
    /// </summary>
    public partial class ChildRelationsWizard : Window
    {
        public ChildRelationsWizard()
        {
            InitializeComponent();            
        }

        private void Wizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A non-null DataContext must be a WizardBaseViewModel, or the cast throws; with none,
            // closing proceeds unconfirmed. A false result cancels the close.
            if (this.DataContext != null && !((WizardBaseViewModel)this.DataContext).ConfirmExitWizardAndCleanUp())
            {
                e.Cancel = true;
            }
        }
    }
}
