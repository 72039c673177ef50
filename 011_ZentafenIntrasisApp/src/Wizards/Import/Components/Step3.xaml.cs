/*
 * Code-behind for a wizard step whose data grid enters edit mode whenever the current cell
 * changes, and opens a combo box's dropdown on mouse-started edits.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Wizards.Import.Components
{
    public partial class Step3 : UserControl
    {
        public Step3()
        {
            InitializeComponent();
        }

        // start editing on single click made in the dat agrid 
        private void dataGridCurrentCellChanged(
            object sender,
            EventArgs e)
        {
            ((DataGrid)sender).BeginEdit();
        }

        private void dataGridPreparingCellForEdit(
            object sender,
            DataGridPreparingCellForEditEventArgs e)
        {
            // check if editing cell is comboboxes
            Control ctrl = VisualTreeHelper.GetChild(e.EditingElement, 0) as Control;
            // Only the first visual child of the editing element is checked; other editors are
            // left untouched.
            if (ctrl is ComboBox)
            {
                // auto expand combobox dropdown
                ComboBox cb = (ComboBox)ctrl;
                cb.Focus();
                // Opening only while the left button is down keeps keyboard-started edits from
                // popping the list open.
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    cb.IsDropDownOpen = true;
                }
            }
        }
    }
}
