/*
 * Point style user control whose entire layout comes from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Components.Styles
{
    public partial class SimplePointStyleControl : UserControl
    {
        public SimplePointStyleControl()
        {
            InitializeComponent();
        }
    }
}
