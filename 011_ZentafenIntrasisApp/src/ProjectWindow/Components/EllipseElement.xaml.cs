using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for EllipseElement.xaml
/// </summary>
public partial class EllipseElement : UserControl
{
	/// <summary>
	/// Loads the XAML layout, which holds only an empty grid.
	/// </summary>
	public EllipseElement()
	{
		InitializeComponent();
	}
}
