/*
 * Code-behind for a user control whose constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.DatabaseAdmin.PropertyViews
{
    public partial class Colour : System.Windows.Controls.UserControl
    {
        public Colour()
        {
            InitializeComponent();

        }
    }
}
