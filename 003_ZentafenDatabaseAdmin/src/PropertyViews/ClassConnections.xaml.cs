using System.Windows;
using System.Windows.Controls;
using Zentafen.DatabaseAdmin.ViewModels;

namespace Zentafen.DatabaseAdmin.PropertyViews
{
    public partial class ClassConnections : System.Windows.Controls.UserControl
    {
        public ClassConnections()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each DataContext change; a DataContext that is no ClassConnectionsViewModel
        /// leaves the layout untouched.
        /// </summary>
        void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is ClassConnectionsViewModel)
            {
                ClassConnectionsViewModel vm = (ClassConnectionsViewModel)this.DataContext;
                _dataGridRelationColumn.Visibility = vm.IsForSpecificClass ? Visibility.Visible : Visibility.Collapsed;
                // Zero width hides the relation picker but not the add button; nothing widens it
                // again if a later view model is class-specific.
                if (!vm.IsForSpecificClass)
                {
                    _relationSelectionColumn.Width = new GridLength(0);
                }
            }
        }
    }
}
