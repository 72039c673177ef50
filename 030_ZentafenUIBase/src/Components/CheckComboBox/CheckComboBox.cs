using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Binding = System.Windows.Data.Binding;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;

namespace Zentafen.UIBase.Components.CheckComboBox;

/// <summary>
/// An item of a CheckComboBox: its text and whether it is checked.
/// </summary>
public interface ICheckComboBoxItem
{
	string Value { get; }

	bool IsChecked { get; set; }
}

/// <summary>
/// A ComboBox whose items (ICheckComboBoxItem) carry check boxes; the box shows the checked
/// values, separated by commas.
/// </summary>
public class CheckComboBox : ComboBox
{
	public CheckComboBox()
	{
		IsEditable = true;
		IsReadOnly = true;
		var checkBox = new FrameworkElementFactory(typeof(CheckBox));
		checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(ICheckComboBoxItem.IsChecked)) { Mode = BindingMode.TwoWay });
		checkBox.SetBinding(ContentControl.ContentProperty, new Binding(nameof(ICheckComboBoxItem.Value)));
		ItemTemplate = new DataTemplate { VisualTree = checkBox };
	}

	protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
	{
		base.OnItemsSourceChanged(oldValue, newValue);
		Watch(oldValue, false);
		Watch(newValue, true);
		UpdateText();
	}

	protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
	{
		base.OnItemsChanged(e);
		Watch(e.OldItems, false);
		Watch(e.NewItems, true);
		UpdateText();
	}

	// Choosing an item toggles it instead of selecting it, so the box keeps showing the checked values.
	protected override void OnSelectionChanged(SelectionChangedEventArgs e)
	{
		base.OnSelectionChanged(e);
		if (SelectedItem is ICheckComboBoxItem item)
		{
			item.IsChecked = !item.IsChecked;
			SelectedItem = null;
		}
		UpdateText();
	}

	private void Watch(IEnumerable items, bool add)
	{
		if (items == null)
			return;
		foreach (var item in items.OfType<INotifyPropertyChanged>())
		{
			item.PropertyChanged -= Item_PropertyChanged;
			if (add)
				item.PropertyChanged += Item_PropertyChanged;
		}
	}

	private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(ICheckComboBoxItem.IsChecked))
			UpdateText();
	}

	private void UpdateText()
	{
		Text = string.Join(", ", Items.OfType<ICheckComboBoxItem>().Where(i => i.IsChecked).Select(i => i.Value));
	}
}
