using System.Windows.Controls;


namespace Zentafen.IntrasisApp.Wizards.ChildRelations.Components
{
    /// <summary>
    /// Interaction logic for Step2.xaml
    /// </summary>
    public partial class Step2 : UserControl
    {
        public Step2()
        {
            // Loads Step2.xaml, which declares no content, so this step shows nothing.
            InitializeComponent();
        }
    }
}
