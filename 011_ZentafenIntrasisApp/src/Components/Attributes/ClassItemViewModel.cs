/*
 * Holds the class chosen for a new object. The choices come from the classes the session's user
 * may create, each wrapped in an ObjectDefViewModel, and Value is derived from the current pick in
 * ClassDefViewModel. SelectClassDef sets the pick by MetaId. BeginEdit, CancelEdit and EndEdit
 * bracket an edit, and a cancel resets the pick to the first listed class.
 */
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Components.Attributes;

public sealed class ClassItemViewModel : AttributeBaseItemViewModel
{
    public static string ClassDefViewModelProperty => "ClassDefViewModel";

    public static string ValueProperty => "Value";

    public static string ClassDefValuesProperty => "ClassDefValues";

    private ObjectDefViewModel _classDefViewModel;
    public ObjectDefViewModel ClassDefViewModel
    {
        get => _classDefViewModel;
        set
        {
            if (_classDefViewModel == value)
            {
                return;
            }
            _classDefViewModel = value;
            OnPropertyChanged(ClassDefViewModelProperty);
            // Value is read from the selection, so bindings to it must be told as well.
            OnPropertyChanged(ValueProperty);
        }
    }

    public new string? Value => ClassDefViewModel?.Value;

    public IList<ObjectDefViewModel> ClassDefValues { get; private set; }

    public override bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            if (_isEnabled == value)
            {
                return;
            }

            _isEnabled = value;
            OnPropertyChanged(IsEnabledProperty);
            // TextColorProperty is also raised, so anything bound to it re-reads when the enabled
            // state flips.
            OnPropertyChanged(TextColorProperty);
        }
    }

    public string ToolTipText { get; }

    public ClassItemViewModel(SessionBase session, string name) : base(session, null)
    {
        Name = name;
        IsRootAttribute = true;
        IsCloneable = true;
        IsEnabled = true;

        ToolTipText = Strings.SelectClassToCreate;

        UpdateClassDefs();
    }

    public void UpdateClassDefs()
    {
        // Rebuilds the whole list on each call; the current selection is not matched again against
        // the new objects.
        var list = _session.DbFacade.ListCreatableClasses(_session.DbUser, false).Select(classDef => 
            new ObjectDefViewModel(classDef.ObjectDef, Name)).ToList();
        ClassDefValues = list;
        OnPropertyChanged(ClassDefValuesProperty);
    }

    public override void BeginEdit()
    {
        _inTransaction = true;
    }
    
    public override void CancelEdit()
    {
        if (_inTransaction)
        {
            _inTransaction = false;
            ClassDefViewModel = GetPersistedValue();
        }
    }

    public override void EndEdit()
    {
        if (_inTransaction)
        {
            _inTransaction = false;
            CommitValue(ClassDefViewModel);
        }
    }

    private static bool CommitValue(ObjectDefViewModel newValue)
    {
        return false;
    }

    private ObjectDefViewModel GetPersistedValue()
    {
        // Reverting takes the first entry of the list, so it relies on the list holding at least
        // one class.
        return ClassDefValues[0];
    }


    public override void SetAttributeObject(IObject? newObject, bool applyValue)
    {
        // applyValue is ignored; the base always receives false.
        base.SetAttributeObject(newObject, false);
    }

    internal void SelectClassDef(IClassDef? classDef)
    {
        if (classDef == null)
        {
            ClassDefViewModel = null!;
            return;
        }

        // Matches by MetaId against the loaded list; a class that is not in it leaves the
        // selection null.
        ClassDefViewModel = ClassDefValues.FirstOrDefault(odVm => odVm.ClassDef.MetaId == classDef.MetaId);
    }
}
