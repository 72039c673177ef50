/*
 * Wraps one layer data field together with its position and exposes the field's name, alias and
 * data type for binding. Equality compares those four values, so two wrappers around different
 * field objects can match.
 */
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
		/// Equal only when the other object is a FieldViewModel with the same Name, Index, Alias
		/// and DataType; the wrapped Field references are never compared.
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
		/// The hash comes from the same values that equality compares, so two equal view models
		/// hash alike even over different field objects.
		/// </summary>
		public override int GetHashCode() {
			// Null strings add 0, and unchecked lets the multiply-add wrap on overflow instead of
			// throwing.
			unchecked {
				int hash = 17;
				hash = hash * 31 + (Name?.GetHashCode() ?? 0);
				hash = hash * 31 + Index;
				hash = hash * 31 + (Alias?.GetHashCode() ?? 0);
				hash = hash * 31 + (DataType?.GetHashCode() ?? 0);
				return hash;
			}
		}
	}
}
