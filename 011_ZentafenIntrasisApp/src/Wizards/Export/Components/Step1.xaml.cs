using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Export.Components
{
    /// <summary>
    /// Interaction logic for Step1.xaml
    /// </summary>
    public partial class Step1 : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup defined in Step1.xaml; without it the panel shows
        /// nothing.
        /// </summary>
        public Step1()
        {
            InitializeComponent();
        }
    }
}
