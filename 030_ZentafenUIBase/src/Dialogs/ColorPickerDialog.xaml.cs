/*
 * Window for the colour picker; it only loads its XAML layout.
 */
using System.Windows;

namespace Zentafen.UIBase.Dialogs;

public partial class ColorPickerDialog : Window
{
	public ColorPickerDialog()
	{
		InitializeComponent();
	}
}
