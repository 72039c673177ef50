/*
 * Code-behind for a legend panel that moves layers between an "available" grid and an "active"
 * grid through its view model. Double-clicking a row moves the selected layer to the other list,
 * but only when the view model's matching button-enabled flag is true and the grid has a selected
 * item. Selection changes in each grid are written into the view model's selected-layer
 * properties. Each grid has its own flag, so a selection change raised while that write is in
 * progress is ignored instead of re-entering the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for LayoutLegendPropertiesLayers.xaml
/// </summary>
public partial class LayoutLegendPropertiesLayers : UserControl
{
	#region Fields

	/// <summary>
	/// Holds the last non-null view model; a DataContext set to null or to another type keeps the
	/// previous one, and the handlers assume one was set before any input.
	/// </summary>
	private LayoutLegendPropertiesLayersViewModel _vm;

	/// <summary>
	/// True only while the active-layers handler is writing to the view model; a nested
	/// SelectionChanged from that grid during the write is marked handled and skipped.
	/// </summary>
	private bool _activeLayersInternalChange;

	private bool _availableLayersInternalChange;

	#endregion

	public LayoutLegendPropertiesLayers()
	{
		InitializeComponent();

		DataContextChanged += SetViewModel;
	}

	private void SetViewModel(object sender, DependencyPropertyChangedEventArgs e)
	{
		var vm = DataContext as LayoutLegendPropertiesLayersViewModel;

		if (vm is not null)
		{
			_vm = vm;
		}
	}


	private void DataGrid_AvailableLayers_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		if (!_vm.AddLayerToActiveLayersButtonIsEnabled)
		{
			return;
		}

		if (sender is not DataGrid dataGrid)
		{ 
			return;
		}

		if (dataGrid.SelectedItem == null)
		{
			return;
		}

		_vm.AddLayerToActiveLayers();
	}

	private void DataGrid_ActiveLayers_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		if (!_vm.AddLayerToAvailableLayersButtonIsEnabled)
		{
			return;
		}

		if (sender is not DataGrid dataGrid)
		{
			return;
		}

		if (dataGrid.SelectedItem == null)
		{
			return;
		}

		_vm.AddLayerToAvailableLayers();
		// Only this double-click handler marks the routed event handled, so it stops bubbling
		// after the layer has moved.
		e.Handled = true;
	}

	private void DataGrid_AvailableLayers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (_availableLayersInternalChange)
		{
			e.Handled = true;

			return;
		}

		_availableLayersInternalChange = true;

		// Only the first added item is used; a cleared selection has no added items and passes
		// null, and so does an item that isn't a LayerContainer.
		var selected = e.AddedItems.Count > 0 ? e.AddedItems[0] as LayerContainer : null;

		if (!ReferenceEquals(_vm.SelectedAvailableLayer, selected))
		{
			_vm.SelectedAvailableLayer = selected;
		}

		_availableLayersInternalChange = false;
	}

	private void DataGrid_ActiveLayers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (_activeLayersInternalChange)
		{
			e.Handled = true;

			return;
		}

		_activeLayersInternalChange = true;

		var selected = e.AddedItems.Count > 0 ? e.AddedItems[0] as LayerContainer : null;

		if (!ReferenceEquals(_vm.SelectedActiveLayer, selected))
		{
			_vm.SelectedActiveLayer = selected;
		}

		_activeLayersInternalChange = false;
	}
}
