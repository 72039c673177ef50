/*
 * Collects a square's side length as text plus an auto-generate-ID flag. OK is enabled only while
 * the text parses to a positive number, and it only sets DialogResult to true. The caller reads
 * SideLength and AutoGenerateId afterwards.
 */
using System.Windows.Input;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

public class CreateSquareViewModel : BaseDialogViewModel
{
    private string _sideLength;
    private bool _autoGenerateId;

    public CreateSquareViewModel()
    {
        // Automatic ID generation is on by default.
        _autoGenerateId = true;
        // OK requires a parsed length above zero, so "0", "-3", or empty or unparsable text keeps
        // it disabled.
        OkCommand = new RelayCommand(OkAction, p => SideLength > 0);
    }

    public static string SideLengthProperty => "SideLength";
    public static string AutoGenerateIdProperty => "AutoGenerateId";

    public ICommand OkCommand { get; private set; }

    public bool AutoGenerateId
    {
        get => _autoGenerateId;
        set
        {
            _autoGenerateId = value;
            OnPropertyChanged(AutoGenerateIdProperty);
        }
    }

    public string SideLengthString
    {
        get => _sideLength;
        set
        {
            _sideLength = value;
            // Unparsable text resets SideLength to zero, which keeps OK disabled.
            // Parsing follows the current culture.
            SideLength = double.TryParse(value, out var val) ? val : 0;
            // The notification names SideLength, the parsed value, not SideLengthString.
            OnPropertyChanged(SideLengthProperty);
        }
    }

    /// <summary>
    ///     Length per side in meter
    /// </summary>
    public double SideLength { get; private set; }

    private void OkAction(object obj)
    {
        DialogResult = true;
    }
}
