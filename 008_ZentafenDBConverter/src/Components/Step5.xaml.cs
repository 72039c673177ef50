using System.Windows;
using System.Windows.Controls;
using Zentafen.UIComponents;

namespace Zentafen.DBConverter.Components
{
    /// <summary>
    /// Interaction logic for Step5.xaml
    /// </summary>
    public partial class Step5 : UserControl
    {
        public Step5()
        {
            // InitializeComponent builds the Step5 page from its XAML.
            InitializeComponent();
        }
    }
}
