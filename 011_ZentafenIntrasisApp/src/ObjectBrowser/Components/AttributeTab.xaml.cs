/*
 * Code-behind for a tab with two attribute grids. On load it passes both grids to its view model's
 * Init. It keeps selection exclusive: moving the current cell in one grid clears any selection in
 * the other.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;

namespace Zentafen.IntrasisApp.ObjectBrowser.Components
{
    /// <summary>
    /// Interaction logic for AttributeTab.xaml
    /// </summary>
    public partial class AttributeTab : UserControl
    {
        public AttributeTab()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is AttributeTabViewModel vm)
            {
                vm.Init(_classAttribGrid, _subClassAttribGrid);
            }
        }

        private void _classAttribGrid_CurrentCellChanged(object sender, System.EventArgs e)
        {
            // Setting SelectedIndex to -1 deselects the other grid, so only one grid shows a
            // selection at a time.
            if(_subClassAttribGrid.SelectedCells.Any()) _subClassAttribGrid.SelectedIndex = -1;
        }

        private void _subClassAttribGrid_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if (_classAttribGrid.SelectedCells.Any()) _classAttribGrid.SelectedIndex = -1;
        }
    }
}
