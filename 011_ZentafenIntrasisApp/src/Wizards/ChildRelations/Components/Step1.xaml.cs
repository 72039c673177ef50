/*
 * WPF user control code-behind whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.ChildRelations.Components
{
    /// <summary>
    /// Interaction logic for Step1.xaml
    /// </summary>
    public partial class Step1 : UserControl
    {
        public Step1()
        {
            // Without this call the control shows none of its XAML-declared elements.
            InitializeComponent();
        }
    }
}
