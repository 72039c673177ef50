using System.Windows;
using System.Windows.Controls;
using Zentafen.UIComponents;

namespace Zentafen.DBConverter.Components
{
    /// <summary>
    /// Interaction logic for Step4.xaml
    /// </summary>
    public partial class Step4 : UserControl
    {
        public Step4()
        {
            // InitializeComponent builds the Step4 page from its XAML.
            InitializeComponent();
        }
    }
}
