/*
 * Lets the user choose what to add from a site database: the whole base layer, some classes, or
 * the subclasses of a single chosen class. The constructor loads the visible classes that have
 * geometry from the session. Checking an item reaches UpdateSelectedClass or
 * UpdateSelectedSubClass through PropertyChanged, and those methods keep the selected lists in
 * step. Subclasses are loaded only while exactly one class is selected. IdfDataType then decides
 * whether GetSelection and GetSelectionDescription report the base file, the classes or the
 * subclasses. Each result is returned as a SelectedItem.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels;

public class Step3aLayerViewModel : WizardStepBaseViewModel, IStep3ViewModel
{
    private IdfDataType _idfDataType;
    private readonly string _path;
    private readonly IDbSession _dbSession;

    public Step3aLayerViewModel(string path, IDbSession dbSession) : base(Strings.Add, Strings.AddZentafenLayer)
    {
        _path = path;
        _dbSession = dbSession;
        // The step is complete from the start. In Class mode with nothing checked, GetSelection
        // returns an empty list.
        IsComplete = true;

        // The collections are created before ListClassNames, which fills Classes.
        Classes = [];
        SubClasses = [];
        SelectedClasses = [];
        SelectedSubClasses = [];

        ListClassNames();
    }

    public static string SubClassEnabledProperty => "SubClassEnabled";
    public static string SubClassCheckedProperty => "SubClassChecked";
    public static string IdfDataTypeProperty => "IdfDataType";

    public ObservableCollection<ClassItemViewModel> Classes { get; }
    public ObservableCollection<SubClassItemViewModel> SubClasses { get; }

    public string ClassValue { get; set; }
    public string SubClassValue { get; set; }
    public ClassItemViewModel SelectedClass { get; set; }
    public SubClassItemViewModel SelectedSubClass { get; set; }
    public ObservableCollection<ClassItemViewModel> SelectedClasses { get; set; }
    public ObservableCollection<SubClassItemViewModel> SelectedSubClasses { get; set; }
    /// <summary>
    /// This value is computed, so UpdateSelectedClass raises its notification explicitly after the
    /// selection changes.
    /// </summary>
    public bool SubClassEnabled => SelectedClasses.Count == 1;

    /// <summary>
    /// This value is derived from IdfDataType, so the IdfDataType setter raises its notification as
    /// well.
    /// </summary>
    public bool SubClassChecked => IdfDataType == IdfDataType.SubClass;

    public IdfDataType IdfDataType
    {
        get => _idfDataType;
        set
        {
            if (_idfDataType == value)
            {
                return;
            }

            _idfDataType = value;
            OnPropertyChanged(IdfDataTypeProperty);
            OnPropertyChanged(SubClassCheckedProperty);
        }
    }

    #region UpdateSource

    public void ListClassNames()
    {
        // Clearing first means a repeat call rebuilds the list instead of appending duplicates.
        Classes.Clear();

        // Only visible classes are kept, sorted by ClassOrder from highest to lowest. For example,
        // orders 1, 5 and 3 are listed as 5, 3, 1.
        var classNames = _dbSession.DbFacade.ListClassesWithGeometry().Where(cd => cd.ObjectDef.IsVisible)
            .OrderByDescending(cd => cd.ClassOrder);

        foreach (var className in classNames)
        {
            var item = new ClassItemViewModel(className);
            item.PropertyChanged += ClassItemViewModel_PropertyChanged;
            Classes.Add(item);
        }
    }

    public void ListSubClassNames()
    {
        SubClasses.Clear();

        // Takes the visible subclasses of every selected class; callers run this only when exactly
        // one class is selected.
        var subClassNames = SelectedClasses.SelectMany(ciVm => ciVm.ClassDef.SubClassDefs)
            .Where(scd => scd.ObjectDef.IsVisible);

        foreach (var subClassName in subClassNames)
        {
            //This generates a ton of database queries
            if (!_dbSession.DbFacade.SubClassHasObjects(subClassName.MetaId))
            {
                // A subclass with no objects is left out of the list.
                continue;
            }

            var item = new SubClassItemViewModel(subClassName);
            item.PropertyChanged += SubClassItemViewModel_PropertyChanged;
            SubClasses.Add(item);
        }
    }

    public void UpdateSelectedClass(ClassItemViewModel item)
    {
        if (item.IsChecked)
        {
            // Matching on MetaId keeps a class already in the list from being added twice.
            var classItem = SelectedClasses.FirstOrDefault(i => i.MetaId == item.MetaId);
            if (classItem == null)
            {
                SelectedClasses.Add(item);
            }
        }
        else
        {
            // Remove does nothing if the item is not in the list.
            SelectedClasses.Remove(item);
        }

        // Exactly one class reloads its subclasses. Zero or several classes clear the subclass
        // lists and force Class mode; for example, checking a second class while in SubClass mode
        // switches back to Class.
        if(SelectedClasses.Count == 1)
            ListSubClassNames();
        else
        {
            SelectedSubClasses.Clear();
            SubClasses.Clear();

            IdfDataType = IdfDataType.Class;
        }
        OnPropertyChanged(SubClassEnabledProperty);
    }

    public void UpdateSelectedSubClass(SubClassItemViewModel item)
    {
        if (item.IsChecked)
        {
            var classItem = SelectedSubClasses.FirstOrDefault(i => i.MetaId == item.MetaId);
            if (classItem == null)
            {
                SelectedSubClasses.Add(item);
            }
        }
        else
        {
            SelectedSubClasses.Remove(item);
        }
    }
    #endregion UpdateSource

    #region GetSelection
    
    /// <summary>
    /// Produces the same text, line by line, as SelectedItem.ToString for the items GetSelection
    /// would return. Base mode loads the IdFile from the path on each call.
    /// </summary>
    public string GetSelectionDescription()
    {
        if (_idfDataType == IdfDataType.Base)
        {
            var idfFile = IdfFile.Load(_path);
            return $"{Strings.BaseLayer} {idfFile.Name}";
        }

        // Get all classes.
        if (_idfDataType != IdfDataType.SubClass || SelectedSubClasses is not { Count: not 0 })
        {
            var sb = new StringBuilder();
            foreach (var classDef in SelectedClasses.Select(ciVm => ciVm.ClassDef))
            {
                sb.AppendLine($"{_path} | Class:{classDef.Name}");
            }

            return sb.ToString();
        }

        // Subclasses are selected.
        {
            var sb = new StringBuilder();
            foreach (var subClassDef in SelectedSubClasses.Select(sciVm => sciVm.SubClassDef))
            {
                sb.AppendLine($"{_path} | Class:{subClassDef.Class.Name}, SubClass: {subClassDef.Name}");
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Follows the same three cases as GetSelectionDescription but returns SelectedItem objects.
    /// </summary>
    public List<SelectedItem> GetSelection()
    {
        if (_idfDataType == IdfDataType.Base)
        {
            var idfFile = IdfFile.Load(_path);
            return [new SelectedItem(IdfDataType.Base, idfFile)];
        }

        // Get all classes.
        if (_idfDataType != IdfDataType.SubClass || SelectedSubClasses is not { Count: not 0 })
        {
            var list = new List<SelectedItem>();
            foreach (var classDef in SelectedClasses.Select(ciVm => ciVm.ClassDef))
            {
                list.Add(new SelectedItem(_path, classDef));
            }

            return list;
        }

        // Subclasses are selected.
        {
            var list = new List<SelectedItem>();
            foreach (var subClassDef in SelectedSubClasses.Select(sciVm => sciVm.SubClassDef))
            {
                list.Add(new SelectedItem(_path, subClassDef));
            }

            return list;
        }
    }

    #endregion GetSelection

    #region Event Handlers
    /// <summary>
    /// This handler is attached only to ClassItemViewModel instances in ListClassNames, so the cast
    /// holds.
    /// </summary>
    private void ClassItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == ClassItemViewModel.IsCheckedProperty)
        {
            UpdateSelectedClass(sender as ClassItemViewModel);
        }
    }

    private void SubClassItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == SubClassItemViewModel.IsCheckedProperty)
        {
            UpdateSelectedSubClass(sender as SubClassItemViewModel);
        }
    }
    #endregion Event Handlers
}

/// <summary>
/// One selected entry. Which properties are filled depends on the constructor used, and the rest
/// keep their defaults.
/// </summary>
public class SelectedItem
{
    public SelectedItem(IdfDataType idfDataType, IdfFile idfFile)
    {
        // This constructor accepts only Base and throws ApplicationException for any other type.
        if(idfDataType != IdfDataType.Base)
            throw new System.ApplicationException("Invalid IdfDataType with this constructor");
        IdfDataType = idfDataType;
        IdfFile = idfFile;
    }
    public SelectedItem(string idfPath, IClassDef classDef)
    {
        IdfDataType = IdfDataType.Class;

        IdfPath = idfPath;
        Class = classDef;
    }

    public SelectedItem(string idfPath, ISubClassDef subClass)
    {
        IdfDataType = IdfDataType.SubClass;
        IdfPath = idfPath;
        SubClass = subClass;
    }
    public IdfDataType IdfDataType { get; }
    public IdfFile IdfFile { get; }
    public string IdfPath { get; }
    public IClassDef Class { get; }
    public ISubClassDef SubClass { get; }

    /// <summary>
    /// Each case gives the same text as the matching line of GetSelectionDescription, without the
    /// newline.
    /// </summary>
    public override string ToString()
    {
        switch (IdfDataType)
        {
            case IdfDataType.Base:
                return $"{Strings.BaseLayer} {IdfFile.Name}";
            case IdfDataType.Class:
                return $"{IdfPath} | Class:{Class.Name}";
            case IdfDataType.SubClass:
                return $"{IdfPath} | Class:{SubClass.Class.Name}, SubClass: {SubClass.Name}";
            default:
                return $"Invalid IdfDataType: {IdfDataType.ToString()}";
        }
    }
}
