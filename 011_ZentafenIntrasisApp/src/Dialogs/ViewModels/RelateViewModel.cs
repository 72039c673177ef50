/*
 * Lets the user pick a relation type between one source object and one target object and saves it
 * as a new object relation. The constructor fills Relations from relation definitions whose
 * visible rules link the two objects' classes in either direction, then preselects the first
 * entry. OkCommand stays disabled while nothing is selected. On OK each target is validated,
 * checked for an existing matching relation, and saved in its own transaction. After each save the
 * owning relation tab is refreshed, and the dialog then closes.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.UIComponents;
using Zentafen.Common;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class RelateViewModel : BaseDialogViewModel
    {
        private readonly IObject _sourceObject;
        private readonly IObject[] _targetObjects;
        private readonly SessionBase _session;
        private RelationSelection _selectedRelation;
        /// <summary>
        /// Tab view model whose RefreshRelations is called after each committed save, so its list
        /// shows the new relation.
        /// </summary>
        private readonly RelationTabViewModel _targetVm;

        public RelateViewModel(SessionBase session, IObject sourceObject, IObject targetObject, RelationTabViewModel targetVm)
        {
            _sourceObject = sourceObject;
            _targetVm = targetVm;
            // Targets are held as an array so OkAction can loop over them. This constructor always
            // supplies exactly one, which FindPossibleRelations reads as element 0.
            _targetObjects = [targetObject];
            _session = session;

            // Must exist before FindPossibleRelations runs, because that method adds to it and
            // sets SelectedRelation.
            Relations = [];

            FindPossibleRelations();

            // CanExecute is re-evaluated whenever the SelectedRelation setter calls
            // InvalidateRequerySuggested.
            OkCommand = new RelayCommand(OkAction, _ => SelectedRelation != null);
            CancelCommand = new RelayCommand(_ => DialogResult = false);
        }

        private void OkAction(object param)
        {
            foreach (var targetObject in _targetObjects)
            {
                // Copied into a local because ValidateRelation takes it by ref and may replace it.
                // The field keeps the user's choice, and the duplicate check below compares its
                // Name against the rule's texts.
                var relation = _selectedRelation;
                if (!UtilFunctions.ValidateRelation(ref relation, _session, _sourceObject.Class, targetObject.Class))
                {
                    DialogService.Instance.ShowMessageBox(
                        this,
                        Strings.NotValidRelationForTheseObjects,
                        Strings.Intrasis,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    // An invalid pair stops the loop, so any remaining targets are not processed.
                    break;
                }

                // A relation counts as existing when it has the same rule MetaId and runs in the
                // chosen direction. If the chosen name is the ParentText, the source must be the
                // parent; if it is the ChildText, the source must be the child.
                if (_session.DbFacade.ListEntitiesOfIType<IObjectRel>().Any(
                    or => or.MetaId == relation.RelationRule.MetaId
                          && ((or.Parent == _sourceObject && or.Child == targetObject
                              && _selectedRelation.Name == relation.RelationRule.RelationDef.ParentText)
                          || (or.Parent == targetObject && or.Child == _sourceObject
                              && _selectedRelation.Name == relation.RelationRule.RelationDef.ChildText))))
                {
                    var msg = string.Format(Strings.RelationBetweenThisAnd_0_AlreadyExist, targetObject.PublicId);
                    DialogService.Instance.ShowMessageBox(
                        this,
                        msg,
                        Strings.Intrasis,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    // An existing relation only skips this target; the remaining targets are still
                    // processed.
                    continue;
                }

                // Each target gets its own transaction, so a failure rolls back only the current
                // save and earlier commits stay.
                var transaction = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    var rel = _session.DbFacade.DataDAO.CreateObjectRelation(
                        _sourceObject, targetObject, relation,
                        Strings.ObjectBrowser, false);

                    _session.DbFacade.SaveNewEntity(rel, false);

                    transaction.Commit();
                    _targetVm.RefreshRelations();
                }
                catch (System.Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _session);
                    // Rethrown after rollback and handling, so DialogResult is not set for this
                    // call.
                    throw;
                }
            }

            DialogResult = true;
        }

        private void FindPossibleRelations()
        {
            // For each relation definition at most two entries are added, one per direction,
            // because each inner loop stops at its first matching visible rule.
            foreach (var rel in _session.DbFacade.ListEntitiesOfIType<IRelationDef>())
            {
                foreach (var r in _targetObjects[0].Class.RelationRulesByChild)
                {
                    if (r.MetaId == rel.MetaId && r.ParentId == _sourceObject.ClassId && r.IsVisible)
                    {
                        // Here the target's class is the child and the source's class the parent,
                        // so the entry is labelled with the parent-side text.
                        Relations.Add(new RelationSelection(r, rel.ParentText, RelationDirection.Down));
                        break;
                    }
                }

                foreach (var r in _targetObjects[0].Class.RelationRulesByParent)
                {
                    if (r.MetaId == rel.MetaId && r.ChildId == _sourceObject.ClassId && r.IsVisible)
                    {
                        Relations.Add(new RelationSelection(r, rel.ChildText, RelationDirection.Up));
                        break;
                    }
                }
            }

            // An empty list leaves SelectedRelation null, which keeps OkCommand disabled.
            SelectedRelation = Relations.Count > 0 ? Relations.ElementAt(0) : null;
        }

        public IList<RelationSelection> Relations { get; }

        public RelationSelection SelectedRelation
        {
            get => _selectedRelation;
            set
            {
                _selectedRelation = value;
                // Prompts WPF to requery the CanExecute of OkCommand, which depends on this value.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
    }
}
