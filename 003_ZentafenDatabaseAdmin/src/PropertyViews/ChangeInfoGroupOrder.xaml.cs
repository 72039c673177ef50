/*
 * Code-behind for a user control; its constructor only loads the content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.DatabaseAdmin.PropertyViews
{
    public partial class ChangeInfoGroupOrder : System.Windows.Controls.UserControl
    {
        public ChangeInfoGroupOrder()
        {
            InitializeComponent();
        }
    }
}
