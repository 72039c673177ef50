/*
 * Backs a dialog that defines a join between a source GIS table and one other table from the
 * current view. The constructor lists the source table's fields and gathers candidate tables from
 * the view's tables and layers. It leaves out the source table and tables it is already joined to.
 * Choosing a joined table rebuilds that table's field list and preselects its first entry. OK
 * stays disabled until both a source field and a joined field have a key. OkAction then builds a
 * TableJoin for the caller to read after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Project;
using Zentafen.Project.Tables;
using System.Collections.ObjectModel;
using Zentafen.UIBase.Dialogs;
using Zentafen.Translations;
using System.Windows.Input;
using Zentafen.UIBase.Commands;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class JoinDialogViewModel : BaseDialogViewModel
    {
        #region Fields
        private readonly GisViewContent _gisViewContent;
        private readonly GISTable _table;
        private GISTable _joinedTable;
        private IDictionary<string, string> _joinedFieldOptions;
        private KeyValuePair<string, string> _joinedField;
        #endregion

        #region Properties

        /// <summary>
        /// Names passed to OnPropertyChanged; each must match the spelling of the property it
        /// reports.
        /// </summary>
        public static string JoinedTableProperty
        {
            get { return "JoinedTable"; }
        }

        public static string JoinedFieldOptionsProperty
        {
            get { return "JoinedFieldOptions"; }
        }

        public static string JoinedFieldProperty
        {
            get { return "JoinedField"; }
        }

        public static string HasSelectedTableProperty
        {
            get { return "HasSelectedTable"; }
        }
                
        public string SourceTableName { get; set; }

        public IDictionary<string, string> SourceTableFields { get; set; }
        
        public KeyValuePair<string, string> SelectedSourceField { get; set; }

        public ObservableCollection<GISTable> JoinedTableOptions { get; set; }

        /// <summary>
        /// The setter reads the new table's rows at once, so it expects a non-null table.
        /// </summary>
        public GISTable JoinedTable
        {
            get
            {
                return _joinedTable;
            }

            set
            {
                _joinedTable = value;
                OnPropertyChanged(JoinedTableProperty);

                // Create a dictionary for the new joined table.
                var joinedFieldOptions = new Dictionary<string, string>();
                // Keys are property names and values are display names. Dictionary.Add throws if
                // two descriptors share a name.
                foreach (var property in _joinedTable.Rows.GetPropertyDescriptors())
                {
                    // Skip join fields.
                    if(_joinedTable.TableFieldProperties.JoinedFields.FirstOrDefault(f => f.Name == property.Name) != null && property.Name.Contains("(join)"))
                    {
                        continue;
                    }
                    
                    joinedFieldOptions.Add(property.Name, property.DisplayName);
                }

                this.JoinedFieldOptions = joinedFieldOptions;
                // On an empty dictionary FirstOrDefault gives a pair with a null key, which keeps
                // OkCommand disabled.
                this.JoinedField = this.JoinedFieldOptions.FirstOrDefault();
                // HasSelectedTable is computed from JoinedTable, so its change is raised here
                // rather than by a setter of its own.
                OnPropertyChanged(HasSelectedTableProperty);
                // Makes WPF re-query CanExecute, so the OK button reflects the new field
                // selection.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Raised only from the JoinedTable setter.
        /// </summary>
        public bool HasSelectedTable
        {
            get { return this.JoinedTable != null; }
        }

        public IDictionary<string, string> JoinedFieldOptions
        {
            get
            {
                return _joinedFieldOptions;
            }
            
            set
            {
                _joinedFieldOptions = value;
                OnPropertyChanged(JoinedFieldOptionsProperty);
            }
        }

        public KeyValuePair<string, string> JoinedField
        {
            get
            {
                return _joinedField;
            }

            set
            {
                _joinedField = value;
                OnPropertyChanged(JoinedFieldProperty);
                // The OK command's CanExecute depends on this key, so WPF is asked to re-evaluate
                // it.
                CommandManager.InvalidateRequerySuggested();
            }
        }
        public bool KeepAllRowsChecked { get; set; }

        public TableJoin TableJoin { get; private set; }
        #endregion

        #region Commands
        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        #endregion
        
        #region Constructors
        public JoinDialogViewModel(GISTable table, GisViewContent gisViewContent)
        {
            _gisViewContent = gisViewContent;
            _table = table;
            SourceTableName = _table.TableName;
            SourceTableFields = new Dictionary<string, string>();
            // Same filtering as in the JoinedTable setter: a field is left out only if it is a
            // listed joined field whose name contains "(join)".
            foreach (var property in _table.Rows.GetPropertyDescriptors())
            {
                // Skip join fields for source table.
                if(_table.TableFieldProperties.JoinedFields.FirstOrDefault(f => f.Name == property.Name) != null && property.Name.Contains("(join)"))
                {
                    continue;
                }

                SourceTableFields.Add(property.Name, property.DisplayName);
            }
            // Preselects the first source field, or a null-key pair if the table has no eligible
            // fields.
            SelectedSourceField = SourceTableFields.FirstOrDefault();

            JoinedTableOptions = new ObservableCollection<GISTable>();
            foreach (var gisTable in _gisViewContent.Tables)
            {
                JoinedTableOptions.Add(gisTable);
            }

            foreach (var layer in _gisViewContent.Layers)
            {
                JoinedTableOptions.Add(layer.GISTable);
            }

            // The source table cannot be joined to itself.
            JoinedTableOptions.Remove(_table);

            // Remove table joins from options.
            foreach (var tableJoin in _table.TableJoins)
            {
                if(JoinedTableOptions.Contains(tableJoin.JoinTable))
                {
                    JoinedTableOptions.Remove(tableJoin.JoinTable);
                }
            }

            // New joins default to keeping all rows.
            KeepAllRowsChecked = true;

            // OK is enabled only when both selected pairs have a non-empty key.
            OkCommand = new RelayCommand(OkAction, o => !string.IsNullOrEmpty(this.SelectedSourceField.Key) 
                && !string.IsNullOrEmpty(this.JoinedField.Key));
            CancelCommand = new RelayCommand(CancelAction);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Reached only through OkCommand, whose CanExecute requires a joined field key, which in
        /// turn requires a table to have been selected.
        /// </summary>
        public void OkAction(object obj)
        {
            // The description fills the format with the source table name, the joined table name
            // and the display names of the two chosen fields.
            TableJoin = new TableJoin(this.JoinedTable, this.SelectedSourceField, this.JoinedField,
                String.Format(Strings.JoinOf_0_and_1_on_2_and_3,
                _table.TableName, JoinedTable.TableName, SelectedSourceField.Value, JoinedField.Value), KeepAllRowsChecked);

            this.DialogResult = true;
        }

        /// <summary>
        /// Leaves TableJoin null, so callers can tell no join was made.
        /// </summary>
        public void CancelAction(object obj)
        {
            DialogResult = false;
        }
        #endregion
    }
}
