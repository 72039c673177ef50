using System.ComponentModel;
using System.Windows;
using Zentafen.DatabaseAdmin.ViewModels;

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

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (DataContext is MainWindowViewModel vm && !vm.ConfirmExitApplication())
			{
				e.Cancel = true;
			}
		}
	}
}
