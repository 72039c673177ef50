/*
 * Lists relation rules as rows of type, relation and connected class, in one of two modes. Built
 * for a relation, it shows each of its rules once as parent and child, and its add command can
 * never run, since no class or session is kept. Built for a class, it shows the rules where the
 * class is parent, then those where it is child. It offers every relation paired with every class
 * as a new rule and writes a chosen one at once in its own transaction, after which the rows are
 * rebuilt. So the editor interface members have nothing pending to check or save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIComponents;

namespace Zentafen.DatabaseAdmin.ViewModels
{
	/// <summary>
	/// The class connections of a relation definition, or the relations of one class (read only).
	/// </summary>
	internal class ClassConnectionsViewModel : BaseViewModel, IValueModifierExectuor
	{
		/// <summary>
		/// One connection: the relation's type, the relation, and the class at the other end (or
		/// both classes when the list is for a relation).
		/// </summary>
		public class ConnectionViewModel
		{
			public string TypeTranslation { get; init; }
			public string RelationName { get; init; }
			public string ConnectedClassTranslation { get; init; }
		}

		/// <summary>
		/// A relation this class can get: the relation definition and the child class.
		/// </summary>
		public class RelationOption
		{
			public RelationDef RelationDef { get; init; }
			public ClassDef Child { get; init; }
			/// <summary>
			/// A null definition still gives text, e.g. " - Pump" for a child named Pump, because
			/// concatenation treats null as empty.
			/// </summary>
			public string Translation => RelationDef.Definition?.Name + " - " + Child.Name;
		}

		private readonly ClassDef _classDef;
		private readonly DbSession _dbSession;

		public ClassConnectionsViewModel(RelationDef relationDef, DbSession dbSession)
		{
			IsForSpecificClass = false;
			Connections = relationDef.RelationRules.Select(r => new ConnectionViewModel
			{
				TypeTranslation = relationDef.RelationTypeDef?.Definition?.Name,
				RelationName = relationDef.Definition?.Name,
				ConnectedClassTranslation = r.Parent?.Name + " - " + r.Child?.Name
			}).ToList();
			TypeOptions = new List<RelationOption>();
			AddRelationCommand = new RelayCommand(AddRelationAction, _ => false);
		}

		public ClassConnectionsViewModel(ClassDef classDef, DbSession dbSession)
		{
			_classDef = classDef;
			_dbSession = dbSession;
			IsForSpecificClass = true;
			Connections = new ObservableCollection<ConnectionViewModel>();
			PopulateConnections();
			var classDefs = dbSession.DbFacade.ListEntitiesOfType<ClassDef>();
			// There is one option per relation definition and class, so 3 relations and 10 classes
			// give 30 entries, including the class itself as child.
			TypeOptions = dbSession.DbFacade.ListEntitiesOfType<RelationDef>()
				.SelectMany(r => classDefs.Select(c => new RelationOption { RelationDef = r, Child = c })).ToList();
			SelectedRelation = TypeOptions.FirstOrDefault();
			// Enabled only when there is a selection, the user is an administrator, and no
			// existing rule already has this class as parent with the same relation definition and
			// child, so this command does not add the same rule twice.
			AddRelationCommand = new RelayCommand(AddRelationAction, _ => SelectedRelation != null &&
				dbSession.DbUser?.UserType == ZentafenUserType.Administrator &&
				!classDef.RelationRulesByParent.Any(r => r.RelationDef == SelectedRelation.RelationDef && r.Child == SelectedRelation.Child));
		}

		private void PopulateConnections()
		{
			// The same collection is cleared and refilled rather than replaced, since Connections
			// has no setter.
			Connections.Clear();
			foreach (var row in _classDef.RelationRulesByParent.Select(r => Row(r, r.Child))
				.Concat(_classDef.RelationRulesByChild.Select(r => Row(r, r.Parent))))
			{
				Connections.Add(row);
			}
		}

		/// <summary>
		/// Writes a relation rule with this class as parent and the selected child, with its
		/// metadata event, in one transaction.
		/// </summary>
		private void AddRelationAction(object param)
		{
			var transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
			try
			{
				var rule = _dbSession.DbFacade.MetaDAO.CreateRelationRule(SelectedRelation.RelationDef, _classDef, SelectedRelation.Child);
				_dbSession.DbFacade.SaveNewEntity(rule);
				var definition = _classDef.ObjectDef.Definition;
				var eventMessage = String.Format(Translations.Strings._0_1_wasEdited, definition.GetTypeName(), definition.Name);
				_dbSession.DbFacade.MetaDAO.CreateMetadataEvent(eventMessage, definition, EventType.MetadataEdited);
				transaction.Commit();
			}
			catch (Exception ex)
			{
				transaction.Rollback();
				this.HandleDbTransactionException(ex, _dbSession);
				// Connections are rebuilt only after a commit. On failure the exception still
				// reaches the caller after the rollback and handling.
				throw;
			}
			PopulateConnections();
		}

		private static ConnectionViewModel Row(RelationRule rule, ClassDef other) => new ConnectionViewModel
		{
			TypeTranslation = rule.RelationDef?.RelationTypeDef?.Definition?.Name,
			RelationName = rule.RelationDef?.Definition?.Name,
			ConnectedClassTranslation = other?.Name
		};

		public bool IsForSpecificClass { get; }

		public IList<ConnectionViewModel> Connections { get; }

		public IList<RelationOption> TypeOptions { get; }

		public RelationOption SelectedRelation { get; set; }

		public ICommand AddRelationCommand { get; }

		public bool IsValid() => true;

		public bool IsModified() => false;

		public void Save()
		{
		}
	}
}
