/*
 * Code-behind for a step of the export wizard; its constructor builds the control's visual tree
 * from the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Export.Components
{
    /// <summary>
    /// Interaction logic for Step3.xaml
    /// </summary>
    public partial class Step3 : UserControl
    {
        public Step3()
        {
            InitializeComponent();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
