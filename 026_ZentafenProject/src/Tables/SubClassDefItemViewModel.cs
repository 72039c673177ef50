/*
 * Wraps an ISubClassDef as a checkable list item, reporting IsChecked changes through
 * OnPropertyChanged and giving an empty Name when no definition is held.
 */
using Zentafen.Common;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables;

public class SubClassDefItemViewModel : NotifyPropertyChangedBase
{
    private bool _isChecked;

    public SubClassDefItemViewModel(ISubClassDef subClassDef)
    {
        SubClassDef = subClassDef;
    }

    public static string IsCheckedProperty =>
        "IsChecked";

    public ISubClassDef SubClassDef { get; }

    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            // Only a real change stores the value and raises the notification.
            if (_isChecked == value)
            {
                return;
            }
            _isChecked = value;
            OnPropertyChanged(IsCheckedProperty);
        }
    }

    public string Name => SubClassDef == null ? string.Empty : SubClassDef.Name;
}
