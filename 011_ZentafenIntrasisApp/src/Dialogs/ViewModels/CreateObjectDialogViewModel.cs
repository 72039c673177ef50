/*
 * Drives a dialog in which the user picks a class, fills in attributes and creates objects one
 * after another in a cloned database session. Each new object starts as a template object, and its
 * attribute items are shown in two grids. AttributeItems holds a fixed head (class, relation rule,
 * related-to, public id, object name) followed by the class attributes and the sub-class item, and
 * SubAttributeItems holds the sub-class attributes. Moving from a root item to any other item
 * validates the root items, then creates and saves the real object with its relations. NewAction
 * then stores the object in the list area and builds a fresh template, carrying over items marked
 * Clone. Selecting a list row reloads that object, and ConfirmExitApplication ends the data
 * session and closes the cloned session.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.SystemUtils;
using Zentafen.Common.Utils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents;
using NetTopologySuite.Geometries;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IDbTransaction = Zentafen.Db.Common.IDbTransaction;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    /// <summary>
    /// Implements IAttributeGridCloneController so attribute grids can offer the Clone flag;
    /// IsCloneEnabled is always true here.
    /// </summary>
    public class CreateObjectDialogViewModel : BaseDialogViewModel, IAttributeGridCloneController
    {
        /// <summary>
        /// The dialog works on its own clone of the caller's session, so its data session,
        /// transactions and DisableEvents changes go through this clone, which is closed in
        /// ConfirmExitApplication.
        /// </summary>
        private readonly SessionBase _dbSession;
        private readonly DatabaseViewViewModel _databaseViewViewModel;

        /// <summary>
        /// Items of the fixed head of AttributeItems plus the sub-class item, kept in fields so
        /// AttrBase_PropertyChanged can recognise the sender and cascade Clone flags between them.
        /// </summary>
        private ClassItemViewModel _classItemViewModel;
        private RelationRulesItemViewModel _relationRulesItemViewModel;
        private RelatedToItemViewModel _relatedToItemViewModel;
        private PublicIdItemViewModel _publicIdItemViewModel;
        private SubClassItemViewModel _subClassItemViewModel;

        /// <summary>
        /// Backing fields of the two grid selections; some redirects in the setters assign them
        /// directly without raising a change notification.
        /// </summary>
        private AttributeBaseItemViewModel _currentAttribute;
        private AttributeBaseItemViewModel _currentSubAttribute;
        /// <summary>
        /// Unsaved object built from the selected class and sub-class; it feeds the grids before
        /// creation and supplies Class and SubClass to CreateObject.
        /// </summary>
        private IObject _templateObject;
        /// <summary>
        /// Object created in the database, or picked from the list area, that the grids are bound
        /// to; null while only the template is shown, and PublicId &gt; 0 marks it as saved in
        /// several checks.
        /// </summary>
        private IObject _currentObject;
        /// <summary>
        /// Class and sub-class the template is built from; SetCurrentObject compares them by MetaId
        /// to decide whether a grid must be rebuilt.
        /// </summary>
        private IClassDef _classDef;
        private ISubClassDef _subClassDef;

        /// <summary>
        /// Number of consecutive failed commits in TrySaveCurrentObjects; reset to 0 on success and
        /// before each object is saved.
        /// </summary>
        private int _tryCommitCounter;

        /// <summary>
        /// Asks the view to focus an item; specialCase is true only when focusing the related-to
        /// item after switching to a specified id, and dispatch is false only for the initial focus
        /// set in NewAction.
        /// </summary>
        public delegate void SetAttributeFocusHandler(AttributeBaseItemViewModel item, bool specialCase, bool dispatch);

        public event SetAttributeFocusHandler OnSetAttributeFocus;

        public CreateObjectDialogViewModel(SessionBase dbSession, DatabaseViewViewModel databaseViewViewModel)
        {
            // The clone is requested through the dialog service; the cast must yield a
            // SessionBase, since every later call goes through _dbSession.
            _dbSession = (dbSession.CloneSession(DialogService.Instance) as SessionBase)!;
            _databaseViewViewModel = databaseViewViewModel;

            AttributeItems = new ObservableCollection<AttributeBaseItemViewModel>();
            SubAttributeItems = new ObservableCollection<AttributeBaseItemViewModel>();

            ShowSelectionNodeObjectsCommand = new RelayCommand(_ => _databaseViewViewModel.ShowSelectionNodeObjects());
            // Starts a CreateObject data session before Init builds any view models;
            // ConfirmExitApplication ends it.
            CreateNewSession();

            // Init clears _inConstructor at its end, so class changes raised after this point run
            // the full class-change handling in AttrBase_PropertyChanged.
            Init();
        }

        /// <summary>
        /// Opens the dialog preset to a class and optionally a sub-class, but only if the class is
        /// among those the user may create; otherwise it behaves like the basic constructor.
        /// </summary>
        public CreateObjectDialogViewModel(
            SessionBase dbSession, 
            DatabaseViewViewModel databaseViewViewModel,
            IClassDef classDef,
            ISubClassDef subClassDef) : this(dbSession, databaseViewViewModel)
        {
            // Matching is by MetaId rather than by reference.
            if (classDef != null && _dbSession.DbFacade.ListCreatableClasses(_dbSession.DbUser).Any(cd => cd.MetaId == classDef.MetaId))
            {
                // _inConstructor is already false here, so a class change reported by the class
                // item runs the class-change branch of AttrBase_PropertyChanged, which is where
                // _classDef is assigned and NewAction builds the template; the next line reads
                // _classDef.
                _classItemViewModel.SelectClassDef(classDef);
                // The sub-class is applied only if it belongs to the chosen class and its object
                // def is visible; the grids are then rebuilt from the template with cloned values
                // applied.
                if(subClassDef != null && _classDef.SubClassDefs.Any(s => s.MetaId == subClassDef.MetaId && s.ObjectDef.IsVisible))
                {
                    _subClassItemViewModel.SelectSubClassDef(this._classDef, subClassDef, true);
                    this.AddObjectAttributes(this._templateObject, true);
                }
            }
        }

        private void CreateNewSession()
        {
            _dbSession.DbFacade.DataDAO.StartNewSession(DataSessionType.CreateObject, Translations.Strings.CreateObjectDialog);
        }

        private void Init()
        {   
            // The list area shares the cloned session; its Status and SelectedObject changes are
            // forwarded by CreateObjectListAreaViewModel_PropertyChanged.
            CreateObjectListAreaViewModel = new CreateObjectListAreaViewModel(_dbSession);
            CreateObjectListAreaViewModel.PropertyChanged += CreateObjectListAreaViewModel_PropertyChanged;

            // When create object dialog is opened for the first time, add classItem listing available classes to create 
            InitClassItemViewModel();

            // Delete is available for a created object or, before creation, for a template, in
            // which case DeleteAction only resets the attributes.
            DeleteCommand = new RelayCommand(DeleteAction, _ => _currentObject != null || _templateObject != null);
            CloseCommand = new RelayCommand(OnClose);
            // New is enabled only once the current object has a nonzero PublicId and every item in
            // both grids is valid; AreAttributesValid(false) runs on each requery.
            NewCommand = new RelayCommand(NewAction, _ => _currentObject != null && _currentObject.PublicId != 0 && this.AreAttributesValid(false));
            _inConstructor = false;

        }

        /// <summary>
        /// Relays list-area changes: a status change becomes a NewOfTotalStatus change, and a new
        /// selection is loaded through SetCurrentObject.
        /// </summary>
        private void CreateObjectListAreaViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CreateObjectListAreaViewModel.StatusProperty)
            {
                OnPropertyChanged(NewOfTotalStatusProperty);
            }
            if (e.PropertyName == CreateObjectListAreaViewModel.SelectedObjectProperty)
            {
                // SetCurrentObject returns false when the current object has invalid attributes;
                // the list's selected rows are then cleared and the grids keep showing the current
                // object.
                if (!SetCurrentObject(CreateObjectListAreaViewModel.SelectedObject))
                {
                    if (this.CreateObjectListAreaViewModel.SelectedRows.Any())
                    {
                        this.CreateObjectListAreaViewModel.SelectedRows.Clear();
                    }
                }
            }
        }
        public ICommand DeleteCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }
        public ICommand NewCommand { get; private set; }
        private ICommand ShowSelectionNodeObjectsCommand { get; }

        public CreateObjectListAreaViewModel CreateObjectListAreaViewModel { get; private set; }

        public List<IObject> RelatedObjects { get; set; }
        public List<IAttribute> Attributes { get; set; }

        public String CreateObjectInDbHeader
        {
            get
            {
                // Formats the translated header with the name of the session's IdfFile.
                return String.Format(Translations.Strings.CreateObjectInDb, _dbSession.IdfFile.Name);
            }
        }

        /// <summary>
        /// Cloning is offered unconditionally in this dialog.
        /// </summary>
        public bool IsCloneEnabled
        {
            get
            {
                return true;
            }
        }

        public int FontSize
        {
            get { return ZentafenOptions.Instance.WindowTextSize; }
        }

        public ObservableCollection<AttributeBaseItemViewModel> AttributeItems { get; }
        public ObservableCollection<AttributeBaseItemViewModel> SubAttributeItems { get; }
        public AttributeBaseItemViewModel CurrentAttribute
        {
            get => _currentAttribute;
            // Selection is kept exclusive with CurrentSubAttribute, and a change can redirect the
            // focus instead of taking the requested item.
            set
            {
                if (_currentAttribute == value)
                {
                    return;
                }

                // Before moving to a non-root item or to the public id item, an invalid related-to
                // item and then an invalid relation-rule item take the focus back; the request is
                // dropped without raising CurrentAttribute.
                if (value != null && (!value.IsRootAttribute || value == _publicIdItemViewModel))
                {
                    if (_relatedToItemViewModel is { IsValid: false })
                    {
                        _currentAttribute = _relatedToItemViewModel;
                        OnSetAttributeFocus?.Invoke(_currentAttribute, false, true);
                        return;
                    }
                    if (_relationRulesItemViewModel is { IsValid: false })
                    {
                        _currentAttribute = _relationRulesItemViewModel;
                        OnSetAttributeFocus?.Invoke(_currentAttribute, false, true);
                        return;
                    }
                }
                _currentAttribute = value;
                // Leaving the root items can create the object here; if the root items are
                // invalid, the selection falls back to the public id item and the view is asked to
                // focus it.
                if (!TryGenerateObject(_currentAttribute))
                {
                    _currentAttribute = _publicIdItemViewModel;
                    OnSetAttributeFocus?.Invoke(_currentAttribute, false, true);
                }
                OnPropertyChanged(CurrentAttributeProperty);
                // A non-null main selection clears the sub-grid selection; that nested set with
                // null passes every check and does not recurse back.
                if (_currentAttribute != null)
                {
                    CurrentSubAttribute = null;
                }
            }
        }
        public AttributeBaseItemViewModel CurrentSubAttribute
        {
            get => _currentSubAttribute;
            // Mirrors CurrentAttribute for the sub-attribute grid; when redirected, the main-grid
            // field is set directly, the sub selection becomes null and only the
            // CurrentSubAttribute change is raised.
            set
            {
                if (_currentSubAttribute == value)
                {
                    return;
                }

                if (value != null && (!value.IsRootAttribute || value == _publicIdItemViewModel))
                {
                    if (_relatedToItemViewModel is { IsValid: false })
                    {
                        _currentAttribute = _relatedToItemViewModel;
                        _currentSubAttribute = null;
                        OnSetAttributeFocus?.Invoke(_currentAttribute, false, true);
                        OnPropertyChanged(CurrentSubAttributeProperty);
                        return;
                    }
                    if (_relationRulesItemViewModel is { IsValid: false })
                    {
                        _currentAttribute = _relationRulesItemViewModel;
                        _currentSubAttribute = null;
                        OnSetAttributeFocus?.Invoke(_currentAttribute, false, true);
                        OnPropertyChanged(CurrentSubAttributeProperty);
                        return;
                    }
                }
                _currentSubAttribute = value;
                if (!TryGenerateObject(_currentSubAttribute))
                {
                    _currentAttribute = _publicIdItemViewModel;
                    _currentSubAttribute = null;
                    OnSetAttributeFocus?.Invoke(_currentAttribute, false, true);
                }
                OnPropertyChanged(CurrentSubAttributeProperty);
                // A non-null sub selection clears CurrentAttribute; setting it to null skips all
                // checks there, so the two setters stop after one round.
                if (_currentSubAttribute != null)
                {
                    CurrentAttribute = null;
                }
            }
        }

        /// <summary>
        /// Decides whether moving to currentAttribute is allowed, creating the object on the way.
        /// It returns true without touching the database for a null target, an already saved object
        /// (PublicId &gt; 0) or another root item. For a non-root target it validates only root
        /// items, which may reserve the typed public id, and on success calls CreateObject.
        /// Example: with no current object and valid root items, clicking a class attribute creates
        /// and saves the object; if any root item reports IsValid false it returns false.
        /// </summary>
        private bool TryGenerateObject(AttributeBaseItemViewModel currentAttribute)
        {
            if (currentAttribute == null)
            {
                return true;
            }

            if (_currentObject?.PublicId > 0)
            {
                return true;
            }

            if (currentAttribute.IsRootAttribute)
            {
                return true;
            }

            if (this.AreAttributesValid(true))
            {
                CreateObject();
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Names passed to OnPropertyChanged; CurrentAttribute, CurrentSubAttribute and
        /// NewOfTotalStatus are the ones raised in this class.
        /// </summary>
        public static String ListAreaObjectsProperty => "ListAreaObjects";
        public static String TitleListProperty => "TitleList";
        public static String NewOfTotalStatusProperty => "NewOfTotalStatus";
        public static String SelectedListItemProperty => "SelectedListItem";
        public static String IsExpandedProperty => "IsExpanded";
        public static String SelectedDataRowsProperty => "SelectedDataRows";
        public static String DataViewProperty => "DataView";
        public static String CurrentAttributeProperty => "CurrentAttribute";
        public static String CurrentSubAttributeProperty => "CurrentSubAttribute";

        /// <summary>
        /// While true, a ClassDefViewModel change neither clears attributes nor calls NewAction;
        /// Init sets it to false at its end.
        /// </summary>
        private bool _inConstructor = true;
        /// <summary>
        /// Reads through to the list area's Status; its change is raised whenever the list area
        /// reports a status change or this class alters the object set.
        /// </summary>
        public string NewOfTotalStatus
        {
            get { return this.CreateObjectListAreaViewModel.Status; }
        }

        /// <summary>
        /// Returns true at once after a critical exception, without any cleanup. Otherwise it ends
        /// pending edits and refuses to close while a current object has invalid attributes. On
        /// success it disposes the list area and sets it to null, removes and unhooks every
        /// attribute item, ends the CreateObject data session and closes the cloned session.
        /// </summary>
        public bool ConfirmExitApplication()
        {
            if (HasCriticalException)
            {
                return true;
            }
            // Passing false ends edits and re-enables session events without adding the current
            // object to the list.
            EndEditsAndSaveCurrentState(false);

            if (_currentObject != null && !this.AreAttributesValid(false))
            {
                DialogService.Instance.ShowMessageBox(
                    this,
                    Translations.Strings.TheCurrentObjectHasMissingMandatoryAttributes,
                    Translations.Strings.Intrasis,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);

                return false;
            }

            this.CreateObjectListAreaViewModel?.Dispose();
            this.CreateObjectListAreaViewModel = null;

            // Clearing also resets CurrentAttribute and CurrentSubAttribute when they point into
            // these lists.
            ClearAttributeList(AttributeItems, false);
            ClearAttributeList(SubAttributeItems, false);

            this._dbSession.DbFacade.DataDAO.EndCurrentSession();
            this._dbSession.Close(false);

            return true;
        }

        /// <summary>
        /// DialogResult false closes the dialog only when ConfirmExitApplication agreed.
        /// </summary>
        private void OnClose(Object param)
        {
            if (ConfirmExitApplication())
            {
                DialogResult = false;
            }
        }

        /// <summary>
        /// Commits pending edits of the selected items and re-enables events on the current data
        /// session, which SaveCurrentObject disables after each save. With updateList true, the
        /// current object is added to the list area if missing and scrolled into view.
        /// </summary>
        void EndEditsAndSaveCurrentState(bool updateList)
        {
            CurrentAttribute?.EndEdit();
            CurrentSubAttribute?.EndEdit();

            if (_dbSession.DbFacade.DataDAO.CurrentZentafenSession != null)
            {
                _dbSession.DbFacade.DataDAO.CurrentZentafenSession.DisableEvents = false;
            }

            if (!updateList || _currentObject == null)
            {
                return;
            }

            if (!this.CreateObjectListAreaViewModel.IsInList(_currentObject))
            {
                this.CreateObjectListAreaViewModel.AddOrUpdateObject(_currentObject);
            }

            this.CreateObjectListAreaViewModel.ScrollToObject(_currentObject);
        }

        /// <summary>
        /// Walks both grids as one sequence, with Union dropping an item present in both;
        /// onlyRootAttributes limits the check to root items. A public id item holding a value,
        /// while no object has been saved, must also succeed in TryReservePublicId against the
        /// database, so this check can contact the database whenever it runs.
        /// </summary>
        private bool AreAttributesValid(bool onlyRootAttributes)
        {
            foreach (var attributeItem in AttributeItems.Union(SubAttributeItems))
            {
                if (onlyRootAttributes && !attributeItem.IsRootAttribute)
                {
                    continue;
                }

                if (!attributeItem.IsValid)
                {
                    return false;
                }

                if (attributeItem is PublicIdItemViewModel publicIdItemViewModel && publicIdItemViewModel.PublicId.HasValue 
                    && (_currentObject == null || _currentObject.PublicId <= 0) && !publicIdItemViewModel.TryReservePublicId(this._dbSession))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Empties a grid from the end, unhooking AttrBase_PropertyChanged from each removed item;
        /// skipFirst keeps index 0, the class item in AttributeItems. Selections pointing into the
        /// list are cleared first so no removed item stays selected. Example: six items with
        /// skipFirst true removes five, then sets Clone false on the remaining class item.
        /// </summary>
        private void ClearAttributeList(ObservableCollection<AttributeBaseItemViewModel> attributeItems, bool skipFirst)
        {
            if (attributeItems.Contains(_currentAttribute))
            {
                CurrentAttribute = null;
            }
            if (attributeItems.Contains(_currentSubAttribute))
            {
                CurrentSubAttribute = null;
            }
            int start = skipFirst ? 1 : 0;
            while (attributeItems.Count > start)
            {
                int iLast = attributeItems.Count - 1;
                attributeItems[iLast].PropertyChanged -= AttrBase_PropertyChanged;

                attributeItems.RemoveAt(iLast);
            }
            if (attributeItems.Count == 1)
            {
                attributeItems[0].Clone = false;
            }
        }

        /// <summary>
        /// Orders the members by AttributeOrder and passes them, with this class's
        /// selection-alternative, control-attribute and property-changed handlers, to
        /// AttributeUtils.AddAttributes, which adds items to the given grid.
        /// </summary>
        private void PopulateAttributeList(IObject obj, IEnumerable<IAttributeMember> attrMembers, 
            ObservableCollection<AttributeBaseItemViewModel> attributeItems)
        {
            var query = attrMembers.OrderBy(y => y.AttributeOrder);
            AttributeUtils.AddAttributes(_dbSession, obj, query, attributeItems, 
                SelectionAlternativeChangedEventHandler,
                ControlAttributeChangedEventHandler,
                AttrBase_PropertyChanged,
                false, false, true, true);
        }

        /// <summary>
        /// Creates the class item on first use and puts it back as item 0 whenever AttributeItems
        /// is empty; removing then adding the handler keeps one subscription after
        /// ClearAttributeList has unhooked it.
        /// </summary>
        private void InitClassItemViewModel()
        {
            // When create object dialog is opened for the first time, add classItem listing available classes to create 
            if (_classItemViewModel == null)
            {
                _classItemViewModel = new ClassItemViewModel(_dbSession, Translations.Strings.Create);
                // _classDef may be null here, as on a fresh dialog; the handler is attached only
                // afterwards, so this selection does not reach AttrBase_PropertyChanged.
                _classItemViewModel.SelectClassDef(_classDef);

                _classItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
            }
            if (AttributeItems.Count == 0)
            {
                _classItemViewModel.PropertyChanged -= AttrBase_PropertyChanged;
                _classItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
                AttributeItems.Add(_classItemViewModel);    // Base Class
            }
        }

        /// <summary>
        /// Rebuilds the grids for obj, which is either the template or a loaded object.
        /// AttributeItems keeps a fixed head of five items: class, relation rule, related-to,
        /// public id and object name, followed by the class attributes and the sub-class item. The
        /// sub-class attributes go to SubAttributeItems. applyClonedValues controls whether values
        /// of items marked Clone are copied into the rebuilt items.
        /// </summary>
        private void AddObjectAttributes(IObject obj, bool applyClonedValues)
        {
            InitClassItemViewModel();

            bool updateOnly = false;
            // Only the class item present means the fixed items must be created for obj; with no
            // class or object, the class item is enabled so a class can be picked. Otherwise the
            // existing fixed items are rebound below.
            if (AttributeItems.Count == 1)
            {
                if(_classDef != null && obj != null)
                {
                    _relationRulesItemViewModel = new RelationRulesItemViewModel(_dbSession, obj, obj.Class, Translations.Strings.SelectRelation);
                    _relationRulesItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
                    AttributeItems.Add(_relationRulesItemViewModel);

                    _relatedToItemViewModel = new RelatedToItemViewModel(_dbSession, ShowSelectionNodeObjectsCommand);
                    _relatedToItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
                    AttributeItems.Add(_relatedToItemViewModel);

                    _publicIdItemViewModel = new PublicIdItemViewModel(this._dbSession, obj);
                    _publicIdItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
                    AttributeItems.Add(_publicIdItemViewModel);

                    ObjectAttributeItemViewModel objectAttributeItemViewModel = new ObjectAttributeItemViewModel(_dbSession, obj, Translations.Strings.ObjectName);
                    objectAttributeItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
                    AttributeItems.Add(objectAttributeItemViewModel);
                }
                else
                {
                    _classItemViewModel.IsEnabled = true;
                }
            }  
            else
            {
                updateOnly = true;
            }

            // Cache what editors we have in controls and what values
            List<AttributeBaseItemViewModel> clonedAttributes = this.AttributeItems.Where(a => a.Clone).ToList();
            List<AttributeBaseItemViewModel> clonedSubAttributes = this.SubAttributeItems.Where(a => a.Clone).ToList();

            this.SubAttributeItems.Clear();

            // Drops everything after the five fixed items, unhooking each; with only the class
            // item present the loop does nothing.
            while (AttributeItems.Count > 5)
            {
                var viewModel = AttributeItems.Last();
                AttributeItems.RemoveAt(AttributeItems.Count - 1);
                viewModel.PropertyChanged -= AttrBase_PropertyChanged;
            }

            #region Fixed attributes
            // Set the objects to attributes
            if (updateOnly)
            {
                // Fixed items keep their instances across objects; each is rebound to obj, with
                // the second argument true only when applyClonedValues and the item's own Clone
                // flag are both set.
                foreach (AttributeBaseItemViewModel item in AttributeItems)
                {
                    item.SetAttributeObject(obj, applyClonedValues && item.Clone);
                }
            }

            // With no object, only the items already in the head remain; class attributes, the
            // sub-class item and cloned values are skipped.
            if (obj == null)
            {
                return;
            }
            #endregion

            // Class specific attributes
            PopulateAttributeList(obj, obj.Class.ObjectDef.AttributeMembers, AttributeItems);

            // Create and add SubClass info...
            if (_subClassItemViewModel == null)
            {
                // Created once per class choice; the class-change handler and
                // ClearNonClonedAttributes reset the field so a new one is built.
                _subClassItemViewModel = new SubClassItemViewModel(_dbSession, obj);
                _subClassItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
                _subClassItemViewModel.OnSubClassChanged += SubClassItemViewModel_OnSubClassChanged;
            }
            // Added after the class attributes, so it ends AttributeItems and is removed by the
            // trimming loop on the next rebuild.
            AttributeItems.Add(_subClassItemViewModel);
            _subClassItemViewModel.PropertyChanged -= AttrBase_PropertyChanged;
            _subClassItemViewModel.PropertyChanged += AttrBase_PropertyChanged;

            // Sub-class attributes are shown only when the class has SpecialRegIsActive set.
            if (obj.SubClass != null && obj.Class.SpecialRegIsActive)
            {
                // SubClass specific attributes
                PopulateAttributeList(obj, obj.SubClass.ObjectDef.AttributeMembers, SubAttributeItems);
            }
            // Applied after both grids are rebuilt, so cloned values land on the new item
            // instances.
            ApplyClonedAttributeValues(clonedAttributes, AttributeItems, applyClonedValues);
            ApplyClonedAttributeValues(clonedSubAttributes, SubAttributeItems, applyClonedValues);
        }

        /// <summary>
        /// Carries Clone flags, and values when applyValue is true, from old items to new items
        /// with the same AttributeDef MetaId that implement ICloneableCommonAttribute. Old items
        /// with no AttributeDef, or with no matching new item, are skipped. Example: a cloned
        /// attribute with MetaId 12 sets Clone on the new item with MetaId 12 and, with applyValue,
        /// passes the old item to its CloneItem.
        /// </summary>
        private static void ApplyClonedAttributeValues(IEnumerable<AttributeBaseItemViewModel> oldCloneAttributes, IList<AttributeBaseItemViewModel> newAttributeItems, bool applyValue)
        {
            foreach (AttributeBaseItemViewModel attrBase in oldCloneAttributes.Where(a => a.AttributeDef != null))
            {
                int attributeDefMetaId = attrBase.AttributeDef!.MetaId;
                if (newAttributeItems.FirstOrDefault(a => a.AttributeDef != null && a.AttributeDef.MetaId == attributeDefMetaId) 
                    is ICloneableCommonAttribute cloneableAttribute)
                {
                    if (applyValue)
                    {
                        cloneableAttribute.CloneItem(attrBase);
                    }
                    cloneableAttribute.Clone = true;
                }
            }
        }

        /// <summary>
        /// Reacts to a new sub-class choice by emptying the sub-grid and updating _subClassDef. For
        /// an existing current object, the sub-class attributes are rebuilt, and if the object
        /// already has an ObjectId, counter items are told to refresh Value and TextColor.
        /// </summary>
        private void SubClassItemViewModel_OnSubClassChanged(object sender, EventArgs e)
        {
            if (SubAttributeItems.Count != 0)
            {
                ClearAttributeList(SubAttributeItems, false);
            }

            if (_subClassItemViewModel.SubClassDefViewModel != null)
            {
                _subClassDef = _subClassItemViewModel.SubClassDefViewModel.SubClassDef;
                if (_currentObject != null)
                {
                    if (_currentObject.SubClass != null && _currentObject.Class.SpecialRegIsActive)
                    {
                        PopulateAttributeList(_currentObject, _currentObject.SubClass.ObjectDef.AttributeMembers, SubAttributeItems);
                    }   
                    if (_currentObject.ObjectId != 0)
                    {
                        foreach (AttributeBaseItemViewModel counterControl in this.SubAttributeItems.Where(
                                     attrItem => attrItem is CounterItemViewModel))
                        {
                            counterControl.TriggerProperty(AttributeItemViewModel<string>.ValueProperty);
                            counterControl.TriggerProperty(AttributeBaseItemViewModel.TextColorProperty);
                        }
                    }
                }
            }
            else 
            {
                _subClassDef = null;
            }
        }

        /// <summary>
        /// Handles changes from every attribute item: validity changes re-query commands, Clone
        /// changes cascade, class changes restart creation, and relation item changes revalidate
        /// the relation while the object is unsaved.
        /// </summary>
        private void AttrBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not AttributeBaseItemViewModel attrBase)
            {
                return;
            }

            // Any one of the mandatory or unique attribues in an attribute group might cause disabling of NEW-button, therefore we cannot test IsDirty.
            if (e.PropertyName == AttributeBaseItemViewModel.IsValidProperty)
            {
                // Forces WPF to re-query CanExecute, so the New and Delete commands follow
                // validity changes.
                CommandManager.InvalidateRequerySuggested();
            }
            else if (e.PropertyName == AttributeBaseItemViewModel.CloneProperty)
            {
                // Clone propagates upward: cloning any main-grid item other than the class item,
                // the sub-class item included, also clones the class item; cloning related-to also
                // clones the relation rule; cloning a sub-attribute clones the sub-class item.
                // Un-cloning propagates downward: the class item clears every item, the sub-class
                // item clears the sub-grid, and the relation rule clears related-to.
                if (attrBase.Clone)
                {
                    if (attrBase != _classItemViewModel && this.AttributeItems.Contains(attrBase))
                    {
                        // Cloning a fixed attribute will also set the class attribute to clone
                        _classItemViewModel.Clone = true;

                        if (attrBase == _relatedToItemViewModel)
                        {
                            _relationRulesItemViewModel.Clone = true;
                        }
                    }
                    else if(this.SubAttributeItems.Contains(attrBase))
                    {
                        _subClassItemViewModel.Clone = true;
                    }
                }
                else if(attrBase == _classItemViewModel)
                {
                    foreach (var item in this.AttributeItems.Union(this.SubAttributeItems))
                    {
                        item.Clone = false;
                    }
                }
                else if(attrBase == _subClassItemViewModel)
                {
                    foreach (var item in this.SubAttributeItems)
                    {
                        item.Clone = false;
                    }
                }
                else if (attrBase == _relationRulesItemViewModel)
                {
                    _relatedToItemViewModel.Clone = false;
                }
            }
            else if (sender == _classItemViewModel)
            {
                if (e.PropertyName == ClassItemViewModel.ClassDefViewModelProperty)
                {
                    // A class change is ignored while _inConstructor is true. Otherwise a switch
                    // to a different class clears the sub-grid and every main item except the
                    // class item, drops the sub-class item and lets NewAction build a template for
                    // the new class.
                    if (_classItemViewModel.ClassDefViewModel != null && !_inConstructor)
                    {
                        // Changing class, clear attributes items (except classDef viewModelItem)
                        if (_classDef != null && _classDef.MetaId != _classItemViewModel.ClassDefViewModel.ClassDef.MetaId)
                        {
                            ClearAttributeList(AttributeItems, true);
                            ClearAttributeList(SubAttributeItems, false);
                        }
                        _classDef = _classItemViewModel.ClassDefViewModel.ClassDef;
                        _subClassItemViewModel = null;

                        NewAction(null);

                        OnPropertyChanged(NewOfTotalStatusProperty);
                    }
                        
                    // Runs for every ClassDefViewModel change, also during construction or when
                    // the selection becomes null, so the list area always receives the current
                    // _classDef.
                    this.CreateObjectListAreaViewModel.SelectedClass = _classDef; 

                    return;
                }
            }
            else if ((_currentObject == null || _currentObject.PublicId <= 0)
                && (sender == _relatedToItemViewModel || sender == _relationRulesItemViewModel))
            {
                // Only changes from the relation-rule or related-to item reach here, and only
                // while no object has been saved. IsEnabled and TextColor changes are skipped,
                // since GetRelationSelectionAndValidation itself sets IsEnabled on the related-to
                // item and would otherwise re-run this validation.
                if (e.PropertyName == AttributeBaseItemViewModel.IsEnabledProperty
                    || e.PropertyName == AttributeBaseItemViewModel.TextColorProperty)
                {
                    return;
                }

                string? validationMsgRelationRule = null, validationMsgRelationObject = null;
                
                List<IObject>? newRelatedObjects = null;
                RelationSelection? relationSelection = null;
                // Switching the related-to item to a specified id clears its id text and asks the
                // view to focus it. Validation waits for the next change, so both messages end as
                // null and no related objects are passed on.
                if (sender == _relatedToItemViewModel && e.PropertyName == RelatedToItemViewModel.ObjectRelationTypeProperty
                    && _relatedToItemViewModel.ObjectRelationType == RelationObjectSelectionType.SpecifiedId)
                {
                    _relatedToItemViewModel.PublicId = String.Empty;
                    OnSetAttributeFocus?.Invoke(_relatedToItemViewModel, true, true); 
                }
                else
                {
                    GetRelationSelectionAndValidation(out validationMsgRelationRule, out validationMsgRelationObject, out newRelatedObjects, out relationSelection);
                }

                _relationRulesItemViewModel.ValidationError = validationMsgRelationRule;
                _relatedToItemViewModel.ValidationError = validationMsgRelationObject;

                // The list area receives the validated objects and selection, or nulls when
                // invalid; when it returns true the status text is refreshed.
                if (this.CreateObjectListAreaViewModel.TrySetNewRelation(newRelatedObjects, relationSelection, _relatedToItemViewModel.ObjectRelationType))
                {
                    OnPropertyChanged(NewOfTotalStatusProperty);
                }
            }
        }

        /// <summary>
        /// Works out the relation the new object would get and the messages for the two relation
        /// items. With no rule chosen, related-to is cleared and disabled and all outputs stay
        /// null. Otherwise the direction is Parent when the rule shows parent text, else Child.
        /// ValidateRelation checks the selected class against the target class and may replace
        /// relationSelection through ref, and only a valid result fills newRelatedObjects.
        /// </summary>
        private void GetRelationSelectionAndValidation(out string? validationMsgRelationRule, out string? validationMsgRelationObject, 
            out List<IObject>? newRelatedObjects, out RelationSelection? relationSelection)
        {
            validationMsgRelationRule = validationMsgRelationObject = null;
            newRelatedObjects = null;
            relationSelection = null;
            
            if (_relationRulesItemViewModel?.RelationDefViewModel?.RelationRule == null)
            {
                _relatedToItemViewModel.Clear(false);
                _relatedToItemViewModel.IsEnabled = false;
                return;
            }

            // Make sure  the new relations are possible without deleting attributes
            if (_relatedToItemViewModel != null)
            {
                relationSelection = new RelationSelection(_relationRulesItemViewModel.RelationDefViewModel.RelationRule, _relationRulesItemViewModel.RelationDefViewModel.Value,
                    _relationRulesItemViewModel.RelationDefViewModel.ShowParentText ? RelationDirection.Parent : RelationDirection.Child);
                _relatedToItemViewModel.IsEnabled = true;

                if (_relatedToItemViewModel.ObjectRelationType == RelationObjectSelectionType.SpecifiedId)
                {
                    if (_relatedToItemViewModel.RelatedObject != null)
                    {
                        if (!(UtilFunctions.ValidateRelation(ref relationSelection, this._dbSession, this._classItemViewModel.ClassDefViewModel.ClassDef, this._relatedToItemViewModel.RelatedObject.Class)))
                        {
                            validationMsgRelationRule = validationMsgRelationObject = Translations.Strings.ThisRelationIsNotValid;
                        }
                        else 
                        {
                            newRelatedObjects = [_relatedToItemViewModel.RelatedObject];
                        }
                    }
                    else
                    {
                        validationMsgRelationObject = Translations.Strings.NotValidObjectId;
                    }
                }
                else if (_relatedToItemViewModel.ObjectRelationType == RelationObjectSelectionType.SelectionNode)
                {
                    // The selection node must be non-empty and report a single class through
                    // CurrentClassMetaId; its first child then stands for the class of every
                    // entry.
                    if (_databaseViewViewModel.ObjectTreeViewModel.SelectionNode.Children.Count == 0)
                    {
                        validationMsgRelationObject = Translations.Strings.NoSelectedObjectsInSelectionNode;
                    }
                    else if (_databaseViewViewModel.ObjectTreeViewModel.SelectionNode.CurrentClassMetaId == null)
                    {
                        validationMsgRelationObject = Translations.Strings.TheObjectsInSelectionNodeAreNotOfTheSameClass;
                    }
                    else // We know all entries in SelectionNode are of the same Class
                    {
                        IClassDef childClass = _databaseViewViewModel.ObjectTreeViewModel.SelectionNode.Children[0].GetSourceObject().Class;
                        if(!(UtilFunctions.ValidateRelation(ref relationSelection, this._dbSession, this._classItemViewModel.ClassDefViewModel.ClassDef, childClass)))
                        {
                            validationMsgRelationRule = validationMsgRelationObject = Translations.Strings.ThisRelationIsNotValid;
                        }
                        else
                        {
                            newRelatedObjects = _databaseViewViewModel.ObjectTreeViewModel.SelectionNode.GetAllObjects();
                        }
                    }
                }
                // Any other outcome without related objects, including a relation type that is
                // neither specified id nor selection node, gets the generic invalid-relation
                // message unless a more specific one was already set.
                if (newRelatedObjects == null && String.IsNullOrEmpty(validationMsgRelationObject))
                {
                    validationMsgRelationObject = Translations.Strings.ThisRelationIsNotValid;
                }
            }       
        }

        /// <summary>
        /// Turns the template into a real object using its class and sub-class, with the typed
        /// public id when one is given. Counter values are set, and every item is rebound through
        /// SetAttributeObject with true, with root items locked. The object and its relations are
        /// then saved. Counter items are refreshed afterwards and the relation rule is disabled, so
        /// the relation cannot change for this object.
        /// </summary>
        private void CreateObject()
        {
            _currentObject = _publicIdItemViewModel.PublicId.HasValue
                ? _dbSession.DbFacade.DataDAO.CreateObject(_templateObject!.Class, _templateObject.SubClass, _publicIdItemViewModel.PublicId.Value, true, true)
                : _dbSession.DbFacade.DataDAO.CreateObject(_templateObject!.Class, _templateObject.SubClass, true, true);

            _dbSession.DbFacade.DataDAO.SetCounterValuesForObject(_currentObject);

            foreach (AttributeBaseItemViewModel attributeBase in this.AttributeItems.Union(this.SubAttributeItems))
            {
                attributeBase.SetAttributeObject(_currentObject, true);

                if (attributeBase.IsRootAttribute)
                {
                    attributeBase.IsEnabled = false;
                }
            }

            SaveCurrentObject(_currentObject);

            // Re-evaluate counter controls that we might have changed the referenced attribute of setting clone=false
            foreach (AttributeBaseItemViewModel counterControl in this.AttributeItems.Union(this.SubAttributeItems).Where(
                         attrItem => attrItem is CounterItemViewModel))
            {
                counterControl.TriggerProperty(AttributeItemViewModel<string>.ValueProperty);
                counterControl.TriggerProperty(AttributeBaseItemViewModel.TextColorProperty);
            }

            _relationRulesItemViewModel.IsEnabled = false;

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Saves the entities in one serializable transaction. On failure it rolls back and counts
        /// the attempt; a PostgreSQL serialization failure (SQLSTATE 40001) is retried by recursion
        /// while fewer than eight attempts have failed. Example: starting from 0, failures 1 to 7
        /// each retry, and the eighth goes to HandleDbTransactionException and is rethrown. Any
        /// other exception is handled and rethrown at once.
        /// </summary>
        private void TrySaveCurrentObjects(IList<object> newObject)
        {
            IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.Serializable);
            try
            {
                foreach (object attrEntity in newObject)
                {
                    _dbSession.DbFacade.SaveNewEntity(attrEntity, false);
                }
                transaction.Commit();
                this._tryCommitCounter = 0;
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this._tryCommitCounter++;
                if (ex is PostgresException { SqlState: "40001" } && _tryCommitCounter < 8)
                {
                    // The retry runs inside the catch block, so an exception from it propagates
                    // out of this call instead of being caught here again.
                    TrySaveCurrentObjects(newObject);
                }
                else
                {
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }
            }
        }

        /// <summary>
        /// Saves the new object first, then its relations in a second transaction, so the two
        /// commits are separate. The relations mirror GetRelationSelectionAndValidation: one for a
        /// specified related object, or one per selection-node object whose class passes
        /// ValidateRelation, with other pairs skipped. Afterwards events on the data session stay
        /// disabled until EndEditsAndSaveCurrentState or DeleteAction turns them back on.
        /// </summary>
        private void SaveCurrentObject(IObject? newObject)
        {
            if (newObject != null)
            {
                // The retry budget starts fresh for each saved object.
                this._tryCommitCounter = 0;
                TrySaveCurrentObjects(new List<object> { newObject });

                if (_relationRulesItemViewModel.RelationDefViewModel != null)
                {
                    var newObjectRelations = new List<object>();
                    var relationSelection = new RelationSelection(
                        _relationRulesItemViewModel.RelationDefViewModel.RelationRule,
                        _relationRulesItemViewModel.RelationDefViewModel.Value, 
                        _relationRulesItemViewModel.RelationDefViewModel.ShowParentText ? RelationDirection.Parent : RelationDirection.Child);

                    if (_relatedToItemViewModel.ObjectRelationType == RelationObjectSelectionType.SpecifiedId && _relatedToItemViewModel.RelatedObject != null)
                    {
                        if (UtilFunctions.ValidateRelation(ref relationSelection, _dbSession,
                                newObject.Class, _relatedToItemViewModel.RelatedObject.Class))
                        {
                            IObjectRel newObjectRel = _dbSession.DbFacade.DataDAO.CreateObjectRelation(
                                newObject, _relatedToItemViewModel.RelatedObject, relationSelection, Translations.Strings.CreateObjectDialog, true);
                            newObjectRelations.Add(newObjectRel);
                        }
                    }
                    else if (_relatedToItemViewModel.ObjectRelationType == RelationObjectSelectionType.SelectionNode)
                    {
                        foreach (var obj in _databaseViewViewModel.ObjectTreeViewModel.SelectionNode.GetAllObjects())
                        {
                            if (UtilFunctions.ValidateRelation(ref relationSelection, _dbSession,
                                    newObject.Class, obj.Class))
                            {
                                IObjectRel newObjectRel = _dbSession.DbFacade.DataDAO.CreateObjectRelation(
                                    newObject, obj, relationSelection, Translations.Strings.CreateObjectDialog, true);
                                newObjectRelations.Add(newObjectRel);
                            }
                        }
                    }

                    TrySaveCurrentObjects(newObjectRelations);
                }
                this._dbSession.DbFacade.DataDAO.CurrentZentafenSession.DisableEvents = true;
            }
        }

        /// <summary>
        /// Loads obj from the list area into the grids. It returns false, keeping the current
        /// object, when that object has invalid attributes, and a null obj starts a new template
        /// instead. Before switching, it stores the current object in the list and remembers the
        /// chosen relation rule, relation type, related id and related object, falling back to
        /// those held by the list area. These are re-applied to the rebuilt items.
        /// </summary>
        private bool SetCurrentObject(IObject? obj)
        {
            if (_currentObject == null && obj == null)
            {
                return true;
            }

            if (_currentObject != null && !this.AreAttributesValid(false))
            {
                DialogService.Instance.ShowMessageBox(
                    this,
                    Translations.Strings.TheCurrentObjectHasMissingMandatoryAttributes,
                    Translations.Strings.Intrasis,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                return false;
            }

            if (obj == null)
            {
                NewAction(null);
                CommandManager.InvalidateRequerySuggested();
                return true;
            }

            EndEditsAndSaveCurrentState(true);
            _currentObject = obj;

            // Captured before AddObjectAttributes, which may replace the relation items with new
            // instances.
            int? selectedRelationRuleMetaId = _relationRulesItemViewModel?.RelationDefViewModel?.RelationRule?.MetaId;

            RelationObjectSelectionType selectedObjectRelationType = _relatedToItemViewModel?.ObjectRelationType 
                                                                     ?? RelationObjectSelectionType.None;
            string? publicId = _relatedToItemViewModel != null ? _relatedToItemViewModel.PublicId : String.Empty;
            IObject? relatedObject = _relatedToItemViewModel?.RelatedObject;
            if (selectedRelationRuleMetaId == null && CreateObjectListAreaViewModel.RelationSelection != null)
            {
                selectedRelationRuleMetaId = CreateObjectListAreaViewModel.RelationSelection.RelationRule.MetaId;
            }

            if (relatedObject == null && CreateObjectListAreaViewModel.RelationObject != null)
            {
                relatedObject = CreateObjectListAreaViewModel.RelationObject;
                publicId = relatedObject.PublicId.ToString(CultureInfo.InvariantCulture);
                selectedObjectRelationType = CreateObjectListAreaViewModel.RelationObjectOrigin;
            }

            // A different class clears every item including the class item, so AddObjectAttributes
            // builds new fixed items for obj; the sub-grid is cleared unless both sub-classes are
            // set and share a MetaId.
            if (_classDef == null || _classDef.MetaId != obj.Class.MetaId)
            {
                _classDef = obj.Class;
                ClearAttributeList(AttributeItems, false);
            }

            if (_subClassDef == null || obj.SubClass == null || _subClassDef.MetaId != obj.SubClass.MetaId)
            {
                _subClassDef = obj.SubClass;
                ClearAttributeList(SubAttributeItems, false);
            }

            _classItemViewModel.SelectClassDef(_classDef);

            AddObjectAttributes(_currentObject, false);

            if (_relationRulesItemViewModel != null)
            {
                // Handlers are detached while restoring the relation items, so these assignments
                // do not trigger the relation handling in AttrBase_PropertyChanged.
                _relationRulesItemViewModel.PropertyChanged -= AttrBase_PropertyChanged;

                // The rule is matched by MetaId; with no remembered rule, the entry whose
                // RelationRule is null is chosen.
                _relationRulesItemViewModel.RelationDefViewModel = selectedRelationRuleMetaId.HasValue
                    ? _relationRulesItemViewModel.RelationDefs.FirstOrDefault(rdVm =>
                        rdVm.RelationRule != null && rdVm.RelationRule.MetaId == selectedRelationRuleMetaId.Value)
                    : _relationRulesItemViewModel.RelationDefs.FirstOrDefault(rdVm => rdVm.RelationRule == null);

                _relationRulesItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
            }

            if (_relatedToItemViewModel != null)
            {
                _relatedToItemViewModel.PropertyChanged -= AttrBase_PropertyChanged;
                _relatedToItemViewModel.PublicId = publicId;
                _relatedToItemViewModel.RelatedObject = relatedObject;

                _relatedToItemViewModel.RelatedToViewModel = _relatedToItemViewModel.RelatedToTypes.FirstOrDefault(rtt =>
                    rtt.ObjectRelationType == selectedObjectRelationType);
                _relatedToItemViewModel.PropertyChanged += AttrBase_PropertyChanged;
            }

            // Only the validation messages are used; the related objects and selection are
            // discarded.
            GetRelationSelectionAndValidation(out var validationMsgRelationRule, out var validationMsgRelationObject, out _, out _);
            if (_relatedToItemViewModel != null)
            {
                _relatedToItemViewModel.ValidationError = validationMsgRelationObject;
            }

            if (_relationRulesItemViewModel != null)
            {
                _relationRulesItemViewModel.ValidationError = validationMsgRelationRule;
            }

            if (_subClassItemViewModel != null)
            {
                // The sub-class handler is detached so selecting obj's sub-class does not clear
                // and rebuild the sub-grid that AddObjectAttributes has just filled.
                _subClassItemViewModel.OnSubClassChanged -= SubClassItemViewModel_OnSubClassChanged;
                _subClassItemViewModel.SelectSubClassDef(obj);
                _subClassItemViewModel.OnSubClassChanged += SubClassItemViewModel_OnSubClassChanged;
            }

            // Do not allow editing of root attributes of an already saved object
            foreach (AttributeBaseItemViewModel item in AttributeItems)
            {
                if (item.IsRootAttribute)
                {
                    item.IsEnabled = false;
                }
            } 

            CommandManager.InvalidateRequerySuggested();
            return true;
        }

        private void SelectionAlternativeChangedEventHandler(object sender, EventArgs e)
        {
            // The sender is cast to AlternativeAttributeItemViewModel, and AttributeUtils gets
            // both grids as one sequence.
            AttributeUtils.SelectionAlternativeChangedEventHandler((AlternativeAttributeItemViewModel)sender, AttributeItems.Union(SubAttributeItems));
        }

        private void ControlAttributeChangedEventHandler(object sender, ControlAttributeEventArgs e)
        {
            // The control attribute's new value is applied to each grid in turn.
            AttributeUtils.UpdateControlAttributes((AttributeBaseItemViewModel)sender, e.WasSetToValue, AttributeItems);
            AttributeUtils.UpdateControlAttributes((AttributeBaseItemViewModel)sender, e.WasSetToValue, SubAttributeItems);
        }

        /// <summary>
        /// Deletes the current object, if any, in a read-committed transaction with events
        /// re-enabled; a failure rolls back, is handled and rethrown. Without a current object only
        /// the attributes are reset. Items not marked Clone are then cleared and NewAction starts
        /// the next template.
        /// </summary>
        private void DeleteAction(Object? param)
        {
            if (_currentObject != null)
            {
                _dbSession.DbFacade.DataDAO.CurrentZentafenSession.DisableEvents = false;

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.DataDAO.DeleteObject(_currentObject, Translations.Strings.CreateObjectDialog);
                    _currentObject = null;
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(exception, this._dbSession);
                    throw;
                }

                CommandManager.InvalidateRequerySuggested();
            }
            ClearNonClonedAttributes();

            NewAction(null);
        }

        /// <summary>
        /// Resets what is not cloned. If the class item is not cloned, everything is dropped,
        /// including the class, relation and sub-class items, so the next AddObjectAttributes
        /// recreates them. If only the sub-class item is not cloned, the sub-grid and sub-class def
        /// are cleared and the sub-class item is reset to no sub-class of the cloned class.
        /// </summary>
        private void ClearNonClonedAttributes()
        {
            if (_classItemViewModel == null)
            {
                return;
            }

            if (!_classItemViewModel.Clone)
            {
                CurrentAttribute = null;
                CurrentSubAttribute = null;

                ClearAttributeList(AttributeItems, false);
                ClearAttributeList(SubAttributeItems, false);

                _classItemViewModel = null;
                _subClassItemViewModel = null;
                _classDef = null;
                _subClassDef = null;
                _relatedToItemViewModel = null;
                _relationRulesItemViewModel = null;
            }
            else if (_subClassItemViewModel is { Clone: false })
            {
                this.ClearAttributeList(this.SubAttributeItems, false);
                this._subClassDef = null;

                if (_classItemViewModel.Clone)
                {
                    _subClassItemViewModel.SelectSubClassDef(_classItemViewModel.ClassDefViewModel.ClassDef, null, false);
                }
            }
        }

        /// <summary>
        /// Finishes the current object and prepares the next. A valid current object is stored in
        /// the list and released, and non-cloned items are reset, while an invalid one stays
        /// current. The template is rebuilt with cloned values, and root items are re-enabled,
        /// related-to only when a relation rule is chosen. Focus then goes to the first root item
        /// not marked Clone.
        /// </summary>
        private void NewAction(Object? param)
        {
            if (_currentObject != null && this.AreAttributesValid(false))
            {
                EndEditsAndSaveCurrentState(true);

                _currentObject = null;

                ClearNonClonedAttributes();
            }

            CommandManager.InvalidateRequerySuggested();

            // Both selections are cleared before rebuilding, so the later CurrentAttribute
            // assignment is a real change and raises its notification.
            CurrentAttribute = null;
            CurrentSubAttribute = null;

            CreateTemplateObject();

            AddObjectAttributes(_templateObject, true);

            foreach (AttributeBaseItemViewModel item in AttributeItems)
            {
                if (item.IsRootAttribute)
                {
                    if (item == _relatedToItemViewModel)
                    {
                        _relatedToItemViewModel.IsEnabled = _relationRulesItemViewModel.RelationDefViewModel?.RelationRule != null;
                    }
                    else
                    {
                        item.IsEnabled = true;
                    }
                }
            }

            // Set the focus to the first non-cloned root attribute
            foreach (AttributeBaseItemViewModel item in AttributeItems)
            {
                if (item.IsRootAttribute && !item.Clone)
                {
                    // A root target passes TryGenerateObject without creating anything, so this
                    // only selects the item.
                    CurrentAttribute = item;
                    OnSetAttributeFocus?.Invoke(_currentAttribute, false, false);
                    break;
                }
            }
            OnPropertyChanged(NewOfTotalStatusProperty);
        }

        /// <summary>
        /// Builds _templateObject for the selected class and _subClassDef. With a class item, this
        /// happens when the class is cloned or no object is current. If an object is current and
        /// the class is not cloned, the class selection is cleared instead and the previous
        /// template is kept. Without a class item, the template comes from _classDef, or is null
        /// when no class is known.
        /// </summary>
        private void CreateTemplateObject()
        {
            if (_classItemViewModel != null)
            {
                if (_classItemViewModel.Clone || _currentObject == null)
                {
                    if (_classItemViewModel.ClassDefViewModel != null)
                    {
                        _classDef = _classItemViewModel.ClassDefViewModel.ClassDef;
                        _templateObject = _dbSession.DbFacade.DataDAO.CreateTemplateObject(_classDef, _subClassDef, true, true);
                    }
                }
                else
                {
                    _classItemViewModel.ClassDefViewModel = null;
                }
            }
            else if(_classDef != null)
            {
                _templateObject = _dbSession.DbFacade.DataDAO.CreateTemplateObject(_classDef, _subClassDef, true, true);
            }
            else
            {
                _templateObject = null;
            }
        }
    }
}
