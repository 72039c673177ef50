/*
 * Lets a user reorder info group definitions. The constructor loads every InfoGroupDef from the
 * session's database facade, wraps each in a view model and sorts them by InfoGroupOrder. The move
 * commands swap the selected row's order value with its neighbour's, rebuild the sorted list and
 * mark the model modified. Save then writes only the changed order values back to the entities in
 * one transaction and logs a metadata event for each.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIComponents;
using Zentafen.Translations;
namespace Zentafen.DatabaseAdmin.ViewModels
{
    internal class ChangeInfoGroupOrderViewModel : BaseViewModel, IValueModifierExectuor
    {
        private IList<InfoGroupDefViewModel> _infoGroupDefViews;
        private InfoGroupDefViewModel _selectedRow;

        private Boolean _isModified;
        private readonly DbSession _session;
		
		#region Properties and Commands bindings
		
        public static string InfoGroupDefViewsProperty => "InfoGroupDefViews";

		#endregion

        public ChangeInfoGroupOrderViewModel(DbSession session)
		{
			_session = session;
			_isModified = false;
			_infoGroupDefViews = new List<InfoGroupDefViewModel>();
			foreach (var e in _session.DbFacade.ListEntitiesOfType<InfoGroupDef>())
			{
				_infoGroupDefViews.Add(new InfoGroupDefViewModel(e));
			}

			// The initial sort puts rows with adjacent order values next to each other in the
			// list, which the move methods rely on.
			_infoGroupDefViews = (_infoGroupDefViews.OrderBy((InfoGroupDefViewModel i) => i.InfoGroupOrder))
			    .ToList();

			// The commands are enabled only for a NormalUserWrite user. With no DbUser, the
			// null-conditional yields null and both commands stay disabled.
			MoveUpCommand = new RelayCommand(MoveUp, (_) => _session.DbUser?.UserType == ZentafenUserType.NormalUserWrite);
			MoveDownCommand = new RelayCommand(MoveDown, (_) => _session.DbUser?.UserType == ZentafenUserType.NormalUserWrite);
		}

		#region Commands

        public ICommand MoveUpCommand { get; }

        public ICommand MoveDownCommand { get; }

		#endregion

		public IList<InfoGroupDefViewModel> InfoGroupDefViews { 
			get => _infoGroupDefViews; 
			set { 
				_infoGroupDefViews = value; 
				OnPropertyChanged(InfoGroupDefViewsProperty); 
			} 
		}

		public InfoGroupDefViewModel SelectedRow { get => _selectedRow; set => _selectedRow = value; }
		
        private void MoveUp(object obj)
        {
            // IndexOf gives -1 when no row is selected, so `index <= 0` also covers that case as
            // well as the first row.
            var index = _infoGroupDefViews.IndexOf(_selectedRow);
            if (index <= 0)
            {
                return;
			}

			var nextRow = _infoGroupDefViews[index - 1];
            (nextRow.InfoGroupOrder, _selectedRow.InfoGroupOrder) = (_selectedRow.InfoGroupOrder, nextRow.InfoGroupOrder);
			_isModified = true;
            // Re-sorting and assigning through the property raises the change notification that
            // refreshes the bound list.
            InfoGroupDefViews = _infoGroupDefViews.OrderBy((a) => a.InfoGroupOrder).ToList();
        } // end MoveUp method

        private void MoveDown(object obj)
        {
            var index = _infoGroupDefViews.IndexOf(_selectedRow);
            // Returns when nothing is selected (-1) or when the last row is selected.
            if (index < 0 || index == _infoGroupDefViews.Count - 1)
            {
                return;
			}

			var nextRow = _infoGroupDefViews[index + 1];
			(nextRow.InfoGroupOrder, _selectedRow.InfoGroupOrder) = (_selectedRow.InfoGroupOrder, nextRow.InfoGroupOrder);
			_isModified = true;
            InfoGroupDefViews = _infoGroupDefViews.OrderBy((a) => a.InfoGroupOrder).ToList();
        } // end MoveDown method

        public Boolean IsValid()
        {
			return true;
        } // end IsValid method

        public void Save()
		{
			// Every order update and metadata event happens inside one ReadCommitted transaction,
			// which is committed only after the loop finishes.
			var transaction = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);

			try
			{
				foreach (var infoGroupDefViewModel in _infoGroupDefViews)
				{
					// Update InfoGroupDef
					var infoGroupDef = infoGroupDefViewModel.InfoGroupDef;
					// Only rows whose order differs from the entity's value are written and
					// logged, so rows that did not move produce no event.
					if (infoGroupDefViewModel.InfoGroupOrder != infoGroupDef.InfoGroupOrder)
					{
						infoGroupDef.InfoGroupOrder = (short)infoGroupDefViewModel.InfoGroupOrder;

						// Create MetadataEvent
						var definition = infoGroupDef.Definition;
						string eventDescription = string.Format(Strings._0_1_wasEditedOrderWasModified, definition.GetTypeName(), definition.Name);
						_session.DbFacade.MetaDAO.CreateMetadataEvent(eventDescription, definition, EventType.MetadataEdited);
					}
				}

				// Commit
				transaction.Commit();
			}
			catch (System.Exception ex)
			{
				// After the rollback, the session's handler runs and the exception is rethrown to
				// the caller.
				transaction.Rollback();
				this.HandleDbTransactionException(ex, _session);
				throw;
			}
		} // end Save method

		public Boolean IsModified()
        {
			return _isModified;
        } // end IsModified

		protected override void DisposeAndCleanUp()
		{
			base.DisposeAndCleanUp();

			SelectedRow = null;
			InfoGroupDefViews = null;
		}

	} // end ChangeInfoGroupOrderViewModel class
} // end Zentafen.DatabaseAdmin.ViewModels namespace
