/*
 * Code-behind for the north arrow; each Loaded runs the shared child-resize utility and, when
 * DataContext is a NorthArrowViewModel, hands this control to it.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.ProjectWindow.Components.Utilities;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for NorthArrow.xaml
/// </summary>
public partial class NorthArrow : UserControl
{
	public NorthArrow()
	{
		InitializeComponent();

		Loaded += NorthArrow_Loaded;
	}

	private void NorthArrow_Loaded(object sender, RoutedEventArgs e)
	{
		ResizeChildControlsUtilities<NorthArrow>.UpdateInnerContent(sender);
		(DataContext as NorthArrowViewModel)?.SetControl(this);
	}
}
