/*
 * Code-behind for a WPF user control whose constructor only builds the layout declared in its
 * XAML.
 */
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    /// <summary>
    /// Thumbnail.xaml の相互作用ロジック
    /// </summary>
    public partial class Thumbnail : UserControl
    {
        public Thumbnail()
        {
            // Without this call, none of the control's XAML-declared elements would be created.
            InitializeComponent();
        }
    }
}
