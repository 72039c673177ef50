using System.Windows;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for DrawElementProperties.xaml
/// </summary>
public partial class DrawElementProperties : Window
{
	/// <summary>
	/// Creates the properties window from its XAML, which holds a transparency check box and a text
	/// box.
	/// </summary>
	public DrawElementProperties()
	{
		InitializeComponent();
	}
}
