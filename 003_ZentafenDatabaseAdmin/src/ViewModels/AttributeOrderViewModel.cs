/*
 * Shows the attributes of one class or subclass in their stored order, lets an administrator swap
 * neighbouring rows, and writes the new order back on Save. SetupAttributes wraps each
 * AttributeMember in an AttributeDefViewModel that copies its order, so moves change only the
 * copies. Save compares each copy with its member and writes differing values plus one metadata
 * event in a transaction. Both public constructors chain to the private one for the commands and
 * then load the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.DbModel.Entities;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents;
using Zentafen.Translations;
using Zentafen.Db.Common;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    internal class AttributeOrderViewModel: BaseViewModel, IValueModifierExectuor
    {
        /// <summary>
        /// Set only by a move. IsModified reports it.
        /// </summary>
        private bool _isModified;
        private readonly DbSession _session;
        private IList<AttributeDefViewModel> _attrDefViewModels;
        private AttributeDefViewModel _selectedRow;

        private AttributeOrderViewModel(DbSession session)
        {
            _session = session;
            _isModified = false;

            MoveUpCommand = new RelayCommand(MoveUp, _ => _session.DbUser?.UserType == ZentafenUserType.Administrator);
            MoveDownCommand = new RelayCommand(MoveDown, _ => _session.DbUser?.UserType == ZentafenUserType.Administrator);
        }

        public AttributeOrderViewModel(DbSession session, ClassDef classDef) : this(session)
        {
            this.SetupAttributes(classDef.ObjectDef);
        }

        public AttributeOrderViewModel(DbSession session, SubClassDef subClassDef) : this(session)
        {
            this.SetupAttributes(subClassDef.ObjectDef);
        }

        public static string AttrDefViewModelsProperty { get { return "AttrDefViewModels"; } }

        public IList<AttributeDefViewModel> AttrDefViewModels
        {
            get { return _attrDefViewModels; }
            private set
            {
                _attrDefViewModels = value;
                this.OnPropertyChanged(AttrDefViewModelsProperty);
            }
        }

        public AttributeDefViewModel SelectedRow
        {
            get { return _selectedRow; }
            set { _selectedRow = value; }
        }

        public ICommand MoveUpCommand { get; }
        public ICommand MoveDownCommand { get; }

        private void SetupAttributes(ObjectDef objectDef)
        {
            // Writes the field directly, so no PropertyChanged is raised while the constructor
            // builds the list.
            _attrDefViewModels = new List<AttributeDefViewModel>();
            foreach (var attributeMember in objectDef.AttributeMembers)
            {
                var attrDefViewModel = new AttributeDefViewModel(attributeMember);
                _attrDefViewModels.Add(attrDefViewModel);
            }
            _attrDefViewModels = _attrDefViewModels.OrderBy(a => a.AttributeOrder).ToList();   
            // Check that the order number is valid i.e. that its ordered
            var count = _attrDefViewModels.Count;
            // Orders with no gaps span exactly count - 1. For example, 0,1,2 gives 2 - 0 = 2 and
            // passes, while 0,2,3 gives 3 against 2 and triggers the prompt. An empty list is
            // skipped.
            if (count != 0 && _attrDefViewModels.Last().AttributeOrder - _attrDefViewModels.First().AttributeOrder != (count - 1))
            {
                var u = _session.DbUser;
                // Only an Administrator is asked; other users see the stored order unchanged.
                if (u != null && u.UserType == ZentafenUserType.Administrator)
                {
                    var result = DialogService.Instance.ShowMessageBox(this, Strings.AttributeOrderIsNotValidTryConform,
                        Strings.Zentafen, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Numbers rows 0 to count-1 in their current sorted order, so 0,2,3
                        // becomes 0,1,2. This does not set _isModified. The new values reach the
                        // database only if Save runs, since Save compares each row with its
                        // member.
                        for (int i = 0; i < _attrDefViewModels.Count; i++)
                        {
                            _attrDefViewModels[i].AttributeOrder = i;
                        }
                        _attrDefViewModels = _attrDefViewModels.OrderBy(a => a.AttributeOrder).ToList();
                    }
                }
            }
        }

        private void MoveUp(object obj)
        {
            int selectedIndex = this._attrDefViewModels.IndexOf(_selectedRow);
            // IndexOf returns -1 when nothing is selected, which this guard also catches.
            if (selectedIndex <= 0) return;

            // Swapping the two order values and re-sorting moves the row up. For example, selected
            // order 2 and the row above at order 1 become 1 and 2. Assigning the property raises
            // PropertyChanged with a new list, and SelectedRow still refers to the same row
            // object.
            var itemAbove = _attrDefViewModels[selectedIndex - 1];
            (itemAbove.AttributeOrder, _selectedRow.AttributeOrder) = (_selectedRow.AttributeOrder, itemAbove.AttributeOrder);

            this._isModified = true;
            AttrDefViewModels = _attrDefViewModels.OrderBy(a => a.AttributeOrder).ToList();

        }
        private void MoveDown(object obj)
        {
            int selectedIndex = this._attrDefViewModels.IndexOf(_selectedRow);
            // The last row cannot move down. Index -1 from an empty selection is caught here
            // too.
            if (selectedIndex < 0 || selectedIndex == this._attrDefViewModels.Count - 1) return;

            // Swaps order values with the row at the next index, the mirror of MoveUp.
            var itemAbove = _attrDefViewModels[selectedIndex + 1];
            (itemAbove.AttributeOrder, _selectedRow.AttributeOrder) = (_selectedRow.AttributeOrder, itemAbove.AttributeOrder);

            this._isModified = true;
            AttrDefViewModels = _attrDefViewModels.OrderBy(a => a.AttributeOrder).ToList();
        }

        public bool IsValid()
        {
            return true;
        }

        public void Save()
        {
            var transaction = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                bool didChange = false;
                foreach (var item in _attrDefViewModels)
                {
                    var attrMem = item.AttributeMember;
                    if (attrMem.AttributeOrder != item.AttributeOrder)
                    {
                        didChange = true;
                        // Narrowed to short to match the member's AttributeOrder type.
                        attrMem.AttributeOrder = (short)item.AttributeOrder;
                    }
                }

                if (didChange)
                {
                    // didChange implies at least one row, so index 0 exists. The first row's
                    // member supplies the ObjectDef named in the single event logged for the whole
                    // reorder.
                    var item = _attrDefViewModels[0];
                    var objectFromDef = item.AttributeMember.ObjectDef.Definition;
                    var msg = String.Format(Strings._0_1_wasEditedAttributeOrderWasModified, objectFromDef.GetTypeName(), objectFromDef.Name);
                    _session.DbFacade.MetaDAO.CreateMetadataEvent(msg, objectFromDef, EventType.MetadataEdited);
                }

                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this.HandleDbTransactionException(ex, _session);
                // Rollback runs before the rethrow so no partial order is committed, and
                // _isModified stays as it was.
                throw;
            }
        }

        public bool IsModified()
        {
            return _isModified;
        }

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            // The list is cleared and dropped, and SelectedRow is released, so the wrappers no
            // longer reference their members.
            _attrDefViewModels.Clear();
            _attrDefViewModels = null;
            this.SelectedRow = null;
        }
    }

    /// <summary>
    /// Row wrapper. Name, PublicName and Id read through to the member's attribute definition on
    /// each access. AttributeOrder is a copy taken at construction; moves edit it and Save writes
    /// it back.
    /// </summary>
    internal class AttributeDefViewModel
    {
        public AttributeDefViewModel(AttributeMember attributeMember)
        {
            this.AttributeMember = attributeMember;
            this.AttributeOrder = attributeMember.AttributeOrder;
        }

        public string Name { get { return this.AttributeMember.AttributeDef.Definition.Name; } }
        public string PublicName { get { return this.AttributeMember.AttributeDef.Label; } }
        public int Id { get { return this.AttributeMember.AttributeDef.MetaId; } }
        public int AttributeOrder { get; set; }

        internal AttributeMember AttributeMember { get; private set; }
    }
}
