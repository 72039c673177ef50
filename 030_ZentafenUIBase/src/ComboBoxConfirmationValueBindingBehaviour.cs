/*
 * Setting the attached IsEnabled property on a ComboBox hooks a shared static SelectionChanged
 * handler, and clearing it unhooks it. Subscribers of the static event therefore judge the
 * selections of every enabled combo box.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIBase;

/// <summary>
/// Attached to a ComboBox (IsEnabled = true): a new selection stays only when every handler of
/// ValidateOnSelectionChanged accepts the selected value; otherwise the previous item is put back.
/// </summary>
public static class ComboBoxConfirmationValueBindingBehaviour
{
	public delegate bool ValidateSelection(object selectedValue);

	public static event ValidateSelection ValidateOnSelectionChanged;

	public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
		"IsEnabled", typeof(bool), typeof(ComboBoxConfirmationValueBindingBehaviour), new PropertyMetadata(false, OnIsEnabledChanged));

	public static bool GetIsEnabled(DependencyObject d) => (bool)d.GetValue(IsEnabledProperty);

	public static void SetIsEnabled(DependencyObject d, bool value) => d.SetValue(IsEnabledProperty, value);

	private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is not ComboBox comboBox) return;
		// Unsubscribing first means false only detaches, and true never attaches the handler
		// twice.
		comboBox.SelectionChanged -= ComboBox_SelectionChanged;
		if ((bool)e.NewValue) comboBox.SelectionChanged += ComboBox_SelectionChanged;
	}

	private static void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		var handlers = ValidateOnSelectionChanged;
		// A change with no subscribers, or one that adds no item (such as clearing), is accepted.
		// Otherwise All stops at the first handler that returns false.
		if (handlers == null || e.AddedItems.Count == 0 ||
		    handlers.GetInvocationList().Cast<ValidateSelection>().All(h => h(e.AddedItems[0]))) return;
		var comboBox = (ComboBox)sender;
		// Detaching while the old item is restored keeps that restore from being validated again.
		// With no removed item, the selection becomes null.
		comboBox.SelectionChanged -= ComboBox_SelectionChanged;
		comboBox.SelectedItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
		comboBox.SelectionChanged += ComboBox_SelectionChanged;
	}
}
