using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Components.CheckComboBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using UserControl = System.Windows.Controls.UserControl;

namespace Zentafen.IntrasisApp.Components.Attributes;

/// <summary>
/// Interaction logic for AttributeGrid.xaml
/// </summary>
public partial class AttributeGrid : DataGrid
{
	#region Instance member variables

	/// <summary>
	/// Holds the widget found in the last PreparingCellForEdit, so TabForwards can put keyboard
	/// focus back on it before it simulates a Tab past the last row.
	/// </summary>
	private UIElement _editingElement;
	/// <summary>
	/// These flags are static, so they are shared by every AttributeGrid instance.
	/// dataGrid_GotFocus reads them to decide which row to select when focus enters the grid.
	/// </summary>
	private static bool _isTabbingBackward;
	private static bool _isTabbingForward;

	#endregion

	/// <summary>
	/// Constructor
	/// </summary>
	public AttributeGrid()
	{
		// Registering class handlers inside the constructor adds one more handler for every grid
		// that is created. Each extra handler only sets Handled to the same value again.
		InitializeComponent();

		// ToolTips wollen wir nur anzeigen, wenn einer gesetzt ist. Deshalb entfernen wir bei ToolTipOpeningEvent in den DataGridCells (leere) Tooltips. 
		EventManager.RegisterClassHandler(typeof(DataGridCell), ToolTipOpeningEvent, new RoutedEventHandler(OnToolTipOpening));
		EventManager.RegisterClassHandler(typeof(ComboBox), ToolTipOpeningEvent, new RoutedEventHandler(OnToolTipOpening));
		EventManager.RegisterClassHandler(typeof(ComboBoxItem), ToolTipOpeningEvent, new RoutedEventHandler(OnToolTipOpening));
	}

	/// <summary>
	/// Suppresses the tooltip when the element's view model gives blank text. Elements whose
	/// DataContext is not an IToolTipViewModel are left alone.
	/// </summary>
	private static void OnToolTipOpening(object sender, RoutedEventArgs e)
	{
		if (sender is FrameworkElement element && element.DataContext is IToolTipViewModel toolTipViewModel)
		{
			e.Handled = string.IsNullOrWhiteSpace(toolTipViewModel.ToolTipText);
		}
	}

	private void DataGridCurrentCellChanged(object sender, EventArgs e)
	{
		try
		{
			if (sender is DataGrid dg)
			{
				// Every change of current cell starts an edit at once, so the editing template and
				// its widget are always live. Any exception thrown by BeginEdit is swallowed here.
				dg.BeginEdit();
			}
		}
		catch (Exception)
		{
		}
	}

	private void DataGridPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
	{
		// This relies on the editing template shape from the XAML: ContentPresenter, then
		// ContentControl, then a ContentPresenter produced by the template selector, then the
		// widget.
		var templatePart = VisualTreeHelper.GetChild((ContentPresenter)e.EditingElement, 0) as UIElement;
		if (!(templatePart is ContentControl contentControl))
		{
			return;
		}
		UIElement widgetElement;
		if (contentControl is CheckBox)
		{
			widgetElement = contentControl;
		}
		else
		{
			// If the selected template wraps its widget in a Border, the Border is unwrapped once
			// further down.
			widgetElement = (UIElement)VisualTreeHelper.GetChild((ContentPresenter)VisualTreeHelper.GetChild(contentControl, 0), 0); // The first child of the ContentPresenter.
			if (widgetElement is Border)
			{
				widgetElement = (UIElement)VisualTreeHelper.GetChild(widgetElement, 0); // The first child of the Border.
			}
		}
		_editingElement = widgetElement;

		// For a disabled widget, focus goes to the ContentControl so that keyboard navigation
		// keeps working. No drop-down is opened and no value is toggled.
		if (!widgetElement.IsEnabled)
		{
			templatePart.Focus();
			return;
		}
		else if (widgetElement is TextBox boxElement)
		{
			boxElement.SelectAll();
		}
		else if (widgetElement is PasswordBox box)
		{
			box.SelectAll();
		}
		else if (widgetElement is ComboBox comboBox)
		{
			// selektiere den Text, click den Button für den Editable-Fall
			if (comboBox.IsEditable)
			{
				var toggleButton = VisualSearch.FindFirstChildOfType<ToggleButton>(comboBox);
				var p = Mouse.GetPosition(toggleButton);
				// The drop-down of an editable combo box is toggled only when the mouse lies
				// inside the toggle button. A cell entered by keyboard or by a click on the text
				// therefore leaves it closed.
				if (toggleButton != null && p.X > 0 && p.X < toggleButton.RenderSize.Width && p.Y > 0 && p.Y < toggleButton.RenderSize.Height)
				{
					toggleButton.IsChecked = !toggleButton.IsChecked;
				}
			}
			// öffne nur für normales VerstecktKombiFeld
			else if (Mouse.LeftButton == MouseButtonState.Pressed)
			{
				// A non-editable combo box opens only while the left button is down. Arriving by
				// Tab or an arrow key does not pop the list.
				comboBox.IsDropDownOpen = true;
			}
		}
		else if (widgetElement is CheckComboBox checkComboBox)
		{
			if (Mouse.LeftButton == MouseButtonState.Pressed)
			{
				checkComboBox.IsDropDownOpen = true;
			}
		}
		else if (widgetElement is CheckBox cb)
		{
			var p = Mouse.GetPosition(cb);
			// This reproduces the click that entering the cell consumed: the box toggles only on a
			// left click inside its bounds. A null state counts as unchecked, so it becomes true.
			if (p.X > 0 && p.X < cb.RenderSize.Width && p.Y > 0 && p.Y < cb.RenderSize.Height && Mouse.LeftButton == MouseButtonState.Pressed)
			{
				cb.IsChecked = !(cb.IsChecked ?? false);
			}
		}
		else if (widgetElement is Grid grid)
		{
			if (contentControl.Content is RelatedToItemViewModel model && model.IsEnabled)
			{
				if (model.ObjectRelationType == RelationObjectSelectionType.SpecifiedId)
				{
					// This depends on the child order of the related-to template: 0 is a ComboBox,
					// 1 a Button and 2 a TextBox. Reordering the template breaks these casts.
					grid.Children[2].Focus(); // Focus textBox
					((TextBox)grid.Children[2]).SelectAll();
				}
				else if (model.ObjectRelationType == RelationObjectSelectionType.SelectionNode)
				{
					var button = (Button)grid.Children[1];
					var p = Mouse.GetPosition(button);
					// A click outside the button opens the combo box. A click on the button runs
					// its command instead.
					if (p.X < 0 || p.X > button.RenderSize.Width || p.Y < 0 || p.Y > button.RenderSize.Height)
					{
						((ComboBox)grid.Children[0]).IsDropDownOpen = true;
					}
					else
					{
						button.Command.Execute(null);
					}
				}
				else
				{
					((ComboBox)grid.Children[0]).IsDropDownOpen = true; // Click combo box
				}
			}
		}
		else if (widgetElement is Button button && button.DataContext is TextItemViewModel current && DataContext is Dialogs.ViewModels.CreateObjectDialogViewModel dataContext)
		{
			if (current.IsClassAttribute)
			{
				// The current attribute must be set on the dialog view model before the command
				// runs, because the command acts on it.
				dataContext.CurrentAttribute = current;
			}
			else
			{
				dataContext.CurrentSubAttribute = current;
			}

			button.Command?.Execute(null);
		}
		widgetElement.Focus();
	}

	private void DataGridPreviewKeyDown(object sender, KeyEventArgs e)
	{
		// Escape
		if (e.Key == Key.Escape)
		{
			// Escape is always marked handled, which keeps the DataGrid from cancelling the edit.
			// It only closes an open drop-down in the selected row.
			FrameworkElement selectedRow = VisualSearch.FindFirstChildWithModel(this, SelectedItem as BaseViewModel);
			ComboBox comboBox = VisualSearch.FindFirstChildOfType<ComboBox>(selectedRow);
			if (comboBox != null && comboBox.IsDropDownOpen)
			{
				comboBox.IsDropDownOpen = false;
			}
			else
			{
				CheckComboBox checkComboBox = VisualSearch.FindFirstChildOfType<CheckComboBox>(selectedRow);
				if (checkComboBox != null && checkComboBox.IsDropDownOpen)
				{
					checkComboBox.IsDropDownOpen = false;
				}
			}

			e.Handled = true;
			return;
		}

		// ShiftTab - BackwardsTab
		if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Tab)
		{
			TabBackwards(e);
		}
		// Tab - ForwardsTab
		else if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Tab)
		{
			// The row is not changed here. The flag only tells GotFocus to select row 0 if this
			// Tab carries focus into an unselected grid.
			_isTabbingForward = true;
		}

		// Down
		if (e.Key == Key.Down && Keyboard.Modifiers == ModifierKeys.None)
		{
			// While a drop-down is open, the arrow keys go to its list instead of moving between
			// rows.
			if (!IsArrowKeysBusy())
			{
				TabForwards(e);
			}
		}
		// Up
		else if (e.Key == Key.Up && Keyboard.Modifiers == ModifierKeys.None)
		{
			if (!IsArrowKeysBusy())
			{
				TabBackwards(e);
			}
		}
	}

	private bool IsArrowKeysBusy()
	{
		FrameworkElement selectedRow = VisualSearch.FindFirstChildWithModel(this, SelectedItem as BaseViewModel);
		ComboBox comboBox = VisualSearch.FindFirstChildOfType<ComboBox>(selectedRow);
		if (comboBox != null)
		{
			// Only the first widget type found in the row is checked. A row holding a ComboBox
			// never gets as far as the CheckComboBox or DatePicker checks.
			return comboBox.IsDropDownOpen;
		}
		CheckComboBox checkComboBox = VisualSearch.FindFirstChildOfType<CheckComboBox>(selectedRow);
		if (checkComboBox != null)
		{
			return checkComboBox.IsDropDownOpen;
		}
		DatePicker datePicker = VisualSearch.FindFirstChildOfType<DatePicker>(selectedRow);
		return datePicker != null && datePicker.IsDropDownOpen;
	}

	private void TabForwards(KeyEventArgs e) // Tab
	{
		// We have to do some wierd handling here. Since tabbing into datagrid does not work properly. We MoveFocus from the first attribute control. 
		FrameworkElement selectedRow = VisualSearch.FindFirstChildWithModel(this, SelectedItem as BaseViewModel);
		if (selectedRow != null)
		{
			_isTabbingForward = true;
			// The flag is raised only for the duration of MoveFocus, so a GotFocus raised during
			// that move sees it.
			selectedRow.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Next));
			_isTabbingForward = false;
			if (SelectedIndex < Items.Count - 1)
			{
				SelectedIndex++;
				// Column 2 is the Value column. Setting CurrentCell raises CurrentCellChanged,
				// which starts editing that row's widget.
				CurrentCell = new DataGridCellInfo(SelectedItem, Columns[2]);
			}
			else
			{
				_isTabbingForward = true;
				// On the last row, a synthetic Tab down/up pair is sent from the editing widget so
				// that focus leaves the grid for the next control.
				Keyboard.Focus(_editingElement);
				// Simulate pressing the Tab key. 
				var shArg = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab) { RoutedEvent = Keyboard.KeyDownEvent };
				InputManager.Current.ProcessInput(shArg);
				shArg = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab) { RoutedEvent = Keyboard.KeyUpEvent };
				InputManager.Current.ProcessInput(shArg);
				_isTabbingForward = false;
			}
			e.Handled = true;
		}
	}

	private void TabBackwards(KeyEventArgs e) // Shift tab
	{
		FrameworkElement selectedRow = VisualSearch.FindFirstChildWithModel(this, SelectedItem as BaseViewModel);
		if (selectedRow != null)
		{
			_isTabbingBackward = true;
			selectedRow.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Previous));
			_isTabbingBackward = false;
			if (SelectedIndex > 0)
			{
				SelectedIndex--;
			}
			// Something with the keyboardFocus is wierd. If you wnat you can remove this code an the handling in the method below. 
			else if (IsKeyboardFocusWithin)
			{
				// From the first row, Shift+Tab wraps to the last row, but only while keyboard
				// focus is still inside the grid.
				SelectedIndex = Items.Count - 1;
			}
			e.Handled = true;
		}
	}

	private void DataGridPreviewKeyUp(object sender, KeyEventArgs e)
	{
		if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Tab)
		{
			return;
		}
		// The flags are cleared on key up of any navigation key. A flag set by a Tab that left the
		// grid lasts only until that key is released.
		_isTabbingBackward = false;
		_isTabbingForward = false;
	}

	private void dataGrid_GotFocus(object sender, RoutedEventArgs e)
	{
		// Entry by keyboard picks the first or last row only when nothing is selected yet. If both
		// flags are set, the forward one wins because it is applied last.
		if (SelectedIndex != -1 || Items.Count == 0)
		{
			return;
		}
		if (_isTabbingBackward) // check if the rows got focus by using shift + tab
		{
			SelectedIndex = Items.Count - 1;
		}
		if (_isTabbingForward) // check if the rows got focus by using tab
		{
			SelectedIndex = 0;
		}
	}

	private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		// Wenn wir einen IAttributeGridCloneController als DataContext bekommen, lassen wir uns von ihm steuern, ob die Clone Spalte angezeigt wird.
		if (DataContext is IAttributeGridCloneController controller)
		{
			// The clone column's visibility is set once, when the DataContext changes. A later
			// change of IsCloneEnabled is not picked up.
			_cloneColumn.Visibility = controller.IsCloneEnabled ? Visibility.Visible : Visibility.Collapsed;
		}
	}

	/// <summary>
	/// A PasswordBox does not bind its password, so it is handed to the row's view model here.
	/// </summary>
	private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
	{
		if (((FrameworkElement)sender).DataContext is StringAttributeItemViewModel item)
		{
			item.Value = ((PasswordBox)sender).Password;
		}
	}

	/// <summary>
	/// A Number or Decimal row (its TextBoxMaskType) takes typed or pasted text only when the box's
	/// new text still reads as its number (or is the '-' a negative one starts with), by the data
	/// layer's checks (016 AttributeExtensions), so letters never reach CommitValue; other rows take
	/// any text.
	/// </summary>
	private void MaskedTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
	{
		e.Handled = !IsAllowedByMask((TextBox)sender, e.Text);
	}

	private void MaskedTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
	{
		if (!IsAllowedByMask((TextBox)sender, e.DataObject.GetData(DataFormats.UnicodeText) as string))
		{
			e.CancelCommand();
		}
	}

	private static bool IsAllowedByMask(TextBox box, string input)
	{
		var text = box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, input ?? string.Empty);
		return text == "-" || (box.DataContext as StringAttributeItemViewModel)?.TextBoxMaskType switch
		{
			TextBoxMaskType.Number => Zentafen.DataAccess.Entities.AttributeExtensions.TryStringToInt(text),
			TextBoxMaskType.Decimal => Zentafen.DataAccess.Entities.AttributeExtensions.TryStringToDecimal(text),
			_ => true
		};
	}

	private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (((FrameworkElement)sender).DataContext is AlternativeStringAttributeItemViewModel)
		{
			Kernel32.DebugLog("Selector_OnSelectionChanged()");
		}
	}
}
