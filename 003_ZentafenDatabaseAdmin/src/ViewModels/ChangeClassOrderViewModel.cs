/*
 * Lists the class definitions of one info group by class order, lets an administrator swap
 * neighbouring rows, and stores changed orders on Save. Each row copies its ClassDef's order, and
 * moves edit only those copies. Save writes each differing copy back with its own metadata event,
 * all in one transaction. IsModified reports _isModified, which any move sets.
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
using Zentafen.Db.Common;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    internal class ChangeClassOrderViewModel: BaseViewModel, IValueModifierExectuor
    {
        private bool _isModified;
        private readonly DbSession _session;
        private IList<ClassDefOrderViewModel> _classDefViews;

        public static string ClassDefViewsProperty { get { return "ClassDefViews"; } }

        public ChangeClassOrderViewModel(DbSession session, InfoGroupDef infoGroupDef)
        {
            _isModified = false;
            _session = session;

            _classDefViews = new List<ClassDefOrderViewModel>();

            // Both commands are enabled only for an Administrator; a null DbUser disables them.
            MoveUpCommand = new RelayCommand(MoveUp, _ => _session.DbUser?.UserType == ZentafenUserType.Administrator);
            MoveDownCommand = new RelayCommand(MoveDown, _ => _session.DbUser?.UserType == ZentafenUserType.Administrator);
            foreach (var classDef in infoGroupDef.ClassDefs)
            {
                var classDefViewModel = new ClassDefOrderViewModel(classDef);
                _classDefViews.Add(classDefViewModel);
            }
            // Initial rows are sorted by the copied class order, so list position matches order.
            _classDefViews = _classDefViews.OrderBy(c => c.ClassOrder).ToList();   
        }

        public IList<ClassDefOrderViewModel> ClassDefViews
        {
            get { return _classDefViews; }
            set
            {
                _classDefViews = value;
                this.OnPropertyChanged(ClassDefViewsProperty);
            }
        }

        public ICommand MoveUpCommand { get; }
        public ICommand MoveDownCommand { get; }

        public ClassDefOrderViewModel SelectedRow { get; set; }

        private void MoveUp(object obj)
        {
            int selectedIndex = this._classDefViews.IndexOf(SelectedRow);
            // Index -1 when no row is selected is also caught by this check.
            if (selectedIndex <= 0) return;    

            // Swapping the order values and re-sorting moves the selected row up one place. For
            // example, orders 3 and 2 become 2 and 3. Assigning through ClassDefViews raises
            // PropertyChanged with the new list.
            var itemAbove = _classDefViews[selectedIndex - 1];
            (itemAbove.ClassOrder, SelectedRow.ClassOrder) = (SelectedRow.ClassOrder, itemAbove.ClassOrder);

            this._isModified = true;
            ClassDefViews = _classDefViews.OrderBy(a => a.ClassOrder).ToList();
        }
        private void MoveDown(object obj)
        {
            int selectedIndex = this._classDefViews.IndexOf(SelectedRow);
            // Index -1 (no selection) and the last row are both rejected, since there is no row
            // below to swap with.
            if (selectedIndex < 0 || selectedIndex == this._classDefViews.Count - 1) return;

            // Swaps order values with the row at the next index and re-sorts, moving the selected
            // row down one place.
            var itemAbove = _classDefViews[selectedIndex + 1];
            (itemAbove.ClassOrder, SelectedRow.ClassOrder) = (SelectedRow.ClassOrder, itemAbove.ClassOrder);

            this._isModified = true;
            ClassDefViews = _classDefViews.OrderBy(a => a.ClassOrder).ToList();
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
                foreach (var item in _classDefViews)
                {
                    var classDef = item.ClassDef;
                    // Only rows whose order differs from the stored ClassDef are written, each
                    // with its own event, so one swap writes two classes and two events.
                    if (classDef.ClassOrder != item.ClassOrder)
                    {
                        classDef.ClassOrder = (short)item.ClassOrder;
                        var objectFromDef = classDef.ObjectDef.Definition;
                        var msg = String.Format(Translations.Strings._0_1_wasEditedOrderWasModified, objectFromDef.GetTypeName(), objectFromDef.Name);
                        _session.DbFacade.MetaDAO.CreateMetadataEvent(msg, objectFromDef, EventType.MetadataEdited);
                    }
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this.HandleDbTransactionException(ex, _session);
                // Rollback runs before the rethrow so none of the order changes are committed.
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
            SelectedRow = null;
            // Goes through the setter, so a PropertyChanged carrying a null list is raised during
            // teardown.
            ClassDefViews = null;
        }
    }
}
