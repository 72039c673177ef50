using Zentafen.UIBase;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for FindDialog.xaml
    /// </summary>
    public partial class FindDialog : Window
    {
        public delegate void FocusOnSearchComboBoxDelegate();

        public FindDialog()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus on search field
            ThreadPool.QueueUserWorkItem(prm =>
            {
                Dispatcher.Invoke(new FocusOnSearchComboBoxDelegate(FocusOnSearchComboBox));
            });
        }

        private void FocusOnSearchComboBox()
        {
            // Throws if the ComboBox template has no TextBox, for example when it is not editable.
            VisualSearch.FindFirstChildOfType<TextBox>(SearchComboBox).Focus();
        }

        /// <summary>
        /// A DataGrid's SelectedItems cannot be bound: the view model's list follows it here.
        /// </summary>
        private void ResultGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is FindDialogViewModel vm)
                vm.SelectedDataGridItems = new(ResultGrid.SelectedItems.Cast<FindDialogViewModel.ResultRow>());
        }
    }
}
