/*
 * Builds the wizard's second step from the database's relation types and, for the chosen type, the
 * relations that the input objects' classes can have as parents. Choosing a type rebuilds
 * Relations and selects its first entry, a placeholder with a null Definition that stands for all
 * relations or for none, so the step is complete whenever a type is chosen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase.Components;
// ReSharper disable NotAccessedField.Local

namespace Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;

public class Step2ViewModel : WizardStepBaseViewModel
{
    private readonly IDbSession _dbSession;
    private DefViewModel _selectedRelationType;
    private DefViewModel _selectedRelation;

    private readonly IList<IObject> _inputObjects;

    public static string SelectedRelationTypeProperty => nameof(SelectedRelationType);
    public static string SelectedRelationProperty => nameof(SelectedRelation);
    public static string HasRelationsProperty => nameof(HasRelations);

    public Step2ViewModel(IDbSession dbSession, IList<IObject> inputObjects)
        : base(Strings.Relation, Strings.FilterObjectsRegardingRelation)
    {
        _dbSession = dbSession;
        _inputObjects = inputObjects;

        // Stays false when the database has no relation types, because SelectedRelationType is
        // then already null, its setter returns early and SelectedRelation is never set.
        IsComplete = false;

        RelationTypes = new ObservableCollection<DefViewModel>();
        Relations = new ObservableCollection<DefViewModel>();

        IList<IRelationTypeDef> relationTypes = _dbSession.DbFacade.ListEntitiesOfIType<IRelationTypeDef>();

        foreach (IRelationTypeDef relType in relationTypes)
        {
            RelationTypes.Add(new DefViewModel(relType.Definition));
        }

        if (RelationTypes.Any())
            SelectedRelationType = RelationTypes[0];
        else
            SelectedRelationType = null;
    }

    public ObservableCollection<DefViewModel> RelationTypes { get; }    

    public ObservableCollection<DefViewModel> Relations { get; }

    public DefViewModel SelectedRelationType
    {
        get => _selectedRelationType;
        set
        {
            if (_selectedRelationType == value)
            {
                return;
            }
            _selectedRelationType = value;
            OnPropertyChanged(SelectedRelationTypeProperty);

            // Cleared first so IsComplete drops to false while the list is rebuilt.
            SelectedRelation = null;
            Relations.Clear();
            if (_selectedRelationType == null)
            {
                return;
            }

            // Only visible rules in which the input object's class is the parent count. A relation
            // shared by several input objects is added once, and only when its relation type's
            // MetaId matches the selected type.
            foreach (IObject inputObject in _inputObjects)
            {
                foreach (IRelationRule relationRule in inputObject.Class.RelationRulesByParent.Where(rr => rr.IsVisible))
                {
                    bool notExists = Relations.All(defViewModel => defViewModel.Definition != relationRule.RelationDef.Definition);
                    if (notExists && relationRule.RelationDef.RelationTypeDef.MetaId == _selectedRelationType.Definition.MetaId)
                    {
                        Relations.Add(new DefViewModel(relationRule.RelationDef.Definition, relationRule.RelationDef.ParentText));
                    }
                }
            }
            if (Relations.Any())
            {
                // Index 0 is always a placeholder with a null Definition, which the wizard reads
                // as no specific relation.
                Relations.Insert(0, new DefViewModel(null, Strings.AllRelations_bracketed));
                SelectedRelation = Relations[0];
            }
            else
            {
                Relations.Insert(0, new DefViewModel(null, Strings.NoRelations));
                SelectedRelation = Relations[0];
            }
            OnPropertyChanged(HasRelationsProperty);
        }

    }

    public DefViewModel SelectedRelation
    {
        get => _selectedRelation;
        set
        {
            if (_selectedRelation == value)
            {
                return;
            }

            _selectedRelation = value;
            OnPropertyChanged(SelectedRelationProperty);

            IsComplete = _selectedRelation != null;
        }
    }

    /// <summary>
    /// Above 1 because the placeholder at index 0 is always present once a type is selected; e.g.
    /// two matching relations give a count of 3.
    /// </summary>
    public bool HasRelations => Relations.Count > 1;
}
