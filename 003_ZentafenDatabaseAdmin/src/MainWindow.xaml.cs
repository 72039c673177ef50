using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.DatabaseAdmin.ViewModels;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin
{
	/// <summary>
	/// The main window: the meta tree, the settings list of the selected node and the property
	/// area. App sets its MainWindowViewModel.
	/// </summary>
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			InitializeComponent();
		}

		// The tree's menu commands act on the selected node, so a right click selects its node
		// before the menu opens.
		private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			var item = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as DependencyObject);
			if (item == null)
				return;
			item.IsSelected = true;
			item.Focus();
			e.Handled = true;
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (DataContext is MainWindowViewModel vm && !vm.ConfirmExitApplication())
			{
				e.Cancel = true;
			}
		}
	}
}
