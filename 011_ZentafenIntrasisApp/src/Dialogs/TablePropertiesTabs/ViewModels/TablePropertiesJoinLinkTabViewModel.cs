/*
 * Backs the joins and link tab. It holds the table's joins in an ObservableCollection and its
 * single link as a TableLink, and exposes commands to add and remove them. The add commands open
 * JoinDialog or LinkDialog through DialogService. The remove commands also drop the matching
 * entries from JoinedFields, which is taken from the table's field properties. JoinIsModified and
 * LinkIsModified record user edits and are reset after the initial Refresh, so loading does not
 * count as a change.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;

// ReSharper disable once CheckNamespace
namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels
{
    public class TablePropertiesJoinLinkTabViewModel : BaseViewModel
    {
        private readonly GISTable _table;
        private ObservableCollection<TableJoin> _joins;
        private TableLink _link;
        private TableJoin _selected;
        private readonly GisViewContent _gisViewContent;
        /// <summary>
        /// Property names passed to OnPropertyChanged for binding notifications.
        /// </summary>
        public static string SelectedProperty { get { return "Selected"; } }
        public static string JoinsProperty { get { return "Joins"; } }
        public static string LinkProperty { get { return "Link"; } }
        public static string JoinSelectedProperty { get { return "JoinSelected"; } }

        public TablePropertiesJoinLinkTabViewModel(GISTable table, GisViewContent gisViewContent)
        {
            _table = table;
            _gisViewContent = gisViewContent;
            // A null table gives an empty field list, and Refresh then returns early, leaving
            // Joins null and HasJoins false.
            JoinedFields = table != null ? table.TableFieldProperties.JoinedFields : new List<JoinedField>();

            Refresh();

            // Refresh may assign Link through its setter, which sets LinkIsModified, so both flags
            // are cleared afterwards.
            JoinIsModified = false;
            LinkIsModified = false;

            AddJoinCommand = new RelayCommand(AddJoin);
            RemoveJoinCommand = new RelayCommand(RemoveJoin);
            // RemoveAllJoins can run only while joins exist, and RemoveLink only while a link is
            // set.
            RemoveAllJoinsCommand = new RelayCommand(RemoveAllJoins, p => HasJoins);
            AddLinkCommand = new RelayCommand(AddLink);
            RemoveLinkCommand = new RelayCommand(RemoveLink, p => (HasLink));
        }

        public ICommand AddJoinCommand { get; set; }

        public ICommand RemoveJoinCommand { get; set; }

        public ICommand RemoveAllJoinsCommand { get; set; }

        public ICommand AddLinkCommand { get; set; }

        public ICommand RemoveLinkCommand { get; set; }

        public bool JoinIsModified { get; private set; }

        public bool LinkIsModified { get; private set; }

        /// <summary>
        /// The setter ignores the value it receives and only raises the notification. The state is
        /// derived from Selected.
        /// </summary>
        public bool JoinSelected
        {
            get => _selected != null;
            set => OnPropertyChanged(JoinSelectedProperty);
        }

        public bool HasJoins => Joins != null && Joins.Count != 0;

        public bool HasLink => Link != null;

        public ObservableCollection<TableJoin> Joins
        {
            get => _joins;
            set
            {
                _joins = value;
                OnPropertyChanged(JoinsProperty);
            }
        }

        public TableLink Link
        {
            get => _link;
            set
            {
                _link = value;
                OnPropertyChanged(LinkProperty);
                // Every assignment counts as a change, including null or the same link.
                LinkIsModified = true;
            }
        }

        public TableJoin Selected
        {
            get => _selected;

            set
            {
                // Reassigning the same instance returns early, so no notifications are raised.
                if (ReferenceEquals(_selected, value))
                    return;
                _selected = value;
                OnPropertyChanged(JoinSelectedProperty);
                OnPropertyChanged(SelectedProperty);
            }
        }

        public IList<JoinedField> JoinedFields { get; set; }

        private void Refresh()
        {
            if (_table == null)
            {
                return;
            }

            Joins = new ObservableCollection<TableJoin>();

            foreach (var join in _table.TableJoins)
            {
                Joins.Add(join);
            }

            if (_table.LinkedTable != null)
            {
                // The link pairs the linked table with this table's link field and the linked
                // table's own link field.
                Link = new TableLink(_table.LinkedTable, _table.LinkField, _table.LinkedTable.LinkField);
            }
        }

        public void AddJoin(object p)
        {
            var viewModel = new JoinDialogViewModel(_table, _gisViewContent);
            var dr = DialogService.Instance.ShowDialog<JoinDialog>(this, viewModel);
            // A null result (dialog closed) or false both cancel without touching Joins.
            if (!dr.GetValueOrDefault())
            {
                return;
            }

            Joins.Add(viewModel.TableJoin);
            JoinIsModified = true;
        }

        /// <summary>
        /// For each column of the selected join table, builds the name that joined fields carry:
        /// display name + JoinBracket + "(" + table name + ")". Column "Depth" of table "Samples"
        /// gives "Depth" + JoinBracket + "(Samples)". The first match for each column is removed.
        /// Selected must be set.
        /// </summary>
        public void RemoveJoin(object p)
        {
            foreach (PropertyDescriptor property in Selected.JoinTable.Rows.GetPropertyDescriptors())
            {
                var fieldToRemove =
                    JoinedFields.FirstOrDefault(
                        f =>
                            f.Name ==
                            (property.DisplayName + Strings.JoinBracket + "(" + Selected.JoinTable.TableName + ")"));
                if (fieldToRemove != null)
                {
                    JoinedFields.Remove(fieldToRemove);
                }
            }

            Joins.Remove(Selected);
            JoinIsModified = true;
        }

        public void RemoveAllJoins(object p)
        {
            // Iterates the table's own TableJoins, not the Joins collection shown in the tab, to
            // find which joined fields to remove.
            foreach (var tableJoin in _table.TableJoins)
            {
                foreach (PropertyDescriptor property in tableJoin.JoinTable.Rows.GetPropertyDescriptors())
                {
                    var fieldToRemove =
                        JoinedFields.FirstOrDefault(
                            f =>
                                f.Name ==
                                (property.DisplayName + Strings.JoinBracket + "(" + tableJoin.JoinTable.TableName +
                                 ")"));
                    if (fieldToRemove != null)
                    {
                        JoinedFields.Remove(fieldToRemove);
                    }
                }
            }
            Joins.Clear();
            JoinIsModified = true;
        }

        public void AddLink(object p)
        {
            var viewModel = new LinkDialogViewModel(_table, _gisViewContent, true);
            // The dialog result is not checked. A link is set whenever the dialog leaves
            // LinkedTable non-null.
            DialogService.Instance.ShowDialog<LinkDialog>(this, viewModel);

            if (viewModel.LinkedTable != null)
            {
                Link = new TableLink(viewModel.LinkedTable, viewModel.SelectedSourceField, viewModel.LinkedField);
            }
        }

        public void RemoveLink(object p)
        {
            Link = null;
        }
    }
}
