/*
 * Named node whose optional collection of child nodes forms a tree.
 */
using System.Collections.ObjectModel;

namespace Zentafen.Project.Tables;

public class ValueViewModel(string name)
{
    public string Name { get; set; } = name;

    /// <summary>
    /// Null means no child list; only this class can assign it.
    /// </summary>
    public ObservableCollection<ValueViewModel>? Values { get; private set; }
}
