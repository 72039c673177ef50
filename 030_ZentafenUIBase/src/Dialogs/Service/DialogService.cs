using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;

using Application = System.Windows.Application;
using FolderBrowserDialog = Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse.FolderBrowserDialog;
using Forms = System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;

namespace Zentafen.UIBase.Dialogs.Service;

/// <summary>
/// Shows windows, message boxes and the framework file and folder dialogs for view models. The
/// owner window of a dialog is the window whose DataContext is the owner view model (registered
/// windows first, then the application's windows), else the active window.
/// </summary>
public class DialogService : Zentafen.SystemUtils.IMessageService
{
	private readonly List<Window> _views = new();

	public static DialogService Instance { get; } = new();

	/// <summary>
	/// Makes a window known as a possible owner until it closes.
	/// </summary>
	public void Register(Window view)
	{
		if (_views.Contains(view))
			return;
		_views.Add(view);
		view.Closed += (_, _) => _views.Remove(view);
	}

	public MessageBoxResult ShowMessageBox(BaseViewModel owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
	{
		var window = FindOwnerWindow(owner);
		return window != null
			? MessageBox.Show(window, messageBoxText, caption, button, icon)
			: MessageBox.Show(messageBoxText, caption, button, icon);
	}

	/// <summary>
	/// A message with one button of the given text (the framework box names its buttons itself);
	/// OK when the button is clicked. The icon is not shown.
	/// </summary>
	public MessageBoxResult ShowMessageBox(BaseViewModel owner, string messageBoxText, string caption, string buttonText, MessageBoxImage icon)
	{
		var window = new Window { Title = caption, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = FindOwnerWindow(owner) };
		var button = new System.Windows.Controls.Button { Content = buttonText, IsDefault = true, IsCancel = true, MinWidth = 75, Margin = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Right };
		button.Click += (_, _) => window.DialogResult = true;
		var panel = new System.Windows.Controls.StackPanel();
		panel.Children.Add(new System.Windows.Controls.TextBlock { Text = messageBoxText, TextWrapping = TextWrapping.Wrap, MaxWidth = 400, Margin = new Thickness(10) });
		panel.Children.Add(button);
		window.Content = panel;
		return window.ShowDialog() == true ? MessageBoxResult.OK : MessageBoxResult.None;
	}

	public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
	{
		return ShowMessageBox(null, messageBoxText, caption, button, icon);
	}

	public void ShowMessage(string message, string title)
	{
		ShowMessageBox(null, message, title, MessageBoxButton.OK, MessageBoxImage.Information);
	}

	/// <summary>
	/// Shows a modal window over the owner's window; it closes when the view model sets
	/// DialogResult, which ShowDialog then returns.
	/// </summary>
	public bool? ShowDialog<TWindow>(BaseViewModel owner, BaseDialogViewModel viewModel) where TWindow : Window, new()
	{
		var window = CreateWindow<TWindow>(owner, viewModel);
		void OnResult(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(BaseDialogViewModel.DialogResult) && viewModel.DialogResult != null && window.IsVisible)
				window.DialogResult = viewModel.DialogResult;
		}
		viewModel.PropertyChanged += OnResult;
		if (owner != null)
			owner.OwnsModalWindow = true;
		try
		{
			return window.ShowDialog();
		}
		finally
		{
			viewModel.PropertyChanged -= OnResult;
			if (owner != null)
				owner.OwnsModalWindow = false;
		}
	}

	/// <summary>
	/// Shows a modeless window; a dialog view model closes it by setting DialogResult.
	/// </summary>
	public void Show<TWindow>(BaseViewModel owner = null, BaseViewModel vm = null) where TWindow : Window, new()
	{
		var window = CreateWindow<TWindow>(owner, vm);
		if (vm is BaseDialogViewModel dialogViewModel)
		{
			void OnResult(object sender, PropertyChangedEventArgs e)
			{
				if (e.PropertyName == nameof(BaseDialogViewModel.DialogResult) && dialogViewModel.DialogResult != null)
					window.Close();
			}
			dialogViewModel.PropertyChanged += OnResult;
			window.Closed += (_, _) => dialogViewModel.PropertyChanged -= OnResult;
		}
		window.Show();
	}

	public bool? ShowOpenFileDialog(BaseViewModel owner, OpenFileDialogViewModel viewModel)
	{
		var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = viewModel.Multiselect || viewModel.DialogViewType.HasFlag(DialogViewType.Multiselect) };
		return ShowFileDialog(owner, viewModel, dialog);
	}

	public bool? ShowSaveFileDialog(BaseViewModel owner, SaveFileDialogViewModel viewModel)
	{
		return ShowFileDialog(owner, viewModel, new Microsoft.Win32.SaveFileDialog());
	}

	public bool? ShowFolderBrowserDialog(BaseViewModel owner, FolderBrowserDialogViewModel viewModel)
	{
		using var dialog = new FolderBrowserDialog(viewModel);
		return dialog.ShowDialog(new Win32Window(FindOwnerWindow(owner)));
	}

	private bool? ShowFileDialog(BaseViewModel owner, FileDialogViewModel viewModel, Microsoft.Win32.FileDialog dialog)
	{
		dialog.AddExtension = viewModel.AddExtension;
		dialog.CheckFileExists = viewModel.CheckFileExists;
		dialog.CheckPathExists = viewModel.CheckPathExists;
		dialog.DefaultExt = viewModel.DefaultExt;
		dialog.FileName = viewModel.FileName;
		dialog.Filter = viewModel.Filter;
		dialog.InitialDirectory = viewModel.InitialDirectory;
		dialog.Title = viewModel.Title;
		var window = FindOwnerWindow(owner);
		var result = window != null ? dialog.ShowDialog(window) : dialog.ShowDialog();
		if (result == true)
		{
			viewModel.FileName = dialog.FileName;
			viewModel.FileNames = dialog.FileNames;
		}
		return result;
	}

	private TWindow CreateWindow<TWindow>(BaseViewModel owner, BaseViewModel viewModel) where TWindow : Window, new()
	{
		var window = new TWindow { DataContext = viewModel };
		var ownerWindow = FindOwnerWindow(owner);
		if (ownerWindow != null && ownerWindow != window)
			window.Owner = ownerWindow;
		return window;
	}

	private Window FindOwnerWindow(BaseViewModel owner)
	{
		var windows = _views.Concat(Application.Current?.Windows.OfType<Window>() ?? []).Where(w => w.IsLoaded).ToList();
		return (owner != null ? windows.FirstOrDefault(w => w.DataContext == owner) : null)
			?? windows.FirstOrDefault(w => w.IsActive)
			?? (Application.Current?.MainWindow is { IsLoaded: true } main ? main : null);
	}

	// Hands a WPF window to the Windows Forms folder dialog as its owner.
	private sealed class Win32Window : Forms.IWin32Window
	{
		public Win32Window(Window window)
		{
			Handle = window != null ? new WindowInteropHelper(window).Handle : IntPtr.Zero;
		}

		public IntPtr Handle { get; }
	}
}
