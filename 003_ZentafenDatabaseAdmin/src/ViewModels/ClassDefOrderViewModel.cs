using Zentafen.DbModel.Entities;

namespace Zentafen.DatabaseAdmin.ViewModels
{
	/// <summary>
	/// One row of ChangeClassOrderViewModel: a class and its order, changed in the row until Save.
	/// </summary>
	public class ClassDefOrderViewModel
	{
		public ClassDefOrderViewModel(ClassDef classDef)
		{
			ClassDef = classDef;
			ClassOrder = classDef.ClassOrder;
		}

		public ClassDef ClassDef { get; }

		public int ClassOrder { get; set; }

		public int Id => ClassDef.MetaId;

		public string Name => ClassDef.Name;
	}
}
