/*
 * Lets the user pick how results are grouped (query, area, info group or coordinate squares) and
 * which classes and subclasses to include. The class list is limited to classes found among the
 * ancestors of the filtered objects along the chosen relation type. SearchForParentClasses
 * collects these into a map from class id to the subclass ids it met. Ticking a class rebuilds the
 * subclass list from that map, and changing the summation type switches the visible tab. Both
 * paths end in CheckIsCompleteStatus, which decides whether the step may advance.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Project.Tables;
using Zentafen.UIBase;
using Zentafen.UIBase.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels
{
    // --- Step 6 -------------------------------------------------------------------------

    public class Step6ViewModel : WizardStepBaseViewModel
    {
        private readonly SummationData _summationData;
        private IInfoGroupDef _selectedInfoGroupDef;
        /// <summary>
        /// NaN means no square size has been entered, which keeps the CoordinateArea choice
        /// incomplete.
        /// </summary>
        private double _coordinateSquareSize = double.NaN;
        private SummationType _summationType;
        /// <summary>
        /// Maps each ancestor class id to the subclass ids seen for it; kept for rebuilding
        /// SubClasses when classes are ticked.
        /// </summary>
        private readonly SortedList<int, HashSet<int>> _slParentClasses;
        private int _selectedTabIndex;

        #region Constructors

        public Step6ViewModel(IDbSession dbSession, SummationData summationData) : base(Strings.SelectSummation, Strings.SelectHowTheSummationShallBeImplementedAndHowToSumAndGroupTheResult)
        {
            // Starts incomplete. The SummationType assignment below re-evaluates completeness only
            // if Query differs from the field's default value.
            IsComplete = false;
            _summationData = summationData;
            SummationType = SummationType.Query;

            Classes = new System.Collections.ObjectModel.ObservableCollection<ClassDefItemViewModel>();
            SubClasses = new System.Collections.ObjectModel.ObservableCollection<SubClassDefItemViewModel>();

            SortedList<int, HashSet<int>> slParentClasses = SearchForParentClasses();

            // With a class already chosen, invisible classes are still offered; otherwise only
            // classes whose object definition is visible are listed. Both lists are sorted by
            // name.
            if (_summationData.Class != null)
            {
                foreach (IClassDef cd in from cd in dbSession.DbFacade.ListEntitiesOfIType<IClassDef>() where slParentClasses == null || slParentClasses.ContainsKey(cd.MetaId) orderby cd.Name select cd)
                {
                    ClassDefItemViewModel cdVm = new ClassDefItemViewModel(cd);
                    cdVm.PropertyChanged += cdVm_PropertyChanged;

                    Classes.Add(cdVm);
                }
            }
            else
            {
                foreach (IClassDef cd in from cd in dbSession.DbFacade.ListEntitiesOfIType<IClassDef>() where (slParentClasses == null || slParentClasses.ContainsKey(cd.MetaId)) && cd.ObjectDef.IsVisible orderby cd.Name select cd)
                {
                    ClassDefItemViewModel cdVm = new ClassDefItemViewModel(cd);
                    cdVm.PropertyChanged += cdVm_PropertyChanged;

                    Classes.Add(cdVm);
                }
            }

            _slParentClasses = slParentClasses;

            InfoGroupDefs = new System.Collections.ObjectModel.ObservableCollection<IInfoGroupDef>();

            var infogroupDefs = dbSession.DbFacade.ListEntitiesOfIType<IInfoGroupDef>();
            // Info groups are listed in their InfoGroupOrder.
            foreach (IInfoGroupDef infoGroupDef in infogroupDefs.OrderBy(flagDef => flagDef.InfoGroupOrder))
                InfoGroupDefs.Add(infoGroupDef);

            CanResize = true;
        }

        #endregion Constructors

        #region Properties

        public static string SummationTypeProperty => "SummationType";

        public static string ImageSourceProperty => "ImageSource";

        public static string SelectedTabIndexProperty => "SelectedTabIndex";

        public static string ClassesProperty => "Classes";

        public static string SubClassesProperty => "SubClasses";

        public static string SelectedInfoGroupDefProperty => "SelectedInfoGroupDef";

        #endregion Properties

        #region Properties

        public SummationType SummationType
        {
            get => _summationType;
            // Changing the type also moves to its tab and re-checks completeness through
            // ShowInfoTab.
            set
            {
                if (_summationType == value)
                    return;

                _summationType = value;

                OnPropertyChanged(SummationTypeProperty);

                ShowInfoTab();
            }
        }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                if (_selectedTabIndex == value)
                    return;

                _selectedTabIndex = value;

                OnPropertyChanged(SelectedTabIndexProperty);
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ClassDefItemViewModel> Classes { get; }

        public System.Collections.ObjectModel.ObservableCollection<SubClassDefItemViewModel> SubClasses
        {
            get; private set;
        }

        public System.Collections.ObjectModel.ObservableCollection<IInfoGroupDef> InfoGroupDefs { get; }

        public IInfoGroupDef SelectedInfoGroupDef
        {
            get => _selectedInfoGroupDef;
            set
            {
                if (_selectedInfoGroupDef == value)
                    return;

                _selectedInfoGroupDef = value;

                OnPropertyChanged(SelectedInfoGroupDefProperty);

                CheckIsCompleteStatus();
            }
        }

        public double CoordinateSquareSize
        {
            get => _coordinateSquareSize;
            set
            {
                // Does not raise PropertyChanged; it only re-evaluates completeness.
                _coordinateSquareSize = value;
                CheckIsCompleteStatus();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns the ClassDef of each ticked entry, in the name order of Classes.
        /// </summary>
        public List<IClassDef> GetSelectedClassDefs()
        {
            return Classes.Where(cdVm => cdVm.IsChecked).Select(cdVm => cdVm.ClassDef).ToList();
        }

        public List<ISubClassDef> GetSelectedSubClassDefs()
        {
            return SubClasses.Where(scdVm => scdVm.IsChecked).Select(scdVm => scdVm.SubClassDef).ToList();
        }

        /// <summary>
        /// Walks up from every filtered object through parents linked by the chosen relation type
        /// and returns a map from class id to subclass ids. Any failure, including a missing
        /// RelationType or a null FilteredObjects, is logged and yields an empty list, which then
        /// leaves Classes empty.
        /// </summary>
        public SortedList<int, HashSet<int>> SearchForParentClasses()
        {
            try
            {
                IRelationTypeDef relationTypeDef = _summationData.RelationType;
                IRelationDef relationDef = _summationData.Relation;

                if (relationTypeDef == null)
                    throw new ApplicationException("Mandatory RelationTypeDef missing!");

                SortedList<int, HashSet<int>> parentClasses = new SortedList<int, HashSet<int>>();
                int? relationDefId = relationDef?.MetaId;

                foreach (IObject inputObj in _summationData.FilteredObjects)
                {
                    foreach (IObjectRel parentObjRel in inputObj.Parent)
                    {
                        SearchParentAndParents(relationTypeDef.MetaId, relationDefId, parentObjRel, inputObj, ref parentClasses);
                    }
                }

                Kernel32.DebugLog("Found {0} parent classes!", parentClasses.Count);

                return parentClasses;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return new SortedList<int, HashSet<int>>();
            }
        }

        /// <summary>
        /// Records the parent's class, and its subclass when it has one, if this link is of the
        /// wanted relation type, then recurses into the parent's own parents of that type. Within
        /// one top-level call the visited set is shared and never pruned, so each object is
        /// expanded once and cycles end. Example: object O with parent P (class 5, subclass 12),
        /// whose parent G is class 7 with no subclass, gives {5: {12}, 7: {}}.
        /// </summary>
        private static void SearchParentAndParents(int relationTypeDefId, int? relationDefId, IObjectRel parentObjRel, IObject inputObject, ref SortedList<int, HashSet<int>> slClasses, HashSet<int> hsSearchStackHistory = null)
        {
            // kolla först denna
            IObject parent = parentObjRel.Parent;

            if (parentObjRel.Meta.RelationTypeDef.MetaId == relationTypeDefId)
            {
                // A class is registered even when no subclass is seen, so it can be offered with
                // an empty subclass set.
                if (!slClasses.ContainsKey(parent.ClassId))
                    slClasses.Add(parent.ClassId, new HashSet<int>());

                if (parent.SubClassId.HasValue)
                    slClasses[parent.ClassId].Add(parent.SubClassId.Value);
            }

            if (hsSearchStackHistory == null)
                hsSearchStackHistory = new HashSet<int>();

            hsSearchStackHistory.Add(parent.ObjectId);

            // och sen ev deras föräldrar
            foreach (IObjectRel poRel in parent.Parent.Where(oRel => oRel.Meta.RelationTypeDef.MetaId == relationTypeDefId && !hsSearchStackHistory.Contains(oRel.ParentId)))
            {
                SearchParentAndParents(relationTypeDefId, relationDefId, poRel, inputObject, ref slClasses, hsSearchStackHistory);
            }
        }
        private void cdVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only check-state changes rebuild the subclass list; completeness is then
            // re-evaluated.
            if (e.PropertyName == ClassDefItemViewModel.IsCheckedProperty)
            {
                UpdateSubClassCollection();
                CheckIsCompleteStatus();
            }
        }

        private void ShowInfoTab()
        {
            // Tab order is Query 0, Area 1, InfoGroup 2, CoordinateArea 3; unknown types fall back
            // to tab 0.
            switch (SummationType)
            {
                case SummationType.Query:
                    SelectedTabIndex = 0;
                    break;

                case SummationType.Area:
                    SelectedTabIndex = 1;
                    break;

                case SummationType.InfoGroup:
                    SelectedTabIndex = 2;
                    break;

                case SummationType.CoordinateArea:
                    SelectedTabIndex = 3;
                    break;

                default:
                    SelectedTabIndex = 0;
                    break;
            }

            CheckIsCompleteStatus();
        }

        private void CheckIsCompleteStatus()
        {
            // Query and Area need no extra input. InfoGroup needs a selected group, and
            // CoordinateArea needs a square size other than NaN. Types not listed leave IsComplete
            // unchanged.
            switch (SummationType)
            {
                case SummationType.Query:
                    IsComplete = true;
                    return;

                case SummationType.Area:
                    IsComplete = true;
                    return;

                case SummationType.InfoGroup:
                    IsComplete = SelectedInfoGroupDef != null;
                    return;

                case SummationType.CoordinateArea:
                    IsComplete = !double.IsNaN(CoordinateSquareSize);
                    return;
            }
        }

        private void UpdateSubClassCollection()
        {
            try
            {
                // Checked subclass ids are remembered so that ticks survive the rebuild for
                // subclasses that are still listed.
                HashSet<int> oldSelection = new HashSet<int>();

                foreach (SubClassDefItemViewModel subClassVm in SubClasses.Where(subClassVm => subClassVm.IsChecked))
                    oldSelection.Add(subClassVm.SubClassDef.MetaId);

                ObservableCollection<SubClassDefItemViewModel> subClasses = new ObservableCollection<SubClassDefItemViewModel>();

                if (_slParentClasses != null)
                {
                    foreach (ClassDefItemViewModel cdVm in Classes.Where(cdVm => cdVm.IsChecked))
                    {
                        // The indexer succeeds because Classes only holds classes whose ids are
                        // keys of this map.
                        HashSet<int> hsSubClasses = _slParentClasses[cdVm.ClassDef.MetaId];

                        // Only subclasses met during the ancestor search and with a visible object
                        // definition are offered, sorted by name.
                        foreach (ISubClassDef scd in from scd in cdVm.ClassDef.SubClassDefs where hsSubClasses.Contains(scd.MetaId) && scd.ObjectDef.IsVisible orderby scd.Name select scd)
                        {
                            SubClassDefItemViewModel subClassVm = new SubClassDefItemViewModel(scd) { IsChecked = oldSelection.Contains(scd.MetaId) };

                            subClasses.Add(subClassVm);
                        }
                    }
                }

                // SubClasses has a plain private setter, so the change is announced explicitly to
                // rebind the view.
                SubClasses = subClasses;

                OnPropertyChanged(SubClassesProperty);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the previous SubClasses collection stays in
                // place.
                Kernel32.DebugLog(ex.ToString());
            }
        }

        #endregion Methods
    }
}
