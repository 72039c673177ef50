/*
 * Collects the integer and double fields of a layer data source as FieldViewModel items, each
 * paired with its column index. It stores the source in _layerSource and then raises a change
 * notification for Fields. Each call replaces the Fields list with a new one.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Media;
using Zentafen.LibSymbol.Data;
using MapWinGIS;
using Colors = System.Windows.Media.Colors;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
	public class UniqueValuesSymbolViewModel : SymbolBaseViewModel
	{


		#region Properties
		public static string FieldsProperty { get { return "Fields"; } }
		public List<FieldViewModel> Fields { get; private set; }

		public static string SelectedFieldProperty { get { return "SelectedField"; } }

		public FieldViewModel SelectedField { get; set; }

		public List<string> ColorSchemas { get; private set; }

		#endregion

		#region Methods
		public void SetLayerSource(ILayerDataSource layerSource)
		{
			var sortedFieldIndexes = new SortedList<int, string>();

			Fields = new List<FieldViewModel>();
			// Fields of other types are skipped, so a position in Fields can differ from the
			// column index stored with that item.
			for (int i = 0; i < layerSource.FieldCount; i++)
			{
				var fieldType = layerSource.GetFieldType(i);
				if (fieldType == FieldType.INTEGER_FIELD || fieldType == FieldType.DOUBLE_FIELD)
				{
					var field = layerSource.GetField(i);
					Fields.Add(new FieldViewModel(field, i));
				}
			}

			_layerSource = layerSource;

			OnPropertyChanged(FieldsProperty);
		}
		#endregion

		private ILayerDataSource _layerSource;

		public override void ReadSymbolValues(Db.Common.ISymbolDef symbolDef)
		{
		}
	}
}
