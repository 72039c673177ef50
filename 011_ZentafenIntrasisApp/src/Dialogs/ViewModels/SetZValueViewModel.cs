/*
 * Backs a dialog that asks for a Z value. The value is held as text, and ZValue gives a parsed
 * double view over that text. The text "-999" serves as the no-value marker: the parameterless
 * constructor starts with it and IsZValueNaN checks for it. The OK and Cancel commands only set
 * DialogResult, so ZValueString, ZValue and the two checkbox flags are read from the view model
 * afterwards.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels;
using System.Globalization;
using System.Windows.Input;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using NetTopologySuite.Geometries;

public class SetZValueViewModel : BaseDialogViewModel
{
    public SetZValueViewModel()
    {
        // Starts at the no-value marker, so IsZValueNaN is true until a value is written.
        ZValueString = "-999";

        this.OkCommand = new RelayCommand(this.OkAction);
        this.CancelCommand = new RelayCommand(this.CancelAction);
    }

    public SetZValueViewModel(Coordinate coordinate)
    {
        // Written through ZValueString with the current culture, the one the getter and the
        // dialog's text box use.
        this.ZValue = coordinate.Z;

        this.OkCommand = new RelayCommand(this.OkAction);
        this.CancelCommand = new RelayCommand(this.CancelAction);
    }

    /// <summary>
    /// These names are passed to OnPropertyChanged by the matching setters, so each must stay equal
    /// to the name of its property.
    /// </summary>
    public static string ZValueStringProperty
    {
        get { return $"ZValueString"; }
    }

    public static string UseForAllVerticesProperty
    {
        get { return $"UseForAllVertices"; }
    }

    public static string NoValueProperty
    {
        get { return $"NoValue"; }
    }

    public static string UseForEntireSessionProperty
    {
        get { return $"UseForEntireSession"; }
    }

    public ICommand OkCommand { get; }

    public ICommand CancelCommand { get; }

    private string _zValue;

    public string ZValueString
    {
        get { return this._zValue; }
        set
        {
            this._zValue = value;
            OnPropertyChanged(ZValueStringProperty);
        }
    }

    public double ZValue
    {
        // Parses and writes text in the current culture, as the dialog shows it; input that does
        // not parse throws here rather than returning a default.
        get { return double.Parse(this.ZValueString); }
        set { this.ZValueString = value.ToString(CultureInfo.CurrentCulture); }
    }

    public bool IsZValueNaN
    {
        // Compares the raw text, not the parsed number. Only "-999" and "-999.0" count, so
        // "-999.00" or "-999,0" do not. In cultures whose negative sign is '-', writing -999
        // through ZValue produces "-999", which does match.
        get { return this._zValue == "-999" || this._zValue == "-999.0"; }
    }

    private bool _useForAllVertices;

    public bool UseForAllVertices
    {
        get { return this._useForAllVertices; }
        set
        {
            this._useForAllVertices = value;
            OnPropertyChanged(UseForAllVerticesProperty);
        }
    }

    private bool _useForEntireSession;

    public bool UseForEntireSession
    {
        get { return this._useForEntireSession; }
        set
        {
            this._useForEntireSession = value;
            OnPropertyChanged(UseForEntireSessionProperty);
        }
    }

    /// <summary>
    /// No value is validated here, so reading ZValue after OK can still throw on text that does not
    /// parse.
    /// </summary>
    private void OkAction(object param)
    {
        this.DialogResult = true;
    }

    private void CancelAction(object param)
    {
        this.DialogResult = false;
    }
}
