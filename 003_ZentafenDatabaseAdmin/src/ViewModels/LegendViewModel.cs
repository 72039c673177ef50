using System.Collections.Generic;
using System.Linq;
using Zentafen.Common;
using Zentafen.DbModel.Entities;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels
{
	/// <summary>
	/// The legend: the symbols of one geo-object type, of one class, or of the whole database
	/// (read only).
	/// </summary>
	internal class LegendViewModel : BaseViewModel, IValueModifierExectuor
	{
		public LegendViewModel(GeoObjectDef geoObjectDef)
		{
			SymbolDefs = geoObjectDef.SymbolDefs.ToList();
		}

		public LegendViewModel(ClassDef classDef)
		{
			SymbolDefs = classDef.SymbolDefs.ToList();
		}

		public LegendViewModel(DbSession dbSession)
		{
			SymbolDefs = dbSession.DbFacade.ListEntitiesOfType<SymbolDef>();
		}

		public IList<SymbolDef> SymbolDefs { get; }

		public bool IsValid() => true;

		public bool IsModified() => false;

		public void Save()
		{
		}
	}
}
