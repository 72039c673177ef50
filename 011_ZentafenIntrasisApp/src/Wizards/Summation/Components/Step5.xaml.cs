using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Summation.Components
{
    /// <summary>
    /// Interaction logic for Step5.xaml
    /// </summary>
    public partial class Step5 : UserControl
    {
        public Step5()
        {
            // Builds the page from its XAML; named controls are null before this.
            InitializeComponent();
        }
    }
}
