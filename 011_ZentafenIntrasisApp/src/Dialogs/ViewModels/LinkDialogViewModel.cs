/*
 * View model for a dialog that links a GIS table to another table through one chosen field on each
 * side. The constructor fills the source field choices from the table's row property descriptors
 * and gathers candidate tables from the view content's tables and layers. If a link already
 * exists, the constructor loads it as the starting selection. Setting LinkedTable rebuilds the
 * linked field choices, and any change to the linked field makes WPF recheck whether OK can run.
 * OKAction applies the link unless the dialog came from the properties dialog, then sets
 * DialogResult.
 */
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class LinkDialogViewModel : BaseDialogViewModel
    {
        private readonly GisViewContent _gisViewContent;
        private readonly GISTable _gisTable;
        private GISTable _linkedTable;
        private IDictionary<string, string> _linkedFieldOptions;
        private KeyValuePair<string, string> _linkedField;
        /// <summary>
        /// When true, OKAction sets a true result without calling Link, so the table's link is left
        /// as it was.
        /// </summary>
        private readonly bool _fromPropertiesDialog;

        public static string LinkedTableProperty
        {
            get { return "LinkedTable"; }
        }

        public static string LinkedFieldOptionsProperty
        {
            get { return "LinkedFieldOptions"; }
        }

        public static string LinkedFieldProperty
        {
            get { return "LinkedField"; }
        }

        public static string HasSelectedTableProperty
        {
            get { return "HasSelectedTable"; }
        }

        public LinkDialogViewModel(GISTable gisTable, GisViewContent gisViewContent, bool fromPropertiesDialog = false)
        {
            _gisTable = gisTable;
            _gisViewContent = gisViewContent;
            _fromPropertiesDialog = fromPropertiesDialog;

            SourceTableName = _gisTable.TableName;
            // Order matters here: the LinkedTable setter resets LinkedField to the first option,
            // so the stored LinkField must be assigned after it.
            if (_gisTable.LinkedTable != null)
            {
                LinkedTable = _gisTable.LinkedTable;
                SelectedSourceField = _gisTable.LinkField;
                LinkedField = _gisTable.LinkedTable.LinkField;
            }

            this.SourceTableFields = new Dictionary<string, string>();
            foreach (var field in _gisTable.Rows.GetPropertyDescriptors())
            {
                SourceTableFields.Add(field.Name, field.DisplayName);
            }
            // With no existing link, the first source field is preselected. On a table with no
            // fields, FirstOrDefault gives a pair with a null Key, which keeps OK disabled.
            if (_gisTable.LinkedTable == null)
            {
                SelectedSourceField = SourceTableFields.FirstOrDefault();
            }

            this.LinkedTableOptions = new ObservableCollection<GISTable>();
            foreach (var table in _gisViewContent.Tables)
            {
                LinkedTableOptions.Add(table);
            }

            foreach (var layer in _gisViewContent.Layers)
            {
                LinkedTableOptions.Add(layer.GISTable);
            }
            // Removes the source table from the choices so it cannot be picked as its own link
            // target.
            LinkedTableOptions.Remove(_gisTable);

            // OK can run only when both the source field and the linked field have a non-empty
            // key.
            this.OKCommand = new RelayCommand(OKAction, (object _) => !string.IsNullOrEmpty(SelectedSourceField.Key) && !string.IsNullOrEmpty(LinkedField.Key));
            this.CancelCommand = new RelayCommand(CancelAction);
        }

        public string SourceTableName { get; set; }

        public IDictionary<string, string> SourceTableFields { get; set; }

        public KeyValuePair<string, string> SelectedSourceField { get; set; }

        public ObservableCollection<GISTable> LinkedTableOptions { get; set; }

        public GISTable LinkedTable
        {
            get => _linkedTable;
            set
            {
                _linkedTable = value;
                OnPropertyChanged(LinkedTableProperty);
                // Options are keyed by field Name and shown by DisplayName. Dictionary.Add throws
                // if two descriptors share a Name.
                var fieldDict = new Dictionary<string, string>();
                foreach (var @field in _linkedTable.Rows.GetPropertyDescriptors())
                {
                    fieldDict.Add(@field.Name, @field.DisplayName);
                }
                LinkedFieldOptions = fieldDict;
                LinkedField = LinkedFieldOptions.FirstOrDefault();
                OnPropertyChanged(HasSelectedTableProperty);
                // Makes WPF re-evaluate CanExecute so the OK button updates to match the new
                // selection.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public bool HasSelectedTable
        {
            // The setter of LinkedTable raises the change notice for this property, because it has
            // no setter of its own.
            get => LinkedTable != null;
        }

        public IDictionary<string, string> LinkedFieldOptions
        {
            get => _linkedFieldOptions;
            set
            {
                _linkedFieldOptions = value;
                OnPropertyChanged(LinkedFieldOptionsProperty);
            }

        }

        public KeyValuePair<string, string> LinkedField
        {
            get => _linkedField;
            set
            {
                _linkedField = value;
                OnPropertyChanged(LinkedFieldProperty);
                CommandManager.InvalidateRequerySuggested();
            }
        }
        #region Commands

        public ICommand OKCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public void OKAction(object obj)
        {
            if (!_fromPropertiesDialog)
            {
                _gisTable.Link(_linkedTable, this.SelectedSourceField, this.LinkedField);
            }

            // Set in both branches, so the result is true even when no link was made.
            DialogResult = true;
        }

        public void CancelAction(object obj)
        {
            DialogResult = false;
        }

        #endregion

    }

}
