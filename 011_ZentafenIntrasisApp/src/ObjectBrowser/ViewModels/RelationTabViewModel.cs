/*
 * Shows the current object's parent and child relations as a list of rows, and acts on the checked
 * rows through commands handed in by the owner: add to selection, select or flash in the map,
 * browse, and delete. Each row's IsSelected setter calls back into the tab, so the tab's cached
 * list of selected ids always matches the checkboxes. RefreshRelations rebuilds the rows from the
 * current object and also reloads the parent window's event tab, and Reload swaps in a new object
 * before doing the same. Dragging tree nodes or find-dialog results onto the list opens a dialog
 * to create a relation. Text and icon sizes follow the global WindowTextSize option.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GongSolutions.Wpf.DragDrop;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Imaging;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    /// <summary>
    /// Implements IDropTarget so that drag-and-drop can call DragOver and Drop on this view model,
    /// both for existing relation rows and for the new-relation row.
    /// </summary>
    public class RelationTabViewModel : ObjectBrowserTabItemViewModel, IDropTarget
    {
        private ObjectRelationItemViewModel _selectedRow;

        private readonly SessionBase _session;

        private readonly bool _isReadOnly;

        private readonly ObjectBrowserWindowViewModel _parentWindow;

        private readonly ICommand _addToSelectionCommand;
        private readonly ICommand _selectInMapCommand;
        private readonly ICommand _flashInMapCommand;

        private ObservableCollection<ObjectRelationItemViewModel> _relations;

        /// <summary>
        /// Public ids of the checked rows, rebuilt by UpdateSelectedItems; the CanExecute checks of
        /// BrowseCommand and DeleteCommand read its Count.
        /// </summary>
        private List<int> _selectedItemsPublicId;

        private ObservableCollection<NewRelationItemViewModel> _newRelationList;

        private readonly ICommand _getSelectionFolderItemsCommand;

        public static string SelectedRowProperty => nameof(SelectedRow);
        public static string FontSizeProperty => nameof(FontSize);
        public static string ImageSizeProperty => nameof(ImageSize);
        public static string ComboBoxSizeProperty => nameof(ComboBoxSize);
        public static string RelationsProperty => nameof(Relations);
        public static string NewRelationListProperty => nameof(NewRelationList);

        private IObject _currentObject;

        public RelationTabViewModel(SessionBase session, bool isReadOnly, ICommand getSelectionFolderItemsCommand,
            ICommand addToSelectionCommand, ICommand selectInMapCommand, ICommand flashInMapCommand,
            ICommand openInGraphViewCommand, IObject currentObject, ObjectBrowserWindowViewModel parentWindow)
            : base(Strings.Relations)
        {
            _isReadOnly = isReadOnly;
            _session = session;

            _parentWindow = parentWindow;

            _currentObject = currentObject;
            _selectedItemsPublicId = new List<int>();

            _getSelectionFolderItemsCommand = getSelectionFolderItemsCommand;
            
            // This runs after _currentObject and _parentWindow are assigned because
            // RefreshRelations reads both, and it dereferences _parentWindow without a null check.
            RefreshRelations();

            NewRelationList = new ObservableCollection<NewRelationItemViewModel>();
            // The list always holds exactly one entry, the row the user fills in or drops onto to
            // create a new relation.
            NewRelationList.Add(new NewRelationItemViewModel(_session, _getSelectionFolderItemsCommand, currentObject, this));

            _addToSelectionCommand = addToSelectionCommand;
            AddToSelectionCommand =
                new RelayCommand(AddToSelectionAction, _ => { return (!_isReadOnly); });

            _selectInMapCommand = selectInMapCommand;
            SelectInMapCommand =
                new RelayCommand(SelectInMapAction, _ => { return (!_isReadOnly); });

            _flashInMapCommand = flashInMapCommand;
            FlashInMapCommand =
                new RelayCommand(FlashInMapAction, _ => { return (!_isReadOnly); });

            // Enabled for zero or one checked row, but BrowseAction uses SelectedRow (the focused
            // row) rather than the checked ids.
            BrowseCommand =
                new RelayCommand(BrowseAction, _ => { return (_selectedItemsPublicId.Count < 2); });

            DeleteCommand =
                new RelayCommand(DeleteAction, _ => { return (_selectedItemsPublicId.Count > 0 && !_isReadOnly); });

            OpenInGraphViewCommand = openInGraphViewCommand;

            // The options object is a singleton, so this handler keeps the tab reachable until
            // DisposeAndCleanUp unsubscribes it.
            ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_PropertyChanged;
        }

        public bool CanCreateRelations => !_isReadOnly;

        public int FontSize => ZentafenOptions.Instance.WindowTextSize;

        /// <summary>
        /// With a text size of 12, icons are 16 and combo boxes 24; all three sizes are recomputed
        /// on each read, and the options handler raises change notifications for them.
        /// </summary>
        public int ImageSize => ZentafenOptions.Instance.WindowTextSize + 4;

        public int ComboBoxSize => ZentafenOptions.Instance.WindowTextSize * 2;

        public ObservableCollection<ObjectRelationItemViewModel> Relations
        {
            get => _relations;
            private set
            {
                _relations = value;
                OnPropertyChanged(RelationsProperty);
            }
        }

        public ObservableCollection<NewRelationItemViewModel> NewRelationList
        {
            get => _newRelationList;
            set
            {
                _newRelationList = value;
                OnPropertyChanged(NewRelationListProperty);
            }
        }

        public ObjectRelationItemViewModel SelectedRow
        {
            get => _selectedRow;
            set
            {
                _selectedRow = value;
                OnPropertyChanged(SelectedRowProperty);
            }
        }

        public ICommand AddToSelectionCommand { get; }

        public ICommand SelectInMapCommand { get; }
        public ICommand FlashInMapCommand { get; }

        public ICommand BrowseCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand OpenInGraphViewCommand { get; }

        public void RefreshRelations()
        {
            var list = new ObservableCollection<ObjectRelationItemViewModel>();
            // Relations where the current object is the child come first and are built with
            // isChild true, so those rows show the parent object; the child relations follow.
            foreach (var objectRel in _currentObject.Parent)
            {
                list.Add(new ObjectRelationItemViewModel(objectRel, true, this));
            }

            foreach (var objectRel in _currentObject.Children)
            {
                list.Add(new ObjectRelationItemViewModel(objectRel, false, this));
            }

            Relations = list;
            UpdateSelectedItems();

            // The event tab is reloaded with the parent window's CurrentObject, not with
            // _currentObject.
            _parentWindow.EventTabViewModel?.Reload(_parentWindow.CurrentObject);

            // An object with no relations marks the tab as having no content.
            HasContent = list.Count > 0;
        }

        public void Reload(IObject currentObject)
        {
            _currentObject = currentObject;
            RefreshRelations();

            NewRelationList = new ObservableCollection<NewRelationItemViewModel>();
            NewRelationList.Add(new NewRelationItemViewModel(_session, _getSelectionFolderItemsCommand, currentObject, this));

            // The Relations setter inside RefreshRelations has already raised this notification,
            // so this raises it a second time.
            OnPropertyChanged(RelationsProperty);
        }

        public void UpdateSelectedItems()
        {
            // Called from every row's IsSelected setter, so each checkbox toggle rebuilds the
            // whole id list.
            _selectedItemsPublicId = Relations.Where(r => r.IsSelected).Select(ri => ri.Id).ToList();
        }

        private void AddToSelectionAction(object obj)
        {
            // The list is passed even when it is empty, because this action has no count check,
            // unlike the map actions.
            _addToSelectionCommand.Execute(_selectedItemsPublicId);
        }

        private void SelectInMapAction(object obj)
        {
            if (_selectedItemsPublicId.Count > 0)
            {
                _selectInMapCommand.Execute(_selectedItemsPublicId);
            }
        }

        private void FlashInMapAction(object obj)
        {
            if (_selectedItemsPublicId.Count > 0)
            {
                // Only the first checked id is flashed, even when several rows are checked.
                _flashInMapCommand.Execute(_selectedItemsPublicId[0]);
            }
        }

        private void DeleteAction(object obj)
        {
            // First ask the user if he wants to delete the relation.
            var list = Relations.Where(item => item.IsSelected).ToList();

            if (!list.Any())
            {
                return;
            }

            // Any answer other than Yes, including closing the box, cancels the delete.
            if (DialogService.Instance.ShowMessageBox(this,
                    Strings.DoYouReallyWantToDeleteSelectedRelations,
                    Strings.Delete, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // All deletions share one transaction, so a failure on any row rolls back the whole
            // batch; the exception is reported and then rethrown to the caller.
            var transaction = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                foreach (var row in list)
                {
                    _session.DbFacade.DataDAO.DeleteObjectRel(row.ObjectRelation, _currentObject,
                        Strings.ObjectBrowser);
                }

                transaction.Commit();

                // The rows are rebuilt from the current object only after the commit succeeds.
                RefreshRelations();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this.HandleDbTransactionException(ex, _session);
                throw;
            }
        }

        private void BrowseAction(object obj)
        {
            if (SelectedRow != null)
            {
                // The id is formatted with the invariant culture so that no culture-specific digit
                // grouping reaches the window's object name.
                _parentWindow.ObjectName = SelectedRow.Id.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void IntrasisOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other option changes are ignored; only the text size affects the three sizes derived
            // from it.
            if (e.PropertyName == ZentafenOptions.WindowTextSizeProperty)
            {
                OnPropertyChanged(FontSizeProperty);
                OnPropertyChanged(ComboBoxSizeProperty);
                OnPropertyChanged(ImageSizeProperty);
            }
        }

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();

            _currentObject = null;
            _selectedRow = null;
            // The collections are cleared rather than set to null, so views still bound to them
            // see empty lists.
            _relations.Clear();
            _selectedItemsPublicId.Clear();
            _newRelationList.Clear();

            ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_PropertyChanged;
        }

        #region IDropTarget

        /// <summary>
        /// Called when a DragOver is performed.
        /// </summary>
        /// <param name="dropInfo">The DropInfo object that holds nearly all data you need
        /// to determine an accepted drag and drop operation.</param>
        public void DragOver(IDropInfo dropInfo)
        {
            // Only tree nodes and find-dialog result rows are draggable sources here; any other
            // data leaves Effects unset, and the drop is not accepted.
            var node = dropInfo.Data as ObjectTreeItemViewModel;
            var findDialogResultRow = dropInfo.Data as FindDialogViewModel.ResultRow;

            // If object from tree, must have the Tree node at least
            if (node == null && findDialogResultRow == null)
            {
                // Do nothing
                return;
            }

            // If we have an Existing relation
            if (dropInfo.TargetItem is ObjectRelationItemViewModel relationItemViewModel)
            {
                if (!relationItemViewModel.CanAcceptDragRelateObjects)
                {
                    return;
                }

                // A tree node is accepted only if it is a leaf, for example an object node with no
                // child nodes; a find-dialog result is always accepted.
                if ((node != null && node.Children.Count == 0) || findDialogResultRow != null)
                {
                    dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                    dropInfo.Effects = DragDropEffects.Copy;
                }
            }
            else // We are adding new relation.
            {
                // Any other target is taken as the new-relation row, and a null target ends
                // without accepting the drop.
                var newRelationItemViewModel = (NewRelationItemViewModel)dropInfo.TargetItem;
                if (newRelationItemViewModel == null || !newRelationItemViewModel.CanAcceptDragRelateObjects)
                {
                    return;
                }

                if ((node != null && node.Children.Count == 0) || findDialogResultRow != null)
                {
                    dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                    dropInfo.Effects = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// Called when a Drop is performed.
        /// </summary>
        /// <param name="dropInfo">The DropInfo object that holds nearly all data you need
        /// to determine an accepted drag and drop operation.</param>
        public void Drop(IDropInfo dropInfo)
        {
            int publicId;

            // The id of the dragged object comes from the tree node's NodeDataId or from the
            // result row's Id; other data ends the drop.
            var node = dropInfo.Data as ObjectTreeItemViewModel;
            if (node != null)
            {
                publicId = node.NodeDataId;
            }
            else
            {
                var findDialogResultRow = dropInfo.Data as FindDialogViewModel.ResultRow;
                if (findDialogResultRow != null)
                {
                    publicId = findDialogResultRow.Id;
                }
                else
                {
                    return;
                }
            }

            // An object cannot be related to itself, so dropping the current object shows an error
            // and stops.
            if (_currentObject.PublicId == publicId)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.NotValidRelationForTheseObjects,
                    Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Dropping requires a logged-in user who is not read-only, and either an editable
            // class or an admin user; otherwise the drop does nothing and shows no message.
            if (_session.DbUser != null && _session.DbUser.UserType != ZentafenUserType.ReadOnlyUser)
            {
                if (_currentObject.Class.IsUserEditable || _session.DbUser.UserType == ZentafenUserType.AdminUser)
                {
                    // If no object exists for the dropped id, the drop ends silently.
                    var obj = _session.DbFacade.GetObjectByPublicId(publicId);
                    if (obj == null)
                    {
                        return;
                    }

                    // Drop does not read TargetItem, so the same dialog opens whether the object
                    // was dropped on an existing row or on the new-relation row.
                    var viewModel = new RelateViewModel(_session, obj, _currentObject, this);
                    DialogService.Instance.ShowDialog<RelateDialog>(this, viewModel);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Row model for one relation, holding the display data of the object on the other side of the
    /// relation from the current object.
    /// </summary>
    public class ObjectRelationItemViewModel
    {
        private bool _isSelected;
        private readonly RelationTabViewModel _parent;

        public ObjectRelationItemViewModel(IObjectRel rel, bool isChild, RelationTabViewModel parent)
        {
            ObjectRelation = rel;

            // If isChild is true, the current object is the child, so the row shows the parent
            // with ArrowDirection 0; otherwise it shows the child with ArrowDirection 180.
            Color color;
            if (isChild)
            {
                Relation = rel.Meta.ChildText;
                Id = rel.Parent.PublicId;
                Class = rel.Parent.Class.Name;
                Info = rel.Parent.ObjectInfo();
                // A missing subclass leaves Subclass null.
                if (rel.Parent.SubClass != null)
                {
                    Subclass = rel.Parent.SubClass.Name;
                }

                ArrowDirection = 0;
                color = ImgUtils.DbColorToColor(rel.Parent.Class.ObjectDef.Color);
            }
            else
            {
                Relation = rel.Meta.ParentText;
                Id = rel.Child.PublicId;
                Class = rel.Child.Class.Name;
                Info = rel.Child.ObjectInfo();
                if (rel.Child.SubClass != null)
                {
                    Subclass = rel.Child.SubClass.Name;
                }

                ArrowDirection = 180;
                color = ImgUtils.DbColorToColor(rel.Child.Class.ObjectDef.Color);
            }

            // The row background uses the class color of the object shown in the row.
            BgColor = new SolidColorBrush(color);

            // Dark backgrounds get the white icon variants for contrast; the Equal icon is chosen
            // when the relation's meta has Equal set, otherwise the arrow icon.
            if (ImgUtils.IsDarkColor(color))
            {
                Image = ImageCacheMgr.GetImage(rel.Meta.Equal ? "EqualWhite" : "Up2White");
            }
            else
            {
                Image = ImageCacheMgr.GetImage(rel.Meta.Equal ? "Equal" : "Up2");
            }

            _parent = parent;

            // Created empty and not filled by this class.
            DragRelateObjects = new ObservableCollection<ObjectTreeItemViewModel>();
            
            // Set to true so that DragOver lets objects be dropped on every existing row.
            CanAcceptDragRelateObjects = true; // To interact with drag-drop operation            
        }

        public IObjectRel ObjectRelation { get; set; }

        public BitmapImage Image { get; set; }

        public SolidColorBrush BgColor { get; set; }

        public string Relation { get; set; }

        public int Id { get; set; }

        public string Info { get; set; }

        public string Class { get; set; }

        public string Subclass { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The parent rebuilds its selected-id list from Relations on each set; no change
                // notification is raised here.
                _isSelected = value;
                _parent.UpdateSelectedItems();
            }
        }
        
        public ObservableCollection<ObjectTreeItemViewModel> DragRelateObjects { get; }

        public bool CanAcceptDragRelateObjects { get; set; }

        public int ArrowDirection { get; }

        public override string ToString()
        {
            // IsChild is derived from ArrowDirection, which is 0 only for rows built with isChild
            // true.
            return $"Id = {Id}, Class = {Class}, Info = {Info}, IsChild: {(ArrowDirection == 0 ? "True" : "False")}";
        }
    }
}
