/*
 * Code-behind for a property view that derives from Grid rather than UserControl, so it lays out
 * its children directly; its constructor loads the XAML layout through InitializeComponent.
 */
using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using Zentafen.UIBase;
using Zentafen.DatabaseAdmin.ViewModels;
using Zentafen.Common;
using Zentafen.DbModel;

namespace Zentafen.DatabaseAdmin.PropertyViews;

/// <summary>
/// Interaction logic for PropertyGrid.xaml
/// </summary>
public partial class PropertyGrid : Grid
{
	public PropertyGrid()
	{
		InitializeComponent();
	}

    private void dataGridCurrentCellChanged(object sender, EventArgs e)
    {
    }

    private void dataGridPreparingCellForEdit(object? sender, DataGridPreparingCellForEditEventArgs e)
    {
    }

    private void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
    }

    private void DataGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
    }


}
