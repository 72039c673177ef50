using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// The object a geo object moves to, from MoveGeoObjectToObjectViewModel.
/// </summary>
public partial class MoveGeoObjectToObjectDialog : Window
{
    public MoveGeoObjectToObjectDialog() => InitializeComponent();
}
