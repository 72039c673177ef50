namespace Zentafen.DatabaseAdmin.Dialogs;

/// <summary>
/// Interaction logic for ConnectGeoObjectType.xaml
/// </summary>
public partial class ConnectGeoObjectType
{
    public ConnectGeoObjectType()
    {
        // The base class is taken from the XAML root element.
        InitializeComponent();
    }
}
