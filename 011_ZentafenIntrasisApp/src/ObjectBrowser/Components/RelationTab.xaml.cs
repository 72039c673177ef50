/*
 * Code-behind for the relation tab that keeps the secondary grid's first two columns as wide as
 * the primary grid's, and reports a button's focus loss to its view model.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;

namespace Zentafen.IntrasisApp.ObjectBrowser.Components
{
    /// <summary>
    /// Interaction logic for RelationTab.xaml
    /// </summary>
    public partial class RelationTab : UserControl
    {
        public RelationTab()
        {
            InitializeComponent();
        }

        private void DataGrid_LayoutUpdated(object sender, EventArgs e)
        {
            // Runs on every layout pass, so the widths follow the primary grid's measured widths
            // after any resize.
            _secondaryDataGrid.Columns[0].Width = _primaryDataGrid.Columns[0].ActualWidth;
            _secondaryDataGrid.Columns[1].Width = _primaryDataGrid.Columns[1].ActualWidth;
        }

        private void Button_LostFocus(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button?.DataContext is IFocusButton vm) vm.SignalFocusChanged(button);
        }
    }
}
