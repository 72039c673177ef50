using System.Windows;
using System.Windows.Controls;
using Zentafen.UIComponents;

namespace Zentafen.DBConverter.Components
{
    /// <summary>
    /// Interaction logic for Step1.xaml
    /// </summary>
    public partial class Step1 : UserControl
    {
        public Step1()
        {
            // InitializeComponent builds the Step1 page from its XAML.
            InitializeComponent();
        }
    }
}
