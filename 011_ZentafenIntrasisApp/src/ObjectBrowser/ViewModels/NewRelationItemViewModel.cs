/*
 * View model for relating the current object to one or more other objects. The constructor builds
 * RelationOptions from every relation definition whose MetaId matches a visible relation rule of
 * the current object's class, grouping rules under the definition's child or parent text.
 * AddAction takes target ids either from the typed Id or, when SelectionFolderChecked is set, from
 * ObjectIds, which it clears and then reads after executing the injected selection-folder command.
 * Each target is parsed, looked up, validated against the selected relation and checked for an
 * existing relation before being saved in its own transaction, after which the parent
 * RelationTabViewModel refreshes its relations.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents;

using Strings = Zentafen.Translations.Strings;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    public class NewRelationItemViewModel : BaseViewModel, IFocusButton
    {
        private readonly SessionBase _session;
        private RelationSelection _selectedRelation;
        private string _id;
        private readonly IObject _currentObject;
        /// <summary>
        /// When true, AddAction reads ids from ObjectIds instead of Id.
        /// </summary>
        private bool _selectionFolderChecked;
        private bool _textBoxEnabled;
        private bool _okButtonFocused;
        /// <summary>
        /// Executed at the start of every AddAction, before ObjectIds is read.
        /// </summary>
        private readonly ICommand _getSelectionFolderCommand;

        /// <summary>
        /// Property-name strings that the setters below pass to OnPropertyChanged.
        /// </summary>
        public static string IdProperty => "Id";
        public static string SelectedRelationProperty => "SelectedRelation";
        public static string SelectionFolderCheckedProperty => "SelectionFolderChecked";
        public static string TextBoxEnabledProperty => "TextBoxEnabled";
        public static string OkButtonFocusedProperty => "OkButtonFocused";
        public static string RelationOptionsProperty => "RelationOptions";

        public NewRelationItemViewModel(SessionBase session, ICommand getSelectionFolderCommand, IObject currentObject,
            RelationTabViewModel parentVm)
        {
            _session = session;
            _currentObject = currentObject;
            _parentVm = parentVm;
            _getSelectionFolderCommand = getSelectionFolderCommand;

            _textBoxEnabled = true;

            // Keyed by display text, so options come out in sorted key order and rules that share
            // a text merge into one entry.
            var options = new SortedList<string, RelationSelection>();
            RelationOptions = new ObservableCollection<RelationSelection>();

            // Every relation definition is paired with each rule of the current object's class; a
            // rule counts only when its MetaId equals the definition's and it is visible.
            foreach (var relationDef in _session.DbFacade.ListEntitiesOfIType<IRelationDef>())
            {
                foreach (var relationRule in _currentObject.Class.RelationRulesByChild)
                {
                    if (relationRule.MetaId != relationDef.MetaId || !relationRule.IsVisible) continue;
                    // The first rule for a text creates the RelationSelection; later rules with
                    // the same child text are appended to its Rules, so one choice can cover
                    // several rules.
                    if (!options.ContainsKey(relationDef.ChildText))
                    {
                        options.Add(relationDef.ChildText,
                            new RelationSelection(relationRule, relationDef.ChildText, RelationDirection.Child));
                    }
                    else
                    {
                        options[relationDef.ChildText].Rules.Add(new RelationOption(relationRule, RelationDirection.Child));
                    }
                }

                foreach (var relationRule in _currentObject.Class.RelationRulesByParent)
                {
                    if (relationRule.MetaId != relationDef.MetaId || !relationRule.IsVisible) continue;
                    // Parent texts share the dictionary with child texts, so a parent text equal
                    // to a child text adds a Parent-direction rule to that existing entry.
                    if (!options.ContainsKey(relationDef.ParentText))
                    {
                        options.Add(relationDef.ParentText,
                            new RelationSelection(relationRule, relationDef.ParentText, RelationDirection.Parent));
                    }
                    else
                    {
                        options[relationDef.ParentText].Rules.Add(new RelationOption(relationRule, RelationDirection.Parent));
                    }
                }
            }

            foreach (var key in options.Keys)
            {
                RelationOptions.Add(options[key]);
            }

            // The first option is preselected; with no options SelectedRelation stays null.
            if (RelationOptions.Any()) 
                SelectedRelation = RelationOptions.First();

            Id = string.Empty;
            ObjectIds = new List<IObject>();
            // Adding needs a logged-in user whose type is not None, and either a user-editable
            // class on the current object or an Administrator user; a null class counts as not
            // editable.
            AddCommand = new RelayCommand(AddAction, _ => _session.DbUser != null
                                                           && _session.DbUser.UserType != ZentafenUserType.None
                                                           && ((_currentObject.Class?.IsUserEditable == true)
                                                               || _session.DbUser.UserType == ZentafenUserType.Administrator));
            DragRelateObjects = new ObservableCollection<ObjectTreeItemViewModel>();
            CanAcceptDragRelateObjects = true;

            // Enter in the id box only sets OkButtonFocused; it does not add anything.
            IdTextBoxEnterCommand = new RelayCommand(IdTextBoxEnterAction);
        }

        public ObservableCollection<ObjectTreeItemViewModel> DragRelateObjects { get; }
        public bool CanAcceptDragRelateObjects { get; set; }

        public string Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged(IdProperty);
            }
        }

        public RelationSelection SelectedRelation
        {
            get => _selectedRelation;
            set
            {
                _selectedRelation = value;
                OnPropertyChanged(SelectedRelationProperty);
            }
        }

        public ObservableCollection<RelationSelection> RelationOptions
        {
            get => _relationOptions;
            set
            {
                _relationOptions = value;
                OnPropertyChanged(RelationOptionsProperty);
            }
        }

        public List<IObject> ObjectIds { get; set; }
        
        /// <summary>
        /// Checking disables the id text box and puts the SelectionFolderItems label into Id;
        /// unchecking re-enables it and clears Id, so a typed id is discarded either way.
        /// </summary>
        public bool SelectionFolderChecked
        {
            get => _selectionFolderChecked;
            set
            {
                _selectionFolderChecked = value;
                TextBoxEnabled = !value;
                Id = _selectionFolderChecked ? Strings.SelectionFolderItems : string.Empty;
                OnPropertyChanged(SelectionFolderCheckedProperty);
            }
        }

        public bool TextBoxEnabled
        {
            get => _textBoxEnabled;
            set
            {
                _textBoxEnabled = value;
                OnPropertyChanged(TextBoxEnabledProperty);
            }
        }

        public bool OkButtonFocused
        {
            get => _okButtonFocused;
            set
            {
                _okButtonFocused = value;
                OnPropertyChanged(OkButtonFocusedProperty);
            }
        }

        public ICommand IdTextBoxEnterCommand { get; }

        public ICommand AddCommand { get; }

        /// <summary>
        /// Called from RelationTab's LostFocus handler: pushes the element's IsFocused binding back
        /// to its source, clears OkButtonFocused on the view model that binding reads from, then
        /// raises OkButtonFocused on this instance.
        /// </summary>
        public void SignalFocusChanged(FrameworkElement frameworkElement)
        {
            var bindingExpression = frameworkElement.GetBindingExpression(FocusBehaviour.IsFocusedProperty);

            // update the binding source
            bindingExpression?.UpdateSource();

            // DataItem is the binding's source object, which may be a different
            // NewRelationItemViewModel than this one, so the flag is reset through vm.
            if (bindingExpression?.DataItem is NewRelationItemViewModel vm)
            {
                vm.OkButtonFocused = false;
            }

            OnPropertyChanged(OkButtonFocusedProperty);
        }

        private void IdTextBoxEnterAction(object param)
        {
            OkButtonFocused = true;
        }

        /// <summary>
        /// Builds the list of id strings, rejects a folder holding mixed classes, then handles each
        /// id in turn; bad or unknown ids are reported and skipped, while an invalid relation stops
        /// the whole loop.
        /// </summary>
        private void AddAction(object obj)
        {
            var validRelation = true;
            // -1 marks that no folder object has been seen yet.
            var classId = -1;
            var idStrings = new List<string>();

            // ObjectIds is cleared before the command runs, so only ids gathered by this call are
            // used.
            ObjectIds.Clear();

            _getSelectionFolderCommand.Execute(null);

            if (_selectionFolderChecked)
            {
                if (!ObjectIds.Any())
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.SelectionFolderDoesNotContainAnyObjects,
                        Strings.Relate, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                foreach (var objectId in ObjectIds)
                {
                    idStrings.Add(objectId.PublicId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // Each object's ClassId is compared with the previous one; for class ids 5, 5,
                    // 7 validRelation turns false at the third object, and the loop still
                    // finishes.
                    if ((classId != -1) && (classId != objectId.ClassId)) validRelation = false;
                    classId = objectId.ClassId;
                }
            }
            else
            {
                // The typed text is taken as is; it is parsed as a number below.
                idStrings.Add(Id);
            }

            // Mixed classes abort before any relation is saved.
            if (!validRelation)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.SelectionFolderItemsNotSameClass, Strings.Intrasis,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            foreach (var idString in idStrings)
            {
                if (!int.TryParse(idString, out var id))
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.ObjectIdMustBeNumeric, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    continue;
                }

                var relateObject = _session.DbFacade.GetObjectByPublicId(id);

                if (relateObject == null)
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.NotValidObjectId, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    continue;
                }
                
                // check that the newly added object matches the relationRule
                var selection = SelectedRelation;
                // ValidateRelations takes the selection by ref, so selection may come back
                // changed; the code below reads the rule from selection, not from
                // SelectedRelation.
                if (!UtilFunctions.ValidateRelations(ref selection, _session, _currentObject.Class, relateObject.Class))
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.NotValidRelationForTheseObjects, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Loads every object relation and keeps those with the rule's MetaId, filtering in
                // memory.
                var existing = _session.DbFacade.ListEntitiesOfIType<IObjectRel>().Where(or => or.MetaId == selection.RelationRule.MetaId).ToList();

                // Switches on the name of the selected option: equal to the rule's parent text
                // keeps relations where the current object is parent, equal to the child text
                // keeps those where it is child, and with no match every relation of the rule
                // stays. Parent text is tested first.
                switch (_selectedRelation.Name)
                {
                    case var relname when relname == selection.RelationRule.RelationDef.ParentText:
                        existing = existing.Where(or => or.ParentId == _currentObject.ObjectId).ToList();
                        break;
                    case var relname when relname == selection.RelationRule.RelationDef.ChildText:
                        existing = existing.Where(or => or.ChildId == _currentObject.ObjectId).ToList();
                        break;
                }

                // A relation in either direction between the two objects counts as existing; that
                // id is skipped with a warning and the loop moves to the next.
                if (existing.Any(or => (or.Parent.ObjectId == _currentObject.ObjectId && or.Child.ObjectId == relateObject.ObjectId) || (or.Parent.ObjectId == relateObject.ObjectId && or.Child.ObjectId == _currentObject.ObjectId)))
                {
                    var message = string.Format(Strings.RelationBetweenThisAnd_0_AlreadyExist, relateObject.PublicId);
                    DialogService.Instance.ShowMessageBox(this, message, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    continue;
                }

                // Each new relation gets its own ReadCommitted transaction, so relations committed
                // for earlier ids remain if a later id fails.
                var tx = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);

                try
                {
                    var objectOwnerRel = _session.DbFacade.DataDAO.CreateObjectRelation(_currentObject, relateObject, selection, Strings.ObjectBrowser);
                    _session.DbFacade.SaveNewEntity(objectOwnerRel);

                    // The commit comes before rehydrating and refreshing, so the current object
                    // and the parent tab reload the saved relation.
                    tx.Commit();
                    ((Zentafen.DataAccess.DAO.DataDAO)_session.DbFacade.DataDAO).Rehydrate(_currentObject);
                    _parentVm.RefreshRelations();
                }
                catch (System.Exception exception)
                {
                    // Rolls back, reports through HandleDbTransactionException, then rethrows, so
                    // the remaining ids are not processed.
                    tx.Rollback();

                    this.HandleDbTransactionException(exception, _session);
                    throw;
                }
            }
        }

        private readonly RelationTabViewModel _parentVm;
        private ObservableCollection<RelationSelection> _relationOptions;
    }
}
