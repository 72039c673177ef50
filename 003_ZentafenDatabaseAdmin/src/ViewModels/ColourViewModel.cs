using System.Windows.Media;
using Zentafen.Common;
using Zentafen.DbModel.Entities;
using Zentafen.Imaging;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels
{
	/// <summary>
	/// The Colour page of a class or subclass: the colour of its object definition, shown read-only,
	/// so nothing is changed here and Save has nothing to write.
	/// </summary>
	internal class ColourViewModel : BaseViewModel, IValueModifierExectuor
	{
		private readonly DbSession _dbSession;

		public ColourViewModel(DbSession dbSession, ClassDef classDef, SubClassDef subClass)
		{
			_dbSession = dbSession;
			ObjectDef = subClass?.ObjectDef ?? classDef?.ObjectDef;
		}

		public ObjectDef ObjectDef { get; }

		public Color Color => (ObjectDef?.Color ?? 0).DbColorToColor();

		public bool IsValid() => true;

		public bool IsModified() => false;

		public void Save()
		{
		}
	}
}
