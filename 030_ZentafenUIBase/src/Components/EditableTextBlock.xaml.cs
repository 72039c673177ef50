/*
 * Shows text that can switch into an inline text box for editing. Enter or losing focus keeps the
 * typed text, and Escape restores the text saved when editing began. The IsInEditMode property
 * drives the switch, and IsEditable gates it. The text box handlers and the IsInEditMode setter
 * share _oldText as the snapshot of the text before the edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Zentafen.UIBase.Components
{
	public partial class EditableTextBlock:UserControl
	{
		/// <summary>
		/// Text captured when editing starts; it is written back to Text when Escape is pressed.
		/// </summary>
		private string? _oldText;


		public EditableTextBlock ()
		{
			InitializeComponent ();
			// Lets the control take keyboard focus without drawing the default focus rectangle.
			Focusable=true;
			FocusVisualStyle=null;
		}

		public static readonly DependencyProperty TextProperty= DependencyProperty.Register ("Text", typeof (string), typeof (EditableTextBlock), new PropertyMetadata (""));
		public String Text {
			get {
				return (String)GetValue (TextProperty);
			}
			set {
				SetValue (TextProperty, value);
			}
		}



		public static readonly DependencyProperty IsEditableProperty= DependencyProperty.Register ("IsEditable", typeof (bool), typeof (EditableTextBlock), new PropertyMetadata (true));
		public Boolean IsEditable {
			get {
				return (Boolean)GetValue (IsEditableProperty);
			}
			set {
				SetValue (IsEditableProperty, value);
			}
		}



		public static readonly DependencyProperty IsInEditModeProperty= DependencyProperty.Register ("IsInEditMode", typeof (bool), typeof (EditableTextBlock), new PropertyMetadata (false));
		public Boolean IsInEditMode {
			get {
				// Reads false whenever IsEditable is false, even if the stored value is true.
				return IsEditable&&(Boolean)GetValue (IsInEditModeProperty);
			}
			set {
				// Writes are ignored while IsEditable is false; switching to true first snapshots
				// Text so Escape can restore it.
				if (IsEditable)
				{
					if (value==true) _oldText=Text;
					SetValue (IsInEditModeProperty, value);
				}
			}
		}



		public static readonly DependencyProperty TextBoxMaskProperty= DependencyProperty.Register ("TextBoxMask", typeof (TextBoxMaskType), typeof (EditableTextBlock), new PropertyMetadata (TextBoxMaskType.Any));
		public TextBoxMaskType TextBoxMask {
			get {
				return (TextBoxMaskType)GetValue (TextBoxMaskProperty);
			}
			set {
				SetValue (TextBoxMaskProperty, value);
			}
		}




		private void TextBox_Loaded (object sender, RoutedEventArgs e)
		{
			// Snapshots the text again, focuses the box and puts the caret after the last
			// character, e.g. at index 5 for "Hello".
			TextBox activeTextBox=sender as TextBox;

			_oldText=activeTextBox.Text;
			activeTextBox.Focus ();
			if (activeTextBox.Text.Length>0) activeTextBox.SelectionStart=activeTextBox.Text.Length;
		}



		private void TextBox_LostFocus (object sender, RoutedEventArgs e)
		{
			// Leaving the box keeps the edit, the same way Enter does.
			IsInEditMode=false;
		}



		private void TextBox_KeyDown (object sender, KeyEventArgs e)
		{
			// Marking the key handled keeps Enter and Escape from reaching other handlers; other
			// keys pass through untouched.
			if (e.Key==Key.Enter)
			{
				IsInEditMode=false;
				e.Handled=true;
			}
			else if (e.Key==Key.Escape)
			{
				IsInEditMode=false;
				Text=_oldText;
				e.Handled=true;
			}
		}
	}
}
