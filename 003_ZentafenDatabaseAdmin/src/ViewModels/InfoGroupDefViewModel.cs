using Zentafen.DbModel.Entities;

namespace Zentafen.DatabaseAdmin.ViewModels
{
	/// <summary>
	/// One row of ChangeInfoGroupOrderViewModel: an information group and its order, changed in
	/// the row until Save.
	/// </summary>
	public class InfoGroupDefViewModel
	{
		public InfoGroupDefViewModel(InfoGroupDef infoGroupDef)
		{
			InfoGroupDef = infoGroupDef;
			InfoGroupOrder = infoGroupDef.InfoGroupOrder;
		}

		public InfoGroupDef InfoGroupDef { get; }

		public int InfoGroupOrder { get; set; }

		public int Id => InfoGroupDef.MetaId;

		public string Name => InfoGroupDef.Definition.Name;
	}
}
