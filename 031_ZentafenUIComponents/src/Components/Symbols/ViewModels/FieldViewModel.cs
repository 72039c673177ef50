using Zentafen.LibSymbol.Data;
using System;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels {
	public class FieldViewModel : Zentafen.UIBase.BaseViewModel {

		public ILayerDataField Field {
			get;
		}

		public int Index { get; }

		public FieldViewModel(ILayerDataField field, int index) {
			this.Field = field;
			this.Index = index;
		}

		public string Name {
			get { return Field.Name; }
		}

		public string Alias {
			get { return Field.AliasName; }
		}

		public string DataType {
			get { return Field.DataType; }
		}

		public override string ToString() {
			return Field.AliasName;
		}

		/// <summary>
		/// Two view models are equal when name, alias, data type and index all match, so the same
		/// field at another index is not equal.
		/// </summary>
		public override bool Equals(object obj) {
			var fieldViewModel = obj as FieldViewModel;
			if (fieldViewModel == null) {
				return false;
			}

			if ((Name != fieldViewModel.Name) ||
				(Index != fieldViewModel.Index) ||
				(Alias != fieldViewModel.Alias) ||
				(DataType != fieldViewModel.DataType)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// The hash comes from the wrapped field, while equality compares its values, so two equal
		/// view models over different field objects may hash apart.
		/// </summary>
		public override int GetHashCode() {
			return Field.GetHashCode();
		}
	}
}
