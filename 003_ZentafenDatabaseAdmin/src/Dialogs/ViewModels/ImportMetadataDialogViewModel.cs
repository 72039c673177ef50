/*
 * Backs a dialog that imports class or subclass definitions from a metadata template file into the
 * database. The constructor clones the caller's session, starts a data session for users who are
 * not read-only, and fills the target list with info group names or class names, depending on the
 * import type. Choosing a file through BrowseCommand sets MetadataTemplateFile, and its setter
 * rebuilds TreeItems from the template. Every tree node reports IsSelected and IsChecked changes
 * to Node_PropertyChanged, which tracks the selected node and keeps CheckedTreeItems and related
 * check states in step. CloneObjectDef copies attribute definitions, alternatives and memberships
 * into a new object definition, sharing lookup dictionaries across calls.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.DbModel.Entities;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIBase.Menus;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using IntraTrans = Zentafen.Translations.Strings;

namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels
{
    public partial class ImportMetadataDialogViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// Cloned session owned by this dialog; template data is read through it and every
        /// SaveNewEntity call goes through it, not through the caller's session.
        /// </summary>
        private readonly Common.DbSession _dbSession = null;
        /// <summary>
        /// Set while check states of other nodes are changed from code, so the resulting events
        /// only update CheckedTreeItems and do not start a further cascade.
        /// </summary>
        private bool _ignoreIsChecked = false;
        private string _metadataTemplateFile;
        /// <summary>
        /// Becomes null when the chosen file is not a metadata template; it keeps its previous
        /// value if loading throws.
        /// </summary>
        private Db.Common.Entities.MetadataTemplate _template = null;
        private MetaTempTreeItemViewModel _selectedTreeItem;
        /// <summary>
        /// Nodes that are currently checked, in the order they were checked; Node_PropertyChanged
        /// maintains it and OkCommand's can-execute test reads it.
        /// </summary>
        private ObservableCollection<MetaTempTreeItemViewModel> _checkedTreeItems;

        public enum ImportType
        {
            ClassDefImport,
            SubClassDefImport
        }

        /// <summary>
        /// Property names passed to OnPropertyChanged; using nameof keeps them in step with the
        /// property names.
        /// </summary>
        public static string MetadataTemplateFileProperty { get { return nameof(MetadataTemplateFile); } }

        public static string SelectedTreeItemProperty { get { return nameof(SelectedTreeItem); } }

        public static string TreeItemsProperty { get { return nameof(TreeItems); } }

        public static string CheckedTreeItemsProperty { get { return nameof(CheckedTreeItems); } }

        /// <summary>
        /// the type of the import action
        /// </summary>
        public ImportType CurrentImportType { get; }

        /// <summary>
        /// Dialog heading, chosen in the constructor from the import type.
        /// </summary>
        public string TopLabel { get; }

        /// <summary>
        /// the label of the combobox and its label
        /// </summary>
        public string TargetLabel { get; }

        /// <summary>
        /// the label for the treeview
        /// </summary>
        public string TreeLabel { get; }

        /// <summary>
        /// the available targets, infogroup names or class defs
        /// </summary>
        public List<string> ImportTargets { get; }

        /// <summary>
        /// the selected target
        /// </summary>
        public string SelectedImportTarget { get; set; }

        public string MetadataTemplateFile
        {
            get { return _metadataTemplateFile; }
            // Only BrowseAction assigns this; every assignment reloads the template synchronously,
            // even when the same path is chosen again.
            private set
            {
                _metadataTemplateFile = value;
                OnPropertyChanged(MetadataTemplateFileProperty);
                // Loading runs after the path notification, so a failed load still shows the new
                // path but keeps the previous tree.
                LoadMetadataTemplate();
            }
        }

        /// <summary>
        /// Replaced as a whole on each load rather than edited in place, so bindings learn of the
        /// new tree through TreeItemsProperty.
        /// </summary>
        public ObservableCollection<MetaTempTreeItemViewModel> TreeItems { get; private set; }

        public MetaTempTreeItemViewModel SelectedTreeItem
        {
            get { return _selectedTreeItem; }
            private set
            {
                // Reselecting the same node raises no notification.
                if (_selectedTreeItem != value)
                {
                    _selectedTreeItem = value;
                    OnPropertyChanged(SelectedTreeItemProperty);
                }
            }
        }

        public ObservableCollection<MetaTempTreeItemViewModel> CheckedTreeItems
        {
            get { return _checkedTreeItems; }
            set
            {
                _checkedTreeItems = value;
                OnPropertyChanged(CheckedTreeItemsProperty);
            }
        }

        public ICommand BrowseCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public ImportMetadataDialogViewModel(IDbSession dbSession, IClassDef selectedClassDef, ImportType importType)
        {
            Zentafen.SystemUtils.IMessageService messageService = DialogService.Instance;
            // The cast yields null when the clone is not a Zentafen.Common.DbSession, and the
            // check below turns that into an ApplicationException.
            _dbSession = dbSession.CloneSession(messageService) as Zentafen.Common.DbSession;

            if (_dbSession != null)
            {
                // Read-only users get no new data session, but the dialog still opens for them.
                if (_dbSession.DbUser.UserType != ZentafenUserType.ReadOnly)
                {
                    _dbSession.DbFacade.DataDAO.StartNewSession(DataSessionType.ExternalIntegration, IntraTrans.ImportFromMetadataTemplate);
                }
            }
            else
            {
                throw new ApplicationException("Failed to start new DbSession, _dbSession is null!");
            }

            CurrentImportType = importType;
            TopLabel = (importType == ImportType.ClassDefImport) ? IntraTrans.ImportClassDefinition : IntraTrans.ImportSubclassDefinition;

            ImportTargets = new();
            if (CurrentImportType == ImportType.ClassDefImport)
            {
                TargetLabel = IntraTrans.ImportToInformationGroup_colon;
                TreeLabel = IntraTrans.InTheTreeBelowSelectTheClassAndSubclassesToImport;
                // Information groups are listed in their InfoGroupOrder; class definitions below
                // are listed by name.
                foreach (InfoGroupDef igd in _dbSession.DbFacade.ListEntitiesOfType<InfoGroupDef>().OrderBy(igd => igd.InfoGroupOrder))
                {
                    ImportTargets.Add(igd.Name);
                }
            }
            else if (CurrentImportType == ImportType.SubClassDefImport)
            {
                TargetLabel = IntraTrans.ImportToClass_colon;
                TreeLabel = IntraTrans.InTheListBelowSelectTheSubclassesToImport;
                foreach (ClassDef cd in _dbSession.DbFacade.ListEntitiesOfType<ClassDef>().OrderBy(cd => cd.Name))
                {
                    ImportTargets.Add(cd.Name);
                }
            }
            // A given class definition's name takes precedence; otherwise the first target is
            // selected, which requires ImportTargets to hold at least one entry.
            SelectedImportTarget = (selectedClassDef != null) ? selectedClassDef.Name : ImportTargets[0];
            TreeItems = new ObservableCollection<MetaTempTreeItemViewModel>();
            CheckedTreeItems = new ObservableCollection<MetaTempTreeItemViewModel>();

            BrowseCommand = new RelayCommand(BrowseAction);
            // OK is enabled only while at least one node is checked.
            OkCommand = new RelayCommand(OkAction, (p) => CheckedTreeItems != null && CheckedTreeItems.Count > 0);
            CancelCommand = new RelayCommand(CancelAction);
        }

        #region Methods

        /// <summary>
        /// Builds the new tree in a local collection and publishes it only at the end, so an
        /// exception leaves the previous TreeItems and _template untouched; the exception is only
        /// written to the debug log. A file that fails IsMetadataTemplateFile clears both the tree
        /// and the template.
        /// </summary>
        private void LoadMetadataTemplate()
        {
            try
            {
                ObservableCollection<MetaTempTreeItemViewModel> rootItemsTemp = new();
                if (!(Db.Common.Entities.MetadataTemplate.IsMetadataTemplateFile(MetadataTemplateFile)))
                {
                    TreeItems = rootItemsTemp;
                    _template = null;
                    OnPropertyChanged(TreeItemsProperty);
                    return;
                }

                // The template is read through its own MetaDbFacade, separate from _dbSession.
                Db.Common.Entities.MetadataTemplate temp = new(MetadataTemplateFile);
                Db.Common.Data.MetaDbFacade metaDbFacade = temp.GetDbFacade();

                // Example of the shape: a class with two attributes and one subclass with one
                // attribute becomes a root with two children, an attribute-members group holding
                // two member nodes, and a subclass node holding its own group with one member
                // node.
                if (CurrentImportType == ImportType.ClassDefImport)
                {
                    // In case of ClassDefImport, we're dealing with a complete ClassDef in each rootItem
                    foreach (Db.Common.Entities.ClassDef cd in metaDbFacade.ListClassDefs().Values.OrderBy(cd => cd.Name))
                    {
                        MetaTempTreeItemViewModel rootItem = new(cd, null, ContextMenuBuilder);
                        // Every node, grouping nodes included, subscribes, so selection and check
                        // changes anywhere in the tree reach this view model.
                        rootItem.PropertyChanged += Node_PropertyChanged;
                        MetaTempTreeItemViewModel attrMembers = new(MetaTempTreeItemNodeType.AttributeMembers, rootItem, ContextMenuBuilder);
                        attrMembers.PropertyChanged += Node_PropertyChanged;
                        foreach (Db.Common.Entities.AttributeMember am in cd.ObjectDef.AttributeMembers.OrderBy(am => am.AttributeDef.Label))
                        {
                            MetaTempTreeItemViewModel amNode = new(am, attrMembers, ContextMenuBuilder);
                            amNode.PropertyChanged += Node_PropertyChanged;
                            attrMembers.Children.Add(amNode);
                        }
                        rootItem.Children.Add(attrMembers);
                        foreach (Db.Common.Entities.SubClassDef scd in cd.SubClassDefs.OrderBy(scd => scd.Name))
                        {
                            MetaTempTreeItemViewModel scdNode = new(scd, rootItem, ContextMenuBuilder);
                            scdNode.PropertyChanged += Node_PropertyChanged;
                            rootItem.Children.Add(scdNode);
                            // The variable is reused for the subclass's own group node, after the
                            // class's group node has already been added to the root.
                            attrMembers = new(MetaTempTreeItemNodeType.AttributeMembers, scdNode, ContextMenuBuilder);
                            attrMembers.PropertyChanged += Node_PropertyChanged;
                            foreach (Db.Common.Entities.AttributeMember am in scd.ObjectDef.AttributeMembers.OrderBy(am => am.AttributeDef.Label))
                            {
                                MetaTempTreeItemViewModel amNode = new(am, scdNode, ContextMenuBuilder);
                                amNode.PropertyChanged += Node_PropertyChanged;
                                attrMembers.Children.Add(amNode);
                            }
                            scdNode.Children.Add(attrMembers);
                        }
                        rootItemsTemp.Add(rootItem);
                    }
                }
                else if (CurrentImportType == ImportType.SubClassDefImport)
                {
                    // In case of SubClassDefImport, we're dealing with only subclasses, and none within rootItems
                    foreach (Db.Common.Entities.SubClassDef scd in metaDbFacade.ListSubClassDefs().Values.OrderBy(scd => scd.Name))
                    {
                        MetaTempTreeItemViewModel rootItem = new(scd, null, ContextMenuBuilder);
                        rootItem.PropertyChanged += Node_PropertyChanged;
                        MetaTempTreeItemViewModel attrMembers = new(MetaTempTreeItemNodeType.AttributeMembers, rootItem, ContextMenuBuilder);
                        attrMembers.PropertyChanged += Node_PropertyChanged;
                        foreach (Db.Common.Entities.AttributeMember am in scd.ObjectDef.AttributeMembers.OrderBy(am => am.AttributeDef.Label))
                        {
                            MetaTempTreeItemViewModel amNode = new(am, rootItem, ContextMenuBuilder);
                            amNode.PropertyChanged += Node_PropertyChanged;
                            attrMembers.Children.Add(amNode);
                        }
                        rootItem.Children.Add(attrMembers);
                        rootItemsTemp.Add(rootItem);
                    }
                }

                TreeItems = rootItemsTemp;
                _template = temp;
                OnPropertyChanged(TreeItemsProperty);
            }
            catch (Exception e)
            {
                // The error is swallowed here, so callers see no exception and the dialog keeps
                // its previous tree.
                SystemUtils.Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// handle for PropertyChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from any other sender are ignored.
            if (sender is not MetaTempTreeItemViewModel node)
            {
                return;
            }

            // Any IsSelected change makes the sender the selected node, after IsSelected is
            // cleared on the previously selected one.
            if (e.PropertyName == MetaTempTreeItemViewModel.IsSelectedProperty)
            {
                if (SelectedTreeItem != null) { SelectedTreeItem.IsSelected = false; }
                SelectedTreeItem = node;
                // Asks WPF to re-evaluate command states, such as OK, after the selection change.
                CommandManager.InvalidateRequerySuggested();
            }
            else if (e.PropertyName == MetaTempTreeItemViewModel.IsCheckedProperty)
            {
                // Membership is updated before the _ignoreIsChecked test, so nodes changed by a
                // cascade are still added to or removed from CheckedTreeItems.
                if (node.IsChecked) { CheckedTreeItems.Add(node); } else { CheckedTreeItems.Remove(node); }
                if (_ignoreIsChecked) { return; }
                // Any check change on a subclass node that has a parent sets that parent checked,
                // both when the subclass is checked and when it is unchecked.
                if (node.SubClassDef != null && node.Parent != null)
                {
                    // The parent must also be checked
                    _ignoreIsChecked = true;
                    node.Parent.IsChecked = true;
                    _ignoreIsChecked = false;
                }
                else if (node.ClassDef != null)
                {
                    //the subclasses must be unchecked if the classdef is unchecked
                    _ignoreIsChecked = true;
                    // The SubClassDef filter skips the attribute-members group node among the
                    // children.
                    var subClasses = node.Children.Where(node => node.SubClassDef != null);
                    foreach (MetaTempTreeItemViewModel subClass in subClasses)
                    {
                        subClass.IsChecked = node.IsChecked;
                    }
                    _ignoreIsChecked = false;
                }
            }
        }

        /// <summary>
        /// For the import context menu
        /// </summary>
        /// <param name="treeItem"></param>
        /// <returns></returns>
        private List<MenuItem>? ContextMenuBuilder(MetaTempTreeItemViewModel treeItem)
        {
            if (treeItem == null)
            {
                return null;
            }
            List<MenuItem> menuItems = new List<MenuItem>();
            switch (treeItem.NodeType)
            {
                case MetaTempTreeItemNodeType.ClassDef:
                    // enable unselect on subclasses if there are an selected ones
                    menuItems.Add(
                        new MenuItemCommand(
                            IntraTrans.UnselectAllSubclasses,
                            new RelayCommand(
                                (_) => UnselectSubClassesAction(treeItem),
                                (_) => treeItem.Children.Any(node => node.IsChecked)
                            ),
                            isSeparatorVisible: false
                        )
                    );
                    break;
                case MetaTempTreeItemNodeType.SubClassDef:
                    break;
                case MetaTempTreeItemNodeType.AttributeDef:
                    break;
                case MetaTempTreeItemNodeType.SymbolDef:
                    break;
            }
            if (menuItems.Count == 0) { return null; }
            return menuItems;
        }

        /// <summary>
        /// Copies definition values from one instance to another.
        /// </summary>
        /// <param name="source">The source definition to copy values from.</param>
        /// <param name="target">The target definition to copy values to.</param>
        private static void CloneDefinitionValues(IDefinition source, Definition target)
        {
            target.Description = source.Description;
            target.ExternalId = source.ExternalId;
            target.Help = source.Help;
            target.IsSystemDefinition = source.IsSystemDefinition;
            target.Name = source.Name;
            target.ToolTip = source.ToolTip;
        }

        /// <summary>
        /// The dictionaries map source ids to entities already created and may be shared between
        /// calls, so a definition used by several object definitions is cloned once. The first pass
        /// creates definitions and memberships; the second wires control attributes and selections,
        /// which can refer to entries created later in the first pass.
        /// </summary>
        private void CloneObjectDef(
            ObjectDef newObjectDef,
            IObjectDef objectDef,
            IVersionReference verRef,
            IMetaDAO metaDao,
            IDictionary<int, AttributeDef> createdAttributeDefs,
            IDictionary<int, AlternativeDef> createdAlternativeDefs,
            IDictionary<int, AttributeMember> createdAttributeMembers,
            IDictionary<int, AlternativeMember> createdAltMembers
            )
        {
            foreach (IAttributeMember am in objectDef.AttributeMembers)
            {
                // Create clone of the AttributeDef
                if (!createdAttributeDefs.TryGetValue(am.AttributeDefId, out AttributeDef? newAttributeDef))
                {
                    newAttributeDef = (AttributeDef)metaDao.CreateAttributeDef(am.AttributeDef.Definition.Name, am.AttributeDef.Label, verRef);
                    newAttributeDef.DataType = am.AttributeDef.DataType;
                    newAttributeDef.FreeValueAllowed = am.AttributeDef.FreeValueAllowed;
                    newAttributeDef.ZentafenDataType = am.AttributeDef.ZentafenDataType;
                    newAttributeDef.Length = am.AttributeDef.Length;
                    newAttributeDef.MultipleAllowed = am.AttributeDef.MultipleAllowed;
                    newAttributeDef.NotNull = am.AttributeDef.NotNull;
                    newAttributeDef.Unit = am.AttributeDef.Unit;
                    // Clone definition values
                    CloneDefinitionValues(am.AttributeDef.Definition, newAttributeDef.Definition);
                    // Saved before its alternatives are created, since each alternative is created
                    // against the new attribute definition.
                    _dbSession.DbFacade.SaveNewEntity(newAttributeDef);
                    createdAttributeDefs[am.AttributeDefId] = newAttributeDef;

                    // Create clone of the AlternativeDefs
                    foreach (IAlternativeDef ad in am.AttributeDef.AlternativeDefs)
                    {
                        IAlternativeDef altDef = metaDao.CreateAlternativeDef(newAttributeDef, ad.Definition.Name, ad.Value, verRef);
                        // Clone definition values
                        CloneDefinitionValues(ad.Definition, altDef.Definition as Definition);
                        _dbSession.DbFacade.SaveNewEntity(altDef);
                        // Keyed by the source alternative's MetaId so member cloning below and
                        // selections in the second pass can find the new definition.
                        createdAlternativeDefs[ad.MetaId] = altDef as AlternativeDef;
                    }
                }

                // An attribute definition already connected to the new object definition is not
                // connected a second time.
                if (newObjectDef.GetConnectedAttributeDefs().FirstOrDefault(ad => ad.MetaId == newAttributeDef.MetaId) == null)
                {
                    // Create clone of the IAttributeMember
                    AttributeMember newAttributeMember = newObjectDef.ConnectAttributeDef(newAttributeDef, false);
                    _dbSession.DbFacade.SaveNewEntity(newAttributeMember);
                    createdAttributeMembers[am.AttributeMemberId] = newAttributeMember;

                    newAttributeMember.AttributeOrder = am.AttributeOrder;
                    newAttributeMember.DefaultValue = am.DefaultValue;
                    newAttributeMember.IsVisible = am.IsVisible;

                    // Create clone of the AlternativeMembers
                    foreach (IAlternativeMember altMember in am.AlternativeMembers)
                    {
                        if (!createdAltMembers.ContainsKey(altMember.AlternativeMemberId))
                        {
                            // The indexer throws if the alternative definition was not cloned in
                            // this call or an earlier one that shares the dictionary.
                            AlternativeDef newAlternativeDef = createdAlternativeDefs[altMember.AlternativeDef.MetaId];
                            AlternativeMember newAlternativeMember = (AlternativeMember)newAttributeMember.ConnectAlternativeDef(newAlternativeDef);
                            newAlternativeMember.IsVisible = altMember.IsVisible;
                            createdAltMembers[altMember.AlternativeMemberId] = newAlternativeMember;
                        }
                    }
                }
            }

            // Refer control attributes and selections
            foreach (IAttributeMember am in objectDef.AttributeMembers)
            {
                if (am.ControlAttributeId.HasValue)
                {
                    // Looks up the member created for this source member in the first pass.
                    AttributeMember newAttributeMember = createdAttributeMembers[am.AttributeMemberId];
                    // The control attribute is looked up by its source id; if it was not cloned,
                    // the new member gets no control attribute.
                    if (createdAttributeDefs.TryGetValue(am.ControlAttributeId.Value, out AttributeDef newControlAttributeDef))
                    {
                        newAttributeMember.ControlAttributeDef = newControlAttributeDef;
                    }
                }

                IEnumerable<IAlternativeMember> altMembersWithSelection = am.AlternativeMembers.Where(am => am.Selection != null);
                foreach (IAlternativeMember altMember in altMembersWithSelection)
                {
                    AlternativeMember newAlternativeMember = createdAltMembers[altMember.AlternativeMemberId];
                    // A selection whose alternative definition was not cloned is left unset on the
                    // new member.
                    if (createdAlternativeDefs.TryGetValue(altMember.Selection.MetaId, out AlternativeDef altDef))
                    {
                        newAlternativeMember.Selection = altDef;
                    }
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// select metadata template file
        /// </summary>
        /// <param name="param"></param>
        private void BrowseAction(object param)
        {
            // The dialog only accepts an existing file; .db3 is the default extension.
            OpenFileDialogViewModel openFFDVM = new()
            {
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = ".db3",
                Filter = IntraTrans.TemplateFileFilter,
                Title = IntraTrans.SelectZentafenSiteDatabaseFile
            };
            bool? result = DialogService.Instance.ShowOpenFileDialog(this, openFFDVM);
            // A null or false result means the user cancelled, so the current file and tree stay
            // as they are.
            if (result == true)
            {
                MetadataTemplateFile = openFFDVM.FileName;
            }
        }

        private void UnselectSubClassesAction(MetaTempTreeItemViewModel treeItem)
        {
            // The flag stops cascades, but each unchecked child is still removed from
            // CheckedTreeItems; the children include the attribute-members group node.
            _ignoreIsChecked = true;
            foreach (MetaTempTreeItemViewModel item in treeItem.Children)
            {
                item.IsChecked = false;
            }
            _ignoreIsChecked = false;
        }

        /// <summary>
        /// close dialog with Cancel result
        /// </summary>
        /// <param name="param"></param>
        private void CancelAction(object param)
        {
            DialogResult = false;
        }
        #endregion
    }
}
