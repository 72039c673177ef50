/*
 * Holds what a new object is related to: nothing, a selection folder, or one object given by its
 * public id. RelatedToItemViewModel owns the three RelatedToViewModel options. Each option keeps a
 * back-reference to it, so its Text can show the resolved RelatedObject. Typing an id into
 * PublicId and ending the edit looks the object up through the session's database facade.
 * RelationDefViewModel wraps an optional relation rule for display, labelled with its parent or
 * child text and a tooltip that names the linked classes.
 */
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Components.Attributes;

public class RelatedToItemViewModel : AttributeItemViewModel<string>
{
    public static string RelatedToViewModelProperty => "RelatedToViewModel";

    public static string RelatedObjectProperty => "RelatedObject";

    public static string RelatedToTypesProperty => "RelatedToTypes";

    public static string ObjectRelationTypeProperty => "ObjectRelationType";

    public static string IsEditBoxVisibleProperty => "IsEditBoxVisible";

    public static string IsButtonVisibleProperty => "IsButtonVisible";

    /// <summary>
    /// Shows the selected option's Text, which for a specified id includes the found object's
    /// details.
    /// </summary>
    public new string Value => RelatedToViewModel.Text;

    public string? PublicId { get; set; }
    public IObject? RelatedObject { get; set; }
    public RelationObjectSelectionType ObjectRelationType => _relatedToViewModel.ObjectRelationType;
    public List<RelatedToViewModel> RelatedToTypes { get; }

    private RelatedToViewModel? _relatedToViewModel;

    public RelatedToViewModel? RelatedToViewModel
    {
        get => _relatedToViewModel;
        set
        {
            if (_relatedToViewModel == value)
            {
                return;
            }

            _relatedToViewModel = value;
            // The visibility flags, the relation type and Value all derive from the selection, so
            // each one is announced.
            OnPropertyChanged(RelatedToViewModelProperty);
            OnPropertyChanged(IsEditBoxVisibleProperty);
            OnPropertyChanged(IsButtonVisibleProperty);
            OnPropertyChanged(ObjectRelationTypeProperty);
            OnPropertyChanged(ValueProperty);
        }
    }

    /// <summary>
    /// The property pattern yields false when no option is selected; only the specified-id option
    /// shows the edit box.
    /// </summary>
    public bool IsEditBoxVisible => _relatedToViewModel is { ObjectRelationType: RelationObjectSelectionType.SpecifiedId };

    public bool IsButtonVisible => _relatedToViewModel is { ObjectRelationType: RelationObjectSelectionType.SelectionNode };

    public ICommand? ShowListCommand { get; }

    public override bool IsEnabled => _isEnabled;

    public RelatedToItemViewModel(SessionBase session, ICommand? showSelectionCommand) : base(session, null)
    {
        Name = Strings.RelatedTo;
        IsRootAttribute = true;
        IsCloneable = true;
        // The list order matters: index 0 is the none option, which the constructor and Clear use
        // as the reset state.
        RelatedToTypes =
        [
            new(this, RelationObjectSelectionType.None),
            new(this, RelationObjectSelectionType.SelectionNode),
            new(this, RelationObjectSelectionType.SpecifiedId)
        ];
        RelatedToViewModel = RelatedToTypes[0];

        ShowListCommand = showSelectionCommand;
    }

    public override void SetAttributeObject(IObject? newObject, bool applyValue)
    {
        base.SetAttributeObject(newObject, false);
        if (!applyValue)
        {
            // When there is no value to apply, the relation choice is reset and bindings are told.
            Clear(true);
        }
    }

    internal void Clear(bool sendProperty = false)
    {
        RelatedObject = null;
        PublicId = null;
        RelatedToViewModel = RelatedToTypes[0];
        if (sendProperty)
        {
            // The setter stays silent when the none option is already selected, so this forces a
            // Value refresh after the id and object have been cleared.
            OnPropertyChanged(ValueProperty);
        }
    }

    public override void BeginEdit()
    {
        _inTransaction = true;
    }

    public override void CancelEdit()
    {
        if (!_inTransaction) return;
        _inTransaction = false;
    }

    public override void EndEdit()
    {
        if (!_inTransaction)
        {
            return;
        }

        _inTransaction = false;

        // Only a whole-number id starts a lookup: "42" fetches the object with public id 42, while
        // blank or non-numeric text such as "4a" leaves RelatedObject unchanged.
        if (!string.IsNullOrWhiteSpace(PublicId) && int.TryParse(PublicId, out var publicId))
        {
            var obj = _session.DbFacade.GetObjectByPublicId(publicId);
            RelatedObject = obj;
            OnPropertyChanged(RelatedObjectProperty);
            OnPropertyChanged(ValueProperty);
        }
    }

    public override bool CommitValue(string? newValue)
    {
        return false;
    }

    protected override string? GetPersistedValue()
    {
        return null;
    }

    protected override string? GetValidationErrorString()
    {
        return null;
    }
}

public class RelationDefViewModel
{
    public IRelationRule? RelationRule { get; }

    public bool ShowParentText { get; }

    /// <summary>
    /// The parent flag picks which side's text labels the rule; with no rule, the none label is
    /// shown.
    /// </summary>
    public string Value => RelationRule == null ? Strings.None_Bracketed :
        ShowParentText ? RelationRule.RelationDef.ParentText : RelationRule.RelationDef.ChildText;

    public string? ToolTipText { get; }

    public RelationDefViewModel(IRelationRule? relationRule, bool showParentText)
    {
        RelationRule = relationRule;
        ShowParentText = showParentText;

        if (relationRule == null)
        {
            ToolTipText = Strings.None_Bracketed;
            return;
        }

        // Collects the child class names of each rule of this relation definition that shares this
        // rule's parent.
        var relatedOther = relationRule.RelationDef.RelationRules
            .Where(rr => rr.ParentId == relationRule.ParentId).Select(obr => obr.Child.Name)
            .ToList();
        // Several names become one bracketed group, so A and B give "(A | B)", while a single name
        // stays bare.
        var other = relatedOther.Count > 1
            ? "(" + string.Join(" | ", relatedOther) + ")"
            : relatedOther[0];
        ToolTipText = string.Format(Strings.RelationBetween_0_and_1, relationRule.Parent.Name, other);
    }
}

public class RelatedToViewModel
{
    public RelationObjectSelectionType ObjectRelationType { get; }

    /// <summary>
    /// Value is a fixed label for each option in the choice list, while Text adds the found object
    /// for a specified id.
    /// </summary>
    public string Value => ObjectRelationType switch
    {
        RelationObjectSelectionType.None => Strings.None_Bracketed,
        RelationObjectSelectionType.SelectionNode => Strings.SelectionFolder_Bracketed,
        RelationObjectSelectionType.SpecifiedId => Strings.SpecifiedId_Bracketed,
        _ => Strings.None_Bracketed
    };

    public string Text
    {
        get
        {
            switch (ObjectRelationType)
            {
                case RelationObjectSelectionType.None:
                    return Strings.None_Bracketed;
                case RelationObjectSelectionType.SelectionNode:
                    return Strings.SelectionFolder_Bracketed;
                case RelationObjectSelectionType.SpecifiedId:
                    // With an object found, the text shows its public id and class, plus its
                    // subclass if it has one: id 42 of class C gives "42, C", or "42, C, S" with
                    // subclass S.
                    return _relToItemVm.RelatedObject == null ? Strings.SpecifiedId_Bracketed :
                        _relToItemVm.RelatedObject.SubClass == null ?
                            $"{_relToItemVm.RelatedObject.PublicId}, {_relToItemVm.RelatedObject.Class.Name}" :
                            $"{_relToItemVm.RelatedObject.PublicId}, {_relToItemVm.RelatedObject.Class.Name}, {_relToItemVm.RelatedObject.SubClass.Name}";
                default:
                    return Strings.None_Bracketed;
            }
        }
    }

    private readonly RelatedToItemViewModel _relToItemVm;

    public RelatedToViewModel(RelatedToItemViewModel relToItemVm, RelationObjectSelectionType objRelType)
    {
        _relToItemVm = relToItemVm;
        ObjectRelationType = objRelType;
    }
}
