/*
 * Backs a dialog that moves a group of objects from one related object to another under a single
 * relation rule. Each change of the public id looks up the object at once; the indexer reports
 * when no object is found, and OK stays disabled until a lookup succeeds. On OK, every object must
 * have a rule with the selected rule's MetaId that links to the new object's class and must not
 * already be related to it; if any object fails, a warning is shown and nothing changes.
 * Otherwise, in one ReadCommitted transaction, each old relation is deleted and a new one is
 * created and saved, with a rollback on failure.
 */
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class ChangeRelatedObjectDialogViewModel : BaseDialogViewModel, IDataErrorInfo
    {
        private readonly IDbSession _dbSession;
        private readonly RelationSelection _relationSelection;
        private readonly int _relatedPublicIdOld;
        private readonly List<IObject> _objects;
        private int _relatedPublicId;
        private IObject? _relatedObject;

        public ChangeRelatedObjectDialogViewModel(IDbSession dbSession, RelationSelection relationSelection, int relatedPublicId, List<IObject> objects)
        {
            _dbSession = dbSession;
            _relationSelection = relationSelection;
            // Assigning through the property performs the first lookup, so OK can be enabled at
            // once. An id of 0 matches the field's default, so the setter returns early and no
            // lookup is done.
            RelatedPublicId = relatedPublicId;
            _relatedPublicIdOld = relatedPublicId;
            _objects = objects;
            CancelCommand = new RelayCommand(p =>
                DialogResult = false);
            
            OKCommand = new RelayCommand(OKAction, p => _relatedObject != null);
        }

        public static string RelatedPublicIdProperty => "RelatedPublicId";

        public ICommand CancelCommand { get; }

        public ICommand OKCommand { get; }

        public int RelatedPublicId
        {
            get => _relatedPublicId;
            set
            {
                if (_relatedPublicId == value)
                    return;

                _relatedPublicId = value;
                // The lookup runs on every change. A missing object leaves _relatedObject null,
                // which both disables OK and makes the indexer return an error.
                _relatedObject = _dbSession.DbFacade.GetObjectByPublicId(_relatedPublicId);
                OnPropertyChanged(RelatedPublicIdProperty);
                // Asks WPF to re-evaluate CanExecute, so the OK button reflects the new lookup
                // result without waiting for other input.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string Error => string.Empty;

        public string? this[string columnName]
        {
            get
            {
                if (string.CompareOrdinal(columnName, RelatedPublicIdProperty) == 0)
                {
                    if (_relatedObject == null)
                        return Strings.AnObjectWasNotFound;
                }

                return null;
            }
        }

        /// <summary>
        /// //Se till att alla objectets klass har relationrule med denna parentklass etc.
        /// </summary>
        private SortedList<int, IRelationRule>? TestRelationObject(IObject relObject)
        {
            // An empty object list or a null candidate yields null, which OKAction treats as
            // nothing to do.
            if (_objects.Count == 0 || relObject == null)
                return null;

            var rulesForObjects = new SortedList<int, IRelationRule>();
            foreach (var @object in _objects)
            {
                var relRulesForClass =
                    @object.Class.RelationRulesByChild.Union(@object.Class.RelationRulesByParent);
                foreach (var relRuleFoClass in relRulesForClass)
                {
                    // Only rules with the same MetaId as the selected rule count, and only when
                    // the candidate's class sits at either end of the rule.
                    if (relRuleFoClass.MetaId != _relationSelection.RelationRule.MetaId)
                        continue;

                    if (relRuleFoClass.ParentId != relObject.Class.MetaId && relRuleFoClass.ChildId != relObject.Class.MetaId)
                        continue;

                    // A rule is recorded only when the object is not yet parent- or child-related
                    // to the target, and the break keeps at most one rule per object. Two objects
                    // with the same PublicId would make SortedList.Add throw.
                    if (@object.Parent.FirstOrDefault(or => or.Parent.ObjectId == _relatedObject!.ObjectId) == null &&
                        @object.Children.FirstOrDefault(or => or.Child.ObjectId == _relatedObject!.ObjectId) == null)
                    {
                        rulesForObjects.Add(@object.PublicId, relRuleFoClass);
                        break;
                    }
                }
            }

            // Every object needs its own rule. For example, three objects with only two matches
            // show the warning and return null.
            if (rulesForObjects.Count < _objects.Count)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.ThisRelationCanNotBeSetForCurrentObject,
                    Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Warning);

                return null;
            }

            return rulesForObjects;
        }

        private void OKAction(object? param)
        {
            // Keeping the original id does nothing and leaves the dialog open.
            if (_relatedPublicId == _relatedPublicIdOld)
                return;

            var rulesForObjects = TestRelationObject(_relatedObject!);
            if (rulesForObjects == null || rulesForObjects.Count == 0)
                return;

            var trans = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                // The old related object is fetched inside the transaction before any relation is
                // deleted.
                var oldRelObject = _dbSession.DbFacade.GetObjectByPublicId(_relatedPublicIdOld);
                //ta bort relation till gammalt object
                foreach (var @object in _objects)
                {
                    _dbSession.DbFacade.DataDAO.DeleteObjectRel(oldRelObject, @object,
                        _relationSelection.RelationRule, Strings.ChangeRelatedObjectDialog);

                    var relRuleForObject = rulesForObjects[@object.PublicId];
                    // If the selection's name equals the selected rule's parent text, each object
                    // is linked using its own rule's parent text and IsParent; otherwise its child
                    // text and IsChild are used.
                    var newRel = _relationSelection.Name == _relationSelection.RelationRule.RelationDef.ParentText
                        ? _dbSession.DbFacade.DataDAO.CreateObjectRelation(@object, _relatedObject,
                            new RelationSelection(relRuleForObject, relRuleForObject.RelationDef.ParentText, RelationDirection.IsParent),
                            Strings.ChangeRelatedObjectDialog, false)
                        : _dbSession.DbFacade.DataDAO.CreateObjectRelation(@object, _relatedObject,
                            new RelationSelection(relRuleForObject, relRuleForObject.RelationDef.ChildText, RelationDirection.IsChild),
                            Strings.ChangeRelatedObjectDialog, false);

                    _dbSession.DbFacade.SaveNewEntity(newRel, false);
                }

                trans.Commit();
            }
            catch (Exception exc)
            {
                // After the rollback, the error goes to HandleDbTransactionException and is then
                // rethrown, so DialogResult is never set on failure.
                trans.Rollback();
                this.HandleDbTransactionException(exc, _dbSession);
                throw;
            }

            DialogResult = true;
        }
    }
}
