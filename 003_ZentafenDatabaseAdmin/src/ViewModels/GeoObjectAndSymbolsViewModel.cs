using System.Collections.Generic;
using System.Linq;
using Zentafen.DbModel.Entities;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels
{
	/// <summary>
	/// The geo-object types a class is connected to and the class's symbols for them (read only).
	/// </summary>
	internal class GeoObjectAndSymbolsViewModel : BaseViewModel, IValueModifierExectuor
	{
		public GeoObjectAndSymbolsViewModel(ClassDef classDef)
		{
			ClassDef = classDef;
			GeoObjectDefs = classDef.ObjectDef.GeoObjectDefs.ToList();
			SymbolDefs = classDef.SymbolDefs.ToList();
		}

		public ClassDef ClassDef { get; }

		public IList<GeoObjectDef> GeoObjectDefs { get; }

		public IList<SymbolDef> SymbolDefs { get; }

		public bool IsValid() => true;

		public bool IsModified() => false;

		public void Save()
		{
		}
	}
}
