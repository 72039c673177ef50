/*
 * Wraps a RelationDef entity and exposes its Definition's name as a read-only display property.
 */
using Zentafen.DbModel.Entities;

namespace Zentafen.DatabaseAdmin.ViewModels
{
	class RelationDefViewModel
	{
		public string Name { get; }

		internal RelationDef RelationDef { get; }

        public RelationDefViewModel(RelationDef relationDef)
		{
			RelationDef = relationDef;
			Name = relationDef.Definition.Name;
		}

    }
}
