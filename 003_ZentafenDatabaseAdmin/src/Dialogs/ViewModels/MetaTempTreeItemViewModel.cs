/*
 * Represents one node in a tree of class, subclass, attribute and attribute-member definitions,
 * with bindable selection, expansion and check state. There is one constructor for each kind of
 * definition. Each stores the definition object, picks an icon from the image cache and sets the
 * visibility, system and checkable flags. Only after that does it ask an optional
 * ContextMenuBuilder callback for the node's menu. Nodes keep their parent and an observable list
 * of children, and the typed accessors near the end recover the stored definition by casting it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;

namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels;

public enum MetaTempTreeItemNodeType
{
    ClassDef,
    SubClassDef,
    AttributeDef,
    SymbolDef,
    AttributeMember,
    AttributeMembers
}

public class MetaTempTreeItemViewModel : BaseViewModel
{
    /// <summary>
    /// Chains to the general constructor with a null builder, so the menu callback runs only once,
    /// at the end, after the definition, colour icon and flags are set and can be read by the
    /// callback.
    /// </summary>
    public MetaTempTreeItemViewModel(
        IClassDef classDef,
        MetaTempTreeItemViewModel parent,
        ContextMenuBuilder contextMenuBuilder)
        : this(MetaTempTreeItemNodeType.ClassDef, classDef.Name, parent, null)
    {
        _nodeData = classDef;
        Icon = ImageCacheMgr.GetObjectColorImage(
            classDef.ObjectDef.Color,
            ImgUtils.ObjectColorImageType.Symbol);
        // Only the class and subclass constructors set IsHidden and IsSystemDef; every other kind
        // of node keeps both false.
        IsHidden = !classDef.ObjectDef.IsVisible;
        IsSystemDef = classDef.ObjectDef.Definition.IsSystemDefinition;
        ShowIcon = true;
        IsCheckable = true;
        ContextMenu = contextMenuBuilder?.Invoke(this);
    }

    public MetaTempTreeItemViewModel(
        ISubClassDef subClassDef,
        MetaTempTreeItemViewModel parent,
        ContextMenuBuilder contextMenuBuilder)
        : this(MetaTempTreeItemNodeType.SubClassDef, subClassDef.Name, parent, null)
    {
        _nodeData = subClassDef;
        Icon = ImageCacheMgr.GetImage("GroupNode");
        IsHidden = !subClassDef.ObjectDef.IsVisible;
        IsSystemDef = subClassDef.ObjectDef.Definition.IsSystemDefinition;
        ShowIcon = true;
        IsCheckable = true;
        ContextMenu = contextMenuBuilder?.Invoke(this);
    }
    public MetaTempTreeItemViewModel(
        IAttributeDef attributeDef,
        MetaTempTreeItemViewModel parent,
        ContextMenuBuilder contextMenuBuilder)
        : this(MetaTempTreeItemNodeType.AttributeDef, attributeDef.Label, parent, null)
    {
        _nodeData = attributeDef;
        Icon = ImageCacheMgr.GetImage("Attribute");
        ShowIcon = true;
        IsCheckable = false;
        ContextMenu = contextMenuBuilder?.Invoke(this);
    }

    /// <summary>
    /// The node is named after the label of the member's attribute definition, not after the member
    /// itself.
    /// </summary>
    public MetaTempTreeItemViewModel(
        IAttributeMember attributeMember,
        MetaTempTreeItemViewModel parent,
        ContextMenuBuilder contextMenuBuilder)
        : this(MetaTempTreeItemNodeType.AttributeMember, attributeMember.AttributeDef.Label, parent, null)
    {
        _nodeData = attributeMember;
        Icon = ImageCacheMgr.GetImage("Attribute");
        ShowIcon = true;
        IsCheckable = false;
        ContextMenu = contextMenuBuilder?.Invoke(this);
    }

    /// <summary>
    /// Builds a grouping node labelled with the translated Attributes string. It stores no
    /// definition, so every typed accessor returns null for it. Any node type other than
    /// AttributeMembers throws, although only after the general constructor has run.
    /// </summary>
    public MetaTempTreeItemViewModel(
        MetaTempTreeItemNodeType nodeType,
        MetaTempTreeItemViewModel parent,
        ContextMenuBuilder contextMenuBuilder)
        : this(nodeType, Strings.Attributes, parent, null)
    {
        if (nodeType != MetaTempTreeItemNodeType.AttributeMembers)
        {
            throw new ApplicationException($"Invalid NodeType: {nodeType}");
        }
        Icon = ImageCacheMgr.GetImage("Class");
        ShowIcon = true;
        IsCheckable = false;
        ContextMenu = contextMenuBuilder?.Invoke(this);
    }

    /// <summary>
    /// Other constructors call this one with a null builder. Parent is only recorded here; the node
    /// is not added to the parent's Children.
    /// </summary>
    public MetaTempTreeItemViewModel(
        MetaTempTreeItemNodeType nodeType,
        string name,
        MetaTempTreeItemViewModel parent,
        ContextMenuBuilder contextMenuBuilder)
    {
        NodeType = nodeType;
        Name = name;
        Children = [];
        Parent = parent;

        if (contextMenuBuilder != null)
        {
            ContextMenu = contextMenuBuilder(this);
        }
    }

    private bool _isSelected = false;
    private bool _isExpanded = false;
    private bool _isChecked = false;
    private readonly object? _nodeData = null;

    public static string IsExpandedProperty => nameof(IsExpanded);
    public static string IsSelectedProperty => nameof(IsSelected);
    public static string IsCheckedProperty => nameof(IsChecked);

    #region Fields exposed to And used by client 

    public MetaTempTreeItemNodeType NodeType { get; }

    public string Name { get; }

    public BitmapImage? Icon { get; }

    public ObservableCollection<MetaTempTreeItemViewModel> Children { get; }

    public MetaTempTreeItemViewModel? Parent { get; }

    public List<MenuItem>? ContextMenu { get; }

    public bool ShowIcon { get; }

    public bool IsHidden { get; }

    public bool IsSystemDef { get; }

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            // Returning early on an unchanged value keeps PropertyChanged from firing when nothing
            // changed.
            if (_isExpanded == value)
            {
                return;
            }

            _isExpanded = value;
            OnPropertyChanged(IsExpandedProperty);
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (_isSelected == value)
            {
                return;
            }

            _isSelected = value;
            OnPropertyChanged(IsSelectedProperty);
        }
    }

    public bool IsCheckable { get; }

    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            // Only the class and subclass constructors set IsCheckable, so for other nodes any
            // assignment is dropped without notification and IsChecked stays false.
            if (_isChecked == value || !IsCheckable)
            {
                return;
            }

            _isChecked = value;
            OnPropertyChanged(IsCheckedProperty);
        }
    }

    #endregion

    #region Convenience interfaces

    /// <summary>
    /// Each accessor casts the stored definition and yields null when the node holds another kind
    /// or nothing; for example, AttributeDef is null on a class node.
    /// </summary>
    public IClassDef? ClassDef => _nodeData as IClassDef;
    public ISubClassDef? SubClassDef => _nodeData as ISubClassDef;
    public IAttributeDef? AttributeDef => _nodeData as IAttributeDef;
    public IAttributeMember? AttributeMember => _nodeData as IAttributeMember;
    #endregion

    /// <summary>
    /// The callback gets the finished node and may return null when the node should have no menu.
    /// </summary>
    public delegate List<MenuItem>? ContextMenuBuilder(MetaTempTreeItemViewModel sender);
}
