/*
 * Wraps a ClassDef entity and copies its name for display.
 */
using Zentafen.DbModel.Entities;
namespace Zentafen.DatabaseAdmin.ViewModels
{
	class ClassDefViewModel
	{
		internal ClassDef ClassDef { get; }

		public ClassDefViewModel(ClassDef classDef)
		{
			ClassDef = classDef;
			Name = classDef.Name;
		}

		public string Name { get; }
	}
}
