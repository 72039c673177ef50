/*
 * Edits an object's subclass through a choice list of the visible subclasses of its class, headed
 * by an empty entry. Picking an entry writes it at once through EndEdit and CommitValue.
 * SelectSubClassDef can switch _commitValue off to update the display without saving. CommitValue
 * changes the subclass through the data access object, inside a database transaction for objects
 * that have an id, and raises OnSubClassChanged.
 */
using System.Data;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Components.CheckComboBox;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Components.Attributes;

public class SubClassItemViewModel : AttributeBaseItemViewModel, IToolTipViewModel
{
    /// <summary>
    /// When false, setting SubClassDefViewModel only updates the display; SelectSubClassDef turns
    /// it off for its own assignment and back on afterwards.
    /// </summary>
    private bool _commitValue = true;

    public static string SubClassDefViewModelProperty => "SubClassDefViewModel";

    public static string ValueProperty => "Value";

    public static string SubClassDefValuesProperty => "SubClassDefValues";

    private ObjectDefViewModel _subClassDefViewModel;
    private IClassDef? _classDef;

    public ObjectDefViewModel SubClassDefViewModel
    {
        get => _subClassDefViewModel;
        set
        {
            if (_subClassDefViewModel == value)
            {
                return;
            }

            _subClassDefViewModel = value;
            OnPropertyChanged(SubClassDefViewModelProperty);
            if (_commitValue)
            {
                // Opening the transaction first lets EndEdit pass its guard when transactions are
                // in use.
                if (UseTransaction)
                {
                    _inTransaction = true;
                }

                EndEdit();
            }
        }
    }

    public new string? Value => SubClassDefViewModel?.Value;

    public IList<ObjectDefViewModel> SubClassDefValues { get; private set; }

    /// <summary>
    /// A null or empty list disables the item; after a successful refresh the list always holds at
    /// least the empty entry.
    /// </summary>
    public override bool IsEnabled => base.IsEnabled && SubClassDefValues?.Count > 0;

    public string? ToolTipText { get; set; }

    public SubClassItemViewModel(SessionBase session, IObject obj) : base(session, obj)
    {
        // A subclass designator's name is preferred; otherwise the label is built from the class
        // name.
        Name = obj.Class.SubClassDesignator != null ? obj.Class.SubClassDesignator.Name : string.Format(Strings.Subclass_0, obj.Class.Name);
        _classDef = obj.Class;

        IsRootAttribute = false;
        IsCloneable = true;
        if (!string.IsNullOrWhiteSpace(obj.Class.SubClassDesignator?.ToolTip))
        {
            ToolTipText = obj.Class.SubClassDesignator.ToolTip;
        }

        UpdateSubClassDefs();
        // Runs with commitValue false, so the initial selection is shown without writing to the
        // object.
        SelectSubClassDef(obj);
    }


    public void UpdateSubClassDefs()
    {
        try
        {
            IEnumerable<ISubClassDef> subclasses;
            if (_classDef != null)
            {
                // Re-reads the class from the database by MetaId instead of using the held
                // definition; with no class, every visible subclass is listed.
                var cDef = _session.DbFacade.Get<IClassDef>(_classDef.MetaId);
                subclasses = cDef.SubClassDefs.Where(s => s.ObjectDef.IsVisible);
            } 
            else
            {
                subclasses = _session.DbFacade.ListEntitiesOfIType<ISubClassDef>().Where(s => s.ObjectDef.IsVisible);
            }

            var list = subclasses.OrderBy(scd => scd.Name)
                .Select(subClassDef => new ObjectDefViewModel(subClassDef.ObjectDef, Name));
            // The empty entry has no definition, so it shows the none label and stands for having
            // no subclass.
            var newList = new List<ObjectDefViewModel> { new(null!, Name) };
            newList.AddRange(list);
            SubClassDefValues = newList;
            OnPropertyChanged(SubClassDefValuesProperty);
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, and the previous list is kept, which is null if the
            // first load failed.
            Kernel32.DebugLog(ex.ToString());
        }
    }

    public override void BeginEdit()
    {
        _inTransaction = true;
    }

    public override void CancelEdit()
    {
        if (_inTransaction || !UseTransaction)
        {
            _inTransaction = false;
            // Reverts to the object's stored subclass. Because _commitValue is true here, that
            // value passes through CommitValue, which finds no change.
            SubClassDefViewModel = GetPersistedValue();
        }
    }

    public override void EndEdit()
    {
        if (_inTransaction || !UseTransaction)
        {
            _inTransaction = false;
            CommitValue(SubClassDefViewModel);
        }
    }

    protected bool CommitValue(ObjectDefViewModel newValue)
    {
        if (_object == null || newValue == null)
        {
            return false;
        }

        // A change is one of three cases: none to some, some to none, or a different subclass id;
        // an unchanged choice writes nothing.
        if ((_object.SubClass == null && newValue.SubClassDef != null)
            || (_object.SubClass != null && newValue.SubClassDef == null)
            || (_object.SubClass != null && newValue.SubClassDef != null && _object.SubClassId != newValue.SubClassDef.MetaId))
        {
            // Objects with a positive id are changed inside a transaction, which is committed and
            // signalled; on failure it is rolled back, handled and rethrown.
            if (_object.ObjectId > 0)
            {
                var dbTrans = _session.DbFacade.BeginAttributeTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _session.DbFacade.DataDAO.ChangeObjectSubClass(_object, newValue.SubClassDef, true, true);
                    dbTrans?.Commit();
                    SignalOnValueCommitted();
                }
                catch (Exception ex)
                {
                    dbTrans?.Rollback();
                    this.HandleDbTransactionException(ex, _session);
                    throw;
                }
            }
            else
            {
                // Objects without a positive id are changed without a transaction and with the
                // last flag set to false.
                _session.DbFacade.DataDAO.ChangeObjectSubClass(_object, newValue.SubClassDef, true, false);
            }

            OnSubClassChanged?.Invoke(this, EventArgs.Empty);
        }

        return false;
    }

    protected ObjectDefViewModel GetPersistedValue()
    {
        // For an object with no subclass, both sides are null, so the empty entry is found.
        return SubClassDefValues.FirstOrDefault(scdvm => scdvm.SubClassDef?.MetaId == _object?.SubClass?.MetaId);
    }

    public override void SetAttributeObject(IObject? newObject, bool applyValue)
    {
        base.SetAttributeObject(newObject, false);
    }

    internal void SelectSubClassDef(IObject obj)
    {
        SelectSubClassDef(obj.Class, obj.SubClass);
    }

    internal void SelectSubClassDef(IClassDef? classDef, ISubClassDef? subClassDef, bool commitValue = false)
    {
        // True when exactly one of the old and new classes is null or their ids differ: 5 to 7
        // refreshes, while 5 to 5 or null to null does not.
        bool refreshValues = _classDef != null && classDef == null ||
                             _classDef == null && classDef != null || _classDef != null && classDef != null && _classDef.MetaId != classDef.MetaId;

        _classDef = classDef;

        if (refreshValues)
        {
            UpdateSubClassDefs();
        }

        _commitValue = commitValue;
        if (subClassDef == null)
        {
            // No subclass selects the empty entry at the head of the list.
            SubClassDefViewModel = SubClassDefValues.FirstOrDefault();
        }
        else
        {
            // A subclass that is absent or hidden gives a null selection, which CommitValue
            // ignores.
            SubClassDefViewModel = SubClassDefValues.FirstOrDefault(scdvm => scdvm.SubClassDef?.MetaId == subClassDef.MetaId);
        }

        _commitValue = true;
    }

    public event EventHandler? OnSubClassChanged;
}

public class ObjectDefViewModel
{
    private readonly string? _attributeName;

    public ObjectDefViewModel(IObjectDef? objectDef, string? attributeName = null)
    {
        ObjectDef = objectDef;
        _attributeName = attributeName;
    }

    public IObjectDef? ObjectDef { get; }

    public IClassDef? ClassDef => ObjectDef?.ClassDef;

    public ISubClassDef? SubClassDef => ObjectDef?.SubClassDef;

    public string Value => ObjectDef != null ? ObjectDef.Definition.Name : Strings.None_Bracketed;

    /// <summary>
    /// An attribute "Subclass" with no definition gives "Subclass | " followed by the none label; a
    /// definition without a tooltip gives an empty tail.
    /// </summary>
    public string? ToolTipText => _attributeName == null ? null : _attributeName + " | " + (ObjectDef != null ? ObjectDef.Definition.ToolTip ?? "" : Strings.None_Bracketed);
}
