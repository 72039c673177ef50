/*
 * Polyline style user control with no code-behind logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Zentafen.UIComponents.Components.Styles
{
    public partial class SimplePolylineStyleControl : UserControl
    {
        public SimplePolylineStyleControl()
        {
            // Named XAML elements are unset until this call returns.
            InitializeComponent();
        }
    }
}
