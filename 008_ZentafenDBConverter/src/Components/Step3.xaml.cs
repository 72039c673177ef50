using System.Windows;
using System.Windows.Controls;
using Zentafen.UIComponents;

namespace Zentafen.DBConverter.Components
{
    /// <summary>
    /// Interaction logic for Step3.xaml
    /// </summary>
    public partial class Step3 : UserControl
    {
        public Step3()
        {
            // InitializeComponent builds the Step3 page from its XAML, which holds only an empty
            // Grid.
            InitializeComponent();
        }
    }
}
