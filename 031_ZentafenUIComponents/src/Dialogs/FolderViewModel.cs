/*
 * Builds a tree of checkable folder nodes from a directory, recursing into every subdirectory
 * except those whose path ends in System\Database, with every node starting selected. Checking or
 * unchecking a node gives its whole subtree the same state, and checking a node also checks its
 * ancestors.
 */
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Dialogs;

public class FolderViewModel : BaseViewModel
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Minor Bug", "S1450:Private fields only used as local variables in methods should become local variables", Justification = "<Pending>")]
    private readonly System.Collections.Generic.List<FolderViewModel> _children;
    private bool _isSelected;

    public static string IsSelectedProperty { get { return "IsSelected"; } }
    public FolderViewModel(System.IO.DirectoryInfo subDir, FolderViewModel parent)
    {
        Parent = parent;
        Name = subDir.Name;
        _children = new System.Collections.Generic.List<FolderViewModel>();

        foreach (System.IO.DirectoryInfo sd in subDir.GetDirectories())
        {
            // The test is a case-sensitive suffix match on the full path, using a backslash
            // separator.
            if (!sd.FullName.EndsWith(@"System\Database"))
            {
                _children.Add(new FolderViewModel(sd, this));
            }
        }
        _isSelected = true;
    }


    #region Public Members

    public string Name { get; }

    public FolderViewModel Parent { get; }

    public System.Collections.Generic.ICollection<FolderViewModel> Children
    {
        get { return _children; }
    }

    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            if (_isSelected != value)
            {
                _isSelected = value;

                // Each child runs this same setter, so the new state reaches the whole subtree.
                foreach (FolderViewModel child in Children)
                {
                    child.IsSelected = IsSelected;
                }

                // Checking a node marks its ancestors through SelectWithParents, which sets only
                // their own flags, so their other children keep their state; unchecking never
                // changes the parent.
                if ((Parent != null) && _isSelected)
                {
                    Parent.SelectWithParents();
                }

                OnPropertyChanged(IsSelectedProperty);
            }
        }
    }

    /// <summary>
    /// Selects this folder and its parents without touching their other children.
    /// </summary>
    private void SelectWithParents()
    {
        // Reaching an ancestor that is already selected ends the upward walk.
        if (_isSelected) return;
        _isSelected = true;
        Parent?.SelectWithParents();
        OnPropertyChanged(IsSelectedProperty);
    }
    #endregion
}
