/*
 * Wraps an IClassDef as a checkable list item whose IsChecked changes are reported through
 * OnPropertyChanged under the name IsCheckedProperty returns.
 */
using Zentafen.Common;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables;

public class ClassDefItemViewModel : NotifyPropertyChangedBase
{
    private bool _isChecked;

    public ClassDefItemViewModel(IClassDef classDef)
    {
        ClassDef = classDef;
    }

    public static string IsCheckedProperty =>
        "IsChecked";

    public IClassDef ClassDef { get; }

    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            // Setting the same value returns early, so no change event is raised.
            if (_isChecked == value)
            {
                return;
            }
            _isChecked = value;
            OnPropertyChanged(IsCheckedProperty);
        }
    }

    public string Name => ClassDef == null ? string.Empty : ClassDef.Name;
}
