/*
 * Code-behind for a user control that only loads its XAML and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.UIComponents;

namespace Zentafen.DBConverter.Components
{
    /// <summary>
    /// Interaction logic for Step2.xaml
    /// </summary>
    public partial class Step2 : UserControl
    {
        public Step2()
        {
            // Builds the control from its XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
