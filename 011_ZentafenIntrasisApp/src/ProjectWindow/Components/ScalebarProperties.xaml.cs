/*
 * A WPF window whose only behavior is loading its layout from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    public partial class ScalebarProperties : Window
    {
        public ScalebarProperties()
        {
            // Builds the XAML-defined content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
