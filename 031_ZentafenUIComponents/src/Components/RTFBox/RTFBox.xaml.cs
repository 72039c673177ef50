/*
 * Code-behind for a rich-text editor control. It keeps the toolbar toggle buttons, the font-face
 * and font-size combos and an attached TextColor property in step with the current selection, and
 * it applies toolbar choices back to that selection. Selection changes read formatting into the
 * controls. Color changes, combo drop-down closes and sub/superscript clicks write formatting to
 * the selection. A static flag stops the color read-back from being applied again. Text length is
 * capped at MaxLength for pasting, and key presses are checked against the same cap. Sizes shown
 * in the combo are multiplied by 4/3 when written to the document and by 3/4 when read back. When
 * a data context arrives, the control hands its FlowDocument to the view model. Each handler logs
 * its own exceptions and swallows them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Common;
using Zentafen.SystemUtils;
using Xceed.Wpf.Toolkit;
using Binding = System.Windows.Data.Binding;
using Control = System.Windows.Controls.Control;
using Image = System.Windows.Controls.Image;

namespace Zentafen.UIComponents.Components.RTFBox
{
    /// <summary>
    /// Interaction logic for RTFBox.xaml.
    /// </summary>
    public partial class RTFBox : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RTFBox"/> class.
        /// </summary>
        public RTFBox()
        {
            try
            {
                this.InitializeComponent();
                // The caret is moved to the end on the first layout pass at which the document
                // holds content, rather than only once here in the constructor.
                this.LayoutUpdated += OnLayoutUpdated;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Called on layout updated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            try
            {
                // With an empty document the handler stays attached and runs again on every layout
                // pass until a block appears.
                if (this._richTextControl.Document.Blocks.Count != 0)
                {
                    this.LayoutUpdated -= this.OnLayoutUpdated; // Not need to fire more than one time.
                    this._richTextControl.CaretPosition = this._richTextControl.Document.ContentEnd;
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Attached property registered on RTFBox with a default of black. Every change runs
        /// TextColorChangedCallback, which paints the current selection unless the change came from
        /// the selection read-back.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty =
            DependencyProperty.RegisterAttached(
                "TextColor",
                typeof(Color),
                typeof(RTFBox),
                new FrameworkPropertyMetadata(
                    Colors.Black,
                    TextColorChangedCallback));

        public static Color GetTextColor(DependencyObject obj)
        {
            try
            {
                // If the value can't be read or cast to Color, the error is logged and black is
                // returned instead.
                return (Color)obj.GetValue(TextColorProperty);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                return Colors.Black;
            }
        }

        public static void SetTextColor(DependencyObject obj, Color value)
        {
            try
            {
                obj.SetValue(TextColorProperty, value);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        private static void TextColorChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The flag is true only while RichTextControl_SelectionChanged copies the
                // selection's color into this property. Returning here keeps that copy from being
                // painted back onto the selection and from moving focus.
                if (_isInternalUpdate)
                {
                    return;
                }

                // The cast expects the property to be set on an RTFBox. On any other object the
                // cast throws and the change is only logged.
                var textColor = (RTFBox)d;

                textColor._richTextControl.Selection.ApplyPropertyValue(
                    Control.ForegroundProperty,
                    new SolidColorBrush((Color)e.NewValue));
                // Focus goes back to the editor so typing continues with the new color.
                textColor._richTextControl.Focus();
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        /// <summary>
        /// Static, so one flag is shared by every RTFBox instance. It is set and reset around a
        /// single SetTextColor call.
        /// </summary>
        private static bool _isInternalUpdate;

        #region Private routines.

        private void RTFBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this._richTextControl.Focus();
                // Defaults are applied only to an empty document, so loaded content keeps its own
                // formatting. The caret and paste handler below are set up either way.
                if (this._richTextControl.Document.Blocks.Count == 0)
                {
                    // Default font size.
                    this._richTextControl.FontSize = ZentafenOptions.Instance.TextTabTextSize;

                    // Default font.
                    var font =
                        new UIBase.FontList().FirstOrDefault(
                            ft => ft.Source == ZentafenOptions.Instance.TextTabFont);
                    // The configured font is used only when FontList has an entry whose Source
                    // matches it. Otherwise the editor keeps its current family.
                    if (font != null)
                    {
                        this._richTextControl.SetValue(Control.FontFamilyProperty, font);
                    }

                    // The option value is scaled by 4/3, so 12 becomes 16, and this replaces the
                    // unscaled size set just above. The same size is also applied to the selection
                    // so that text typed at the caret uses it.
                    this._richTextControl.SetValue(
                        Control.FontSizeProperty,
                        (double)ZentafenOptions.Instance.TextTabTextSize * 4 / 3);
                    this._richTextControl.Selection.ApplyPropertyValue(
                        FlowDocument.FontSizeProperty, (double)ZentafenOptions.Instance.TextTabTextSize * 4 / 3);

                    if (font != null)
                    {
                        this._richTextControl.FontFamily = font;
                    }
                }

                this._richTextControl.CaretPosition = this._richTextControl.Document.ContentEnd;
                // The pasting handler enforces MaxLength and blocks pastes while the editor is
                // disabled.
                DataObject.AddPastingHandler(
                    this._richTextControl,
                    this.PastingEventHandler);
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void RichTextControl_SelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads the selection's formatting back into the toolbar. GetPropertyValue returns
                // DependencyProperty.UnsetValue when the range mixes values, so a mixed range
                // leaves the matching toggles unchecked.
                var selectionRange = new TextRange(
                    this._richTextControl.Selection.Start,
                    this._richTextControl.Selection.End);
                // The flag brackets SetTextColor so the color picker can show the selection's
                // color without TextColorChangedCallback writing it back.
                _isInternalUpdate = true;
                var color = selectionRange.GetPropertyValue(TextElement.ForegroundProperty);
                // Black is used when the foreground is mixed, unset or not a solid brush.
                var c = Colors.Black;

                if (color != null && color != DependencyProperty.UnsetValue)
                {
                    if (color is SolidColorBrush solidColorBrush)
                    {
                        c = solidColorBrush.Color;
                    }
                }

                SetTextColor(this, c);
                _isInternalUpdate = false;

                // Comparisons are by string, so the button is checked only when the whole range
                // prints as "Bold". UnsetValue from a mixed range prints differently and leaves it
                // off.
                this._toolStripButtonBold.IsChecked =
                    selectionRange.GetPropertyValue(FontWeightProperty).ToString() == "Bold";
                this._toolStripButtonItalic.IsChecked =
                    selectionRange.GetPropertyValue(FontStyleProperty).ToString() == "Italic";
                this._toolStripButtonUnderline.IsChecked =
                    object.Equals(
                    selectionRange.GetPropertyValue(Inline.TextDecorationsProperty), TextDecorations.Underline);

                // All three alignment buttons read the same property, so at most one of them ends
                // up checked.
                this._toolStripButtonAlignLeft.IsChecked =
                    selectionRange.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Left";
                this._toolStripButtonAlignCenter.IsChecked =
                    selectionRange.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Center";
                this._toolStripButtonAlignRight.IsChecked =
                    selectionRange.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Right";

                try
                {
                    // Casting UnsetValue from a range with mixed baselines throws, and the catch
                    // then clears both buttons.
                    switch ((BaselineAlignment)selectionRange.GetPropertyValue(Inline.BaselineAlignmentProperty))
                    {
                        case BaselineAlignment.Subscript:
                            this._toolStripButtonSubscript.IsChecked = true;
                            this._toolStripButtonSuperscript.IsChecked = false;
                            break;
                        case BaselineAlignment.Superscript:
                            this._toolStripButtonSubscript.IsChecked = false;
                            this._toolStripButtonSuperscript.IsChecked = true;
                            break;
                        default:
                            this._toolStripButtonSubscript.IsChecked = false;
                            this._toolStripButtonSuperscript.IsChecked = false;
                            break;
                    }
                }
                catch (Exception)
                {
                    this._toolStripButtonSubscript.IsChecked = false;
                    this._toolStripButtonSuperscript.IsChecked = false;
                }

                // Font family and size are shown last, after the toggles.
                this.SetFontFromSelection(selectionRange);
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        /// <summary>
        /// A paste is refused while the editor is disabled. It is also refused when the resulting
        /// text would exceed MaxLength; the pasted text replaces the selection, so the selection's
        /// length is subtracted. For example, 32,700 characters with 100 selected plus a
        /// 200-character paste gives 32,800, which is over 32,728 and is cancelled.
        /// </summary>
        private void PastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                if (!this._richTextControl.IsEnabled)
                {
                    e.CancelCommand();
                    e.Handled = true;

                    return;
                }

                // Only data that has a string form is measured. Other pastes are not checked here.
                if (e.DataObject.GetData(typeof(string)) is string pastedText && !string.IsNullOrEmpty(pastedText))
                {
                    var ContentRange = new TextRange(
                        this._richTextControl.Document.ContentStart,
                        this._richTextControl.Document.ContentEnd);

                    var selectionRange = new TextRange(
                        this._richTextControl.Selection.Start,
                        this._richTextControl.Selection.End);

                    if (ContentRange.Text.Length - selectionRange.Text.Length + pastedText.Length > MaxLength)
                    {
                        e.CancelCommand();
                        e.Handled = true;
                    }
                }
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        // ReSharper disable once InconsistentNaming
        private const int MaxLength = 32728;

        private void RichTextControl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var contentRange = new TextRange(
                    this._richTextControl.Document.ContentStart,
                    this._richTextControl.Document.ContentEnd);

                // The whole document text is measured on each key press, and at MaxLength or more
                // the key event is marked handled.
                if (contentRange.Text.Length >= MaxLength)
                {
                    e.Handled = true;
                }
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void RichTextControl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.B)
                {
                    this._toolStripButtonBold.IsChecked = !this._toolStripButtonBold.IsChecked;
                }

                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.I)
                {
                    this._toolStripButtonItalic.IsChecked = !this._toolStripButtonItalic.IsChecked;
                }

                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.U)
                {
                    this._toolStripButtonUnderline.IsChecked = !this._toolStripButtonUnderline.IsChecked;
                }
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        /// <summary>
        /// Shows the selection's font family and size in the combos, and falls back to the editor's
        /// own values when the selection is mixed. A family or size missing from a list is inserted
        /// at a sorted position so it can be selected.
        /// </summary>
        private void SetFontFromSelection(TextRange selectionRange)
        {
            try
            {
                var fontObject = selectionRange.GetPropertyValue(FlowDocument.FontFamilyProperty);

                if (fontObject == null || fontObject == DependencyProperty.UnsetValue)
                {
                    // A mixed or unset family shows the editor's own FontFamily.
                    this._fontFaceCombo.SelectedItem = this._richTextControl.FontFamily;
                }
                else
                {
                    if (!this._fontFaceCombo.Items.Contains(fontObject))
                    {
                        var font = (FontFamily)fontObject;
                        var fonts = (UIBase.FontList)this._fontFaceCombo.ItemsSource;
                        var i = 0;
                        // The walk stops before the first entry the new name does not sort after
                        // by ordinal comparison. For example, "Calibri" into [Arial, Tahoma] stops
                        // at Tahoma and is inserted at index 1.
                        while (i < fonts.Count &&
                               string.CompareOrdinal(font.ToString(), fonts.ElementAt(i).ToString()) > 0)
                        {
                            i++;
                        }

                        fonts.Insert(i, font);
                        this._fontFaceCombo.SelectedItem = font;
                    }
                    else
                    {
                        this._fontFaceCombo.SelectedItem = fontObject;
                    }
                }

                var fontHight = selectionRange.GetPropertyValue(FlowDocument.FontSizeProperty);
                if (fontHight == null || fontHight == DependencyProperty.UnsetValue)
                {
                    // A mixed or unset size shows the editor's FontSize as an invariant-culture
                    // string.
                    this._fontHeightCombo.SelectedItem =
                        this._richTextControl.FontSize.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    // Word 14=>26
                    var size = (double)fontHight * 3 / 4;
                    // The stored size is scaled by 3/4, so 16 becomes 12. It is then matched
                    // against the combo's entries as an invariant-culture string.
                    if (!this._fontHeightCombo.Items.Contains(
                            size.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                    {
                        var fontSize = size.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        var fonts = (UIBase.FontHeight)this._fontHeightCombo.ItemsSource;
                        var i = 0;
                        // The loop stops before the first entry that is not below size. For
                        // example, size 13 into [12, 14] is inserted at index 1, between them.
                        while (i < fonts.Count && double.Parse(fonts.ElementAt(i)) < size)
                        {
                            i++;
                        }

                        fonts.Insert(i, fontSize);
                        this._fontHeightCombo.SelectedItem = fontSize;
                    }
                    else
                    {
                        this._fontHeightCombo.SelectedItem =
                            size.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }
        #endregion Private routines.

        private void ToolStripButtonAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Check if clicked on checked item.
                if (this._toolStripButtonAlignLeft.IsChecked.GetValueOrDefault())
                {
                    this._toolStripButtonAlignCenter.IsChecked = false;
                    this._toolStripButtonAlignRight.IsChecked = false;
                }
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void ToolStripButtonAlignCenter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Check if clicked on checked item.
                if (this._toolStripButtonAlignCenter.IsChecked.GetValueOrDefault())
                {
                    this._toolStripButtonAlignLeft.IsChecked = false;
                    this._toolStripButtonAlignRight.IsChecked = false;
                }
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void ToolStripButtonAlignRight_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Check if clicked on checked item.
                if (this._toolStripButtonAlignRight.IsChecked.GetValueOrDefault())
                {
                    this._toolStripButtonAlignCenter.IsChecked = false;
                    this._toolStripButtonAlignLeft.IsChecked = false;
                }
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void ToolStripButtonSubscript_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var current =
                    this._richTextControl.Selection.GetPropertyValue(Inline.BaselineAlignmentProperty);

                // A mixed selection (UnsetValue), or one that is not all subscript, becomes
                // subscript. An all-subscript selection returns to Baseline, and superscript text
                // switches straight to subscript.
                var newBaseAlignment =
                    current == DependencyProperty.UnsetValue ||
                    (BaselineAlignment)current != BaselineAlignment.Subscript
                        ? BaselineAlignment.Subscript
                        : BaselineAlignment.Baseline;

                this._richTextControl.Selection.ApplyPropertyValue(
                    Inline.BaselineAlignmentProperty,
                    newBaseAlignment);
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void ToolStripButtonSuperscript_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var current =
                    this._richTextControl.Selection.GetPropertyValue(Inline.BaselineAlignmentProperty);

                // Mirror of the subscript toggle for Superscript. An all-superscript selection
                // returns to Baseline, and subscript text switches straight to superscript.
                var newBaseAlignment =
                    current == DependencyProperty.UnsetValue ||
                    (BaselineAlignment)current != BaselineAlignment.Superscript
                        ? BaselineAlignment.Superscript
                        : BaselineAlignment.Baseline;

                this._richTextControl.Selection.ApplyPropertyValue(
                    Inline.BaselineAlignmentProperty,
                    newBaseAlignment);
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void FontFace_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                var font = (FontFamily)this._fontFaceCombo.SelectedItem;
                // A null selected item, such as after closing the list with no choice, applies
                // nothing.
                if (font != null)
                {
                    this._richTextControl.Selection.ApplyPropertyValue(Control.FontFamilyProperty, font);
                    this._richTextControl.Focus();
                }
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void FontHeight_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                var font = (string)this._fontHeightCombo.SelectedItem;
                // Combo entries are sizes held as strings. A parsable one is scaled by 4/3 before
                // it is applied, so "12" becomes 16, which matches the 3/4 scaling used when sizes
                // are read back.
                if (font != null && double.TryParse(font, out var fontSize))
                {
                    this._richTextControl.Selection.ApplyPropertyValue(
                        FlowDocument.FontSizeProperty,
                        fontSize * 4 / 3);
                    this._richTextControl.Focus();
                }
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // A null context is ignored. A context of any other type makes the cast throw, and
                // that is only logged.
                if (this.DataContext == null)
                {
                    return;
                }

                var vm = (RTFBoxViewModel)this.DataContext;
                // The view model is given this control's live FlowDocument, not a copy.
                vm.Document = this._richTextControl.Document;
            }
            catch (Exception e2)
            {
                Kernel32.DebugLog(e2.ToString());
            }
        }
    }
}
