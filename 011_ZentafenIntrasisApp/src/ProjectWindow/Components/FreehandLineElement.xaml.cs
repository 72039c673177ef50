using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for FreehandLineElement.xaml
/// </summary>
public partial class FreehandLineElement : UserControl
{
	/// <summary>
	/// Loads the XAML layout, which holds only an empty grid.
	/// </summary>
	public FreehandLineElement()
	{
		InitializeComponent();
	}
}
