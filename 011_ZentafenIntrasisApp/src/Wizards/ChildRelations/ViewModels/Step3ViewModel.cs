/*
 * Builds the third step, which narrows the results by class and subclass. The classes offered are
 * visible, have objects, and appear as children of the relation chosen in step 2, or of any
 * relation of the chosen type when no single relation was chosen. They are sorted by name behind
 * an all-classes placeholder. Choosing a class rebuilds Subclasses with a leading none placeholder
 * and selects it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase.Components;
using Zentafen.Project.Tables;

namespace Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;

public class Step3ViewModel : WizardStepBaseViewModel
{
    private readonly IDbSession _dbSession;

    private DefViewModel _selectedClass;
    private DefViewModel _selectedSubclass;

    public static string SelectedClassProperty => nameof(SelectedClass);
    public static string SelectedSubclassProperty => nameof(SelectedSubclass);

    public Step3ViewModel(IDbSession dbSession, IRelationTypeDef selectedRelationTypeDef, IRelationDef selectedRelationDef)
        : base(Strings.ResultFiltering, Strings.FilterResultsRegardingClassAndSubclass)
    {
        _dbSession = dbSession;

        Classes = new ObservableCollection<DefViewModel>();
        Subclasses = new ObservableCollection<DefViewModel>();

        foreach (var classDef in _dbSession.DbFacade.ListEntitiesOfIType<IClassDef>().Where(cd => cd.ObjectDef.IsVisible)
                                                         .OrderBy(cd => cd.Name))
        {
            // A specific relation is matched through its rules' ChildId; otherwise any child rule
            // of the class whose relation type is the selected one counts.
            bool hasRelationToRelType = (selectedRelationDef != null)
                ? selectedRelationDef.RelationRules.Any(relRule => relRule.ChildId == classDef.MetaId)
                : classDef.RelationRulesByChild.Any(rule => rule.RelationDef.RelationTypeDef == selectedRelationTypeDef);
                                                                                
            if (hasRelationToRelType && _dbSession.DbFacade.ClassHasObjects(classDef.MetaId))
            {
                Classes.Add(new DefViewModel(classDef.ObjectDef.Definition));
            }
        }
        if (Classes.Any())
        {
            Classes.Insert(0, new DefViewModel(null, Strings.AllClasses_bracketed));
            SelectedClass = Classes[0];
        }
        else
        {
            // _selectedClass is already null here, so the setter returns at once and Subclasses
            // stays empty.
            SelectedClass = null;
        }

        // The step can only finish when at least one class qualified.
        IsComplete = HasClasses;
    }

    public ObservableCollection<DefViewModel> Classes { get; }

    public ObservableCollection<DefViewModel> Subclasses { get; }

    public DefViewModel SelectedClass
    {
        get => _selectedClass;
        set
        {
            if (_selectedClass == value)
            {
                return;
            }
            _selectedClass = value;
            OnPropertyChanged(SelectedClassProperty);

            SelectedSubclass = null;
            Subclasses.Clear();
            Subclasses.Add(new DefViewModel(null, Strings.None_Bracketed));
            // The all-classes placeholder has a null Definition, so it gets only the none entry.
            if (_selectedClass is { Definition: not null })
            {
                foreach (ISubClassDef subClassDef in _selectedClass.Definition.ObjectDef.ClassDef.SubClassDefs
                .Where(scd => scd.ObjectDef.IsVisible).OrderBy(scd => scd.Name).ToList())
                {
                    if (_dbSession.DbFacade.SubClassHasObjects(subClassDef.MetaId))
                    {
                        Subclasses.Add(new DefViewModel(subClassDef.ObjectDef.Definition));
                    }
                }
            }
            // Index 0 is always the none placeholder, so the subclass filter starts unset.
            SelectedSubclass = Subclasses[0];
        }

    }

    public DefViewModel SelectedSubclass
    {
        get => _selectedSubclass;
        set
        {
            if (_selectedSubclass == value)
            {
                return;
            }
            _selectedSubclass = value;
            OnPropertyChanged(SelectedSubclassProperty);
        }
    }

    public bool HasClasses => Classes.Any();
}
