using System.Windows.Controls;


namespace Zentafen.IntrasisApp.Wizards.ChildRelations.Components
{
    /// <summary>
    /// Interaction logic for Step4.xaml
    /// </summary>
    public partial class Step4 : UserControl
    {
        public Step4()
        {
            // Loads Step4.xaml, which declares no content, so this step shows nothing.
            InitializeComponent();
        }
    }
}
