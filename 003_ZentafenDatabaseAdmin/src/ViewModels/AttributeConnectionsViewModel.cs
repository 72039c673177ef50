/*
 * Lets an administrator connect one attribute definition to a chosen class or subclass, and
 * disconnect it from definitions it is already attached to. The constructor loads every ClassDef
 * as a class choice and builds the list of existing connections from the attribute's members.
 * Choosing a class rebuilds the subclass choices and re-runs ValidationSelection, which sets the
 * _validSelection flag that AddCommand's CanExecute reads. AddAction and RemoveAction each change
 * the metadata and log an event in one transaction, then re-validate and rebuild Connections. Both
 * commands also require the session user to be an Administrator.
 */
using Zentafen.Common;
using Zentafen.DbModel.Entities;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.UIComponents;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    internal class AttributeConnectionsViewModel : BaseViewModel, IValueModifierExectuor
    {
        private ComboSelectionViewModel _selectedClass;
        private ComboSelectionViewModel _selectedSubclass;
        private AttributeConnectionViewModel _selectedConnection;
        private readonly DbSession _dbSession;
        private readonly AttributeDef _attributeDef;
        /// <summary>
        /// True when the selected class or subclass does not already hold the attribute. Only
        /// ValidationSelection changes it, and it asks WPF to requery the commands when the value
        /// flips.
        /// </summary>
        private bool _validSelection;
        private bool _selectedClassHasSubclass;

        public static string SelectedClassProperty { get { return "SelectedClass"; } }
        public static string SelectedSubclassProperty { get { return "SelectedSubclass"; } }
        public static string SelectedClassHasSubclassProperty { get { return "SelectedClassHasSubclass"; } }
        public event EventHandler OnAttributeConnected;

        public AttributeConnectionsViewModel(AttributeDef attributeDef, DbSession dbSession, bool isForClassAttribute)
        {
            _attributeDef = attributeDef;
            _dbSession = dbSession;

            // Add and remove controls are hidden when the connections belong to a class attribute,
            // but the commands are still created below.
            this.ShowAddRemoveControls = !isForClassAttribute;
            populateConnections();
            // PossibleSubclasses must exist before SelectedClass is assigned, because that setter
            // clears and refills it.
            PossibleClasses = new List<ComboSelectionViewModel>();
            PossibleSubclasses = new ObservableCollection<ComboSelectionViewModel>();
            foreach (var entity in _dbSession.DbFacade.ListEntitiesOfType<ClassDef>())
            {
                var classDef = entity;
                PossibleClasses.Add(new ComboSelectionViewModel(classDef.ObjectDef));
            }
            // Selecting the first class fills the subclasses and runs the first validation.
            // ElementAt(0) throws if the database has no ClassDef.
            SelectedClass = PossibleClasses.ElementAt(0);

            // Adding needs a target the attribute is not yet connected to and an Administrator
            // user. A null DbUser makes the comparison false, so the command stays disabled.
            AddCommand = new RelayCommand(AddAction, p => _validSelection && _dbSession.DbUser?.UserType == ZentafenUserType.Administrator);
            RemoveCommand = new RelayCommand(RemoveAction, p => SelectedConnection != null && _dbSession.DbUser?.UserType == ZentafenUserType.Administrator);
        }

        public bool ShowAddRemoveControls { get; }

        public ComboSelectionViewModel SelectedClass
        {
            get { return _selectedClass; }
            set
            {
                if (_selectedClass == value) return;
                _selectedClass = value;

                PossibleSubclasses.Clear();
                // The bracketed None entry with id -1 always comes first, so the subclass resets
                // to it whenever the class changes.
                PossibleSubclasses.Add(new ComboSelectionViewModel(Translations.Strings.None_Bracketed, -1));

                if (_selectedClass != null)
                {
                    // Subclasses are read from the first ClassDef of the selected object
                    // definition.
                    var selectedClass = _selectedClass.ObjectDef.ClassDefs[0];
                    foreach (var subclassDef in selectedClass.SubClassDefs)
                        PossibleSubclasses.Add(new ComboSelectionViewModel(subclassDef.ObjectDef));
                }
                // Setting the subclass here runs its own validation and change notice before
                // SelectedClass is announced.
                SelectedSubclass = PossibleSubclasses.ElementAt(0);
                this.OnPropertyChanged(SelectedClassProperty);

                // The test is Count > 1 because the None entry is always present. A class with two
                // subclasses gives three entries and true; a class with none gives one entry and
                // false.
                SelectedClassHasSubclass = (PossibleSubclasses.Count > 1);
                this.ValidationSelection();
            }
        }

        public ComboSelectionViewModel SelectedSubclass
        {
            get { return _selectedSubclass; }
            set
            {
                if (_selectedSubclass == value) return;
                _selectedSubclass = value;
                this.OnPropertyChanged(SelectedSubclassProperty);
                this.ValidationSelection();
            }
        }

        public bool SelectedClassHasSubclass
        {
            get => _selectedClassHasSubclass; 
            private set
            {
                if (_selectedClassHasSubclass == value) return;
                _selectedClassHasSubclass = value;
                this.OnPropertyChanged(SelectedClassHasSubclassProperty);
            }
        }

        public IList<ComboSelectionViewModel> PossibleClasses { get; private set; }

        public IList<ComboSelectionViewModel> PossibleSubclasses { get; private set; }

        public IList<AttributeConnectionViewModel> Connections { get; private set; }

        public AttributeConnectionViewModel SelectedConnection
        {
            get { return _selectedConnection; }
            set
            {
                _selectedConnection = value;
                // Forces WPF to re-evaluate RemoveCommand's CanExecute, which depends on this
                // selection.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ICommand AddCommand { get; }
        public ICommand RemoveCommand { get; }

        private void AddAction(object param)
        {
            var classDef = _selectedClass.ObjectDef;
            var subclassDef = _selectedSubclass.ObjectDef;
            // When the subclass choice carries no ObjectDef, the attribute goes on the class
            // itself; otherwise it goes on the subclass.
            var definitionToConnect = subclassDef == null ? classDef : subclassDef;
            var transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                definitionToConnect.ConnectAttributeDef(_attributeDef, true);
                var lastEditedDef = definitionToConnect.Definition;
                // The event names the edited definition's type and name and the connected
                // attribute. It is written in the same transaction as the change.
                var eventMessage = String.Format(Translations.Strings._0_1_wasEditedAttribute_2_wasConnected, lastEditedDef.GetTypeName(), lastEditedDef.Name, _attributeDef.Definition.Name);
                _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(eventMessage, lastEditedDef, EventType.MetadataEdited);
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this.HandleDbTransactionException(ex, _dbSession);
                // The exception is rethrown after rollback, so the refresh and
                // OnAttributeConnected below run only after a successful commit.
                throw;
            }

            // Re-validating now finds the new connection and turns _validSelection off, so the
            // same target cannot be added twice.
            this.ValidationSelection();
            this.populateConnections();
            OnAttributeConnected?.Invoke(this, EventArgs.Empty);
        }

        private void RemoveAction(object param)
        {
            var objectDef = SelectedConnection.ObjectDef;
            var transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                objectDef.DisconnectAttributeDef(_attributeDef);
                var lastEditedDef = objectDef.Definition;
                var eventMessage = String.Format(Translations.Strings._0_1_wasEditedAttribute_2_wasDisconnected, lastEditedDef.GetTypeName(),lastEditedDef.Name, _attributeDef.Definition.Name);
                _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(eventMessage, lastEditedDef, EventType.MetadataEdited);
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this.HandleDbTransactionException(ex, _dbSession);
                throw;
            }

            // If the removed connection was the currently selected target, re-validation enables
            // Add again.
            this.ValidationSelection();
            this.populateConnections();
        }

        /// <summary>
        /// The selection is invalid when any member of the attribute is on the selected class, on
        /// the selected subclass, or, with no subclass chosen, on a definition whose first
        /// subclass's ObjectDef is the selected class. InvalidateRequerySuggested is raised only
        /// when the flag flips, so repeated calls with an unchanged result do not requery the
        /// commands.
        /// </summary>
        private void ValidationSelection()
        {
            foreach (var attributeMember in _attributeDef.AttributeMembers)
            {
                if (attributeMember.ObjectDef.MetaId == SelectedClass.Id ||
                    (SelectedSubclass != null && attributeMember.ObjectDef.MetaId == SelectedSubclass.Id) ||
                    ((SelectedSubclass == null || SelectedSubclass.ObjectDef == null) && attributeMember.ObjectDef.SubClassDefs.Any() && attributeMember.ObjectDef.SubClassDefs.First().ObjectDef == SelectedClass.ObjectDef))
                {
                    if (_validSelection)
                    {
                        _validSelection = false;
                        CommandManager.InvalidateRequerySuggested();
                    }
                    return;
                }
            }
            if (_validSelection) return;
            _validSelection = true;
            CommandManager.InvalidateRequerySuggested();
        }

        private void populateConnections()
        {
            // The same ObservableCollection is kept and refilled. Connections raises no
            // PropertyChanged, so a new instance would not reach a bound view.
            if (Connections == null)
            {
                Connections = new ObservableCollection<AttributeConnectionViewModel>();
            }
            Connections.Clear();
            foreach (var attributeMember in _attributeDef.AttributeMembers)
            {
                Connections.Add(new AttributeConnectionViewModel(attributeMember.ObjectDef));
            }
        }

        public bool IsValid()
        {
            return true;
        }

        public void Save()
        {
            throw new NotImplementedException();
        }

        public bool IsModified()
        {
            return false;
        }

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            // The selection fields are nulled directly rather than through their setters, so no
            // validation or change notice runs during teardown.
            this.Connections.Clear();
            _selectedConnection = null;
            _selectedSubclass = null;
            _selectedClass = null;
            this.PossibleClasses = null;
            this.PossibleSubclasses = null;
        }
    }
}
