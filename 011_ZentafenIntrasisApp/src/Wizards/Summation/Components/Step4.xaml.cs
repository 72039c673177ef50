using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Summation.Components
{
    /// <summary>
    /// Interaction logic for Step4.xaml
    /// </summary>
    public partial class Step4 : UserControl
    {
        public Step4()
        {
            // Builds the page from its XAML; named controls are null before this.
            InitializeComponent();
        }
    }
}
