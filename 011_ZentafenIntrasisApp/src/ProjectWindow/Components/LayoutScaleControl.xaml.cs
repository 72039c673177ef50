/*
 * Code-behind for the layout scale element. On Loaded it requires a LayoutScaleViewModel
 * DataContext, throwing otherwise, subscribes to the inner ScaleControl's size changes and runs
 * the shared child-resize utility.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.ProjectWindow.Components.Utilities;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for LayoutScale.xaml
/// </summary>
public partial class LayoutScale : UserControl
{
	private LayoutScaleViewModel _vm;

	public LayoutScale()
	{
		InitializeComponent();

		Loaded += LayoutGISViewScale_Loaded;
	}

	private void LayoutGISViewScale_Loaded(object sender, RoutedEventArgs e)
	{
		_vm = DataContext as LayoutScaleViewModel;

		if (_vm is null)
		{
			throw new ApplicationException("Failed to cast DataContext to LayoutScaleViewModel!");
		}

		ScaleControl.SizeChanged += ScaleControl_SizeChanged;
		ResizeChildControlsUtilities<LayoutScale>.UpdateInnerContent(sender);
	}

	private void ScaleControl_SizeChanged(object sender, SizeChangedEventArgs e)
	{
		// Size changes are ignored while a thumb drag is in progress.
		if (!_vm.ThumbIsNotMoving)
		{
			return;
		}

		_vm.ChildControlActualHeight = ScaleControl.ActualHeight;
		// Width includes the left resize margin, so an actual width of 120 with a margin of 8
		// gives 128.
		_vm.ChildControlActualWidth = ScaleControl.ActualWidth + _vm.MarginToResizeChildControls.Left;
	}
}
