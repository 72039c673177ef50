/*
 * Code-behind for a user control that fits its layout to a ClassConnectionsViewModel: when the
 * view model is class-specific, a data-grid relation column is shown and a selection grid column
 * keeps its designed width; otherwise that data-grid column collapses and the grid column shrinks
 * to zero.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.DatabaseAdmin.ViewModels;

namespace Zentafen.DatabaseAdmin.PropertyViews
{
    public partial class ClassConnections : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Width of the selection column as set in XAML, kept so it can be restored after being
        /// zeroed.
        /// </summary>
        private GridLength _relationSelectionColumnWidth;

        public ClassConnections()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the column; capturing after a zeroing
            // would store zero instead.
            _relationSelectionColumnWidth = _relationSelectionColumn.Width;
        }

        void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is ClassConnectionsViewModel)
            {
                ClassConnectionsViewModel vm = (ClassConnectionsViewModel)this.DataContext;
                _dataGridRelationColumn.Visibility = vm.IsForSpecificClass ? Visibility.Visible : Visibility.Collapsed;
                // Zero width hides the relation picker but not the add button; a later
                // class-specific view model restores the original width.
                if (!vm.IsForSpecificClass)
                {
                    _relationSelectionColumn.Width = new GridLength(0);
                }
                else
                {
                    _relationSelectionColumn.Width = _relationSelectionColumnWidth;
                }
            }
        }
    }
}
