/*
 * Wraps a class definition as a checkable item: setting IsChecked raises a change notification
 * only when the value actually changes, and Name returns an empty string when no class definition
 * was given.
 */
using Zentafen.Common;
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables;

public class ClassDefItemViewModel : NotifyPropertyChangedBase
{
    public ClassDefItemViewModel(IClassDef classDef)
    {
        ClassDef = classDef;
    }

    public static string IsCheckedProperty => nameof(IsChecked);

    public IClassDef ClassDef { get; } //Might be null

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
            if (ClassDef == null)
            {
                return string.Empty;
            }
            return ClassDef.Name;
        }
    }

}
