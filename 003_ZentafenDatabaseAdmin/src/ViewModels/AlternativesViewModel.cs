/*
 * Backs an editor for the alternatives of an attribute, in one of two modes chosen by the
 * constructor. Global mode edits every AlternativeDef of an AttributeDef. Class mode edits the
 * AlternativeMembers through which one AttributeMember uses them, and offers the AttributeDef's
 * remaining definitions in AddAlternatives for Add to stage. New, Add and row edits change only
 * rows and flags in memory; Save later writes all new or modified rows and their metadata events
 * in one transaction. Delete and Remove instead write to the database at once, each in its own
 * transaction, and drop the row from Alternatives only after the commit.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IDbTransaction = Zentafen.Db.Common.IDbTransaction;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    /// <summary>
    /// Besides the bound commands, it offers IsValid, Save and IsModified, so a host can check,
    /// persist and detect pending row changes.
    /// </summary>
    internal class AlternativesViewModel : BaseViewModel, IValueModifierExectuor
    {
        private readonly DbSession _session;
        private AlternativeItemViewModel _selectedRow;
        private Visibility _addRemoveVisible;
        /// <summary>
        /// Null in global mode. In class mode it is the member whose alternatives are listed, and
        /// every connect or disconnect goes through it.
        /// </summary>
        private readonly AttributeMember _parentAttributeMember;
        /// <summary>
        /// Set in both modes. In class mode it is the member's AttributeDef; in global mode Save
        /// creates new definitions under it.
        /// </summary>
        private readonly AttributeDef _parentAttributeDef;
        /// <summary>
        /// Definition currently picked in the add selector; Add stages it as a row.
        /// </summary>
        private AlternativeDef _addAlternative;

        /// <summary>
        /// These names are passed to OnPropertyChanged, so each must match its property's name
        /// exactly or bindings to that property are not refreshed.
        /// </summary>
        public static string SelectedRowProperty
        {
            get { return "SelectedRow"; }
        }

        public static string AddRemoveVisibleProperty
        {
            get { return "AddRemoveVisible"; }
        }

        public static string AddAlternativeProperty
        {
            get { return "AddAlternative"; }
        }

        public static string HasAlternativesToAddProperty
        {
            get { return "HasAlternativesToAdd"; }
        }

        /// <summary>
        /// Global mode builds one row per AlternativeDef of attributeDef, with no member and every
        /// row visible. The add/remove controls are hidden, and AddCommand and RemoveCommand are
        /// left null.
        /// </summary>
        public AlternativesViewModel(DbSession session, AttributeDef attributeDef)
        {
            FromClass = false;

            _session = session;
            _parentAttributeDef = attributeDef;
            Alternatives = new ObservableCollection<AlternativeItemViewModel>();
            AddAlternatives = new ObservableCollection<KeyValuePair<AlternativeDef, string>>();
            AddRemoveVisible = Visibility.Hidden;

            // Loaded once here and shared by every row built in the loop.
            var versionReferences = session.DbFacade.ListEntitiesOfType<VersionReference>();

            foreach (var altDef in attributeDef.AlternativeDefs)
            {
                // IsModified is assigned after the other fields, so each row starts unmodified
                // whatever those setters do. Ids are kept as strings, and Save and Delete parse
                // them back with Int32.Parse.
                var alternativeViewModel = new AlternativeItemViewModel(altDef, null, versionReferences)
                {
                    Value = altDef.Value,
                    Visible = true,
                    Tooltip = altDef.Definition.ToolTip,
                    HelpText = altDef.Definition.Help,
                    Description = altDef.Definition.Description,
                    ExternalId = altDef.Definition.ExternalId.ToString(),
                    Id = altDef.MetaId.ToString(),
                    VersionReference = altDef.Definition.VersionReference,
                    IsModified = false
                };
                Alternatives.Add(alternativeViewModel);
            }

            // Both commands need a signed-in user of type User. With no DbUser, the ?. yields
            // null, which never equals User, so the commands stay disabled.
            NewCommand = new RelayCommand(New, o => _session.DbUser?.UserType == ZentafenUserType.User);
            DeleteCommand = new RelayCommand(Delete, o => _session.DbUser?.UserType == ZentafenUserType.User && SelectedRow != null);
        }

        /// <summary>
        /// Class mode builds one row per AlternativeMember of attributeMember, carrying the
        /// member's visibility and, when it has a Selection, the restricting alternative and that
        /// alternative's AttributeDef.
        /// </summary>
        public AlternativesViewModel(DbSession session, AttributeMember attributeMember)
        {
            FromClass = true;

            _session = session;
            _parentAttributeMember = attributeMember;
            _parentAttributeDef = attributeMember.AttributeDef;
            Alternatives = new ObservableCollection<AlternativeItemViewModel>();
            AddAlternatives = new ObservableCollection<KeyValuePair<AlternativeDef, string>>();
            AddRemoveVisible = Visibility.Visible;

            var versionReferences = session.DbFacade.ListEntitiesOfType<VersionReference>();
            
            foreach (var altMember in attributeMember.AlternativeMembers)
            {
                var alternativeViewModel = new AlternativeItemViewModel(attributeMember, altMember, versionReferences)
                {
                    Value = altMember.AlternativeDef.Value,
                    Visible = altMember.IsVisible
                };
                if (altMember.Selection != null)
                {
                    alternativeViewModel.RestrictionAttribute = altMember.Selection.AttributeDef;
                    alternativeViewModel.RestrictionAlternative = altMember.Selection;
                }
                alternativeViewModel.VersionReference = altMember.AlternativeDef.Definition.VersionReference;
                alternativeViewModel.Tooltip = altMember.AlternativeDef.Definition.ToolTip;
                alternativeViewModel.HelpText = altMember.AlternativeDef.Definition.Help;
                alternativeViewModel.Description = altMember.AlternativeDef.Definition.Description;
                alternativeViewModel.ExternalId = altMember.AlternativeDef.Definition.ExternalId.ToString();
                alternativeViewModel.Id = altMember.AlternativeDef.MetaId.ToString();
                alternativeViewModel.IsModified = false;

                Alternatives.Add(alternativeViewModel);
            }

            //Add new alternative def
            foreach (var addAlternative in _parentAttributeMember.AttributeDef.AlternativeDefs)
            {
                // Offers each definition of the AttributeDef that has no row yet. Example:
                // definitions A, B and C with members for A and C leave AddAlternatives holding
                // only B, keyed by the definition and labelled with its name.
                if (Alternatives.FirstOrDefault(avm => avm.AlternativeDef == addAlternative) == null)
                {
                    AddAlternatives.Add(new KeyValuePair<AlternativeDef, string>(addAlternative, addAlternative.Definition.Name));
                }
            }

            // Preselects the first offer so Add has a target. When nothing is left to offer,
            // AddAlternative stays null.
            if (HasAlternativesToAdd)
            {
                AddAlternative = AddAlternatives[0].Key;
            }

            NewCommand = new RelayCommand(New, o => _session.DbUser?.UserType == ZentafenUserType.User);
            DeleteCommand = new RelayCommand(Delete, o => _session.DbUser?.UserType == ZentafenUserType.User && SelectedRow != null);
            // Add is enabled while any definition is left to offer, and Remove while a row is
            // selected. Both need a User-type account, like New and Delete.
            AddCommand = new RelayCommand(Add, o => _session.DbUser?.UserType == ZentafenUserType.User && HasAlternativesToAdd);
            RemoveCommand = new RelayCommand(Remove, o => _session.DbUser?.UserType == ZentafenUserType.User && SelectedRow != null);
        }

        /// <summary>
        /// Derived from AddAlternatives.Count and raising no notification of its own, so code that
        /// changes that list must raise HasAlternativesToAddProperty itself, as Remove does.
        /// </summary>
        public bool HasAlternativesToAdd
        {
            get { return AddAlternatives.Count != 0; }
        }

        public ObservableCollection<AlternativeItemViewModel> Alternatives { get; private set; }

        public AlternativeItemViewModel SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                if (_selectedRow != value)
                {
                    _selectedRow = value;
                    OnPropertyChanged(SelectedRowProperty);
                    // DeleteCommand and RemoveCommand test SelectedRow in their can-execute
                    // checks; requerying makes their enabled state follow the new selection.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public Visibility AddRemoveVisible
        {
            get { return _addRemoveVisible; }
            set
            {
                // Raises the notification even when the value is unchanged.
                _addRemoveVisible = value;
                OnPropertyChanged(AddRemoveVisibleProperty);
            }
        }

        public ObservableCollection<KeyValuePair<AlternativeDef, string>> AddAlternatives { get; private set; }

        public AlternativeDef AddAlternative
        {
            get { return _addAlternative; }
            set
            {
                _addAlternative = value;
                OnPropertyChanged(AddAlternativeProperty);
            }
        }

        /// <summary>
        /// True only when built from an AttributeMember. It selects the class-mode branches of
        /// Delete and Save.
        /// </summary>
        public bool FromClass { get; set; }

        public ICommand NewCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand AddCommand { get; }
        public ICommand RemoveCommand { get; }
        
        /// <summary>
        /// Appends a blank row with no Id and selects it. Save treats a row without an Id as a
        /// definition to create, and Delete before any save only drops it from the list.
        /// </summary>
        private void New(object obj)
        {
            // Fetched afresh on each call rather than reused from construction.
            var versionReferences = _session.DbFacade.ListEntitiesOfType<VersionReference>();

            var newRow = new AlternativeItemViewModel(null, _parentAttributeMember, versionReferences);
            newRow.IsNew = true;
            Alternatives.Add(newRow);
            SelectedRow = newRow;
        }

        private void Delete(object obj)
        {
            // A row with an Id stands for a definition already stored, either listed at load or
            // staged by Add. A row without one exists only in the list.
            if (_selectedRow.Id != null)//Delete existing AlternativeDef
            {
                // In class mode the only member allowed is this class's own; a count other than
                // one means other classes also use the choice. A row staged by Add has no member
                // of this class, so any member at all belongs to another class.
                if (FromClass && (SelectedRow.AlternativeDef != null
                        ? SelectedRow.AlternativeDef.AlternativeMembersByAlternativeDef.Count != 1
                        : _session.DbFacade.ListEntitiesOfType<AlternativeDef>()
                            .Single(x => x.MetaId == Int32.Parse(_selectedRow.Id)).AlternativeMembersByAlternativeDef.Count != 0))
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.ThereAreClassesUsingThisAlternative,
                        Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Global mode refuses while any class still has a member for the definition.
                if (!FromClass && SelectedRow.AlternativeDef != null &&
                    SelectedRow.AlternativeDef.AlternativeMembersByAlternativeDef.Count != 0)
                {
                    DialogService.Instance.ShowMessageBox(this, Strings.ThereIsAClassUsingThisAlternative,
                        Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // Confirmation is asked before the usage scan; answering No leaves everything
                // unchanged.
                if (DialogService.Instance.ShowMessageBox(this, Strings.DeleteAlternative,
                        Strings.Zentafen, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    var checkIfAlternativeHasBeenUsed = false;

                    // Looked up again by the MetaId parsed from the row's Id, e.g. "42" gives 42.
                    // Single throws unless exactly one definition matches.
                    var alternativeDef = _session.DbFacade.ListEntitiesOfType<AlternativeDef>()
                        .Single(x => x.MetaId == Int32.Parse(_selectedRow.Id));

                    // Refuses when any stored attribute of this AttributeDef, in any class, holds
                    // a value equal to the definition's Value. The loops keep scanning after a
                    // hit; the flag only records that one was found.
                    var attributesByAttributeDef = _session.DbFacade.ListAttributesByAttributeDef(alternativeDef.AttributeDef.MetaId);

                    foreach (var attribute in attributesByAttributeDef)
                    {
                        foreach (var attributeValue in attribute.AttributeValues)
                        {
                            if (attributeValue.Value == alternativeDef.Value)
                            {
                                checkIfAlternativeHasBeenUsed = true;
                            }
                        }
                    }

                    if (checkIfAlternativeHasBeenUsed)
                    {
                        DialogService.Instance.ShowMessageBox(this,
                            Strings.CannotRemoveAlternative, Strings.Zentafen,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    //Delete both alternativeDef and AlternativeMember, since we want it to cascade all members for the attribute def in the case that this is an attribute, or we want to remove it completely if it is a class
                    IDbTransaction trans = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                    // The disconnect, both events and the delete commit together. On any exception
                    // the transaction is rolled back, the error is handed to
                    // HandleDbTransactionException and then rethrown, so the code below never
                    // runs.
                    try
                    {
                        // Only class mode has a member to disconnect; in global mode, or for a
                        // row staged by Add, there is none and only the definition is deleted.
                        if (_parentAttributeMember != null && _selectedRow.AlternativeMember != null)//Only if the alternative belongs to a class, should we remove the AlternativeMember
                        {
                            _parentAttributeMember.DisconnectAlternativeDef(alternativeDef);
                            var definitionEdited = _parentAttributeMember.ObjectDef.Definition;
                            var editStr = string.Format(Strings._0_1_wasEditedAlternative_2_wasDisconnected, definitionEdited.GetTypeName(), definitionEdited.Name,
                                alternativeDef.Definition.Name);
                            // The edit is logged on the class's own definition, naming the
                            // disconnected alternative, inside the same transaction.
                            _session.DbFacade.MetaDAO.CreateMetadataEvent(editStr, definitionEdited, EventType.MetadataEdited);
                        }
                        //Register delete metadata event for the AlternativeDef, somewhat in-optimal without a separate transaction, but will have to do
                        _session.DbFacade.MetaDAO.CreateDeleteMetadataEvent(alternativeDef.Definition);
                        // The delete event for the definition has already been recorded in this
                        // transaction when the definition is deleted.
                        _session.DbFacade.MetaDAO.DeleteAlternativeDef(alternativeDef);
                        trans.Commit();
                    }
                    catch (Exception e)
                    {
                        trans.Rollback();
                        this.HandleDbTransactionException(e, _session);
                        throw;
                    }

                    //Only remove the row after the attribute has actually been removed from the AttributeDef
                    Alternatives.Remove(_selectedRow);
                }
            }
            else//Delete newly added
            {
                // Nothing was ever stored for this row, so removing it from the list is all that
                // is needed.
                Alternatives.Remove(_selectedRow);
            }
        }

        /// <summary>
        /// Stages the picked definition as a new row without touching the database. The row carries
        /// the definition's MetaId as its Id and has no member, so Save connects the existing
        /// definition instead of creating one.
        /// </summary>
        private void Add(object obj)
        {
            // AddAlternative is still null when the AttributeDef had nothing to offer at load.
            if (_addAlternative == null)
            {
                return;
            }
            var versionReferences = _session.DbFacade.ListEntitiesOfType<VersionReference>();

            var newRow = new AlternativeItemViewModel(_parentAttributeMember, null, versionReferences)
            {
                Name = _addAlternative.Definition.Name,
                Value = _addAlternative.Value,
                Visible = true,
                VersionReference = _addAlternative.Definition.VersionReference,
                Tooltip = _addAlternative.Definition.ToolTip,
                HelpText = _addAlternative.Definition.Help,
                Description = _addAlternative.Definition.Description,
                ExternalId = _addAlternative.Definition.ExternalId.ToString(),
                Id = _addAlternative.MetaId.ToString(),
                IsNew = true,
                IsModified = false
            };
            Alternatives.Add(newRow);

            //Clear selected option from AddAttributes
            var removeThisOne = AddAlternatives.Single(kvp => kvp.Key == _addAlternative);
            // The staged definition leaves the offers, and the next one, if any, is preselected,
            // so the same definition cannot be staged twice.
            AddAlternatives.Remove(removeThisOne);

            if (HasAlternativesToAdd)
            {
                AddAlternative = AddAlternatives[0].Key;
            }

            // Re-evaluates AddCommand, whose can-execute depends on HasAlternativesToAdd and so
            // turns false once the last offer is taken.
            CommandManager.InvalidateRequerySuggested();
        }

        private void Remove(object obj)
        {
            // Only a row with a stored member of this class is disconnected in the database. Rows
            // without a member are just dropped from the list.
            if (_selectedRow.AlternativeMember != null)//Remove from this class
            {
                if (DialogService.Instance.ShowMessageBox(this, Strings.RemoveAlternative,
                        Strings.Zentafen, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    var checkIfAlternativeHasBeenUsed = false;

                    var altMember = _selectedRow.AlternativeMember;
                    var alternativeDef = altMember.AlternativeDef;

                    var attributesByAttributeDef = _session.DbFacade.ListAttributesByAttributeDef(alternativeDef.AttributeDef.MetaId);

                    foreach (var attribute in attributesByAttributeDef)
                    {

                        // Unlike Delete, only attributes of objects whose class MetaId equals this
                        // member's ObjectDef MetaId count as usage, so values stored in other
                        // classes do not block removal.
                        if (attribute.Object.Class.MetaId == altMember.AttributeMember.ObjectDef.MetaId)
                        {
                            foreach (var attributeValue in attribute.AttributeValues)
                            {
                                if (attributeValue.Value == alternativeDef.Value)
                                {
                                    checkIfAlternativeHasBeenUsed = true;
                                }
                            }
                        }
                    }

                    if (checkIfAlternativeHasBeenUsed)
                    {
                        DialogService.Instance.ShowMessageBox(this,
                            Strings.CannotRemoveAlternative, Strings.Zentafen,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    //Do the disconnect here
                    IDbTransaction trans = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                    // Only the disconnect and its edited event are written; the AlternativeDef
                    // itself stays, which is why it can be offered again below. Failure handling
                    // is the same as in Delete.
                    try
                    {
                        _parentAttributeMember.DisconnectAlternativeDef(alternativeDef);
                        var editedDefinition = _parentAttributeMember.ObjectDef.Definition;
                        var editStr = string.Format(Strings._0_1_wasEditedAlternative_2_wasDisconnected, editedDefinition.GetTypeName(),
                            editedDefinition.Name, alternativeDef.Definition.Name);
                        _session.DbFacade.MetaDAO.CreateMetadataEvent(editStr, editedDefinition, EventType.MetadataEdited);
                        trans.Commit();
                    }
                    catch (Exception e)
                    {
                        trans.Rollback();
                        this.HandleDbTransactionException(e, _session);
                        throw;
                    }

                    // The definition goes back into the offers so that Add can reconnect it later.
                    AddAlternatives.Add(new KeyValuePair<AlternativeDef, string>(alternativeDef, alternativeDef.Definition.Name));
                    OnPropertyChanged(HasAlternativesToAddProperty); //This will update GUI properly
                    CommandManager.InvalidateRequerySuggested();

                    //Only remove the row after the attribute has actually been removed from the AttributeDef
                    Alternatives.Remove(_selectedRow);
                }
            }
            else//Remove newly added
            {
                // No stored member exists for this row, so the list change is all that happens.
                Alternatives.Remove(_selectedRow);
            }
        }

        /// <summary>
        /// Accepts every state; nothing is checked before Save.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Writes every row flagged IsNew or IsModified inside one ReadCommitted transaction and
        /// skips unflagged rows. Any exception, such as Int32.Parse failing on a non-numeric
        /// ExternalId, rolls back every row, is handed to HandleDbTransactionException and is
        /// rethrown.
        /// </summary>
        public void Save()
        {
            IDbTransaction trans = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                foreach (var updatedRow in Alternatives)
                {
                    if (updatedRow.IsModified || updatedRow.IsNew)
                    {
                        // These per-row flags decide which metadata events are written after the
                        // entity changes: created, connected to the class, or edited.
                        var createMetaEvent = false;
                        var connectAction = false;
                        var editedMetaEvent = false;

                        AlternativeDef alternativeDef;
                        AlternativeMember alternativeMember = null;
                        if (FromClass)
                        {
                            // A stored member means the definition is only being edited.
                            if (updatedRow.AlternativeMember != null)//Edit existing
                            {
                                alternativeDef = updatedRow.AlternativeDef;
                                editedMetaEvent = true;
                            }
                            else//Connect to class
                            {
                                // With no member, the row came from Add, in which case it has an
                                // Id, or from New. Either way a member is connected below.
                                connectAction = true;
                                if (updatedRow.Id != null)//Exiting
                                {
                                    alternativeDef = _session.DbFacade.ListEntitiesOfType<AlternativeDef>()
                                        .Single(x => x.MetaId == Int32.Parse(updatedRow.Id));
                                    // An Add-staged row that was also edited before saving gets an
                                    // edited event in addition to the connect event.
                                    editedMetaEvent = updatedRow.IsModified;
                                }
                                else //New
                                {
                                    alternativeDef = (AlternativeDef)_session.DbFacade.MetaDAO.CreateAlternativeDef(_parentAttributeMember.AttributeDef, updatedRow.Name, updatedRow.Value, updatedRow.VersionReference);
                                    createMetaEvent = true;
                                    updatedRow.IsNew = false;
                                }
                            }

                            // Every row field is copied onto the definition in all three
                            // class-mode cases, so the stored definition matches the row whether
                            // it was created, connected or edited.
                            alternativeDef.Definition.Name = updatedRow.Name;
                            alternativeDef.Value = updatedRow.Value;
                            alternativeDef.Definition.ChangeVersionReference(updatedRow.VersionReference);
                            alternativeDef.Definition.ToolTip = updatedRow.Tooltip;
                            alternativeDef.Definition.Help = updatedRow.HelpText;
                            alternativeDef.Definition.Description = updatedRow.Description;
                            // An empty ExternalId leaves the stored one unchanged. Otherwise it
                            // must parse as Int32, e.g. "17" gives 17.
                            if (!String.IsNullOrEmpty(updatedRow.ExternalId))
                            {
                                alternativeDef.Definition.ExternalId = Int32.Parse(updatedRow.ExternalId);
                            }

                            // Reuses the stored member, or connects the definition to the parent
                            // member and uses the member that call returns.
                            alternativeMember = updatedRow.AlternativeMember ??
                                                (AlternativeMember)_parentAttributeMember.ConnectAlternativeDef(alternativeDef);

                            alternativeMember.IsVisible = updatedRow.Visible;
                            // Passes the row's RestrictionAlternative, which was filled at load
                            // from the member's Selection when it had one.
                            alternativeMember.ChangeSelection(updatedRow.RestrictionAlternative);
                        }
                        else
                        {
                            // Global mode works on definitions alone. An Id means an existing
                            // definition, found by MetaId; no member or visibility is touched and
                            // no connect event is written.
                            if (updatedRow.Id != null)
                            {
                                alternativeDef = _session.DbFacade.ListEntitiesOfType<AlternativeDef>()
                                    .Single(x => x.MetaId == Int32.Parse(updatedRow.Id));
                                alternativeDef.Definition.Name = updatedRow.Name;
                                alternativeDef.Value = updatedRow.Value;
                                editedMetaEvent = true;
                            }
                            else
                            {
                                alternativeDef = (AlternativeDef)_session.DbFacade.MetaDAO.CreateAlternativeDef(_parentAttributeDef, updatedRow.Name, updatedRow.Value, updatedRow.VersionReference);
                                createMetaEvent = true;
                                updatedRow.IsNew = false;
                            }
                            alternativeDef.Definition.ChangeVersionReference(updatedRow.VersionReference);
                            alternativeDef.Definition.ToolTip = updatedRow.Tooltip;
                            alternativeDef.Definition.Help = updatedRow.HelpText;
                            alternativeDef.Definition.Description = updatedRow.Description;
                            if (!String.IsNullOrEmpty(updatedRow.ExternalId))
                            {
                                alternativeDef.Definition.ExternalId = Int32.Parse(updatedRow.ExternalId);
                            }
                        }

                        // Events are written after the entity changes and inside the same
                        // transaction, so they commit or roll back together with those changes.
                        var definition = alternativeDef.Definition;

                        if (createMetaEvent)
                        {
                            _session.DbFacade.MetaDAO.CreateNewMetadataEvent(definition);
                        }

                        if (connectAction)
                        {
                            // The connect event is logged on the class's definition, reached
                            // through the member's AttributeMember and ObjectDef.
                            var definitionEdited = alternativeMember.AttributeMember.ObjectDef.Definition;
                            var editStr = string.Format(Strings._0_1_wasEditedAlternative_2_wasConnected, definitionEdited.GetTypeName(), definitionEdited.Name,
                                definition.Name);
                            _session.DbFacade.MetaDAO.CreateMetadataEvent(editStr, definitionEdited, EventType.MetadataEdited);
                        }
                        if (editedMetaEvent)
                        {
                            _session.DbFacade.MetaDAO.CreateEditedMetadataEvent(definition);
                        }
                    }
                }
                // Commits once, after every row has been handled, so nothing is persisted if any
                // row fails.
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                this.HandleDbTransactionException(e, _session);
                throw;
            }
        }

        /// <summary>
        /// True as soon as one row is new or modified, matching the rows Save would write. An empty
        /// list gives false.
        /// </summary>
        public bool IsModified()
        {
            foreach (var updatedRow in Alternatives)
            {
                if (updatedRow.IsModified || updatedRow.IsNew)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Each row is disposed before the collections are dropped. Clearing SelectedRow raises its
        /// notification only if a row was selected.
        /// </summary>
        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            foreach (var alternativeItemViewModel in Alternatives)
            {
                alternativeItemViewModel.Dispose();
            }

            Alternatives = null;
            AddAlternatives = null;
            SelectedRow = null;
            AddAlternative = null;
        }
    }
}
