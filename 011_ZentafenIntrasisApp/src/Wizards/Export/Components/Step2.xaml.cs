using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Export.Components
{
    /// <summary>
    /// Interaction logic for Step2.xaml
    /// </summary>
    public partial class Step2 : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup defined in Step2.xaml; without it the panel shows
        /// nothing.
        /// </summary>
        public Step2()
        {
            InitializeComponent();
        }
    }
}
