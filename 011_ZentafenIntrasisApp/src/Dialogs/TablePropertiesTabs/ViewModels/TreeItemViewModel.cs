/*
 * One node of a checkable tree. Header nodes are built from a name and carry SelectAll and
 * UnselectAll commands over their direct children. Field nodes wrap an ITableField and read and
 * write their check state through reflection on the field's IsVisible property, so checking a node
 * changes the field itself. Name shows the alias or the name depending on whether the node is
 * external.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Input;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Menus;
using Microsoft.Win32;

// ReSharper disable once CheckNamespace
namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels
{
    [DebuggerDisplay("Name = {Name}, IsChecked = {IsChecked}, IsExpanded = {IsExpanded}")]
    public class TreeItemViewModel : BaseViewModel
    {
        private readonly PropertyInfo _propertyInfo;

        public static string IsCheckedProperty { get { return "IsChecked"; } }
        public static string IsExpandedProperty { get { return "IsExpanded"; } }
        public static string IsSelectedProperty { get { return "IsSelected"; } }
        public static string NameProperty { get { return "Name"; } }


        /// <summary>
        /// Called once at the end of a public constructor with the new node, and its result becomes
        /// ContextMenu.
        /// </summary>
        public delegate List<MenuItem> ContextMenuBuilder(TreeItemViewModel sender);

        /// <summary>
        /// Only nodes built here get the select and unselect commands. Field nodes leave them null.
        /// </summary>
        public TreeItemViewModel(string name, ContextMenuBuilder contextMenuBuilder = null)
            : this()
        {
            _name = name;
            IsCheckable = false;
            IsHeader = true;

            SelectAllCommand = new RelayCommand(SelectAllAction);
            UnselectAllCommand = new RelayCommand(UnselectAllAction);

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public TreeItemViewModel(ITableField sourceTableField, bool isExternal = false, ContextMenuBuilder contextMenuBuilder = null)
            : this()
        {
            SourceTableField = sourceTableField ?? throw new ArgumentNullException(nameof(sourceTableField));
            _isExternal = isExternal;
            _name = SourceTableField.Name;
            _alias = SourceTableField.Alias;

            // The property is looked up by name on the field's runtime type. The initial state is
            // IsVisible when it is found and holds a bool, otherwise false.
            _propertyInfo = SourceTableField.GetType().GetProperty("IsVisible");
            _isChecked = _propertyInfo?.GetValue(SourceTableField, null) as bool? ?? false;

            IsCheckable = true;
            IsHeader = false;

            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        private TreeItemViewModel()
        {
            Items = new ObservableCollection<TreeItemViewModel>();
            IsCheckable = false;
        }

        /// <summary>
        /// Builds a node the header way, with its commands and no SourceTableField, then makes it a
        /// checkable non-header. Its check state therefore lives in _isChecked.
        /// </summary>
        public static TreeItemViewModel CreateAllParentsAttribute(string name, ContextMenuBuilder contextMenuBuilder = null)
        {
            return new TreeItemViewModel(name, contextMenuBuilder) { IsCheckable = true, IsHeader = false };
        }

        /// <summary>
        /// Rereads name and alias from the wrapped field and notifies Name. It needs a field node,
        /// because SourceTableField is dereferenced.
        /// </summary>
        public void UpdateFromSource()
        {
            _name = SourceTableField.Name;
            _alias = SourceTableField.Alias;
            OnPropertyChanged(NameProperty);
        }

        public bool IsHeader { get; private set; }

        public ITableField SourceTableField { get; }

        private string _name;

        private string _alias;

        private readonly bool _isExternal;

        /// <summary>
        /// The alias wins when it is non-blank and differs ordinally from the name. For name
        /// "f_depth" and alias "Depth", an external node shows "Depth (f_depth)" and other nodes
        /// show "Depth". A blank alias, or one equal to the name, shows the name.
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_alias) && string.CompareOrdinal(_name, _alias) != 0)
                {
                    if (_isExternal)
                        return _alias + " (" + _name + ")";
                    return _alias;
                }
                return _name;
            }
        }

        public string InternalName => _name;

        public string InternalAlias => _alias;

        public ObservableCollection<TreeItemViewModel> Items { get; set; }

        public List<MenuItem> ContextMenu { get; private set; }

        public bool IsCheckable { get; private set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isChecked;

        public bool IsChecked
        {
            get
            {
                // Nodes without a field keep their own state. Field nodes read IsVisible on every
                // get, so a change made elsewhere shows on the next read, with no notification.
                if (SourceTableField == null)
                    return _isChecked;

                return (bool)_propertyInfo.GetValue(SourceTableField, null);
            }

            set
            {
                // Compares against the current state, which for field nodes is read from IsVisible.
                if (IsChecked == value)
                    return;
                // Stored even for field nodes, although their getter reads IsVisible instead.
                _isChecked = value;
                if (SourceTableField != null)
                    _propertyInfo.SetValue(SourceTableField, value, null);
                OnPropertyChanged(IsCheckedProperty);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExpanded;

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }

            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                OnPropertyChanged(IsExpandedProperty);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSelected;

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }

        public ICommand SelectAllCommand { get; }
        public ICommand UnselectAllCommand { get; }

        /// <summary>
        /// Checks only direct children, with no recursion, and each child raises its own change
        /// notification.
        /// </summary>
        private void SelectAllAction(object param)
        {
            foreach (var item in Items)
            {
                item.IsChecked = true;
            }
        }

        private void UnselectAllAction(object param)
        {
            foreach (var item in Items)
            {
                item.IsChecked = false;
            }
        }
    }
}
