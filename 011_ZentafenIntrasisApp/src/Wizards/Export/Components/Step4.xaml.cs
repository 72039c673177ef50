using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Export.Components
{
    /// <summary>
    /// Interaction logic for Step4.xaml
    /// </summary>
    public partial class Step4 : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup defined in Step4.xaml; without it the panel shows
        /// nothing.
        /// </summary>
        public Step4()
        {
            InitializeComponent();
        }
    }
}
