/*
 * Wizard step for choosing what to add as an Intrasis table: the base table, classes, subclasses
 * or a relation. The constructor lists visible classes that have objects and relation definitions
 * that have object relations. Each class item's IsChecked change goes through
 * ClassItemViewModel_PropertyChanged to UpdateSelectedClass. That method keeps SelectedClasses
 * current and, when exactly one class is selected, lists its subclasses with objects. Subclass
 * check changes feed SelectedSubClasses the same way. IdfDataType, together with these selections
 * and SelectedRelation, decides the text GetSelectionDescription returns. The step counts as
 * complete from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zentafen.Db.Common;
using Zentafen.UIBase.Components;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using Zentafen.SystemUtils;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    public class Step3aTableViewModel : WizardStepBaseViewModel, IStep3ViewModel
    {
        public Step3aTableViewModel(string path, IDbSession dbSession)
            : base(Strings.Add, Strings.AddIntrasisTable)
        {
            _dbSession = dbSession;
            _idfPath = path;
            // Complete from the start, so the wizard can proceed before anything is checked.
            IsComplete = true;
            // The collections must exist before ListClassNames fills Classes and its check
            // handlers touch the selected lists.
            Classes = new ObservableCollection<ClassItemViewModel>();
            SubClasses = new ObservableCollection<SubClassItemViewModel>();
            SelectedClasses = new ObservableCollection<ClassItemViewModel>();
            SelectedSubClasses = new ObservableCollection<SubClassItemViewModel>();
            ListClassNames();
            Relations = new List<RelationItemViewModel>();
            foreach (var relationDef in _dbSession.DbFacade.ListEntitiesOfIType<IRelationDef>())
            {
                // Relation definitions without object relations are left out of the list.
                if (relationDef.ObjectRels.Any())
                {
                    Relations.Add(new RelationItemViewModel(relationDef));
                }
            }
            // Null when no relation qualifies.
            SelectedRelation = Relations.FirstOrDefault();
            CanResize = true;//Must be true to allow content to be visible
            // The height is 70% of the primary screen height, capped by the constant. A 1080-pixel
            // screen gives 756.
            OverridingWindowHeight = Math.Min((int) (SystemParameters.PrimaryScreenHeight*0.7), 800000);
        }

        public static string SubClassEnabledProperty { get { return "SubClassEnabled"; } }
        public static string SubClassCheckedProperty { get { return "SubClassChecked"; } }
        public static string RelationCheckedProperty { get { return "RelationChecked"; } }
        public static string IdfDataTypeProperty { get { return "IdfDataType"; } }

        readonly string _idfPath;
        IdfDataType _idfDataType;
        readonly IDbSession _dbSession;
        public ObservableCollection<ClassItemViewModel> Classes { get; private set; }
        public ObservableCollection<SubClassItemViewModel> SubClasses { get; private set; }
        public ObservableCollection<ClassItemViewModel> SelectedClasses { get; set; }
        public ObservableCollection<SubClassItemViewModel> SelectedSubClasses { get; set; }
        public IList<RelationItemViewModel> Relations { get; set; }
        public static string SelectedRelationProperty { get { return "SelectedRelation"; } }
        RelationItemViewModel _selectedRelation;
        public RelationItemViewModel SelectedRelation
        {
            get { return _selectedRelation; }
            set
            {
                if (_selectedRelation == value) return;
                _selectedRelation = value;
                OnPropertyChanged(SelectedRelationProperty);
            }
        }
        /// <summary>
        /// Recomputed on read. UpdateSelectedClass raises its change notice after every class check
        /// change.
        /// </summary>
        public bool SubClassEnabled { get { return SelectedClasses.Count == 1; } }
        public bool SubClassChecked { get { return IdfDataType == IdfDataType.SubClass; } }
        public bool RelationChecked { get { return IdfDataType == IdfDataType.Relation; } }
        /// <summary>
        /// The setter also raises SubClassChecked and RelationChecked, because both are derived
        /// from this value.
        /// </summary>
        public IdfDataType IdfDataType
        {
            get { return _idfDataType; }
            set
            {
                if (_idfDataType == value) return;
                _idfDataType = value;
                OnPropertyChanged(IdfDataTypeProperty);
                OnPropertyChanged(SubClassCheckedProperty);
                OnPropertyChanged(RelationCheckedProperty);
            }
        }
        /// <summary>
        /// Adds are deduplicated by MetaId and removals go by reference. Exactly one remaining
        /// class rebuilds the subclass list. Any other count clears both subclass lists and forces
        /// IdfDataType back to Class.
        /// </summary>
        public void UpdateSelectedClass(ClassItemViewModel item)
        {
            if (item.IsChecked)
            {
                if (SelectedClasses.FirstOrDefault(i => i.MetaId == item.MetaId) == null)
                    SelectedClasses.Add(item);
            }
            else
                SelectedClasses.Remove(item);
            if (SelectedClasses.Count == 1)
            {
                ListSubClassNames();
            }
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
                if (SelectedSubClasses.FirstOrDefault(i => i.MetaId == item.MetaId) == null)
                    SelectedSubClasses.Add(item);
            }
            else
                SelectedSubClasses.Remove(item);
        }

        /// <summary>
        /// Each branch returns a different text. Base loads the IDF file at _idfPath for its name.
        /// Relation shows the parent and child text of SelectedRelation. Otherwise the method
        /// writes one line per selected class or, if subclasses are selected, one per subclass. For
        /// example, a class named House gives "&lt;path&gt; | Class:House" followed by a newline.
        /// </summary>
        public string GetSelectionDescription()
        {
            var result = string.Empty;
            if (_idfDataType == IdfDataType.Base)
            {
                var idf = IdfFile.Load(_idfPath);
                result = Strings.BaseTable + " | " + idf.Name;
            }
            else if (_idfDataType == IdfDataType.Relation)
            {
                var idf = IdfFile.Load(_idfPath);
                result = Strings.RelationTable + " | " + SelectedRelation.RelationDef.ParentText + "/" + SelectedRelation.RelationDef.ChildText;
            }
            else if (SelectedSubClasses == null || SelectedSubClasses.Count == 0)
            {
                var sb = new StringBuilder();
                foreach (var c in SelectedClasses.Select(ciVm => ciVm.ClassDef))
                {
                    sb.AppendLine($"{_idfPath} | Class:{c.Name}");
                }
                result = sb.ToString();
            }
            else
            {
                var sb = new StringBuilder();
                foreach (var sc in SelectedSubClasses.Select(sciVm => sciVm.SubClassDef))
                {
                    sb.AppendLine($"{_idfPath} | Class:{sc.Class.Name}, SubClass: {sc.Name}");
                }
                result = sb.ToString();
            }
            return result;
        }

        public void ListClassNames()
        {
            Classes.Clear();
            // Only classes with objects whose object definition is visible, listed in descending
            // ClassOrder.
            var cDefs = _dbSession.DbFacade.ListClassesWithObjects().Where(cd => cd.ObjectDef.IsVisible);
            foreach (var cd in cDefs.OrderByDescending(cd => cd.ClassOrder))
            {
                var ciVm = new ClassItemViewModel(cd);
                // The subscription is what connects a user's check on this item to
                // SelectedClasses.
                ciVm.PropertyChanged += ClassItemViewModel_PropertyChanged;
                Classes.Add(ciVm);
            }
        }

        private void ClassItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ClassItemViewModel.IsCheckedProperty)
            {
                UpdateSelectedClass(sender as ClassItemViewModel);
            }
        }

        public void ListSubClassNames()
        {
            SubClasses.Clear();
            // Flattens the subclass definitions of all selected classes and keeps the visible
            // ones. Each one is then kept only if the database reports objects for its MetaId.
            foreach (ISubClassDef scDef in SelectedClasses.SelectMany(ciVm => ciVm.ClassDef.SubClassDefs).Where(scd => scd.ObjectDef.IsVisible))
            {
                if (_dbSession.DbFacade.SubClassHasObjects(scDef.MetaId))
                {
                    var sciVm = new SubClassItemViewModel(scDef);
                    // Links each subclass item's check changes to UpdateSelectedSubClass.
                    sciVm.PropertyChanged += SubClassItemViewModel_PropertyChanged;
                    SubClasses.Add(sciVm);
                }
            }
        }

        private void SubClassItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SubClassItemViewModel.IsCheckedProperty)
            {
                UpdateSelectedSubClass(sender as SubClassItemViewModel);
            }
        }
    }
}
