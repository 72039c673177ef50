/*
 * Code-behind that, once loaded, selects all text in the editable combo's text box and focuses it,
 * so typing replaces the current entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ObjectBrowser.Components
{
    /// <summary>
    /// Interaction logic for ObjectBrowserWindow.xaml
    /// </summary>
    public partial class ObjectBrowserWindow : UserControl
    {
        public ObjectBrowserWindow()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception is swallowed, so failing to select or focus never stops loading.
            try
            {
                _editableCombo.EditableTextBox.SelectAll();
                _editableCombo.EditableTextBox.Focus();
            }
            catch (Exception)
            {
            }
        }
    }
}
