/*
 * Builds the list of settings pages offered for the node picked in the admin tree, and tracks
 * which page is selected. PopulateSettingsListFromNode disposes the old items and adds a
 * Properties entry for most node types, then entries specific to the node type. It subscribes to
 * each item's PropertyChanged and then marks one item selected. Selection flows back through
 * Item_PropertyChanged, which raises OnPreviewSelectionChange so a listener can cancel, and
 * otherwise stores the item in SelectedListItem and raises its change notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Zentafen.Imaging;
using Zentafen.Translations;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    public class MetaSettingsListViewModel : BaseViewModel
    {
        #region "Properties"

        /// <summary>
        /// Property name passed to OnPropertyChanged by the SelectedListItem setter, so listeners
        /// can compare against this value.
        /// </summary>
        public static string SelectedListItemProperty => "SelectedListItem";

        #endregion
        #region "Constructor"

        public MetaSettingsListViewModel()
        {
            // Icons are loaded once per instance and shared by every item built later:
            // _propertiesIcon for the Properties entry, _folderIcon for all other entries.
            _propertiesIcon = ImageCacheMgr.GetImage("TableEdit");
            _folderIcon = ImageCacheMgr.GetImage("Folder");
        }

        #endregion
        #region "Implementation"

        /// <summary>
        /// selIdx, when given, is a position in the newly built list and must be less than its item
        /// count, because ElementAt throws otherwise; for example, 3 fails for a SubClass node,
        /// which gets three items.
        /// </summary>
        internal void PopulateSettingsListFromNode(
            TreeItemViewModel selectedTreeItem,
            TreeItemNodeType lastSelectedNodeType,
            int? selIdx)
        {
            // With no node the list is emptied and the selection reset to null, which notifies
            // listeners if a page was selected.
            if (selectedTreeItem == null)
            {
                ClearItems();

                SelectedListItem = null;

                return;
            }

            // Old items are unsubscribed and disposed before new ones are built, so they no longer
            // drive the selection.
            ClearItems();

            var items = new List<ListItemViewModel>();

            // Node types that carry an editable object get the property grid entry first, which
            // makes it item 0 and so the default selection. Folder types such as GeoObjectsFolder
            // are not in this set and get only their switch entries, or none.
            if (selectedTreeItem.NodeType == TreeItemNodeType.Database ||
                selectedTreeItem.NodeType == TreeItemNodeType.Attribute ||
                selectedTreeItem.NodeType == TreeItemNodeType.InfoGroup ||
                selectedTreeItem.NodeType == TreeItemNodeType.Class ||
                selectedTreeItem.NodeType == TreeItemNodeType.SubClass ||
                selectedTreeItem.NodeType == TreeItemNodeType.ClassAttribute ||
                selectedTreeItem.NodeType == TreeItemNodeType.ClassGeoObject ||
                selectedTreeItem.NodeType == TreeItemNodeType.ClassSymbol ||
                selectedTreeItem.NodeType == TreeItemNodeType.RelationType ||
                selectedTreeItem.NodeType == TreeItemNodeType.Relation ||
                selectedTreeItem.NodeType == TreeItemNodeType.GeoObject ||
                selectedTreeItem.NodeType == TreeItemNodeType.VersionRef)
            {
                items.Add(new ListItemViewModel(
                    Strings.Properties,
                    _propertiesIcon,
                    PropertyAreaContent.PropertyGrid));
            }

            // Adds the pages particular to each node type; types without a case add nothing here.
            // For example, a Class node ends with six items: Properties followed by these five.
            switch (selectedTreeItem.NodeType)
            {
                case TreeItemNodeType.Attribute:
                    items.Add(new ListItemViewModel(
                        Strings.Alternatives,
                        _folderIcon,
                        PropertyAreaContent.Alternatives));
                    items.Add(new ListItemViewModel(
                        Strings.AttributeConnections,
                        _folderIcon,
                        PropertyAreaContent.AttributeConnections));
                    break;

                case TreeItemNodeType.ClassAttribute:
                    items.Add(new ListItemViewModel(
                        Strings.Alternatives,
                        _folderIcon,
                        PropertyAreaContent.Alternatives));
                    items.Add(new ListItemViewModel(
                        Strings.AttributeConnections,
                        _folderIcon,
                        PropertyAreaContent.AttributeConnections));
                    break;

                case TreeItemNodeType.Class:
                    items.Add(new ListItemViewModel(
                        Strings.ClassConnectionsRelations,
                        _folderIcon,
                        PropertyAreaContent.ClassConnectionsRelations));
                    items.Add(new ListItemViewModel(
                        Strings.Colour,
                        _folderIcon,
                        PropertyAreaContent.Colour));
                    items.Add(new ListItemViewModel(
                        Strings.AttributeOrder,
                        _folderIcon,
                        PropertyAreaContent.AttributeOrder));
                    items.Add(new ListItemViewModel(
                        Strings.SubclassProperties,
                        _folderIcon,
                        PropertyAreaContent.SubclassDesignator));
                    items.Add(new ListItemViewModel(
                        Strings.GeoObjectsAndSymbols,
                        _folderIcon,
                        PropertyAreaContent.GeoObjectAndSymbols));
                    break;

                case TreeItemNodeType.ClassSymbol:
                    items.Add(new ListItemViewModel(
                        Strings.SymbolPalette,
                        _folderIcon,
                        PropertyAreaContent.SymbolPalette));
                    break;

                case TreeItemNodeType.ClassGeoObjectsFolder:
                case TreeItemNodeType.GeoObjectsFolder:
                case TreeItemNodeType.GeoObject:
                    items.Add(new ListItemViewModel(
                        Strings.ShowLegend,
                        _folderIcon,
                        PropertyAreaContent.Legend));
                    break;

                case TreeItemNodeType.InfoGroup:
                    items.Add(new ListItemViewModel(
                        Strings.ChangeClassOrder,
                        _folderIcon,
                        PropertyAreaContent.ChangeClassOrder));
                    break;

                case TreeItemNodeType.Relation:
                    items.Add(new ListItemViewModel(
                        Strings.ClassConnections,
                        _folderIcon,
                        PropertyAreaContent.ClassConnections));
                    break;

                case TreeItemNodeType.SubClass:
                    items.Add(new ListItemViewModel(
                        Strings.AttributeOrder,
                        _folderIcon,
                        PropertyAreaContent.AttributeOrder));
                    items.Add(new ListItemViewModel(
                        Strings.Colour,
                        _folderIcon,
                        PropertyAreaContent.Colour));
                    break;
            }

            // Subscribing before the IsSelected assignments below is what lets
            // Item_PropertyChanged see them and update SelectedListItem.
            foreach (var item in items)
            {
                item.PropertyChanged += Item_PropertyChanged;

                _metaDataSettingsItems.Add(item);
            }

            // Selection priority is the explicit index, then the item showing the same page as the
            // previous selection, then the first item. SelectedListItem still holds the previous,
            // already disposed item here, and only its PropertyAreaContent is read. Example: with
            // Colour chosen on a Class, picking a SubClass finds Colour at index 2 and selects it
            // again.
            if (_metaDataSettingsItems.Any())
            {
                if (selIdx != null)
                {
                    var selectedItem = _metaDataSettingsItems.ElementAt(selIdx.Value);

                    selectedItem.IsSelected = true;
                }
                else if (SelectedListItem != null)
                {
                    ListItemViewModel? lastItem = _metaDataSettingsItems.FirstOrDefault(
                        i => i.PropertyAreaContent == SelectedListItem.PropertyAreaContent);

                    if (lastItem != null)
                    {
                        lastItem.IsSelected = true;
                    }
                    else
                    {
                        var selectedItem = _metaDataSettingsItems.ElementAt(0);

                        selectedItem.IsSelected = true;
                    }
                }
                else
                {
                    var selectedItem = _metaDataSettingsItems.ElementAt(0);

                    selectedItem.IsSelected = true;
                }
            }
            else
            {
                // An empty list, such as for a folder node without a switch case, clears the
                // selection.
                SelectedListItem = null;
            }
        }

        /// <summary>
        /// Acts only when an item becomes selected and is not already the current one. Deselections
        /// and re-selecting the current item are ignored.
        /// </summary>
        private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ListItemViewModel.IsSelectedProperty)
            {
                var item = (ListItemViewModel)sender!;

                if (item.IsSelected && item != _selectedListItem)
                {
                    if (OnPreviewSelectionChange != null)
                    {
                        // Listeners may set Cancel to veto the change; the event is invoked
                        // synchronously, so Cancel is read after every handler has run.
                        var args = new PreviewSelectionChangeEventArgs();

                        OnPreviewSelectionChange(this, args);

                        if (args.Cancel)
                        {
                            // Reverting re-enters this handler twice, but both calls are ignored.
                            // The first is a deselection, and the second sets IsSelected on the
                            // item that already equals _selectedListItem.
                            item.IsSelected = false;
                            _selectedListItem!.IsSelected = true;

                            return;
                        }
                    }

                    // Committing the selection raises the SelectedListItemProperty change
                    // notification.
                    SelectedListItem = item;
                }
            }
        }

        /// <summary>
        /// Detaching the handler before disposal means that nothing a removed item raises can
        /// change the selection.
        /// </summary>
        private void ClearItems()
        {
            foreach (var item in _metaDataSettingsItems)
            {
                item.PropertyChanged -= Item_PropertyChanged;

                item.Dispose();
            }

            _metaDataSettingsItems.Clear();
        }

        #endregion
        #region "Collections"

        /// <summary>
        /// Exposes the live ObservableCollection, so a bound view sees each Clear and Add as a
        /// collection change.
        /// </summary>
        public ICollection<ListItemViewModel> MetaSettingsItems => _metaDataSettingsItems;

        public ListItemViewModel? SelectedListItem
        {
            get => _selectedListItem;
            // Only this class changes the selection, and assigning the same item raises no
            // notification.
            private set
            {
                if (_selectedListItem == value)
                {
                    return;
                }
                _selectedListItem = value;
                OnPropertyChanged(SelectedListItemProperty);
            }
        }

        #endregion
        #region "Events"

        /// <summary>
        /// Raised before a newly selected item becomes SelectedListItem; setting Cancel on the args
        /// keeps the previous selection.
        /// </summary>
        public event EventHandler<PreviewSelectionChangeEventArgs>? OnPreviewSelectionChange;

        #endregion
        #region "Variables"

        private readonly ICollection<ListItemViewModel> _metaDataSettingsItems = new
            ObservableCollection<ListItemViewModel>();

        #endregion
        #region "Private variables"

        private readonly System.Windows.Media.Imaging.BitmapImage _propertiesIcon;
        private readonly System.Windows.Media.Imaging.BitmapImage _folderIcon;
        /// <summary>
        /// Backing field. ClearItems does not reset it, so it can refer to a disposed item until
        /// PopulateSettingsListFromNode picks a new one.
        /// </summary>
        private ListItemViewModel? _selectedListItem;

        #endregion
    }

}
