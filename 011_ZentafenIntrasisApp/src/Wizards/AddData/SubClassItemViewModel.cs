/*
 * Wraps a subclass definition as a checkable check combo box entry, showing its name and exposing
 * its MetaId and check state.
 */
using Zentafen.Db.Common;
using Zentafen.UIBase;
using Zentafen.UIBase.Components.CheckComboBox;

namespace Zentafen.IntrasisApp.Wizards.AddData;

public class SubClassItemViewModel : BaseViewModel, ICheckComboBoxItem
{
    public static string IsCheckedProperty => nameof(IsChecked);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _isChecked;

    public SubClassItemViewModel(ISubClassDef scd)
    {
        SubClassDef = scd;
        // Value and ToString both return this name, which is read once at construction.
        Value = scd.Name;
    }

    public string Value { get; }

    public int MetaId => SubClassDef.MetaId;

    public bool IsChecked
    {
        get => _isChecked;
        // The setter does not compare old and new values, so setting the same value still raises
        // PropertyChanged.
        set
        {
            _isChecked = value;
            OnPropertyChanged(IsCheckedProperty);
        }
    }

    public ISubClassDef SubClassDef { get; }

    public override string ToString() => Value;
}
