using System.Windows;

namespace Zentafen.LibSymbol.Dialogs
{
    /// <summary>
    /// Interaction logic for ColorPickerDialog2.xaml
    /// </summary>
    public partial class ColorPickerDialog2 : Window
    {
        /// <summary>
        /// Partial class; the XAML file supplies the window's layout and x:Class binding.
        /// </summary>
        public ColorPickerDialog2()
        {
            // Required so the XAML-declared layout is loaded before the window is shown.
            InitializeComponent();
        }
    }
}
