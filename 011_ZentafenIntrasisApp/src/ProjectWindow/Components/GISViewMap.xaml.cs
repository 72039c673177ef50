/*
 * Initializes the embedded map control the first time the GIS map view loads, while the map engine
 * is enabled. The map is keyed with the id of an existing GIS view content when the control
 * manager has one, so the control is tied to that content. The ready control is then passed to the
 * view model.
 */
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for GISViewMap.xaml
/// </summary>
public partial class GISViewMap : UserControl
{
	public GISViewMap()
	{
		InitializeComponent();
	}

	private void UserControl_Loaded(object? sender, RoutedEventArgs e)
	{
		// When the map engine is off, the map is never initialized and the view model never gets a
		// control.
		if (!MapEngine.UseMap) return;
		
		Kernel32.DebugLog($"GISViewMap.UserControl_Loaded() WpfMapControl.Id: {_map.Id}, InitializationDone: {_map.InitializationDone}");

		if (DataContext is GISViewMapViewModel viewModel)
		{
			// Loaded can fire more than once, so later loads skip initialization and do not hand
			// the control over again.
			if (!_map.InitializationDone)
			{
				// Map Cursors
				var cursorPan = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/pan.cur");
				var cursorIdentify = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/IdentifyCursor_32bit.cur");
				var cursorZoomIn = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomIn.cur");
				var cursorZoomOut = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomOut.cur");


				// Runs one pass of CefSharp's message loop before the map is initialized, and logs
				// whether CEF is initialized.
				CefSharp.Cef.DoMessageLoopWork();
				Kernel32.DebugLog("Cef.IsInitialized: {0}", CefSharp.Cef.IsInitialized);

				GISViewControlManager? gvm = MapControlManager.GetExistingGISViewManager(viewModel.GisViewContent);

				// A new Guid is used when no manager or content exists, so that map gets a key not
				// shared with any content.
				_map.Initialize(gvm?.GisViewContent?.Id ?? Guid.NewGuid(), cursorPan, cursorIdentify, cursorZoomIn, cursorZoomOut);
				Kernel32.DebugLog($"GISViewMap() Map.Initialize() Key: {_map.Map.Key}");
				viewModel.SetMapControl(_map);
			}
		}

	}
}
