using System.Windows.Controls;


namespace Zentafen.IntrasisApp.Wizards.ChildRelations.Components
{
    /// <summary>
    /// Interaction logic for Step3.xaml
    /// </summary>
    public partial class Step3 : UserControl
    {
        public Step3()
        {
            // Loads Step3.xaml, which declares no content, so this step shows nothing.
            InitializeComponent();
        }
    }
}
