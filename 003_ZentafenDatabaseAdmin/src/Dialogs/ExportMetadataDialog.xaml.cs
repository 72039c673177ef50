namespace Zentafen.DatabaseAdmin.Dialogs;

/// <summary>
/// Interaction logic for ExportMetadataDialog.xaml
/// </summary>
public partial class ExportMetadataDialog
{
    public ExportMetadataDialog()
    {
        // The base class is taken from the XAML root element.
        InitializeComponent();
    }
}
