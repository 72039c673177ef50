/*
 * Lazily creates a single map control and adds it to the holder's dock panel the first time the
 * holder loads. The control is then exposed to the assembly through MapControl.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.Map.Map;
using Zentafen.SystemUtils;

namespace Zentafen.IntrasisApp.EditView.Components
{
    /// <summary>
    /// Interaction logic for EditViewMapHolder.xaml
    /// </summary>
    public partial class EditViewMapHolder : UserControl
    {
        internal WpfMapControl MapControl { get; private set; }

        public EditViewMapHolder()
        {
            InitializeComponent();
        }

        private void EditViewMapHolder_OnLoaded(object sender, RoutedEventArgs e)
        {
            Kernel32.DebugLog("EditViewMapHolder.OnLoaded()");
            // Loaded can fire more than once. This guard keeps a second map control from being
            // added.
            if (MapControl is not null)
            {
                return;
            }

            WpfMapControl mapControl = new();
            MapHolderDockPanel.Children.Add(mapControl);

            MapControl = mapControl;
        }
    }
}
