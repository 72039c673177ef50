using System.Windows;

namespace Zentafen.UIBase;

/// <summary>
/// IsFocused="{Binding ...}" moves the keyboard focus to the element when the view model sets
/// the value to true.
/// </summary>
public static class FocusBehaviour
{
	public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
		"IsFocused", typeof(bool), typeof(FocusBehaviour),
		new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsFocusedChanged));

	public static bool GetIsFocused(DependencyObject element) => (bool)element.GetValue(IsFocusedProperty);

	public static void SetIsFocused(DependencyObject element, bool value) => element.SetValue(IsFocusedProperty, value);

	private static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if ((bool)e.NewValue && d is UIElement element)
			element.Focus();
	}
}
