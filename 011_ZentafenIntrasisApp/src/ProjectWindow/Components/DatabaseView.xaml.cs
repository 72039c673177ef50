/*
 * Sets up the map control embedded in the database view once the control has loaded, and hands it
 * to the view model. The DataContext must already be a DatabaseViewViewModel by then. Any failure
 * is only logged, and the progress dialog is closed either way.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

using Zentafen.SystemUtils;

using Zentafen.UIComponents.Dialogs;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

public partial class DatabaseView : UserControl
{
	/// <summary>
	/// Static, so it is created once per process and every DatabaseView instance initializes its
	/// map with the same id.
	/// </summary>
	private static readonly Guid _dbViewId = Guid.NewGuid();

	public DatabaseView()
	{
		InitializeComponent();
	}


	private void UserControl_Loaded(object sender, RoutedEventArgs e)
	{
		try
		{
			// Throwing here sends control to the catch, so a wrong DataContext is logged and the
			// progress dialog still closes.
			if (DataContext is not DatabaseViewViewModel dbViewViewModel)
			{
				throw new ApplicationException("Failed to cast DataContext to DatabaseViewViewModel!");
			}

			// Map Cursors
			var cursorPan = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/pan.cur");
			var cursorIdentify = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/IdentifyCursor_32bit.cur");
			var cursorZoomIn = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomIn.cur");
			var cursorZoomOut = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomOut.cur");

			_map.Initialize(_dbViewId, cursorPan, cursorIdentify, cursorZoomIn, cursorZoomOut);
			Kernel32.DebugLog($"DatabaseView() Map.Initialize() Key: {_map.Map.Key}");

			// The map is initialized first, so the view model receives a control that already has
			// its key.
			dbViewViewModel.SetMapControl(_map);
		}
		catch (Exception ex)
		{
			Kernel32.DebugLog(ex.ToString());
		}
		finally
		{
			ProgressDialogManager.CloseProgress();
		}
	}
}
