/*
 * Polygon style user control; its constructor only builds the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Zentafen.UIComponents.Components.Styles
{
    public partial class SimplePolygonStyleControl : UserControl
    {
        public SimplePolygonStyleControl()
        {
            InitializeComponent();
        }
    }
}
