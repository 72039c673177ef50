/*
 * WPF window whose constructor just loads its XAML-defined layout and controls.
 */
using System.Windows;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    public partial class UniqueValuesDialog : Window
    {
        public UniqueValuesDialog()
        {
            InitializeComponent();
        }
    }
}
