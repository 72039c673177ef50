using System.Collections.Generic;
using System.Linq;
using Zentafen.Common;
using Zentafen.DbModel.Entities;
using Zentafen.UIBase;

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

		public ClassConnectionsViewModel(RelationDef relationDef, DbSession dbSession)
		{
			IsForSpecificClass = false;
			Connections = relationDef.RelationRules.Select(r => new ConnectionViewModel
			{
				TypeTranslation = relationDef.RelationTypeDef?.Definition?.Name,
				RelationName = relationDef.Definition?.Name,
				ConnectedClassTranslation = r.Parent?.Name + " - " + r.Child?.Name
			}).ToList();
			TypeOptions = new List<RelationDef> { relationDef };
			SelectedRelation = relationDef;
		}

		public ClassConnectionsViewModel(ClassDef classDef, DbSession dbSession)
		{
			IsForSpecificClass = true;
			Connections = classDef.RelationRulesByParent.Select(r => Row(r, r.Child))
				.Concat(classDef.RelationRulesByChild.Select(r => Row(r, r.Parent))).ToList();
			TypeOptions = dbSession.DbFacade.ListEntitiesOfType<RelationDef>();
			SelectedRelation = TypeOptions.FirstOrDefault();
		}

		private static ConnectionViewModel Row(RelationRule rule, ClassDef other) => new ConnectionViewModel
		{
			TypeTranslation = rule.RelationDef?.RelationTypeDef?.Definition?.Name,
			RelationName = rule.RelationDef?.Definition?.Name,
			ConnectedClassTranslation = other?.Name
		};

		public bool IsForSpecificClass { get; }

		public IList<ConnectionViewModel> Connections { get; }

		public IList<RelationDef> TypeOptions { get; }

		public RelationDef SelectedRelation { get; set; }

		public bool IsValid() => true;

		public bool IsModified() => false;

		public void Save()
		{
		}
	}
}
