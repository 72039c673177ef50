/*
 * Offers the relations a class takes part in as a choice list for a new object. The list starts
 * with an empty entry. UpdateRelations then adds a RelationDefViewModel for each side of a
 * relation definition that has a matching visible rule on the class, labelled with the child or
 * parent text. The selected entry drives ToolTipText, which names the linked classes or falls back
 * to the text given at construction.
 */
using System.Collections.ObjectModel;
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Components.Attributes;

public class RelationRulesItemViewModel : AttributeItemViewModel<string>
{
    public static string RelationDefViewModelProperty => "RelationDefViewModel";

    public static string RelationDefsProperty => "RelationDefs";

    public static string ToolTipTextProperty => "ToolTipText";

    public ObservableCollection<RelationDefViewModel> RelationDefs { get; }

    private RelationDefViewModel _relationDefViewModel;
    public RelationDefViewModel RelationDefViewModel
    {
        get => _relationDefViewModel;
        set
        {
            if (_relationDefViewModel == value)
            {
                return;
            }

            _relationDefViewModel = value;
            OnPropertyChanged(RelationDefViewModelProperty);
            OnPropertyChanged(ToolTipTextProperty);
        }
    }

    private readonly string? _toolTipText;

    public string? ToolTipText
    {
        get
        {
            // For the empty entry or no selection, the tooltip passed to the constructor is
            // returned.
            if (_relationDefViewModel?.RelationRule == null) return _toolTipText;
            var relatedOther = _relationDefViewModel.RelationRule.RelationDef.RelationRules
                .Where(rr => rr.ParentId == _relationDefViewModel.RelationRule.ParentId).Select(obr => obr.Child.Name)
                .ToList();
            // As in RelationDefViewModel, several child names are grouped in brackets and a single
            // name stands alone.
            var other = relatedOther.Count > 1
                ? "(" + string.Join(" | ", relatedOther) + ")"
                : relatedOther[0];

            return string.Format(Strings.RelationBetween_0_and_1, _relationDefViewModel.RelationRule.Parent.Name,
                other);
        }
    }

    public RelationRulesItemViewModel(SessionBase session) : base(session, null)
    {
        Name = Strings.Relation;
        IsRootAttribute = true;
        IsCloneable = true;

        RelationDefs = [new(null, false)];
        RelationDefViewModel = RelationDefs[0];
    }

    public RelationRulesItemViewModel(SessionBase session, IObject obj, IClassDef classDef, string? toolTipText = null)
        : base(session, obj)
    {
        Name = Strings.Relation;
        IsRootAttribute = true;
        IsCloneable = true;

        RelationDefs = [];
        // UpdateRelations always leaves the empty entry first, even for a null class, so index 0
        // below always exists.
        UpdateRelations(classDef);
        RelationDefViewModel = RelationDefs[0];
        _toolTipText = toolTipText;
    }

    private void UpdateRelations(IClassDef classDef)
    {
        RelationDefs.Clear();
        RelationDefs.Add(new(null, false));

        if (classDef == null)
        {
            return;
        }

        // Relation definitions are visited in ChildText order, which sets the order of the list
        // after the empty entry.
        foreach (var rel in _session.DbFacade.ListEntitiesOfIType<IRelationDef>().OrderBy(rd => rd.ChildText))
        {
            foreach (var cr in classDef.RelationRulesByChild.Where(cr => cr.IsVisible))
            {
                if (cr.MetaId != rel.MetaId) continue;
                // Entries stay unique by their shown text: a relation whose child text is already
                // listed is skipped, and break stops after the first matching rule on each side.
                if (RelationDefs.All(rdVm => rdVm.Value != rel.ChildText))
                {
                    RelationDefs.Add(new(cr, false));
                    break;
                }
            }

            foreach (var pr in classDef.RelationRulesByParent.Where(pr => pr.IsVisible))
            {
                if (pr.MetaId != rel.MetaId) continue;
                if (RelationDefs.All(rdVm => rdVm.Value != rel.ParentText))
                {
                    // true marks the class as the parent side, so the entry shows the parent text.
                    RelationDefs.Add(new(pr, true));
                    break;
                }
            }
        }
    }

    public override void SetAttributeObject(IObject? newObject, bool applyValue)
    {
        base.SetAttributeObject(newObject, false);
        if (!applyValue)
        {
            // When there is no value to apply, the selection returns to the empty entry.
            RelationDefViewModel = RelationDefs[0];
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
