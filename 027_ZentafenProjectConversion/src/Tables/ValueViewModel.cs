/*
 * Wraps one filter value name; FilterAttribute keeps only these names.
 */
using Zentafen.Common;

namespace Zentafen.ProjectConversion.Tables;

public class ValueViewModel : NotifyPropertyChangedBase
{
    public ValueViewModel(string name)
    {
        Name = name;
    }

    public string Name { get; set; }
}
