/*
 * Code-behind for a user control that, given an AlternativesViewModel as data context, shows three
 * grid columns when its FromClass flag is set and collapses them otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.DatabaseAdmin.ViewModels;

namespace Zentafen.DatabaseAdmin.PropertyViews
{
    public partial class Alternatives : UserControl
    {
        public Alternatives()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext != null && DataContext is AlternativesViewModel)
            {
                AlternativesViewModel vm = (AlternativesViewModel)DataContext;
                // FromClass is read only when this handler runs, and any other data context leaves
                // the three columns as they were.
                _visibleColumn.Visibility = vm.FromClass ? Visibility.Visible : Visibility.Collapsed;
                _restrictionAttributeColumn.Visibility = vm.FromClass ? Visibility.Visible : Visibility.Collapsed;
                _restrictionValueColumn.Visibility = vm.FromClass ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
