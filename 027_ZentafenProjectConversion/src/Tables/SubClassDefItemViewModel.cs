/*
 * Wraps a subclass definition as a checkable item: IsChecked raises a change notification only on
 * a real change, and Name returns an empty string when no subclass definition was supplied.
 */
using Zentafen.Common;
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables;

public class SubClassDefItemViewModel : NotifyPropertyChangedBase
{
    public SubClassDefItemViewModel(ISubClassDef subClassDef)
    {
        SubClassDef = subClassDef;
    }


    public static string IsCheckedProperty => nameof(IsChecked);

    public ISubClassDef SubClassDef { get; } //Might be null

    private bool _isChecked;
    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            if (_isChecked == value)
            {
                return;
            }
            _isChecked = value;
            OnPropertyChanged(IsCheckedProperty);
        }
    }

    public string Name
    {
        get
        {
            if (SubClassDef == null)
            {
                return string.Empty;
            }
            return SubClassDef.Name;
        }
    }

}
